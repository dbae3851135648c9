using System.Security.Cryptography;
using System.Text;

namespace NorteNor.Encode
{
    public class Md5
    {
        /// <summary>
        /// The 32 lowercase hex digits of the MD5 of the UTF-8 text.
        /// </summary>
        public static string MD5Encrypt32(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Reversible: MD5Decrypt with the same key gives the text back.
        /// </summary>
        public static string MD5Encrypt(string text, string key)
        {
            return Des.EncodeDES(key, text);
        }

        public static string MD5Decrypt(string text, string key)
        {
            return Des.DecodeDES(key, text);
        }
    }
}
