namespace NorteNor.Python
{
    /// <summary>
    /// Separators of the answer records; the matching init_ methods split on the same characters.
    /// </summary>
    public class psp_splitchar
    {
        public const string 小问 = "\u0006";
        public const string 问号回答 = "\u0007";
        public const string 回答项问答题 = "\u0008";
    }
}
