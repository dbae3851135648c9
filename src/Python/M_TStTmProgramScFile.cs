/*
 * Plain data holder pairing a file name with a file URL string, both empty by default.
 */
using System.Security.Cryptography;


namespace NorteNor.Python
{
    public class M_TStTmProgramScFile
    {
        public string filename = "";
        public string fileurl = "";
    }
}
