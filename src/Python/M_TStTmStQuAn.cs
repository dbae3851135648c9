/*
 * Models one question with scores, tip text and a list of M_TStTmStQunoAn entries. to_TmStQuStr
 * joins the header fields with psp_splitchar.小问 and embeds the entries joined by
 * psp_splitchar.问号回答. It then optionally encodes the result with PythonHelper.encode_kd.
 * init_TmStQuStr reverses this, and parsing descends from init_TmStQuAnStr to
 * M_TStTmStQunoAn.init_StAnStr, then init_QuAnStr, then M_TStTmStAnSub.init_str. Each level splits
 * on its own separator.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;

using NorteNor.Python;

namespace NorteNor.Python
{
    public class M_TStTmStQuAn
    {

        public string qid = "";
        /// <summary>
        /// 题目类型（单元重难点，任务串）
        /// </summary>
        public string stype = "";
        /// <summary>
        /// 解题思路，命题思路
        /// </summary>
        public string tip = "";
        public string tipvideo = "";
        /// <summary>
        /// 题目分数
        /// </summary>
        public float stfs = 0;
        /// <summary>
        /// 学生题目分数
        /// </summary>
        public float studfs = 0;
        /// <summary>
        /// 老师对学生作答点评代码
        /// </summary>
        public string pingfengcode = "";
        /// <summary>
        /// Neither serialised, parsed nor reset by init; it lives only in memory.
        /// </summary>
        public string pingfengresult = "";

        /// <summary>
        /// 题目作答情况列表
        /// </summary>
        public List<M_TStTmStQunoAn> quanlst = new List<M_TStTmStQunoAn>();
        /// <summary>
        /// 学生是否已经根据题目要求作答
        /// </summary>
        public bool bstudan = false;

        public M_TStTmStQuAn()
        {
            init();
        }

        /// <summary>
        /// Parses an encoded string; with fewer than seven fields the object ends up in the init
        /// state.
        /// </summary>
        public M_TStTmStQuAn(string quanstr)
        {
            init_TmStQuStr(quanstr,true);
        }

        /// <summary>
        /// 初始化题目信息,只到问号级,不含问号的回答
        /// </summary>
        public void init()
        {
            // Resets the fields that to_TmStQuStr writes; pingfengresult and bstudan are left
            // untouched.
            qid = "";
            stype = "";
            tip = "";
            tipvideo = "";

            stfs = 0;
            studfs = 0;
            pingfengcode = "";

            // A new list replaces the old one, so any other holder of the previous list keeps its
            // entries.
            quanlst = new List<M_TStTmStQunoAn>();
        }

        public string to_TmStQuAnStr()
        {
            string nstr = "";

            foreach (M_TStTmStQunoAn qunoan in quanlst)
            {
                // The separator goes between entries only, so an empty list yields "".
                if (nstr.Length > 0) nstr += psp_splitchar.问号回答;

                nstr += qunoan.to_StAnStr();
            }

            return nstr;
        }


        /// <summary>
        /// Appends to quanlst without clearing it, so calling this twice duplicates entries. Entries
        /// whose quno is 0 or less, such as empty input or text that failed to parse, are dropped.
        /// </summary>
        public void init_TmStQuAnStr(string qutxt)
        {
            // The join in to_TmStQuAnStr uses the whole separator string while this splits on its
            // first character, so the round trip relies on that separator being one character.
            string[] lst = qutxt.Split(psp_splitchar.问号回答[0]);

            foreach (string s in lst)
            {
                M_TStTmStQunoAn qunoan = new M_TStTmStQunoAn();
                qunoan.init_StAnStr(s);
                if (qunoan.quno > 0)
                    quanlst.Add(qunoan);
            }
        }

        public String to_TmStQuStr(bool bencode = true)
        {
            //习题中不要把学习内容写出去,防止学生偷看.
            bool bhide = stype == "习题";

            string anstr = to_TmStQuAnStr();

            // Eight fields in fixed order, with the nested answer string fifth. Separators used
            // inside that nested string must differ from 小问, or this split would break it apart.
            string str = qid + psp_splitchar.小问 + stype + psp_splitchar.小问 +
                stfs.ToString() + psp_splitchar.小问 + studfs.ToString() + psp_splitchar.小问
                + anstr + psp_splitchar.小问 + (bhide ? "" : tip) + psp_splitchar.小问 + (bhide ? "" : tipvideo)
                + psp_splitchar.小问 + pingfengcode;

            return bencode ? PythonHelper.encode_kd(str) : str;
        }


        /// <summary>
        /// 解析组成的字符串
        /// </summary>
        /// <param name="anstr"></param>
        public void init_TmStQuStr(string anstr, bool bencode = true)
        {
            string str = bencode ? PythonHelper.decode_kd(anstr) : anstr;

            string[] alst = str.Split(psp_splitchar.小问[0]);

            // Seven fields is the minimum; pingfengcode is an optional eighth field, so strings
            // without it still parse.
            if (alst.Length < 7)
            {
                init();
                return;
            }


            int i = 0;

            qid = Converter.to_str(alst[i++]);
            stype = Converter.to_str(alst[i++]);
            stfs = Converter.to_float_0(alst[i++]);
            studfs = Converter.to_float_0(alst[i++]);

            // The nested answer text is held here and parsed last, after the header fields are
            // set.
            string qustr = Converter.to_str(alst[i++]); 
            tip = Converter.to_str(alst[i++]);
            tipvideo = Converter.to_str(alst[i++]);

            if (alst.Length >= 8)
            {
                pingfengcode = Converter.to_str(alst[i++]);
            }

            // Entries are appended to the existing quanlst on this path, so parsing into an object
            // that already holds entries accumulates them.
            init_TmStQuAnStr(qustr);
        }

        public M_TStTmStQuAn Clone()
        {
            // The copy gets empty header fields and zero scores; only the entry list is carried
            // over, each entry cloned.
            M_TStTmStQuAn qu = new M_TStTmStQuAn();
            qu.qid = "";
            qu.stype = "";
            qu.tip = "";
            qu.tipvideo = "";

            qu.stfs = 0;
            qu.studfs = 0;
            qu.quanlst = new List<M_TStTmStQunoAn>();

            foreach (M_TStTmStQunoAn qunoan in quanlst)
            {
                qu.quanlst.Add(qunoan.Clone());
            }
            return qu;
        }


    }



}
