namespace NorteNor.Encode
{
    /// <summary>
    /// Separators and DES keys shared by the encoded parameters.
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// Between a key and its value.
        /// </summary>
        public const string keysplit = "\u0005";
        /// <summary>
        /// Between two items.
        /// </summary>
        public const string yhfh = "\u0004";
        /// <summary>
        /// DES key of the URL parameters and the commands (8 ASCII characters).
        /// </summary>
        public const string kd_keyn_gw = "NnGw2026";
        /// <summary>
        /// DES key of the answer records and the serialized objects (8 ASCII characters).
        /// </summary>
        public const string KDkeyn = "NnKd2026";
    }
}
