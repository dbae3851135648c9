using NorteNor.Encode;

namespace NorteNor.Python
{
    /// <summary>
    /// A question's program with its blanks, kept in the question's pingfengcode.
    /// </summary>
    public class M_TStTmProgramTk
    {
        public string stcode = "";

        /// <summary>
        /// Fills this object from the text that SerializersHelper.Object2String(tk, true) wrote.
        /// </summary>
        public void initTxt(string txt)
        {
            M_TStTmProgramTk tk = SerializersHelper.String2Objcec<M_TStTmProgramTk>(txt, true);
            this.stcode = tk.stcode;
        }
    }
}
