/*
 * Models one numbered sub-question with its type (quop), scoring mode (pffs), answer count and
 * list of M_TStTmStAnSub items. to_StAnStr writes five fields joined by psp_splitchar.回答项问答题, with
 * the answers tab-joined as the fourth field. init_StAnStr reverses this, then hands the fourth
 * field to init_QuAnStr. Neither method carries stfs.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;

using NorteNor.Python;

namespace NorteNor.Python
{
    public class M_TStTmStQunoAn
    {

        /// <summary>
        /// The parent parser keeps an entry only when this parses above zero.
        /// </summary>
        public int quno = 0;
        /// <summary>
        /// 题目具体内容
        /// </summary>
        public string qustr = "";
        /// <summary>
        /// 问答题:1是判断2是填空3是选择
        /// </summary>
        public int quop = 0;
        /// <summary>
        /// 填空时评分方式:0为完全相等,正整数为编辑距离
        /// </summary>
        public int pffs = 0;
        /// <summary>
        /// 填空时答案计数
        /// </summary>
        public int dacount = 0;       
            
        //问题总分数
        public float stfs = 0;

        /// <summary>
        /// 题目回答列表
        /// </summary>
        public List<M_TStTmStAnSub> quanlst = new List<M_TStTmStAnSub>();

        public M_TStTmStQunoAn Clone()
        {
            // stfs is not copied, so clones start with 0; the answer items are cloned one by one.
            M_TStTmStQunoAn qu = new M_TStTmStQunoAn();
            qu.quno = quno;
            qu.qustr = qustr;
            qu.quop = quop;
            qu.pffs = pffs;
            qu.dacount = dacount;

            qu.quanlst = new List<M_TStTmStAnSub>();

            foreach (M_TStTmStAnSub qunoan in quanlst)
            {
                qu.quanlst.Add(qunoan.Clone());
            }
            return qu;
        }

        /// <summary>
        /// stfs is not reset here.
        /// </summary>
        public void init()
        {
            quno = 0;
            quop = 0;
            pffs = 0;
            qustr = "";
            dacount = 0;
            quanlst = new List<M_TStTmStAnSub>();
        }

        public void addAnSubitem(M_TStTmStAnSub an)
        {
            // Appends as given, with no check for duplicates or quno.
            quanlst.Add(an);
        }


        /// <summary>
        /// 转化回答为字符
        /// </summary>
        /// <returns></returns>
        public string to_QuAnStr()
        {
            // Items are separated by a tab with none trailing; an empty list gives "".
            string nstr = "";

            foreach (M_TStTmStAnSub mitem in quanlst)
            {
                if (nstr.Length > 0) nstr += "\t";

                nstr += mitem.to_str();
            }

            return nstr;
        }

        public void init_QuAnStr(string qutxt)
        {
            // Each tab-separated part is parsed and kept only when its quno is above zero, so ""
            // adds nothing. Existing items are not cleared.
            string[] lst = qutxt.Split('\t');

            foreach (string s in lst)
            {
                M_TStTmStAnSub an = new M_TStTmStAnSub();
                an.init_str(s);
                if(an.quno > 0)
                    quanlst.Add(an);
            }
        }

        public String to_StAnStr()
        {
            string anstr = to_QuAnStr();

            // Field order is quno, quop, dacount, answers, pffs. For example, quno 3, quop 2,
            // dacount 1 and one answer give "3", "2", "1", that answer's to_str text and "0",
            // joined by the separator.
            return quno.ToString() + psp_splitchar.回答项问答题 + quop.ToString()+ psp_splitchar.回答项问答题
                 + dacount.ToString() + psp_splitchar.回答项问答题 +  anstr + psp_splitchar.回答项问答题 + pffs.ToString();
        }

        public void init_StAnStr(string anstr)
        {
            // Like the parent, this splits on only the first character of the separator string
            // used by to_StAnStr.
            string[] alst = anstr.Split(psp_splitchar.回答项问答题[0]);

            // Fewer than four fields resets the entry to quno 0, which makes the parent drop it.
            if (alst.Length < 4)
            {
                init();
                return;
            }

            int i = 0;

            quno = Converter.to_int_0(alst[i++]);
            quop = Converter.to_int_0(alst[i++]);
            dacount = Converter.to_int_0(alst[i++]);

            // qustr receives the raw tab-joined answer text here, not text written from qustr by
            // to_StAnStr.
            qustr = Converter.to_str(alst[i++]);

            // pffs is optional as a fifth field and otherwise keeps its current value.
            if (alst.Length >= 5)
            {
                pffs = Converter.to_int_0(alst[i++]);                
            }

            // Parsed answers are appended to the current quanlst.
            init_QuAnStr(qustr);
        }

    }



}
