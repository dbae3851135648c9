/*
 * Breaks a standard-answer expression string into a tree of StAnSubStruct segments and joins
 * per-segment alternatives back into whole expression strings. The constructor stores the trimmed
 * text in StAnswer. GetStAnSubLst then rebuilds StAnSubLst by cutting at qualifying '=' signs, and
 * GetStAnSubLstMore appends pieces cut at another operator. CfNoEqualChar refines a non-operator
 * segment, either by taking off its first bracket group and the operators beside it or by cutting
 * at every operator from OpLst, and it recurses into each piece. GetBdsResult concatenates the
 * ListStAnLst alternatives of the top-level segments as a cartesian product, ConsoleTree renders
 * the tree as text, and the static helpers deep-copy objects by serializing and deserializing
 * them.
 */
using NorteNor.Encode;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace NorteNor.Python
{
    /// <summary>
    /// Each instance works on one answer. FindEqualIdx, GetStAnSubTxt and the split methods all
    /// read StAnswer, which is set by the constructor or later through its setter. Results collect
    /// in StAnSubLst until GetStAnSubLst replaces it.
    /// </summary>
    public class StAnswerPythonHelper
    {
        /// <summary>
        /// Every top-level Start and End index refers to this text. The constructor removes only
        /// ASCII spaces from its ends, so tabs and line breaks stay.
        /// </summary>
        public string StAnswer { get; set; } = "";

        public List<string> ListStAnLst { get; set; } = new List<string>();

        /// <summary>
        /// Top-level entries of the answer. GetStAnSubLst replaces the list, GetStAnSubLstMore
        /// appends to it, and GetBdsResult and ConsoleTree read it. Nested pieces live in each
        /// entry's own StAnSubLst.
        /// </summary>
        public List<StAnSubStruct> StAnSubLst = new List<StAnSubStruct>();

        /// <summary>
        /// These are the operator symbols recognised inside a segment. getOpMatchs, getOpByLeft and
        /// getOpByRight sort them longest first with a stable sort, so the two-character "∥/" is
        /// tried before "∥", and symbols of equal length keep the order listed here.
        /// </summary>
        public List<string> OpLst = new List<string> {
            "←",
            "×",
            "÷",
            "≈",
            "或",
            "且",
            "≥",
            "∈",
            "≤",
            "√",
            "∵",
            "∴",
            "±",
            "∥",
            "∥/",
            "⊥",
            "∽",
            "»",
            "≡",
            "−",
            "∑",
            "→",
            "≈",
            "⌀",
            "∽",
            "∽",
        };

        public static List<string> OpChangeLst = new List<string> { "→", "←", "∴", "∵", "×", "≤", "≥", "≈", "≠", "±" };

        public static List<List<string>> OpSxLst = new List<List<string>>
        {
            new List<string>{ "且" },
            new List<string>{ "⌀" },
            new List<string>{ "÷", "≈", "或", "≥" },
            new List<string>{ "←", "×" },
            new List<string>{ "∽", "∽" },
            new List<string>{ "→" },
            new List<string>{ "⌀" },
            new List<string>{ "≈" },
            new List<string>{ "»", "≡", "−", "∑" },
            new List<string>{ "≤", "√", "∵", "∴", "±", "∥" },
            new List<string>{ "∥/", "⊥", "∽" }
        };



        /// <summary>
        /// Trim(' ') strips spaces only. A null argument throws NullReferenceException before
        /// anything is stored.
        /// </summary>
        public StAnswerPythonHelper(string stanswer)
        {
            this.StAnswer = stanswer.Trim(' ');
        }
        public List<string> GetStandardAnLst(string stdan)
        {
            return new List<string>();
        }
        /// <summary>
        /// 获取符号的正则
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        public string getOpCharRegex(string op)
        {
            // Characters with a meaning in regex syntax are escaped one by one, so "∥/" becomes
            // @"∥\/". The other symbols in OpLst pass through unchanged.
            char[] specChars = @"[]^$.|?*+()/\".ToCharArray();

            char[] ops = op.ToCharArray();
            string opReg = "";
            foreach (char c in ops)
            {
                if (specChars.Contains(c)) opReg += @"\" + c.ToString();
                else opReg += c.ToString();
            }
            // The six space-bounded symbols are then wrapped by GetOpRegex as \s+op\s+, so "×"
            // becomes @"\s+×\s+". Such a symbol matches only with whitespace on both sides, and
            // the match includes that whitespace.
            if (bNeedEmptyOp(opReg)) opReg = GetOpRegex(opReg);

            return opReg;
        }
        public MatchCollection getOpMatchs(string txt)
        {
            // Longest first matters because regex alternation takes the first alternative that
            // fits at a position. Without the sort, "∥" would win over "∥/".
            List<string> oplst = OpLst.OrderByDescending(o => o.Length).ToList();
            string oppattern = "";
            foreach (string op in oplst)
            {
                string opreg = getOpCharRegex(op);
                if (!string.IsNullOrWhiteSpace(oppattern))
                {
                    oppattern += "|";
                }
                // Each alternative gets its own lookarounds, so there is no match right after "∽"
                // or "√∽" or right before "∽". For a space-bounded symbol the lookbehind sits in
                // front of \s+, e.g. (?<!√∽)(?<!∽)\s+÷\s+(?!\∽), so it tests the character before
                // the whitespace.
                oppattern += @"(?<!√∽)(?<!∽)" + opreg + @"(?!\∽)";
            }
            // The assembled pattern is written to standard output on every call.
            Console.WriteLine(oppattern);
            // Matches are found left to right without overlap, and callers cut the text with Index
            // and Value.Length. The Value of a space-bounded operator includes its surrounding
            // whitespace, e.g. " × ".
            MatchCollection mcs = Regex.Matches(txt, oppattern);
            return mcs;
        }
        /// <summary>
        /// 是否需要塞空格进运算符
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        public bool bNeedEmptyOp(string op)
        {
            // This is an exact string comparison, so only these six single symbols return true.
            // Any combined operator string and the empty string return false.
            if (op == "−" ||
                op == "×" ||
                op == "÷" ||
                op == "√" ||
                op == "∽" ||
                op == "⋅"
                ) return true;
            else return false;
        }
        /// <summary>
        /// 获取正则的充满空格的运算符
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        public string GetOpRegex(string op)
        {
            // Space-bounded symbols get \s+ on both sides and no lookarounds here, because
            // getOpMatchs adds those outside. Any other symbol gets the same lookarounds
            // getOpMatchs uses. getOpCharRegex calls this only for space-bounded symbols.
            string re = bNeedEmptyOp(op) ? @"\s+" + op + @"\s+" : @"(?<!√∽)(?<!∽)" + op + @"(?!\∽)";
            return re;
        }
        /// <summary>
        /// 解析p等于号 不需要单词的带=号单等式
        /// </summary>
        /// <returns></returns>
        public int FindEqualIdx(int start)
        {
            // An '=' counts only when neither neighbour is another '=', a '≠', an ASCII or
            // full-width comma, or the full-width colon. The result is the index of the first such
            // '=' at or after start, or -1, so "x=1" gives 1 and "a==b" gives -1.
            string LeftNotChar = "=≠,，：";
            string RightNotChar = "=≠,，：";
            // Texts shorter than two characters never yield an index, even a lone "=".
            if (StAnswer.Length < 2) return -1;
            for (int i = start; i < StAnswer.Length; i++)
            {
                string val = StAnswer.Substring(i, 1);
                // At index 0 only the right neighbour is checked, so "=5" returns 0 while "==5"
                // returns -1.
                if (i == 0)
                {
                    if (val.Equals("="))
                    {
                        if (i == StAnswer.Length - 1) return 0;
                        string rightchar = StAnswer.Substring(i + 1, 1);
                        if (!RightNotChar.Contains(rightchar)) return i;
                    }
                }
                else
                {
                    if (val.Equals("="))
                    {
                        string leftchar = StAnswer.Substring(i - 1, 1);
                        if (!LeftNotChar.Contains(leftchar))
                        {
                            // An '=' in the last position has no right neighbour and is accepted
                            // on its left check alone, so "x=" returns 1.
                            if (StAnswer.Length > i + 1)
                            {
                                string rightchar = StAnswer.Substring(i + 1, 1);
                                if (!RightNotChar.Contains(rightchar)) return i;
                            }
                            else
                            {
                                return i;
                            }
                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// 解析p等于号 不需要单词的带=号单等式
        /// 查找所有等于号的索引
        /// </summary>
        /// <returns></returns>
        public List<int> FindEqualIdxs()
        {
            List<int> equalidxs = new List<int>();

            int start = 0;
            // Each search restarts one past the previous hit, so the indices come out ascending
            // and distinct: "a=b=c" gives [1, 3]. The loop ends as soon as FindEqualIdx returns
            // -1, and a start equal to the length simply finds nothing.
            while (start <= StAnswer.Length)
            {
                int idx = FindEqualIdx(start);
                if (idx >= start)
                {
                    equalidxs.Add(idx);
                    start = idx + 1;
                }
                else break;
            }
            return equalidxs;

        }
        /// <summary>
        /// 获取标准答案的分块
        /// </summary>
        /// <param name="stansub"></param>
        /// <returns></returns>
        public string GetStAnSubTxt(StAnSubStruct stansub)
        {

            // Start and End are inclusive, so Start 2 and End 4 give three characters. A reversed
            // or out-of-range pair, such as End -1 for an empty leading piece, yields "" instead
            // of throwing.
            if (string.IsNullOrWhiteSpace(StAnswer)) return "";
            if (stansub.Start >= 0 && stansub.End >= 0 && stansub.Start <= stansub.End && stansub.End < StAnswer.Length)
                return StAnswer.Substring(stansub.Start, stansub.End - stansub.Start + 1);
            return "";
        }



        /// <summary>
        /// 获取标准答案的列表
        /// </summary>
        public void GetStAnSubLst()
        {
            string op = "═";//模拟等于号
            List<int> eqidxs = FindEqualIdxs();
            // The list is replaced, not appended to. With no qualifying '=' it ends up empty.
            // Because op is one character long, each '=' entry's End equals its Start.
            StAnSubLst = new List<StAnSubStruct>();
            // Trace for "a=b=c" with indices [1, 3]. At i = 0 the loop adds "a" [0,0] and the
            // marker [1,1]. At i = 1 it adds "b" [2,2], the marker [3,3] and the tail "c" [4,4],
            // giving five entries that alternate text and marker.
            for (int i = 0; i < eqidxs.Count; i++)
            {
                if (i == 0)
                {
                    // An '=' at index 0 has no text before it, so the leading piece is skipped.
                    if (eqidxs[i] != 0)
                    {
                        StAnSubStruct stansub0 = new StAnSubStruct();

                        stansub0.Start = 0;
                        stansub0.End = eqidxs[i] - 1;
                        stansub0.StAnSub = GetStAnSubTxt(stansub0);
                        // Text pieces carry the same Op value as the markers. StAnSub tells them
                        // apart, since it is empty only on markers.
                        stansub0.Op = op;
                        stansub0.bEnd = false;
                        StAnSubLst.Add(stansub0);
                    }
                    StAnSubStruct stansub = new StAnSubStruct();
                    stansub.Start = eqidxs[i];
                    stansub.End = eqidxs[i] + op.Length - 1;
                    stansub.StAnSub = "";
                    stansub.Op = op;
                    stansub.bEnd = false;
                    StAnSubLst.Add(stansub);

                    // With a single '=' the tail after it is added here, so "x=1" gives "x", the
                    // marker and "1", while "ab=" stops after the marker.
                    if (i == eqidxs.Count - 1)
                    {
                        if (eqidxs[i] + 1 < StAnswer.Length)
                        {
                            StAnSubStruct stansub0 = new StAnSubStruct();
                            stansub0.Start = eqidxs[i] + 1;
                            stansub0.End = StAnswer.Length - 1;
                            stansub0.StAnSub = GetStAnSubTxt(stansub0);
                            stansub0.Op = op;
                            stansub0.bEnd = false;
                            StAnSubLst.Add(stansub0);
                        }
                    }
                }
                else
                {

                    // Middle pieces are never empty, because FindEqualIdx never accepts two
                    // adjacent '=' signs; this keeps eqidxs[i - 1] + 1 at or below eqidxs[i] - 1.
                    if (i == eqidxs.Count - 1)
                    {
                        StAnSubStruct stansub0 = new StAnSubStruct();
                        stansub0.Start = eqidxs[i - 1] + 1;
                        stansub0.End = eqidxs[i] - 1;
                        stansub0.StAnSub = GetStAnSubTxt(stansub0);
                        stansub0.Op = op;
                        // bEnd marks the piece before the final '=' only when that '=' is the last
                        // character, so "a=b=" sets it on "b". A lone trailing '=', as in "ab=",
                        // takes the i == 0 path and leaves bEnd false.
                        stansub0.bEnd = eqidxs[i] == StAnswer.Length - 1;
                        StAnSubLst.Add(stansub0);

                        StAnSubStruct stansub = new StAnSubStruct();
                        stansub.Start = eqidxs[i];
                        stansub.End = eqidxs[i] + op.Length - 1;
                        stansub.StAnSub = "";
                        stansub.Op = op;
                        stansub.bEnd = false;
                        StAnSubLst.Add(stansub);

                        if (eqidxs[i] < StAnswer.Length - 1)
                        {
                            StAnSubStruct stansubend = new StAnSubStruct();
                            stansubend.Start = eqidxs[i] + 1;
                            stansubend.End = StAnswer.Length - 1;
                            stansubend.StAnSub = GetStAnSubTxt(stansubend);
                            stansubend.Op = op;
                            stansubend.bEnd = false;
                            StAnSubLst.Add(stansubend);
                        }


                    }
                    else
                    {
                        StAnSubStruct stansub0 = new StAnSubStruct();
                        stansub0.Start = eqidxs[i - 1] + 1;
                        stansub0.End = eqidxs[i] - 1;
                        stansub0.StAnSub = GetStAnSubTxt(stansub0);
                        stansub0.Op = op;
                        stansub0.bEnd = false;
                        StAnSubLst.Add(stansub0);

                        StAnSubStruct stansub = new StAnSubStruct();
                        stansub.Start = eqidxs[i];
                        stansub.End = eqidxs[i] + op.Length - 1;
                        stansub.StAnSub = "";
                        stansub.Op = op;
                        stansub.bEnd = false;
                        StAnSubLst.Add(stansub);
                    }

                }
            }

        }

        /// <summary>
        /// Unlike GetStAnSubLst, this appends to StAnSubLst. It adds only the text around each
        /// match, not an entry for the operator, and every piece records op in Op.
        /// </summary>
        public void GetStAnSubLstMore(string op)
        {
            string opreg = getOpCharRegex(op);
            ProgramHelper programhelper = new ProgramHelper();
            // The matches come from ProgramHelper.getExpressionMatchs with the pattern built by
            // getOpCharRegex. When that result is null or empty, nothing is added.
            MatchCollection mcs = programhelper.getExpressionMatchs(StAnswer, opreg);
            if (mcs != null && mcs.Count > 0)
            {
                int opidx = 0;
                int start = 0;
                foreach (Match m in mcs)
                {
                    StAnSubStruct stansub0 = new StAnSubStruct();
                    stansub0.Start = start;
                    // A match at index 0 gives End -1, for which GetStAnSubTxt returns "", but the
                    // piece is still added.
                    stansub0.End = m.Index - 1;
                    stansub0.StAnSub = GetStAnSubTxt(stansub0);
                    stansub0.Op = op;
                    stansub0.bEnd = false;
                    StAnSubLst.Add(stansub0);

                    // The next piece starts right after the matched text, which for space-bounded
                    // symbols includes the whitespace taken by \s+.
                    start = m.Index + m.Value.Length;
                    opidx++;

                    // After the last match, any remaining text becomes the final piece.
                    if (opidx == mcs.Count && start < StAnswer.Length)
                    {
                        StAnSubStruct stansubend = new StAnSubStruct();
                        stansubend.Start = start;
                        stansubend.End = StAnswer.Length - 1;
                        stansubend.StAnSub = GetStAnSubTxt(stansubend);
                        stansubend.Op = op;
                        stansubend.bEnd = false;
                        StAnSubLst.Add(stansubend);
                    }

                }
            }
        }


        /// <summary>
        /// 检查没有=号的StAnSubStruct
        /// 检查所有符号列表
        /// </summary>
        /// <param name="stansub"></param>
        public void CfNoEqualChar(StAnSubStruct stansub)
        {
            // Operator entries are left alone. For other segments, the positions of '(' and ')'
            // are collected and bMatchDoubleChar picks the route: -1 leads to CfNoEqualCharOp and
            // 1 leads to CfNoEqualCharKh.
            if (!stansub.BOp)
            {
                ProgramHelper programhelper = new ProgramHelper();
                List<int> khleftlst = programhelper.GetCharIndexLst(stansub.StAnSub, "(");
                List<int> khrightlst = programhelper.GetCharIndexLst(stansub.StAnSub, ")");
                int onekh = programhelper.bMatchDoubleChar(khleftlst, khrightlst);
                switch (onekh)
                {
                    case -1:
                        CfNoEqualCharOp(stansub);
                        break;
                    case 1:
                        CfNoEqualCharKh(stansub, khleftlst, khrightlst);
                        break;
                    // Any other result throws a plain Exception, which propagates out through
                    // every recursive caller.
                    default: throw new Exception("error!");
                }


            }
        }
        /// <summary>
        /// 获取括号的右距离
        /// </summary>
        /// <param name="khleftlst"></param>
        /// <param name="khrightlst"></param>
        /// <returns></returns>
        public int GetKhRightIdx(List<int> khleftlst, List<int> khrightlst)
        {
            // The result is an index into khrightlst, not a character position. With no '(' it is
            // -1, and with exactly one '(' and one ')' it is 0 without checking their order.
            if (khleftlst.Count < 1) return -1;
            if (khleftlst.Count == 1 && khrightlst.Count == 1) return 0;
            // khtype 1 marks '(' and 2 marks ')'. khidx is the character position, and idx is the
            // position within the bracket's own list, which is what gets returned.
            List<KhStruct> khstructs = new List<KhStruct>();
            for (int i = 0; i < khleftlst.Count; i++)
            {
                KhStruct st = new KhStruct { khtype = 1, khidx = khleftlst[i], idx = i };
                khstructs.Add(st);
            }
            for (int i = 0; i < khrightlst.Count; i++)
            {
                KhStruct st = new KhStruct { khtype = 2, khidx = khrightlst[i], idx = i };
                khstructs.Add(st);
            }
            // Both kinds are merged by character position and scanned with a stack. Trace for
            // "(a+(b))+c": '(' at 0 and '(' at 3 are pushed, ')' at 5 pops to depth 1, and ')' at
            // 6 finds depth 1 and returns 1, i.e. khrightlst[1] = 6.
            List<KhStruct> orderkhstructs = khstructs.OrderBy(o => o.khidx).ToList();
            Stack<KhStruct> khstack = new Stack<KhStruct>();
            foreach (KhStruct khstruct in orderkhstructs)
            {
                if (khstruct.khtype == 1)
                {

                    khstack.Push(khstruct);
                }
                else
                {
                    // The closing ')' is returned before popping. A ')' with no open '(' is
                    // ignored, and if the first group never closes the result is -1.
                    if (khstack.Count == 1) return khstruct.idx;
                    if (khstack.Count > 0) khstack.Pop();
                }
            }
            return -1;
        }
        /// <summary>
        /// 查找StAnSubStruct是否包含括号结构(Kh代表括号英文th
        /// </summary>
        /// <param name="stansub"></param>
        /// <param name="khleftlst"></param>
        /// <param name="khrightlst"></param>
        public void CfNoEqualCharKh(StAnSubStruct stansub, List<int> khleftlst, List<int> khrightlst)
        {
            Console.WriteLine("CfNoEqualCharKh stansub.StAnSub:" + stansub.StAnSub);
            // Only the first '(' is examined. Brackets after its group are reached through the
            // recursive CfNoEqualChar call on the right-hand piece.
            int khlidx = 0;

            int khridx = GetKhRightIdx(khleftlst, khrightlst);
            // If the first '(' has no closing ')', stansub gets no children.
            if (khridx < 0) return;


            if (khleftlst[khlidx] == 0) //左边第一个是括号
            {
                // The inner text excludes both brackets, so "(a) × b" gives "a" at [1,1] and "()"
                // gives "" with End one below Start. These positions are within stansub.StAnSub.
                string bracketstr = stansub.StAnSub.Substring(khleftlst[khlidx] + 1, khrightlst[khridx] - khleftlst[khlidx] - 1);
                Console.WriteLine("CfNoEqualCharKh bracketstr:" + bracketstr);
                StAnSubStruct bracket = new StAnSubStruct();
                bracket.Start = khleftlst[khlidx] + 1;
                bracket.End = khrightlst[khridx] - 1;
                bracket.StAnSub = bracketstr;
                bracket.Op = "";
                bracket.KhType = 1;
                bracket.bEnd = false;
                // The bracket content is split recursively before it is attached, so it keeps its
                // own children. Its KhType of 1 is what ConsoleTree frames.
                CfNoEqualChar(bracket);
                stansub.StAnSubLst.Add(bracket);
                // This holds for any position inside the text. When ')' is the last character,
                // strright is empty, getOpByLeft returns "", and nothing more is added.
                if (khrightlst[khridx] < stansub.StAnSub.Length)//右括号右侧有运算符
                {
                    // Everything after ')' is taken, so "(a) × b" gives " × b".
                    string strright = stansub.StAnSub.Substring(khrightlst[khridx] + 1, stansub.StAnSub.Length - 1 - (khrightlst[khridx] + 1) + 1);
                    Console.WriteLine("CfNoEqualCharKh strright:" + strright);
                    string opright = getOpByLeft(strright);
                    // A space-bounded operator is matched with the space before it.
                    int opsp = bNeedEmptyOp(opright) ? 1 : 0;
                    // strright1 drops the optional space and the operator but keeps any whitespace
                    // after it: " × b" gives opright "×", opsp 1 and strright1 " b". With no
                    // operator, opsp is 0 and strright1 equals strright.
                    string strright1 = strright.Substring(opsp + opright.Length, strright.Length - opsp - opright.Length);
                    Console.WriteLine("CfNoEqualCharKh oprigth:" + opright + " " + strright1);
                    if (!string.IsNullOrWhiteSpace(opright))
                    {
                        StAnSubStruct operator1 = new StAnSubStruct();
                        // The operator's positions add back the ')' index and the skipped space,
                        // so for "(a) × b" the entry is [4,4], where '×' sits.
                        operator1.Start = khrightlst[khridx] + 1 + opsp;
                        operator1.End = khrightlst[khridx] + 1 + opsp + opright.Length - 1;
                        operator1.StAnSub = "";
                        operator1.Op = opright;
                        operator1.KhType = 0;
                        operator1.bEnd = false;
                        stansub.StAnSubLst.Add(operator1);
                    }

                    if (!string.IsNullOrWhiteSpace(strright1))
                    {
                        StAnSubStruct rightStAnSubSub = new StAnSubStruct();
                        rightStAnSubSub.Start = khrightlst[khridx] + 1 + opsp + opright.Length;
                        rightStAnSubSub.End = khrightlst[khridx] + 1 + opsp + opright.Length + strright1.Length - 1;
                        rightStAnSubSub.StAnSub = strright1;
                        rightStAnSubSub.Op = "";
                        rightStAnSubSub.KhType = 0;
                        rightStAnSubSub.bEnd = false;
                        // The right piece is split recursively. If it produced children, they are
                        // spliced in directly with Start and End still relative to the piece they
                        // were cut from; otherwise the piece itself is added.
                        CfNoEqualChar(rightStAnSubSub);
                        if (rightStAnSubSub.StAnSubLst.Count > 0)
                            stansub.StAnSubLst.AddRange(rightStAnSubSub.StAnSubLst);
                        else
                            stansub.StAnSubLst.Add(rightStAnSubSub);
                    }


                }
            }
            else //左边第一个不是括号
            {
                // This is the text before the first '(', which is never empty in this branch.
                string strleft = stansub.StAnSub.Substring(0, khleftlst[khlidx]);
                Console.WriteLine("CfNoEqualCharKh strleft:" + strleft);

                // Only an operator touching the '(' is taken off the left text. For
                // whitespace-bound operators the space next to the bracket must be present and is
                // taken off with the operator, e.g. "2 × (" yields "×" and leaves "2 ".
                string opleft = getOpByRight(strleft);
                // With no operator at the end, opleft is "" and nothing is removed, so "2(" keeps
                // "2".
                string strleft1 = strleft.Substring(0, strleft.Length - opleft.Length - (bNeedEmptyOp(opleft) ? 1 : 0));

                Console.WriteLine("CfNoEqualCharKh oplef:" + opleft + " " + strleft1);

                // Whitespace-only left text, as in " (a)", is dropped instead of being kept as a
                // piece.
                if (!string.IsNullOrWhiteSpace(strleft1))
                {
                    StAnSubStruct leftStAnSubSub = new StAnSubStruct();
                    leftStAnSubSub.Start = 0;
                    leftStAnSubSub.End = strleft1.Length - 1;
                    leftStAnSubSub.StAnSub = strleft1;
                    leftStAnSubSub.Op = "";
                    leftStAnSubSub.KhType = 0;
                    leftStAnSubSub.bEnd = false;
                    CfNoEqualChar(leftStAnSubSub);
                    if (leftStAnSubSub.StAnSubLst.Count > 0)
                    {
                        stansub.StAnSubLst.AddRange(leftStAnSubSub.StAnSubLst);
                    }
                    else
                    {
                        stansub.StAnSubLst.Add(leftStAnSubSub);
                    }
                }

                if (!string.IsNullOrWhiteSpace(opleft))
                {
                    StAnSubStruct operator1 = new StAnSubStruct();
                    // The operator starts where strleft1 ends, so for "2 × (" its Start is 2, the
                    // index of '×'.
                    operator1.Start = strleft1.Length;
                    operator1.End = strleft1.Length + opleft.Length - 1;
                    operator1.StAnSub = "";
                    operator1.Op = opleft;
                    operator1.KhType = 0;
                    operator1.bEnd = false;
                    stansub.StAnSubLst.Add(operator1);
                }



                string bracketstr = stansub.StAnSub.Substring(khleftlst[khlidx] + 1, khrightlst[khridx] - khleftlst[khlidx] - 1);
                Console.WriteLine("CfNoEqualCharKh strleft:" + strleft);
                StAnSubStruct bracket = new StAnSubStruct();
                bracket.Start = khleftlst[khlidx] + 1;
                bracket.End = khrightlst[khridx] - 1;
                bracket.StAnSub = bracketstr;
                bracket.Op = "";
                bracket.KhType = 1;
                bracket.bEnd = false;
                CfNoEqualChar(bracket);
                stansub.StAnSubLst.Add(bracket);
                // Here the right part is handled only when text follows ')'. For "2 × (a)" the
                // entries therefore end with the bracket holding "a".
                if (khrightlst[khridx] < stansub.StAnSub.Length - 1)//右括号右侧有运算符
                {
                    string strright = stansub.StAnSub.Substring(khrightlst[khridx] + 1, stansub.StAnSub.Length - 1 - (khrightlst[khridx] + 1) + 1);
                    Console.WriteLine("CfNoEqualCharKh strright:" + strright);
                    string opright = getOpByLeft(strright);
                    int opsp = bNeedEmptyOp(opright) ? 1 : 0;
                    string strright1 = strright.Substring(opsp + opright.Length, strright.Length - opsp - opright.Length);
                    Console.WriteLine("CfNoEqualCharKh oprigth:" + opright + " " + strright1);
                    if (!string.IsNullOrWhiteSpace(opright))
                    {
                        StAnSubStruct operator1 = new StAnSubStruct();
                        operator1.Start = khrightlst[khridx] + 1 + opsp;
                        operator1.End = khrightlst[khridx] + 1 + opsp + opright.Length - 1;
                        operator1.StAnSub = "";
                        operator1.Op = opright;
                        operator1.KhType = 0;
                        operator1.bEnd = false;
                        stansub.StAnSubLst.Add(operator1);
                    }

                    if (!string.IsNullOrWhiteSpace(strright1))
                    {
                        StAnSubStruct rightStAnSubSub = new StAnSubStruct();
                        rightStAnSubSub.Start = khrightlst[khridx] + 1 + opsp + opright.Length;
                        rightStAnSubSub.End = khrightlst[khridx] + 1 + opsp + opright.Length + strright1.Length - 1;
                        rightStAnSubSub.StAnSub = strright1;
                        rightStAnSubSub.Op = "";
                        rightStAnSubSub.KhType = 0;
                        rightStAnSubSub.bEnd = false;
                        CfNoEqualChar(rightStAnSubSub);
                        if (rightStAnSubSub.StAnSubLst.Count > 0)
                        {
                            stansub.StAnSubLst.AddRange(rightStAnSubSub.StAnSubLst);
                        }
                        else
                        {
                            stansub.StAnSubLst.Add(rightStAnSubSub);
                        }
                    }


                }
            }


        }
        /// <summary>
        /// 查找StAnSubStruct是否包含运算符
        /// </summary>
        /// <param name="stansub"></param>
        public void CfNoEqualCharOp(StAnSubStruct stansub)
        {
            // Children are built from the matches in order: the text before the first match unless
            // it starts at 0, then for each match the text since the previous match followed by
            // its operator entry, then the text after the last match. With no match, stansub gets
            // no children.
            MatchCollection mcs = getOpMatchs(stansub.StAnSub);

            if (mcs == null || mcs.Count < 1) return;
            int opidx = 0;
            // Trace for "x ≥ 3 或 y": matches at 2 and 6 give "x " [0,1], "≥" [2,2], " 3 " [3,5],
            // "或" [6,6] and " y" [7,8]. A space-bounded symbol takes its spaces, so "2 × 3" gives
            // "2", " × " and "3".
            foreach (Match m in mcs)
            {
                if (opidx == 0)
                {
                    if (m.Index > 0)
                    {
                        StAnSubStruct onesub0 = new StAnSubStruct();
                        onesub0.Start = 0;
                        onesub0.End = m.Index - 1;
                        string onesubval0 = stansub.StAnSub.Substring(onesub0.Start, onesub0.End - onesub0.Start + 1);
                        onesub0.StAnSub = onesubval0;
                        onesub0.Op = "";
                        onesub0.KhType = 0;
                        onesub0.bEnd = false;
                        stansub.StAnSubLst.Add(onesub0);
                    }


                    StAnSubStruct stansub0 = new StAnSubStruct();
                    stansub0.Start = m.Index;
                    stansub0.End = m.Index + m.Value.Length - 1;
                    stansub0.StAnSub = "";
                    // Op stores the matched text, so a space-bounded operator keeps its whitespace
                    // here, unlike the bare symbol stored by CfNoEqualCharKh.
                    stansub0.Op = m.Value;
                    stansub0.KhType = 0;
                    stansub0.bEnd = false;
                    stansub.StAnSubLst.Add(stansub0);


                    if (opidx == mcs.Count - 1)
                    {
                        if (m.Index < stansub.StAnSub.Length - 1)
                        {
                            StAnSubStruct onesub = new StAnSubStruct();
                            onesub.Start = m.Index + m.Value.Length;
                            onesub.End = stansub.StAnSub.Length - 1;
                            string onesubval = stansub.StAnSub.Substring(onesub.Start, onesub.End - onesub.Start + 1);
                            onesub.StAnSub = onesubval;
                            onesub.Op = "";
                            onesub.KhType = 0;
                            onesub.bEnd = false;
                            stansub.StAnSubLst.Add(onesub);
                        }
                    }
                }
                else
                {
                    // Text between two matches runs from the end of the previous match to just
                    // before this one. Two touching matches, as in "≥≤", yield an empty text
                    // piece.
                    Match lastmt = mcs[opidx - 1];
                    StAnSubStruct twosub = new StAnSubStruct();
                    twosub.Start = lastmt.Index + lastmt.Value.Length;
                    twosub.End = m.Index - 1;
                    string twosubval = stansub.StAnSub.Substring(twosub.Start, twosub.End - twosub.Start + 1);
                    twosub.StAnSub = twosubval;
                    twosub.Op = "";
                    twosub.KhType = 0;
                    twosub.bEnd = false;
                    stansub.StAnSubLst.Add(twosub);


                    StAnSubStruct stansub0 = new StAnSubStruct();
                    stansub0.Start = m.Index;
                    stansub0.End = m.Index + m.Value.Length - 1;
                    stansub0.StAnSub = "";
                    stansub0.Op = m.Value;
                    stansub0.KhType = 0;
                    stansub0.bEnd = false;
                    stansub.StAnSubLst.Add(stansub0);

                    if (opidx == mcs.Count - 1)
                    {
                        if (m.Index < stansub.StAnSub.Length - 1)
                        {
                            StAnSubStruct onesub = new StAnSubStruct();
                            onesub.Start = m.Index + m.Value.Length;
                            onesub.End = stansub.StAnSub.Length - 1;
                            string onesubval = stansub.StAnSub.Substring(onesub.Start, onesub.End - onesub.Start + 1);
                            onesub.StAnSub = onesubval;
                            onesub.Op = "";
                            onesub.KhType = 0;
                            onesub.bEnd = false;
                            stansub.StAnSubLst.Add(onesub);
                        }
                    }
                }


                opidx++;
            }
        }
        /// <summary>
        /// 获取字符串最左边的操作符
        /// </summary>
        /// <param name="txt"></param>
        /// <returns></returns>
        public string getOpByLeft(string txt)
        {
            // Longest symbols are tried first, and a space-bounded symbol must be preceded by one
            // space. So " × b" returns "×" and "×b" returns "", and the space is never part of the
            // result.
            List<string> ops = this.OpLst.OrderByDescending(o => o.Length).ToList();
            for (int i = 0; i < ops.Count; i++)
            {
                string opval = bNeedEmptyOp(ops[i]) ? @" " + ops[i] : ops[i];
                if (txt.StartsWith(opval))
                {
                    return ops[i];
                }
            }
            return "";
        }
        /// <summary>
        /// 获取字符串最右边的操作符
        /// </summary>
        /// <param name="txt"></param>
        /// <returns></returns>
        public string getOpByRight(string txt)
        {
            // This mirrors getOpByLeft at the end of the text: "2 × " returns "×", while "2 ×",
            // which lacks the trailing space, finds nothing.
            List<string> ops = this.OpLst.OrderByDescending(o => o.Length).ToList();
            for (int i = 0; i < ops.Count; i++)
            {
                string opval = bNeedEmptyOp(ops[i]) ? ops[i] + @" " : ops[i];
                if (txt.EndsWith(opval))
                {
                    return ops[i];
                }
            }
            return "";
        }
        /// <summary>
        /// 返回左值列表
        /// </summary>
        /// <param name="stansublst"></param>
        /// <returns></returns>
        public List<int> GetOpidxLst(List<StAnSubStruct> stansublst)
        {
            // Collects the positions of operator entries in stansublst, in ascending order.
            List<int> rs = new List<int>();
            for (int i = 0; i < stansublst.Count; i++)
            {
                if (stansublst[i].BOp) rs.Add(i);
            }
            return rs;
        }
        /// <summary>
        /// 返回左值括号列表
        /// </summary>
        /// <param name="stansublst"></param>
        /// <param name="opidxlst"></param>
        /// <returns></returns>
        public List<int> GetOpKhidxLst(List<StAnSubStruct> stansublst, List<int> opidxlst)
        {
            // Keeps only the positions whose entry has Op "~". Every value in opidxlst must be a
            // valid index into stansublst.
            List<int> rs = new List<int>();
            foreach (int opidx in opidxlst)
            {
                if (stansublst[opidx].Op == "~") rs.Add(opidx);
            }
            return rs;
        }
        /// <summary>
        /// 逆向获取括号左值算式的结果
        /// </summary>
        /// <param name="stansublst"></param>
        /// <param name="startidx"></param>
        /// <returns></returns>
        public List<string> GetResultOpKh(List<StAnSubStruct> stansublst, int startidx)
        {
            // This recurses to the end of the list. The last entry's ListStAnLst is the seed, and
            // each earlier entry is joined in front of it by GetGetResultWithLeftRightresultlst.
            // startidx must be a valid index, and the recursion depth grows with the number of
            // entries after it.
            if (startidx < stansublst.Count - 1)
            {
                List<string> resultsublst = GetResultOpKh(stansublst, startidx + 1);
                List<string> result;
                if (stansublst[startidx].BOp)
                    result = GetGetResultWithLeftRightresultlst(stansublst[startidx], resultsublst);
                else
                    result = GetGetResultWithLeftRightresultlst(stansublst[startidx], resultsublst);
                return result;
            }
            else
            {
                return stansublst[startidx].ListStAnLst;
            }
        }
        /// <summary>
        /// 顺向获取括号左值算式的结果
        /// </summary>
        /// <param name="stansublst"></param>
        /// <param name="startidx"></param>
        /// <returns></returns>
        public List<string> GetResultNoOpKh(List<StAnSubStruct> stansublst, int startidx)
        {
            // Trace for the entries {"1","2"}, operator "×" and {"3"}: the last gives {"3"}, the
            // operator gives {"×3"}, and the first gives {"1×3", "2×3"}. The count is the product
            // of the list sizes of the non-operator entries.
            if (startidx < stansublst.Count - 1)
            {
                List<string> resultsublst = GetResultNoOpKh(stansublst, startidx + 1);
                List<string> result = GetGetResultWithLeftRightresultlst(stansublst[startidx], resultsublst);
                return result;
            }
            else
            {
                return stansublst[startidx].ListStAnLst;
            }
        }



        /// <summary>
        /// 返回两个 和单个list的算式的左右算式连接结果
        /// </summary>
        /// <param name="left"></param>
        /// <param name="rightresultsublst"></param>
        /// <returns></returns>
        public List<string> GetGetResultWithLeftRightresultlst(StAnSubStruct left, List<string> rightresultsublst)
        {
            // An operator entry is prefixed to every right result. Otherwise each left alternative
            // is paired with each right one, with the left order outermost, so 2 and 3
            // alternatives give 6 strings and an empty side gives none.
            List<string> resultlst = new List<string>();
            if (left.BOp)
            {
                foreach (string rightresult in rightresultsublst)
                {
                    string result = left.Op + rightresult;
                    resultlst.Add(result);
                }
            }
            else
            {
                foreach (string leftresult in left.ListStAnLst)
                {
                    foreach (string rightresult in rightresultsublst)
                    {
                        string result = leftresult + rightresult;
                        resultlst.Add(result);
                    }
                }
            }
            return resultlst;
        }
        /// <summary>
        /// 返回两个list的算式的左右算式连接结果
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public List<string> GetGetResultWithLeftRight(StAnSubStruct left, StAnSubStruct right)
        {
            // This applies the same joining to two entries, with one extra case: a non-operator
            // left followed by an operator right appends the operator to each left alternative.
            // When both are operators, only the left branch runs, using right.ListStAnLst.
            List<string> resultlst = new List<string>();
            if (left.BOp)
            {
                foreach (string rightresult in right.ListStAnLst)
                {
                    string result = left.Op + rightresult;
                    resultlst.Add(result);
                }
            }
            else
            {
                if (right.BOp)
                {
                    foreach (string leftresult in left.ListStAnLst)
                    {
                        string result = leftresult + right.Op;
                        resultlst.Add(result);
                    }
                }
                else
                {
                    foreach (string leftresult in left.ListStAnLst)
                    {
                        foreach (string rightresult in right.ListStAnLst)
                        {
                            string result = leftresult + rightresult;
                            resultlst.Add(result);
                        }
                    }
                }


            }

            return resultlst;
        }
        /// <summary>
        /// AnSubLst的复制
        /// 一定是N>=1
        /// </summary>
        /// <returns></returns>
        public List<string> GetBdsResult()
        {
            // This reads StAnSubLst, so a split must have run first, and it combines whatever
            // ListStAnLst each entry already holds.
            List<string> resultlst = new List<string>();
            if (StAnSubLst.Count < 1) return resultlst;
            // A single entry's ListStAnLst is returned directly, without a new list being built.
            if (StAnSubLst.Count == 1) return StAnSubLst[0].ListStAnLst;
            // Two entries are joined inline by the same rules as GetGetResultWithLeftRight.
            if (StAnSubLst.Count == 2)
            {
                StAnSubStruct left = StAnSubLst[0];
                StAnSubStruct right = StAnSubLst[1];
                if (left.BOp)
                {
                    foreach (string rightresult in right.ListStAnLst)
                    {
                        string result = left.Op + rightresult;
                        resultlst.Add(result);
                    }
                }
                else
                {
                    if (right.BOp)
                    {
                        foreach (string leftresult in left.ListStAnLst)
                        {
                            string result = leftresult + right.Op;
                            resultlst.Add(result);
                        }
                    }
                    else
                    {
                        foreach (string leftresult in left.ListStAnLst)
                        {
                            foreach (string rightresult in right.ListStAnLst)
                            {
                                string result = leftresult + rightresult;
                                resultlst.Add(result);
                            }
                        }
                    }
                }

                return resultlst;
            }

            // Three or more entries go through GetResultNoOpKh from index 0, which joins them from
            // the right end backwards.
            resultlst = GetResultNoOpKh(StAnSubLst, 0);
            return resultlst;
        }
        #region ConsoleTree
        /// <summary>
        /// 获取缩进字符
        /// </summary>
        /// <param name="dep"></param>
        /// <returns></returns>
        public string getDeepStr(int dep)
        {
            // Each level adds the four-character "|   ", so dep 2 gives eight characters.
            string depstr = "";
            for (int d = 0; d < dep; d++)
            {
                depstr += "|   ";
            }
            return depstr;
        }
        /// <summary>
        /// Renders every top-level entry at depth 0 and concatenates the results. Nothing is
        /// printed here; the returned builder holds the text.
        /// </summary>
        public StringBuilder ConsoleTree()
        {
            StringBuilder treestr = new StringBuilder();
            foreach (StAnSubStruct stansub in StAnSubLst)
            {
                treestr.Append(ConsoleTree(stansub, 0));
            }
            return treestr;
        }
        public StringBuilder ConsoleTree(StAnSubStruct stansub, int deep)
        {
            StringBuilder treestr = new StringBuilder();
            // deep is multiplied by 4 before getDeepStr, so each tree level indents by 16
            // characters and depth 2 indents by 32.
            string depstr = getDeepStr(deep * 4);
            // A bracket entry prints a framed header with its text and a closing-frame line before
            // its children, and an "(KHJS)" line after them. An operator prints "|(Op)" plus its
            // Op, and any other entry prints its text.
            if (stansub.KhType == 1)
            {
                treestr.AppendLine(depstr + "┏┯(KH)" + stansub.StAnSub + "┯┓");
                treestr.AppendLine(depstr + "┗┷(JS)┷┛");


            }
            else
            {
                if (stansub.BOp)
                {
                    treestr.AppendLine(depstr + "|(Op)" + stansub.Op);


                }
                else
                {
                    treestr.AppendLine(depstr + stansub.StAnSub);
                }
            }

            // Children are rendered one level deeper and appended in order, so the output follows
            // the tree depth-first.
            foreach (StAnSubStruct sub in stansub.StAnSubLst)
            {
                int curdeep = deep + 1;
                StringBuilder subsb = ConsoleTree(sub, curdeep);
                treestr.Append(subsb);
            }



            if (stansub.KhType == 1)
            {
                treestr.AppendLine(depstr + "(KHJS)");
            }
            return treestr;
        }
        #endregion
        #region Object2str
        #region toTxt
        /// <summary>
        /// SerializersHelper.Object2StringBase64 does the serialization, with bencode passed
        /// through. Any exception it throws is caught, and "" is returned.
        /// </summary>
        public static string toTxt<T>(T obj, bool bencode = true)
        {
            try
            {
                string objstr = SerializersHelper.Object2StringBase64(obj, bencode);
                return objstr;
            }
            catch
            {
                return "";
            }
        }
        #endregion
        #region initTxt

        /// <summary>
        /// Null or "" input, a null deserialization result and any exception all give default(T),
        /// which is null for reference types and 0 for int.
        /// </summary>
        public static T initTxt<T>(string txt, bool bencode = true)
        {
            try
            {
                if (txt == null || txt == "") return default(T);
                T obj = SerializersHelper.String2ObjcecBase64<T>(txt, bencode);
                if (obj == null)
                {
                    obj = default(T);
                }
                return obj;
            }
            catch
            {
                return default(T);
            }
        }
        #endregion
        #region

        /// <summary>
        /// Copies by a round trip through toTxt and initTxt with bencode true, so T has to be a
        /// type SerializersHelper can write and read back. A null input, an empty serialized string
        /// or any failure returns default(T).
        /// </summary>
        public static T DeepCopyObject<T>(T obj)
        {
            try
            {
                if (obj == null)
                {
                    return default(T);
                }
                string json = toTxt(obj);
                if (json == "") return default(T);
                T result = initTxt<T>(json);
                return result;
            }
            catch (Exception)
            {
                return default(T);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Joins the escaped pattern of each OpLst symbol with '|' in list order. It skips the
        /// longest-first sort and the lookarounds used by getOpMatchs, and space-bounded symbols
        /// appear as \s+op\s+.
        /// </summary>
        public string GetOpPattern()
        {
            string oppattern = "";
            foreach (string op in OpLst)
            {
                // The separator is added only once the pattern is non-empty, so no '|' leads it.
                if (!string.IsNullOrWhiteSpace(oppattern)) oppattern += "|";
                oppattern += getOpCharRegex(op);
            }
            return oppattern;
        }

    }
}
