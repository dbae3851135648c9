/*
 * Scores a student's program against a standard answer and provides a keyed encode and decode
 * pair; the two small classes only hold values.
 */
using NorteNor.Encode;

namespace NorteNor.Python
{
    public class KhStruct
    {
        public int khtype = 0;
        public int khidx = 0;
        public int idx = 0;
    }


    public class StAnSubStructIdx
    {
        public StAnSubStruct stansub = new StAnSubStruct();
        public int idx = 0;
        public int yxlevel = 0;

        public StAnSubStructIdx(int idx, StAnSubStruct stansub, int yxlevel)
        {
            this.idx = idx;
            this.stansub = stansub;
            this.yxlevel = yxlevel;
        }
    }

    public class PythonPingfen
    {
        /// <summary>
        /// Parses standardan into an answer object and loads its pingfengcode into a program
        /// template to get stcode. It then passes that code, the student's code and the full score
        /// stfs to ProgramHelper.ProgramPingfeng with the flag set to false.
        /// </summary>
        static public PmShiti PythonCodePf(string standardan, float stfs, string studcode)
        {
            M_TStTmStQuAn stquan = new M_TStTmStQuAn(standardan);
            ProgramHelper helper = new ProgramHelper();
            M_TStTmProgramTk tk = new M_TStTmProgramTk();
            tk.initTxt(stquan.pingfengcode);
            PmShiti p = helper.ProgramPingfeng(stquan, stfs, tk.stcode, studcode, false);
            return p;
        }
    }

    public class PythonHelper
    {
        /// <summary>
        /// encode_kd and decode_kd both pass Constant.KDkeyn as the key.
        /// </summary>
        public static string encode_kd(string txt)
        {
            return Md5.MD5Encrypt(txt, Constant.KDkeyn);
        }
        public static string decode_kd(string txt)
        {
            return Md5.MD5Decrypt(txt, Constant.KDkeyn);
        }
    }
}
