/*
 * Plain data holder pairing a file name string with a codesub string, both empty by default.
 */
namespace NorteNor.Python
{
    public class CodeSub
    {
        public string filename = "";
        public string codesub = "";
    }
}
