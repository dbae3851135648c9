using System;
using System.Text;
using Newtonsoft.Json;

namespace NorteNor.Encode
{
    /// <summary>
    /// JSON of an object; with bencode that JSON is DES-encoded with Constant.KDkeyn.
    /// Each reader reads what its writer wrote with the same flag and throws on other text.
    /// </summary>
    public class SerializersHelper
    {
        public static string Object2String<T>(T obj, bool bencode)
        {
            string json = JsonConvert.SerializeObject(obj);
            return bencode ? Des.EncodeDES(Constant.KDkeyn, json) : json;
        }

        public static T String2Objcec<T>(string txt, bool bencode)
        {
            string json = bencode ? Des.DecodeDES(Constant.KDkeyn, txt) : txt;
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string Object2StringBase64<T>(T obj, bool bencode)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Object2String(obj, bencode)));
        }

        public static T String2ObjcecBase64<T>(string txt, bool bencode)
        {
            return String2Objcec<T>(Encoding.UTF8.GetString(Convert.FromBase64String(txt)), bencode);
        }
    }
}
