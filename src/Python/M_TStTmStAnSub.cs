/*
 * Holds one answer item: a question number, an answer number, the anitem and anstud text, and a
 * case flag. The anitem and anstud fields keep plain text. The ANITEM and ANSTUD properties encode
 * on read and decode on write through PythonHelper.encode_kd and decode_kd. Because of this,
 * to_str writes encoded text, and init_str, which assigns through the properties, decodes it back.
 * Fields in the serialised form are separated by the '\x11' character.
 */
using System;
using System.Security.Cryptography;

using NorteNor.Python;

namespace NorteNor.Python
{
    public class M_TStTmStAnSub
    {
        public int quno = 0;
        public int dano = 0;
        public string anitem = "";
        public string anstud = "";
        public bool bignorecase = true;   //忽略大小写

        public string ANITEM
        {
            get
            {
                // An empty field is returned as "" without calling encode_kd, so empty text stays
                // empty in the serialised form.
                if (anitem == "") return "";
                else
                {
                    return PythonHelper.encode_kd(anitem);
                }
            }

            set
            {
                string an = value;
                // Null and "" both store "", so reading the property afterwards yields "" and not
                // null.
                if (an == null || an == "")
                {
                    anitem = "";
                }
                else
                {
                    anitem = PythonHelper.decode_kd(an);

                }
            }
        }

        public string ANSTUD
        {
            get
            {
                if (anstud == "") return "";
                else
                {
                    return PythonHelper.encode_kd(anstud);
                }
            }

            set
            {
                string an = value;
                if (an == null || an == "")
                {
                    anstud = "";
                }
                else
                {
                    anstud = PythonHelper.decode_kd(an);

                }
            }
        }

        /// <summary>
        /// Only quno, dano and anitem are reset; anstud and bignorecase keep whatever they held
        /// before.
        /// </summary>
        public void init()
        {
            quno = 0;
            dano = 0;
            anitem = "";
        }

        public String to_str()
        {
            // bignorecase is not written, so a round trip leaves the reader's flag as it was (true
            // by default). For example, quno 1, dano 2 and empty texts give "1\x112\x11\x11".
            return quno.ToString() + "\x11" + dano.ToString() + "\x11" + ANITEM + "\x11" + ANSTUD;
        }

        public void init_str(string str)
        {
            int i = 0;

            string[] lst = str.Split('\x11');
            // Fewer than four parts resets the item. An empty string splits into one part and ends
            // with quno 0, which the parent parser uses to drop it.
            if (lst.Length < 4)
            {
                init();
                return;
            }

            quno = Converter.to_int_0(lst[i++]);
            dano = Converter.to_int_0(lst[i++]);
            ANITEM = Converter.to_str(lst[i++]);
            ANSTUD = Converter.to_str(lst[i++]);

            // The fifth field is optional, so strings written by to_str, which has only four
            // fields, still parse.
            if(lst.Length >= 5)
                bignorecase = Converter.to_bool(lst[i++]);

        }


        public M_TStTmStAnSub Clone()
        {
            // Backing fields are copied directly, so the text is not encoded and decoded again.
            M_TStTmStAnSub qu = new M_TStTmStAnSub();
            qu.quno = quno;
            qu.dano = dano;
            qu.anitem = anitem;
            qu.anstud = anstud;
            qu.bignorecase = bignorecase;
            return qu;
        }
    }
}
