/*
 * String constants naming the items of a command parameter; each value equals its own name, and
 * the tests look values up with them, as getValue(Gkey.V1) does.
 */
namespace NorteNor.Common
{
    /// <summary>
    /// Key names of M_CmdParam's items.
    /// </summary>
    public class Gkey
    {
        public const string CMD = "CMD";
        public const string TERMINAL = "TERMINAL";
        public const string LABELID = "LABELID";
        public const string CMDDATE = "CMDDATE";
        public const string V1 = "V1";
        public const string V2 = "V2";
        public const string V3 = "V3";
        public const string V4 = "V4";
        public const string V5 = "V5";
        public const string V6 = "V6";
        public const string V7 = "V7";
        public const string V8 = "V8";
        public const string V9 = "V9";
        public const string V10 = "V10";
    }
}
