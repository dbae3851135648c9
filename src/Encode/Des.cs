using System;
using System.Security.Cryptography;
using System.Text;

namespace NorteNor.Encode
{
    /// <summary>
    /// DES with an 8-character key as key and IV: UTF-8 text in, Base64 out.
    /// </summary>
    public class Des
    {
        public static string EncodeDES(string key, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (DESCryptoServiceProvider des = NewDes(key))
            using (ICryptoTransform enc = des.CreateEncryptor())
            {
                return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Throws on text that is not Base64 of DES data made with this key.
        /// </summary>
        public static string DecodeDES(string key, string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (DESCryptoServiceProvider des = NewDes(key))
            using (ICryptoTransform dec = des.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
            }
        }

        static DESCryptoServiceProvider NewDes(string key)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = Encoding.ASCII.GetBytes(key);
            des.IV = Encoding.ASCII.GetBytes(key);
            return des;
        }
    }
}
