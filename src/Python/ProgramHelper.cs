/*
 * Grades fill-in-the-blank program answers by matching numbered blank markers across a template, a
 * standard answer and a student's code. In the main path, ProgramPingfeng first builds one
 * PmShitiQu per blank from the standard data. It then takes the template line for each blank from
 * the empty code and the student's line from the student code. Next, it strips the template text
 * around each marker to isolate what the student wrote, and scores that against each ★-separated
 * alternative with a chosen scoring mode and optional similarity fallbacks. A second path
 * (getShiti, getShitiCode) reads scores, standard, template and student text, merges them by blank
 * number, strips the template text and scores by exact equality. Both paths share PmShiti.qulst
 * keyed by Quno, so items must exist before the later steps, which only update items they find.
 */
using NorteNor.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace NorteNor.Python
{
    /// <summary>
    /// 行程，平分与Python有关的工具类
    /// </summary>
    public class ProgramHelper
    {

        //是否课程代码分割符
        public List<CourseSplitChar> coursesplitcharlst = new List<CourseSplitChar>();

        /// <summary>
        /// 初始化课程代码分隔符
        /// </summary>
        public void initCourseSplitCharLst()
        {
            // Assigns a new list rather than appending, so calling this again still leaves exactly
            // one entry, with cid and both separators set to empty strings.
            var courseid = "";
            
            var answersplitchar = "";
            var tipsplitchar = "";
            coursesplitcharlst = new List<CourseSplitChar>()
            {
            new CourseSplitChar() { cid=courseid,answersplitchar=answersplitchar,tipsplitchar=tipsplitchar},
            };
            return;
        }

        /// <summary>
        /// 获取课程
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        public CourseSplitChar getCourseSplitCharLst(string cid)
        {
            // Find returns the first entry whose cid equals the argument, so later duplicates with
            // the same cid are never returned.
            var cs = coursesplitcharlst.Find(o => o.cid == cid);
            // A miss gives a fresh default object that is not added to the list, so callers get no
            // null and repeated misses each get a separate instance.
            if (cs == null) return new CourseSplitChar();
            return cs;
        }
            //批阅_编程
            public static List<string> CjBds(string bdstxt, StringBuilder logsb)
        {
            // Expands one standard-answer text into the list of answer strings a student may give.
            // StAnswerPythonHelper splits it into sub-answers, with fallbacks when it finds none.
            // Each sub-answer then gets its candidate list, and GetBdsResult joins them into the
            // result. Progress goes to logsb and the console. bdstxt and logsb are both used
            // before any check, so neither may be null. thepg serves only the bracket-counting
            // helpers.
            var thepg = new ProgramHelper();
            var thecjh = new StAnswerPythonHelper(bdstxt);
            logsb.AppendLine($"原始标答程序(BdsCodeLen->{bdstxt.Length})");

            // Fills thecjh.StAnSubLst; every later step reads that list, so this call must come
            // before them.
            thecjh.GetStAnSubLst();

            // Runs only when the default split yields no sub-answers. The separators are tried in
            // the listed order, tab first and double quote last.
            if (thecjh.StAnSubLst.Count < 1)
            {
                var words = new List<string>() { "\t", " ", ";", "\r", "\r\n", "\n", ".", "=", ":", "\"" };
                foreach (var word in words)
                {
                    // A fresh helper per separator keeps the attempts apart, so a failed attempt
                    // leaves nothing behind for the next one.
                    var thecjh1 = new StAnswerPythonHelper(bdstxt);
                    thecjh1.GetStAnSubLstMore(word);
                    if (thecjh1.StAnSubLst.Count > 0)
                    {
                        logsb.AppendLine($"已遍历_({thecjh1.StAnSubLst.Count})_{word}");
                        logsb.AppendLine("-------------------------------------------------------");
                        logsb.AppendLine($"{"".PadRight(19)} 起．止    子标答");
                        foreach (var stansub1 in thecjh1.StAnSubLst)
                        {
                            logsb.AppendLine($"{Format.format_int(stansub1.Start, 3)},{Format.format_int(stansub1.End, 3)}::{stansub1.StAnSub}::{stansub1.Op}::{stansub1.bEnd}");
                        }

                    }
                    // Only the first separator that yields any sub-answer is used: its items are
                    // copied into thecjh and the break stops the search, so later separators are
                    // never tried.
                    if (thecjh1.StAnSubLst.Count > 0)
                    {
                        thecjh.StAnSubLst.AddRange(thecjh1.StAnSubLst);
                        break;
                    }

                }
                // When no separator works, the whole text becomes a single plain sub-answer. For
                // "a+b", Start is 0 and End is 2; for an empty text, End is -1.
                if (thecjh.StAnSubLst.Count < 1)
                {
                    var stansub1 = new StAnSubStruct();
                    stansub1.Start = 0;
                    stansub1.End = bdstxt.Length - 1;
                    stansub1.StAnSub = bdstxt;
                    stansub1.Op = "";
                    stansub1.bEnd = false;
                    thecjh.StAnSubLst.Add(stansub1);
                }
            }
            logsb.AppendLine($"子标答合计({thecjh.StAnSubLst.Count})");
            logsb.AppendLine("-------------------------------------------------------");
            logsb.AppendLine($"{"".PadRight(19)} 起．止    子标答");
            foreach (var stansub1 in thecjh.StAnSubLst)
            {
                // Operator entries are logged by their Op text and plain entries by their
                // sub-answer text.
                var bdsbz = stansub1.BOp ? stansub1.Op : stansub1.StAnSub;
                logsb.AppendLine($"{Format.format_int(stansub1.Start, 3)},{Format.format_int(stansub1.End, 3)}::{bdsbz}::{stansub1.Op}::{stansub1.bEnd}");
            }
            logsb.AppendLine($"原始答案：{bdstxt}");
            // Counts opening and closing parentheses and square brackets only for the log lines
            // below. Only the counts are compared, so ")(" is reported as matched, and the outcome
            // does not change the returned list.
            var maodoubleidxs1 = thepg.GetCharIndexLst(bdstxt, "(");
            var maodoubleidxs2 = thepg.GetCharIndexLst(bdstxt, ")");
            var quodoubleidxs1 = thepg.GetCharIndexLst(bdstxt, "[");
            var quodoubleidxs2 = thepg.GetCharIndexLst(bdstxt, "]");
            var MatchDoubleChar1 = thepg.bMatchDoubleChar(maodoubleidxs1, maodoubleidxs2);
            var MatchDoubleChar2 = thepg.bMatchDoubleChar(quodoubleidxs1, quodoubleidxs2);
            logsb.AppendLine(thepg.getMatchDoubleCharTips(MatchDoubleChar1, "()", "[]", maodoubleidxs1.Count, maodoubleidxs2.Count));
            logsb.AppendLine(thepg.getMatchDoubleCharTips(MatchDoubleChar2, "[]", "()", quodoubleidxs1.Count, quodoubleidxs2.Count));
            // Two passes: CfNoEqualChar runs on every non-operator sub-answer before the second
            // loop fills any candidate list, so the second loop sees what every first-pass call
            // left behind.
            if (thecjh.StAnSubLst.Count > 0)
            {
                foreach (var stansub in thecjh.StAnSubLst)
                {
                    if (!stansub.BOp)
                    {
                        logsb.AppendLine("------标答：" + stansub.StAnSub);

                        thecjh.CfNoEqualChar(stansub);
                    }
                }

                foreach (var stansub in thecjh.StAnSubLst)
                {
                    if (stansub.BOp)
                    {
                        StringBuilder cf1 = new StringBuilder();
                        cf1.AppendLine();
                        cf1.AppendLine("***********************运算符*****************************");
                        cf1.AppendLine(stansub.Op);
                        cf1.AppendLine("****************************************************");
                        Console.WriteLine(cf1);
                        // An operator sub-answer gets its operator text as its candidate, and
                        // continue skips the compound and plain branches below.
                        stansub.ListStAnLst.Add(stansub.Op);
                        logsb.Append(cf1);
                        continue;
                    }
                    if (stansub.StAnSubLst.Count > 0)
                    {
                        // The nested list is deep-copied before being combined. The combined
                        // string is then split by GetResultSpilt, and the result replaces
                        // ListStAnLst instead of adding to it.
                        var stan1 = StAnswerPythonHelper.DeepCopyObject<List<StAnSubStruct>>(stansub.StAnSubLst);
                        var stanresult = stansub.MakeResultLstNew(stan1);

                        stansub.ListStAnLst = stansub.GetResultSpilt(stanresult).ToList();
                        StringBuilder cf1 = new StringBuilder();
                        cf1.AppendLine();
                        cf1.AppendLine("***********************复合标答再组合*****************************");
                        cf1.AppendLine(stanresult);
                        cf1.AppendLine("****************************************************");
                        Console.WriteLine(cf1);
                        logsb.Append(cf1);
                    }
                    else
                    {
                        StringBuilder cf1 = new StringBuilder();
                        cf1.AppendLine();
                        cf1.AppendLine("***********************简单标答*****************************");
                        cf1.AppendLine(stansub.StAnSub);
                        cf1.AppendLine("****************************************************");
                        // A plain sub-answer with no nested parts offers exactly its own text as
                        // its candidate.
                        stansub.ListStAnLst.Add(stansub.StAnSub);
                        Console.WriteLine(cf1);
                        logsb.Append(cf1);
                    }

                }

            }
            // The returned strings are the candidates PingfenQuestionStudQuAnPffs_2 compares
            // against the student's answer.
            var bdsr = thecjh.GetBdsResult();
            return bdsr;
        }

        /// <summary>
        /// 得到标签前缀
        /// </summary>
        /// <param name="filetype"></param>
        /// <returns></returns>
        public string getRegChar(int filetype)
        {
            // Filetype 1 gives the "//" prefix; every other value, including 0 and negatives,
            // falls to the "#" prefix.
            switch (filetype)
            {
                case 1: return "//stansub#";
                default:
                    return "#stansub#";
            }
        }

        /// <summary>
        /// 文件读取
        /// </summary>
        /// <param name="filefullname"></param>
        public string ReadFile(string filefullname)
        {
            try
            {
                // A missing path raises a plain Exception whose message carries the path, before
                // any read is tried. The catch below rethrows with a bare throw, so the original
                // stack trace is kept.
                if (!System.IO.File.Exists(filefullname)) throw new Exception("不存在文件：" + filefullname);
                var filedata = System.IO.File.ReadAllText(filefullname);
                return filedata;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 得到标签字符串
        /// </summary>
        /// <param name="labelchar"></param>
        /// <returns></returns>
        public static string getRegPattenZxGj(string labelchar = "_")
        {
            // A null, empty or whitespace label falls back to "_". The label goes into the pattern
            // unescaped, so a regex metacharacter used as the label keeps its regex meaning.
            labelchar = string.IsNullOrWhiteSpace(labelchar) ? "_" : labelchar;
            var starttag = CBd.select_tmcs0.selectui0;
            // In this interpolated verbatim string, {{ and }} are literal braces around the
            // interpolated constant 2. With the default label, each side becomes "(_{2})", exactly
            // two underscores, and the start tag is inserted raw between them.
            var tagpatten = $@"({labelchar}{{{2}}}){starttag}({labelchar}{{{2}}})";
            return tagpatten;
        }

        /// <summary>
        /// 建立填空对应得得正则规则
        /// </summary>
        /// <param name="labelchar"></param>
        /// <returns></returns>
        static string getRegPattenEmpty(string labelchar = "_")
        {
            labelchar = string.IsNullOrWhiteSpace(labelchar) ? "_" : labelchar;
            // Same shape as getRegPattenZxGj but uses selectui1 as the start tag. This is the
            // marker pattern most methods here use for normal (non-bzxcode) blanks.
            var starttag = CBd.select_tmcs0.selectui1;
            var tagpatten = $@"({labelchar}{{{2}}}){starttag}({labelchar}{{{2}}})";
            return tagpatten;
        }

        /// <summary>
        /// 建立填空的正则规则
        /// </summary>
        /// <param name="key"></param>
        /// <param name="labelchar"></param>
        /// <returns></returns>
        static string getRegPattenEmptyKey(int key, string labelchar = "_")
        {
            labelchar = string.IsNullOrWhiteSpace(labelchar) ? "_" : labelchar;
            var key1 = key.ToString();
            // Builds a marker pattern for one blank number. For key 3 it is (_{2})[(<]3[)>](_{2}),
            // which matches "__(3)__", "__<3>__" and mixed forms like "__(3>__". It does not match
            // "__(13)__", because the bracket must come right before the digits.
            var tagpatten = $@"({labelchar}{{{2}}})[(<]{key1}[)>]({labelchar}{{{2}}})";
            return tagpatten;
        }
        /// <summary>
        /// 得到填空位置
        /// </summary>
        /// <param name="inputtxt"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static MatchCollection getEmptyMatchs(string inputtxt, string pattern)
        {
            try
            {
                // Multiline lets ^ and $ in a pattern match at each line boundary. An invalid
                // pattern throws ArgumentException, which the catch passes on unchanged.
                MatchCollection mactchs = System.Text.RegularExpressions.Regex.Matches(inputtxt, pattern, RegexOptions.Multiline);
                return mactchs;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 遍历知识题集合
        /// </summary>
        /// <param name="emptycode"></param>
        /// <returns></returns>
        public static List<int> GetEmptyQuLst(string emptycode)
        {
            List<int> strarr1 = new List<int>();
            try
            {
                // Splits only on "\r\n", so text that uses bare "\n" line ends stays one line and
                // all its markers are read from it in a single pass.
                var lines = Regex.Split(emptycode, "\r\n", RegexOptions.IgnoreCase);

                foreach (var theline in lines)
                {
                    var pattern = getRegPattenEmpty("_");
                    var matchs = getEmptyMatchs(theline, pattern);
                    if (matchs.Count < 1)
                    {
                        continue;
                    }
                    foreach (System.Text.RegularExpressions.Match m in matchs)
                    {
                        var cnstr = m.Value;
                        // Only underscores are removed before conversion; any other characters the
                        // start tag matched remain in the text given to to_int_0. Results of zero
                        // or less are dropped, while duplicate numbers are kept in line and
                        // position order.
                        var id = cnstr.Replace("_", "").to_int_0();
                        if (id > 0) strarr1.Add(id);
                    }

                }
            }
            catch (Exception e)
            {
                throw (e);
            }
            return strarr1;
        }
        /// <summary>
        /// 得到题干数组
        /// </summary>
        /// <param name="quan"></param>
        /// <returns></returns>
        public static string[] GetQuanArrSpilt(string quan)
        {
            // Splits standard answers into alternatives: "a★b" gives "a" and "b", and "a★" gives
            // "a" and an empty string, which the scoring loops skip.
            Regex reg = new Regex("★");
            return reg.Split(quan);
        }

        /// <summary>
        /// 自动填空
        /// </summary>
        /// <param name="emptycode"></param>
        /// <returns></returns>
        public string GetCodeForAntoEmpty(M_TStTmStQuAn stqu, string emptycode)
        {
            // For each blank, every occurrence of its marker in the code is replaced with the
            // first answer item's text. Blank 2, for example, fills every "__(2)__" and "__<2>__".
            // A blank with no items uses a new M_TStTmStAnSub instead.
            for (int idx = 0; idx < stqu.quanlst.Count(); idx++)
            {
                var quno = stqu.quanlst[idx].quno;
                M_TStTmStAnSub anitem = stqu.quanlst[idx].quanlst.Count() > 0 ? stqu.quanlst[idx].quanlst[0] : new M_TStTmStAnSub();
                var pat1 = getRegPattenEmptyKey(quno, "_");
                emptycode = Regex.Replace(emptycode, pat1, anitem.anitem);
            }
            return emptycode;
        }
        /// <summary>
        /// 流程

        /// </summary>
        /// <param name="stqu"></param>
        /// <param name="stfs"></param>
        /// <param name="codeempty"></param>
        /// <param name="codestud"></param>
        /// <param name="bzxcode"></param>
        /// <returns></returns>
        public PmShiti ProgramPingfeng(M_TStTmStQuAn stqu,
            float stfs, string codeempty, string codestud, bool bzxcode = false)
        {
            // 第1步：初始化题目
            PmShiti pmShiti = new PmShiti();

            //第1.1步：初始化学生答案
            pmShiti = InitTmShitiStandard(stqu, stfs, bzxcode);

            //第2步：根据填空代码得到填空题集合
            this.GetTmShitiLineEmpty(pmShiti, codeempty, bzxcode);

            //第3步：根据学生答案得到学生答案
            this.GetTmShitiLineStud(pmShiti, codestud, bzxcode);

             //第5步：评分
            this.PingfenShitiStud(pmShiti, bzxcode);
            // The object returned is the one InitTmShitiStandard built, filled in place by the
            // three later steps. Those steps only update items already in qulst, matched by Quno,
            // so the order of calls above matters.
            return pmShiti;
        }
        /// <summary>
        /// 初始化题目标准答案
        /// </summary>
        /// <param name="stqu"></param>
        /// <param name="stfs"></param>
        /// <returns></returns>
        public PmShiti InitTmShitiStandard(M_TStTmStQuAn stqu, float stfs, bool bzxcode)
        {
            // Each call starts a new PmShiti, so any earlier scoring state is not reused.
            PmShiti pmShiti = new PmShiti();
            //第1步：总分赋值
            pmShiti.stfs = stfs;
            //第2步：每个知识题目分数初始化化 
            var avgfs = stqu.quanlst.Count() > 0 ? stfs / stqu.quanlst.Count() : 0f;

            for (int idx = 0; idx < stqu.quanlst.Count(); idx++)
            {

                // Only the first answer item of a blank becomes QuAn. Alternatives inside it are
                // separated by ★ and split apart later in PingfenQuestionStudQu.
                var anitem = stqu.quanlst[idx].quanlst.Count() > 0 ? stqu.quanlst[idx].quanlst[0] : new M_TStTmStAnSub();
                // With bzxcode each blank keeps its own stored score instead of the even share, so
                // the blank scores need not add up to stfs. Pffs picks the scoring mode in
                // PingfenQuestionStudQuAn.
                var qu = new PmShitiQu
                {
                    Quno = stqu.quanlst[idx].quno,
                    Pffs = stqu.quanlst[idx].pffs,

                    QuAn = anitem.anitem,
                    StudAn = "",
                    QuFs = bzxcode ? stqu.quanlst[idx].stfs : avgfs,
                    StudFs = 0.0f,
                    StdLine = "",
                    EmptyLine = "",
                    EmptyLineSplitArr = new List<string>(),
                    SplitValue = "",
                    StudLine = "",
                };
                // Items keep the order of stqu.quanlst, and later steps find them by Quno.
                pmShiti.qulst.Add(qu);
            }
            return pmShiti;
        }
        /// <summary>
        /// 根据代码，得到填空代码
        /// </summary>
        /// <param name="pmShiti"></param>
        /// <param name="codeempty"></param>
        /// <returns></returns>
        public void GetTmShitiLineEmpty(PmShiti pmShiti, string codeempty, bool bzxcode)
        {
            // Keeps the raw template text on the result even when no markers are found.
            pmShiti.emptydata = codeempty;
            var lines = Regex.Split(codeempty, "\r\n", RegexOptions.IgnoreCase);
            List<PmShitiQu> qulst = new List<PmShitiQu>();
            foreach (var line in lines)
            {
                // With bzxcode the selectui0 marker shape is searched; otherwise the selectui1
                // shape is.
                var pattern = bzxcode ? getRegPattenZxGj() : getRegPattenEmpty("_");

                var matchs = getEmptyMatchs(line, pattern);
                if (matchs.Count < 1)
                {
                    continue;
                }
                foreach (Match matchitem in matchs)
                {
                    var matchvalued = matchitem.Value;
                    // The line is split using the matched text as a pattern, giving the template
                    // text before and after the marker.
                    var splitarr = Regex.Split(line, matchvalued, RegexOptions.IgnoreCase);
                    // The blank number is the match text with "__", "(" and ")" removed; "__(7)__"
                    // gives 7. Text that is not a number, or is out of Int16 range, throws and
                    // ends the whole grading call.
                    var qu1 = Convert.ToInt16(matchvalued.Replace("__", "").Replace("(", "").Replace(")", ""));
                    if (qu1 > 0)
                    {
                        var qu = new PmShitiQu
                        {
                            Quno = qu1,
                            QuAn = "",
                            StudAn = "",
                            QuFs = 0f,
                            StudFs = 0f,
                            StdLine = "",
                            EmptyLine = line,
                            EmptyLineSplitArr = splitarr.ToList(),
                            SplitValue = matchvalued,
                            StudLine = ""
                        };
                        // A blank number that appears on several lines gives several entries here.
                        qulst.Add(qu);
                    }
                }

            }
            // Only blanks already created from the standard answer get a template line. The first
            // collected entry with a matching number wins, and markers for unknown numbers are
            // ignored.
            for (int idx = 0; idx < pmShiti.qulst.Count(); idx++)
            {
                var line1 = qulst.Find(o => o.Quno == pmShiti.qulst[idx].Quno);
                if (line1 != null)
                {
                    pmShiti.qulst[idx].EmptyLine = line1.EmptyLine;
                    pmShiti.qulst[idx].EmptyLineSplitArr = line1.EmptyLineSplitArr;
                    pmShiti.qulst[idx].SplitValue = line1.SplitValue;
                }
            }
        }
        /// <summary>
        /// Finds, for each blank, the student line that carries its marker, records that line and
        /// then extracts the student's filled text through FengjieStudAnswer. It relies on
        /// GetTmShitiLineEmpty having set EmptyLine first; without one, StudAn stays empty.
        /// </summary>
        public void GetTmShitiLineStud(PmShiti pmShiti, string codestud, bool bzxcode)
        {
            pmShiti.studdata = codestud;
            var lines = Regex.Split(codestud, "\r\n", RegexOptions.IgnoreCase);
            List<PmShitiQu> qulst = new List<PmShitiQu>();
            foreach (var line in lines)
            {
                // Blank lines and lines whose first character starts "//" are skipped. Leading
                // spaces are not trimmed first, so an indented "//" line is still searched.
                if (string.IsNullOrWhiteSpace(line) || line.StartsWith("//"))
                {
                    continue;
                }
                // The bzxcode pattern starts right after a "__" and lazily runs up to the first
                // positive number that sits between "(" and ")", leaving out the ")". For "y =
                // __abc(3)" the match is "abc(3"; for "y = __(3)__" it is "(3". The number must
                // start with 1-9, so "(0)" never matches.
                var pattern = bzxcode ? "(?<=(__))[.\\s\\S]*?(((?<=\\()[1-9][0-9]*(?=\\))))" : getRegPattenEmpty("_");

                var matchs = getEmptyMatchs(line, pattern);
                if (matchs.Count < 1)
                {
                    continue;
                }
                foreach (Match matchitem in matchs)
                {
                    var matchvalued = matchitem.Value;
                    // Angle-bracket markers are rewritten with parentheses, so "<3>" is read the
                    // same way as "(3)".
                    if (matchvalued.Contains("<"))
                        matchvalued = matchvalued.Replace("<", "(").Replace(">", ")");
                    // Regex.Escape makes the split treat the match text literally, so brackets
                    // inside it are not read as regex groups.
                    var studanLst = Regex.Split(line, Regex.Escape(matchvalued), RegexOptions.IgnoreCase);
                    // Takes what follows the last "(" and removes marker characters. "abc(3" gives
                    // "3", and "__(3)__" gives "3". Text that is not a number throws in the
                    // conversion below.
                    var qunostr = matchvalued.Substring(matchvalued.LastIndexOf('(') + 1).Replace("__", "").Replace("(", "").Replace(")", "");
                    var qu1 = Convert.ToInt16(qunostr);
                    if (qu1 > 0)
                    {
                        var qu = new PmShitiQu
                        {
                            Quno = qu1,
                            QuAn = "",
                            StudAn = "",
                            QuFs = 0f,
                            StudFs = 0f,
                            StdLine = "",
                            EmptyLine = "",
                            EmptyLineSplitArr = studanLst.ToList(),
                            SplitValue = matchvalued,
                            StudLine = line
                        };
                        // Only StudLine is copied to the real item below; the split parts held
                        // here are not carried over.
                        qulst.Add(qu);
                    }
                }

            }
            for (int idx = 0; idx < pmShiti.qulst.Count(); idx++)
            {
                // The first student line carrying a blank's number wins, and blanks the student
                // never marked keep an empty StudLine and StudAn.
                var line1 = qulst.Find(o => o.Quno == pmShiti.qulst[idx].Quno);
                if (line1 != null)
                {
                    pmShiti.qulst[idx].StudLine = line1.StudLine;
                    FengjieStudAnswer(pmShiti.qulst[idx], bzxcode);
                }
            }
        }
        /// <summary>
        /// 得到行分
        /// </summary>
        /// <param name="codeline"></param>
        /// <returns></returns>
        public string GetCodeStr(string codeline)
        {
            // Null, empty or whitespace input is returned unchanged, not trimmed.
            if (string.IsNullOrWhiteSpace(codeline)) return codeline;
            // Cuts at the first ";;" and trims: "x = 1 ;; note" gives "x = 1", while a line
            // without ";;" is only trimmed.
            var idx = codeline.IndexOf(";;");
            if (idx >= 0)
            {
                var code = codeline.Substring(0, idx).Trim();
                return code;
            }
            else return codeline.Trim();
        }
        /// <summary>
        /// 拆解学生答案
        /// </summary>
        /// <param name="qu"></param>
        public void FengjieStudAnswer(PmShitiQu qu, bool bzxcode)
        {
            try
            {
                // With no template line for this blank, StudAn keeps whatever it held, which is ""
                // after InitTmShitiStandard.
                if (string.IsNullOrWhiteSpace(qu.EmptyLine)) return;
                var pattern = bzxcode ? getRegPattenZxGj() : getRegPattenEmpty("_");
                var matchs = getEmptyMatchs(qu.EmptyLine, pattern);


                if (matchs != null)
                {
                    if (matchs.Count < 1)
                    {
                        return;
                    }
                    // For each marker, the template line (cut at ";;") is split around the marker,
                    // and each non-blank piece is removed from the student line. For template "y =
                    // __(1)__ + 2" and student "y = x*3 + 2", the left piece removes "y =" and the
                    // right piece removes " + 2", leaving " x*3". With several markers on one
                    // line, StudAn is rewritten each time and keeps the last marker's result.
                    foreach (Match matchitem in matchs)
                    {
                        var emptyline = GetCodeStr(qu.EmptyLine);

                        var splitarr = Regex.Split(emptyline, Regex.Escape(matchitem.Value), RegexOptions.IgnoreCase);
                        var studline = GetCodeStr(qu.StudLine);
                        // idx counts blank pieces too, so when the marker starts the line the
                        // empty first piece still makes the following pieces right-hand ones.
                        int idx = 0;
                        foreach (var item in splitarr)
                        {
                            idx++;
                            if (string.IsNullOrWhiteSpace(item))
                            {
                                continue;
                            }

                            studline = CodeStrReplace(item, studline, idx > 1);
                        }
                        qu.StudAn = studline;
                    }
                }

            }

            catch (Exception e)
            {
                // Any exception, for example a bad pattern built in CodeStrReplace, is printed to
                // the console and stops only this blank, leaving StudAn as it was.
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// 去掉最小特征引号为转义字符
        /// </summary>
        /// <param name="stdan"></param>
        /// <param name="studan"></param>
        /// <returns></returns>
        public string CodeStrReplace(string stdan, string studan, bool bright = false)
        {
            // Only trailing spaces are trimmed; leading spaces stay part of the text to remove.
            stdan = stdan.TrimEnd(' ');
            studan = studan.TrimEnd(' ');

            // Escapes the listed characters so they are matched literally. Any character outside
            // this list reaches the pattern as written.
            var s1 = stdan.Replace("\\", @"\\")
                .Replace("'", @"\'")

                .Replace("+", @"\+")
                .Replace("[", @"\[")
                .Replace("]", @"\]")

                .Replace("*", @"\*")
                .Replace(".", @"\.")
                .Replace(":", @"\:")
                .Replace("\r", @"\r")
                .Replace("\n", @"\n")
                .Replace("\t", @"\t")
                .Replace("(", @"\(")
                .Replace(")", @"\)")
                .Replace("?", @"\?");

            // A left-hand piece removes everything from the start of studan up to and including
            // its first occurrence, because the lazy prefix can cover any text without a ☆. A
            // right-hand piece removes only its first occurrence, since its lazy suffix matches
            // nothing. Only one replacement is made either way.
            if (!bright)
            {
                Regex re = new Regex(@"[^☆]*?" + s1);
                var a2 = re.Replace(studan, "", 1);
                return a2;
            }
            else
            {
                Regex re = new Regex(s1 + @"[^☆]*?");
                var a2 = re.Replace(studan, "", 1);
                return a2;
            }

        }
        /// <summary>
        /// 题干评分
        /// </summary>
        /// <param name="pmshiti"></param> 
        public void PingfenShitiStud(PmShiti pmshiti, bool bzxcode)
        {
            // The total is reset first and rebuilt from each blank, so a repeated call gives the
            // same total rather than doubling it.
            pmshiti.studfs = 0f;
            for (int idx = 0; idx < pmshiti.qulst.Count(); idx++)
            {
                pmshiti.qulst[idx].StudFs = PingfenQuestionStudQu(pmshiti.qulst[idx], bzxcode);
                pmshiti.studfs += pmshiti.qulst[idx].StudFs;
            }
        }
        /// <summary>
        /// 题干评分
        /// </summary>
        /// <param name="qu"></param>
        /// <returns></returns>
        public float PingfenQuestionStudQu(PmShitiQu qu, bool bzxcode)
        {
            // The student answer is compared with each ★ alternative and the best score is kept.
            var thequanarr = GetQuanArrSpilt(qu.QuAn);
            var score = 0f;
            foreach (var quan in thequanarr)
            {
                if (string.IsNullOrWhiteSpace(quan))
                {
                    continue;
                }
                // The same substitutions are applied to both sides on every pass, before anything
                // is compared.
                var quan1 = quan.Replace(CBd.select_tmcs0.selectui3, CBd.select_tmcs0.selectui4);
                var studan1 = qu.StudAn.Replace(CBd.select_tmcs0.selectui5, CBd.select_tmcs0.selectui6);
                var tscors = PingfenQuestionStudQuAn(quan1, studan1, qu.QuFs, qu.Pffs);
                // An exact match returns QuFs itself, so this equality holds and the remaining
                // alternatives are skipped.
                if (tscors > score)
                {
                    score = tscors;
                    if (score == qu.QuFs)
                    {
                        break;
                    }

                }
                // Fallbacks apply only in bzxcode mode and only while nothing has scored yet. Once
                // any alternative gives a positive score, later alternatives are tried only
                // through PingfenQuestionStudQuAn.
                if (bzxcode && score <= 0)
                {

                    // The answer is retried with "__" pairs removed, and a hit earns three
                    // quarters: QuFs 4 gives 3.
                    if (studan1.Contains("__"))
                    {
                        var studan3 = RemoveUnderlineDouble(studan1);
                        var tscors1 = PingfenQuestionStudQuAn(quan1, studan3, qu.QuFs, qu.Pffs);

                        if (tscors1 > score)
                        {
                            score = tscors1 * 0.75f;
                            if (score == qu.QuFs)
                            {
                                break;
                            }

                        }

                    }
                    // Marker text is stripped, and a non-blank remainder gets a similarity score
                    // clamped into 0.1 to 0.5 of QuFs. With QuFs 4, a score of 0.8 gives 2 and
                    // 0.02 gives 0.4. A 0.75 result from the step above is never replaced here,
                    // since FS can reach at most half.
                    var studan2 = RemoveEmptyLabel(studan1);
                    if (!string.IsNullOrWhiteSpace(studan2))
                    {
                        var matcher = new NorteNor.Similar.MatchsMaker(quan1, studan2);
                        var ca1 = (matcher.Score) > 0.5f ? 0.5f : (matcher.Score);
                        ca1 = ca1 < 0.1f ? 0.1f : ca1;
                        var FS = qu.QuFs * ca1;
                        if (FS > score)
                        {
                            score = FS;
                            if (score == qu.QuFs)
                            {
                                break;
                            }

                        }

                        Console.WriteLine($"题干1：{quan}\r\n学生2：{qu.StudAn}\r\n差异3：{matcher.Score}\r\n相似4：{ca1}\r\n分数5：{FS}\r\n全分6：{qu.QuFs}\r\n赋值后7：{score}");
                    }

                }
            }
            // If every alternative is blank, the score stays 0.
            return score;
        }


        /// <summary>
        /// 去除空白标记
        /// </summary>
        /// <param name="studan"></param>
        /// <returns></returns>
        public string RemoveEmptyLabel(string studan)
        {
            try
            {
                // Both marker shapes are removed. If a pattern fails to build or run, the original
                // text is returned.
                var studan2 = studan;
                var tagpatten = getRegPattenZxGj();
                var tagpatten2 = getRegPattenEmpty();
                studan2 = Regex.Replace(studan2, tagpatten, "");
                studan2 = Regex.Replace(studan2, tagpatten2, "");
                return studan2;
            }
            catch (Exception)
            {
                return studan;
            }
        }


        /// <summary>
        /// 去除填空标记
        /// </summary>
        /// <param name="studan"></param>
        /// <returns></returns>
        public string RemoveUnderlineDouble(string studan)
        {
            try
            {
                var studan2 = studan;
                // Removes underscores two at a time from the left, so "a___b" becomes "a_b" and
                // "a____b" becomes "ab".
                var tagpatten2 = "_{2}";
                studan2 = Regex.Replace(studan2, tagpatten2, "");
                return studan2;
            }
            catch (Exception)
            {
                return studan;
            }
        }
        /// <summary>
        /// 题组评分
        /// </summary>
        /// <param name="quan"></param>
        /// <param name="studan"></param>
        /// <param name="pffs"></param>
        /// <returns></returns>
        public float PingfenQuestionStudQuAn(string quan, string studan, float qufs, int pffs)
        {
            var pffs1 = 0f;
            // Only ASCII spaces are removed, so tabs and line breaks still count in the
            // comparison.
            var q1 = getNoEmptyChar(quan);
            var a1 = getNoEmptyChar(studan);
            // Equality ignoring spaces and letter case earns the full score whatever the mode;
            // ToLower follows the current culture.
            if (q1.Equals(a1) || q1.ToLower().Equals(a1.ToLower()))
            {
                pffs1 = qufs;
                return pffs1;
            }

            // Mode 1 compares separator-split tokens, mode 2 compares against expanded
            // alternatives from CjBds, and 0 or any other value gives 0 after a failed direct
            // match.
            switch (pffs)
            {
                case 0: break;
                case 1: pffs1 = PingfenQuestionStudQuAnPffs_1(q1, a1, qufs);
                    break;
                case 2: pffs1 = PingfenQuestionStudQuAnPffs_2(q1, a1, qufs);
                    break;
                default: pffs1 = 0;
                    break;
            }
            return pffs1;
        }
        /// <summary>
        /// 题组评分2
        /// </summary>
        /// <param name="quan"></param>
        /// <param name="studan"></param>
        /// <param name="qufs"></param>
        /// <returns></returns>
        public float PingfenQuestionStudQuAnPffs_2(string quan, string studan, float qufs)
        {
            try
            {
                StringBuilder bdsr = new StringBuilder();
                // Expands the standard answer into candidates, using a throwaway log. Each
                // candidate is compared ignoring spaces but not case, and any one match earns full
                // marks; otherwise the result is 0.
                var bdsstrlst = ProgramHelper.CjBds(quan, bdsr);
                foreach (var bdsstr in bdsstrlst)
                {
                    var q1 = getNoEmptyChar(bdsstr);
                    var a1 = getNoEmptyChar(studan);
                    if (q1.Equals(a1))
                    {
                        return qufs;
                    }
                }
                return 0f;
            }

            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 题组评分1
        /// </summary>
        /// <param name="quan"></param>
        /// <param name="studan"></param>
        /// <returns></returns>
        public float PingfenQuestionStudQuAnPffs_1(string quan, string studan, float qufs)
        {
            var pffs1 = 0f;
            try
            {

                // The lazy +? stops after one character, so each match is a single non-word
                // character.
                var pattern = @"[\W]+?";
                var qulst = Matchs2LstFs_1(quan, pattern);
                var analst = Matchs2LstFs_1(studan, pattern);
                // Every standard token must appear among the student's tokens, in any order. "a,b"
                // against "b+a" earns full marks.
                pffs1 = PingfengLstNoSx(qulst, analst, qufs);
            }
            catch (Exception e)
            {
                throw e;
            }
            return pffs1;
        }

        /// <summary>
        /// Splits text on the first non-word character found in it. "a,b+c" splits on "," into "a"
        /// and "b+c". Text with no non-word character gives an empty list, which PingfengLstNoSx
        /// scores as 0. Each side picks its own separator.
        /// </summary>
        public List<string> Matchs2LstFs_1(string txt, string pattern)
        {
            var matchsx1 = getExpressionMatchs(txt, pattern);
            List<string> qu1 = new List<string>();
            if (matchsx1 != null && matchsx1.Count > 0)
            {
                var pattern2 = MatchPatternFs_1(matchsx1[0].Value);
                var splitarr = Regex.Split(txt, pattern2, RegexOptions.IgnoreCase);
                foreach (var item in splitarr)
                {
                    var a1 = getNoEmptyChar(item);
                    if (!string.IsNullOrWhiteSpace(a1))
                    {
                        qu1.Add(a1);
                    }
                }
            }
            return qu1;
        }

        /// <summary>
        /// 匹配tongyi模式
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public string MatchPatternFs_1(string p)
        {
            // Escaping makes a separator such as "+" or "." split literally instead of acting as a
            // regex operator.
            var p1 = Regex.Escape(p);

            return p1;
        }
        /// <summary>
        /// 计算匹配器
        /// </summary>
        /// <param name="quanlst"></param>
        /// <param name="studanlst"></param>
        /// <param name="qufs"></param>
        /// <returns></returns>
        public float PingfengLstNoSx(List<string> quanlst, List<string> studanlst, float qufs)
        {
            var ptpeifs = 0f;
            // An empty token list on either side scores 0.
            if (quanlst.Count < 1 || studanlst.Count < 1) return ptpeifs;

            var peitongshu = 0;
            for (int idx = 0; idx < quanlst.Count; idx++)
            {
                string pt1;
                // Standard tokens whose position is past the end of the student list are skipped
                // but still count toward the required total, so a student list shorter than the
                // standard list can never earn full marks.
                if (idx > studanlst.Count - 1)
                {
                    continue;
                }
                else
                {
                    // The whole student list is searched, so one student token can match several
                    // equal standard tokens: standard "a","a" against student "a","b" counts 2
                    // matches.
                    pt1 = studanlst.Find(o => o.Equals(quanlst[idx]));
                    if (!string.IsNullOrWhiteSpace(pt1)) peitongshu++;
                }
            }
            // All or nothing: full QuFs only when every standard token matched, otherwise 0.
            if (peitongshu == quanlst.Count) ptpeifs = qufs;
            return ptpeifs;
        }


        /// <summary>
        /// 得到匹配集合
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public MatchCollection getExpressionMatchs(string txt, string pattern)
        {
            try
            {
                // No regex options are used here, unlike getEmptyMatchs, which uses Multiline.
                MatchCollection m_Matches = System.Text.RegularExpressions.Regex.Matches(txt, pattern);
                return m_Matches;
            }

            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns the start index of each occurrence of a one-character string in order; "f(a(b))"
        /// with "(" gives 1 and 3. The leading backslash makes a metacharacter such as "(" or "["
        /// literal.
        /// </summary>
        public List<int> GetCharIndexLst(string text, string ch)
        {
            List<int> cfst = new List<int>();
            try
            {
                var pattern = @"\" + ch;
                var matchs = getExpressionMatchs(text, pattern);
                foreach (Match m1 in matchs)
                {
                    cfst.Add(m1.Index);
                }
            }

            catch (Exception e)
            {
                throw e;
            }
            return cfst;
        }
        /// <summary>
        /// 是否成对
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public int bMatchDoubleCharKh(string text)
        {
            // Returns 1 when the parenthesis counts are equal, 0 when they differ and -1 when the
            // text has none.
            var openidxs = GetCharIndexLst(text, "(");
            var closeidxs = GetCharIndexLst(text, ")");
            return bMatchDoubleChar(openidxs, closeidxs);
        }

        /// <summary>
        /// 是否成对
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public int bMatchDoubleCharZkh(string text)
        {
            // Same as bMatchDoubleCharKh but for square brackets.
            var openidxs = GetCharIndexLst(text, "[");
            var closeidxs = GetCharIndexLst(text, "]");
            return bMatchDoubleChar(openidxs, closeidxs);
        }
        /// <summary>
        /// 是否成对
        /// </summary>
        /// <param name="chidxs11"></param>
        /// <param name="chidxs12"></param>
        /// <returns></returns>
        public int bMatchDoubleChar(List<int> chidxs11, List<int> chidxs12)
        {
            // Only the counts are compared, so "(()" gives 0 and ")(" gives 1. -1 means both lists
            // are empty.
            if (chidxs11.Count > 0 || chidxs12.Count > 0)
            {
                if (chidxs11.Count == chidxs12.Count) return 1;
                else return 0;
            }
            else return -1;

        }
        /// <summary>
        /// 判断tips
        /// </summary>
        /// <param name="bmatchchar"></param>
        /// <param name="op1"></param>
        /// <param name="op2"></param>
        /// <param name="char1shu"></param>
        /// <param name="char2shu"></param>
        /// <returns></returns>
        public string getMatchDoubleCharTips(int bmatchchar, string op1, string op2, int char1shu, int char2shu)
        {

            // Values 1 and 0 produce the count messages; -1 and any other value fall through to
            // the "none found" text built from op1 and op2.
            switch (bmatchchar)
            {
                case 1: return $"{op1}匹配规则成功！Count：{char1shu}={op2}Count：{char2shu}";
                case 0: return $"{op1}匹配规则存在偏差！Count：{char1shu}!!!{op2}Count：{char2shu}";
            }
            return "没有" + op1 + op2 + "符号";
        }

        //是否是等号表达式
        public MatchCollection HasEqualChar(string txt)
        {
            // "\b=\b" needs word characters on both sides of the "=": "a=b" matches, while "a = b"
            // and "a==b" do not.
            var pattern = @"\b=\b";
            try
            {
                MatchCollection isHas = System.Text.RegularExpressions.Regex.Matches(txt, pattern);
                return isHas;
            }

            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 是否包含，单独，赋值等号
        /// </summary>
        /// <param name="quan"></param>
        /// <returns></returns>
        public int HasEqualChar1(string quan)
        {
            // Finds the first lone "=" preceded by "+", "-", "|", ")", "]" or a word character,
            // allowing spaces in between, and returns where that match starts. "x = 1" gives 1, "x
            // += 1" gives 2 and "x == 1" finds no match and gives -1.
            var pattern1 = @"(?<=[+|\-|\w|)|\]])[\s]*?[\=]{1}(?=[^=])";
            var matchsdch1 = Regex.Matches(quan, pattern1);
            if (matchsdch1.Count > 0)
            {
                var matchitem1s = matchsdch1[0];
                var pattern2 = @"(?<=[+|\-|\w|)|\]])[\s]*?[\=]{2}(?=[^=])";
                var matchsdch2 = Regex.Matches(quan, pattern2);
                if (matchsdch2.Count > 0)
                {
                    bool hascom = false;
                    foreach (Match m in matchsdch2)
                    {
                        if (matchitem1s.Index == m.Index)
                        {
                            hascom = true;
                            break;
                        }
                    }
                    // A lone "=" match starting at the same index as a "==" match is reported as
                    // not found.
                    if (hascom) return -1;
                    else return matchitem1s.Index;
                }
                else
                {
                    return matchitem1s.Index;
                }
            }
            else return -1;

        }
        /// <summary>
        /// 是否包含，单独，赋值等号
        /// </summary>
        /// <param name="quan"></param>
        /// <returns></returns>
        public int HasChangeChar(string quan)
        {
            // Returns where the first word directly followed by "++" starts: "i++" gives 0 and "a
            // = count++" gives 4; -1 when there is none.
            var pattern1 = @"[\w]+(?=\+\+)";
            var matchsdch1 = Regex.Matches(quan, pattern1);
            if (matchsdch1.Count > 0)
            {
                var matchitem1s = matchsdch1[0];
                return matchitem1s.Index;
            }
            else return -1;

        }

        /// <summary>
        /// 拆解单词
        /// </summary>
        /// <param name="quan"></param>
        /// <returns></returns>
        public void SplitWords(string quan)
        {
            // A word right before a dot loses its last character through backtracking. "os.path"
            // matches "o" and "path", because "s" alone cannot be shortened to get away from the
            // dot.
            var pattern1 = @"\w+(?!\.)";
            var matchsdch1 = Regex.Matches(quan, pattern1);
            if (matchsdch1.Count > 0)
            {
                StringBuilder boss = new StringBuilder();
                foreach (Match m in matchsdch1)
                {
                    boss.AppendLine(String.Format("[{0}][{1}]", m.Value, m.Index));
                }
            }

        }
        /// <summary>
        /// 更新题集分数
        /// </summary>
        /// <param name="stqu"></param>
        /// <param name="pmshiti"></param>
        /// <returns></returns>
        public void UpdateStQuPingfeng(M_TStTmStQuAn stqu, PmShiti pmshiti)
        {
            // Copies each blank's extracted student answer back into its first answer item. Blanks
            // with no items, or with no matching scored entry, are left unchanged.
            for (int idx = 0; idx < stqu.quanlst.Count(); idx++)
            {
                var studan = pmshiti.qulst.Find(o => o.Quno == stqu.quanlst[idx].quno);
                if (studan != null && stqu.quanlst[idx].quanlst.Count > 0)
                {
                    stqu.quanlst[idx].quanlst[0].anstud = studan.StudAn;
                }
            }
            // Totals and the text report are taken from the scored object, overwriting the earlier
            // values on stqu.
            stqu.stfs = pmshiti.stfs;
            stqu.studfs = pmshiti.studfs;
            stqu.pingfengresult = pmshiti.toTxt();
        }
        /// <summary>
        /// 设置题目分数
        /// </summary>
        /// <param name="fsdata"></param>
        public void ReadTmShitiFs(PmShiti pmShiti, string fsdata)
        {
            try
            {
                // Splits on Environment.NewLine, which is "\r\n" on Windows and "\n" elsewhere.
                var lines = Regex.Split(fsdata, Environment.NewLine, RegexOptions.IgnoreCase);
                foreach (var line in lines)
                {
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        continue;
                    }
                    // Each line is "number,score": "3,2.5" sets blank 3 to 2.5. Lines without
                    // exactly one comma are ignored, and non-numeric parts throw. The score is
                    // parsed using the current culture's decimal separator.
                    var fs1 = Regex.Split(line, ",", RegexOptions.IgnoreCase);
                    if (fs1.Length == 2)
                    {
                        var qu = new PmShitiQu();
                        qu.Quno = Convert.ToInt16(fs1[0]);
                        qu.QuFs = Convert.ToSingle(fs1[1]);
                        // Lines with a zero or negative number or score are skipped. An unknown
                        // blank number adds a new item that carries only these two values.
                        if (qu.Quno > 0 && qu.QuFs > 0f)
                        {
                            var quidx = pmShiti.FindQuIdx(qu.Quno);
                            if (quidx >= 0)
                            {
                                pmShiti.qulst[quidx].QuFs = qu.QuFs;
                            }
                            else
                            {
                                pmShiti.qulst.Add(qu);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 设置标准答案
        /// </summary>
        public void ReadTmShiti(PmShiti pmShiti, string stddata, int filetype)
        {
            // Each piece of the split is searched for selectui1-shaped markers, and what is kept
            // depends on filetype.
            var lines1 = Regex.Split(stddata, CBd.select_tmcs0.selectui7, RegexOptions.IgnoreCase);
            foreach (var line in lines1)
            {

                var pattern = getRegPattenEmpty();
                var matchs = getEmptyMatchs(line, pattern);
                if (matchs.Count < 1)
                {
                    continue;
                }
                foreach (Match matchitem in matchs)
                {
                    var matchvalued = matchitem.Value;
                    var qu = new PmShitiQu();
                    // studarr[0] is the text before the first occurrence of the marker.
                    var studarr = Regex.Split(line, matchvalued, RegexOptions.IgnoreCase);
                    switch (filetype)
                    {
                        // Standard line: the text before the marker with trailing whitespace and
                        // then all trailing semicolons removed, so "x = a + b;;  " gives "x = a +
                        // b". The marker text with only "__" removed must convert to a number, or
                        // the call throws.
                        case 1:
                            //标准题目
                            qu.StdLine = studarr[0].TrimEnd().TrimEnd(';');
                            qu.Quno = Convert.ToInt16(matchvalued.Replace("__", ""));
                            if (qu.Quno > 0)
                            {
                                var idx3 = pmShiti.FindQuIdx(qu.Quno);
                                if (idx3 >= 0)
                                {
                                    pmShiti.qulst[idx3].StdLine = qu.StdLine;
                                }
                                else
                                {
                                    pmShiti.qulst.Add(qu);
                                }
                            }
                            break;
                        // Template line: the whole line is kept, and FengjieAnswerQu later splits
                        // it around the marker.
                        case 2:
                            //填空内容
                            qu.EmptyLine = line;
                            qu.Quno = Convert.ToInt16(matchvalued.Replace("__", ""));
                            if (qu.Quno > 0)
                            {
                                var idx3 = pmShiti.FindQuIdx(qu.Quno);
                                if (idx3 >= 0)
                                {
                                    pmShiti.qulst[idx3].EmptyLine = qu.EmptyLine;
                                }
                                else
                                {
                                    pmShiti.qulst.Add(qu);
                                }
                            }
                            break;
                        // Student line, trimmed like the standard line. Filetype values other than
                        // 1, 2 and 3 change nothing.
                        case 3:
                            qu.StudLine = studarr[0].TrimEnd().TrimEnd(';');
                            qu.Quno = Convert.ToInt16(matchvalued.Replace("__", ""));
                            if (qu.Quno > 0)
                            {
                                var idx3 = pmShiti.FindQuIdx(qu.Quno);
                                if (idx3 >= 0)
                                {
                                    pmShiti.qulst[idx3].StudLine = qu.StudLine;
                                }
                                else
                                {
                                    pmShiti.qulst.Add(qu);
                                }
                            }
                            break;
                    }
                }

            }

        }

        /// <summary>
        /// 总拆解
        /// </summary>
        /// <param name="pmShiti"></param>
        /// <returns></returns>
        public PmShiti FengjieAnswer(PmShiti pmShiti)
        {
            // Runs FengjieAnswerQu on each blank and returns the same object, updated in place.
            for (int idx = 0; idx < pmShiti.qulst.Count(); idx++)
            {
                FengjieAnswerQu(pmShiti.qulst[idx]);
            }
            return pmShiti;
        }
        /// <summary>
        /// 去掉非空
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string getNoEmptyChar(string str)
        {
            // Only U+0020 spaces are removed; a null argument throws NullReferenceException.
            return str.Replace(" ", "");
        }
        /// <summary>
        /// 单个拆解
        /// </summary>
        /// <param name="qu"></param>
        public void FengjieAnswerQu(PmShitiQu qu)
        {
            try
            {
                // Needs both a standard line and a template line; otherwise QuAn and StudAn stay
                // as they were.
                if (string.IsNullOrWhiteSpace(qu.StdLine) || string.IsNullOrWhiteSpace(qu.EmptyLine)) return;
                var matchs = getEmptyMatchs(getNoEmptyChar(qu.EmptyLine), getRegPattenEmpty());
                if (matchs != null)
                {
                    if (matchs.Count < 1)
                    {
                        return;
                    }
                    foreach (Match matchitem in matchs)
                    {
                        // Every occurrence of each template piece is removed, with spaces already
                        // gone. If the template splits into "y=" and "+2", the standard "y=a*b+2"
                        // leaves "a*b", and the student "y = a*b +2" also leaves "a*b". With
                        // several markers, the last one's result is kept.
                        var splitarr = Regex.Split(getNoEmptyChar(qu.EmptyLine), matchitem.Value, RegexOptions.IgnoreCase);
                        var stdan = getNoEmptyChar(qu.StdLine);
                        foreach (var item in splitarr)
                        {
                            if (string.IsNullOrWhiteSpace(item))
                            {
                                continue;
                            }
                            stdan = stdan.Replace(item, "");
                        }
                        qu.QuAn = stdan;

                        var studan = getNoEmptyChar(qu.StudLine);
                        foreach (var item in splitarr)
                        {
                            if (string.IsNullOrWhiteSpace(item))
                            {
                                continue;
                            }
                            studan = studan.Replace(item, "");
                        }
                        qu.StudAn = studan;
                    }
                }

            }

            catch (Exception e)
            {
                // Errors are printed and swallowed, leaving this blank's answers as they were.
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// 得到时体
        /// </summary>
        /// <param name="fsfile"></param>
        /// <param name="stdfile"></param>
        /// <param name="emptyfile"></param>
        /// <param name="studfile"></param>
        /// <returns></returns>
        public PmShiti getShiti(string fsfile, string stdfile, string emptyfile, string studfile)
        {
            try
            {
                // All four files are read before any parsing, so one missing file stops the call
                // before anything is scored.
                PmShiti pmti = new PmShiti();
                pmti.fsdata = ReadFile(fsfile);
                pmti.stddata = ReadFile(stdfile);
                pmti.emptydata = ReadFile(emptyfile);
                pmti.studdata = ReadFile(studfile);
                // Scores go first so items exist, then the standard, template and student lines
                // fill them by number. FengjieAnswer needs the standard and template lines set,
                // and PingfenShiti needs the stripped answers.
                ReadTmShitiFs(pmti, pmti.fsdata);
                ReadTmShiti(pmti, pmti.stddata, 1);
                ReadTmShiti(pmti, pmti.emptydata, 2);
                ReadTmShiti(pmti, pmti.studdata, 3);
                FengjieAnswer(pmti);
                PingfenShiti(pmti);
                return pmti;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 得到时体
        /// </summary>
        /// <param name="fsdata"></param>
        /// <param name="stddata"></param>
        /// <param name="emptydata"></param>
        /// <param name="studdata"></param>
        /// <returns></returns>
        public PmShiti getShitiCode(string fsdata, string stddata, string emptydata, string studdata)
        {
            try
            {
                // Same sequence as getShiti, but with the four texts passed in directly instead of
                // read from files.
                PmShiti pmti = new PmShiti();
                pmti.fsdata = fsdata;
                pmti.stddata = stddata;
                pmti.emptydata = emptydata;
                pmti.studdata = studdata;
                ReadTmShitiFs(pmti, pmti.fsdata);
                ReadTmShiti(pmti, pmti.stddata, 1);
                ReadTmShiti(pmti, pmti.emptydata, 2);
                ReadTmShiti(pmti, pmti.studdata, 3);
                FengjieAnswer(pmti);
                PingfenShiti(pmti);
                return pmti;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 题干评分
        /// </summary>
        /// <param name="pmshiti"></param>
        /// <returns></returns>
        public static void PingfenShiti(PmShiti pmshiti)
        {
            // Resets the total and sums each blank's exact-match score, overwriting earlier StudFs
            // values.
            pmshiti.studfs = 0f;
            for (int idx = 0; idx < pmshiti.qulst.Count(); idx++)
            {
                pmshiti.qulst[idx].StudFs = PingfenQuestion(pmshiti.qulst[idx]);
                pmshiti.studfs += pmshiti.qulst[idx].StudFs;
            }
        }
        /// <summary>
        /// 汇总
        /// </summary>
        /// <param name="pmshiti"></param>
        public static void HzShitiFs(PmShiti pmshiti)
        {
            // Rebuilds both totals from the blanks: scores 2 and 3 with student scores 2 and 0
            // give stfs 5 and studfs 2.
            pmshiti.stfs = 0f;
            pmshiti.studfs = 0f;
            for (int idx = 0; idx < pmshiti.qulst.Count(); idx++)
            {
                pmshiti.stfs += pmshiti.qulst[idx].QuFs;
                pmshiti.studfs += pmshiti.qulst[idx].StudFs;
            }
        }

        /// <summary>
        /// 题干评分
        /// </summary>
        /// <param name="qu"></param>
        /// <returns></returns>
        public static float PingfenQuestion(PmShitiQu qu)
        {
            // Case-sensitive exact equality earns the full score; any difference earns 0. Spacing
            // no longer matters here because FengjieAnswerQu removed spaces from both sides.
            if (qu.QuAn.Equals(qu.StudAn)) return qu.QuFs;
            else return 0f;
        }
    }}
