namespace NorteNor.Encode
{
    /// <summary>
    /// The command encoding: DES with Constant.kd_keyn_gw.
    /// </summary>
    public class DESEncoder
    {
        public static string encodecmd(string text)
        {
            return Des.EncodeDES(Constant.kd_keyn_gw, text);
        }

        /// <summary>
        /// Gives "" for text that it cannot decode.
        /// </summary>
        public static string decodecmd(string text)
        {
            try
            {
                return Des.DecodeDES(Constant.kd_keyn_gw, text);
            }
            catch
            {
                return "";
            }
        }
    }
}
