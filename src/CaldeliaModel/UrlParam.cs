/*
 * Stores an ordered list of key-value pairs and packs them into one encrypted, URL-safe string,
 * and back again. to_urlparam joins each key to its value with Constant.keysplit and the pairs
 * with Constant.yhfh, DES-encrypts the result under Constant.kd_keyn_gw and URL-encodes it.
 * init_urlparam undoes these steps in reverse and rebuilds the list through additem. Keys stay
 * unique because every insertion path ends in additem(M_UrlItem), which overwrites an existing key
 * in place. Encryption and decryption failures are swallowed and come back as empty strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorteNor.Encode;
using System.Web;

namespace NorteNor.CaldeliaModel
{
    public class M_UrlItem
    {
        public string keyname = "";
        public string keyvalue = "";

        public M_UrlItem()
        {
            this.init();
        }

        public M_UrlItem(string key, string value)
        {
            this.keyname = key;
            this.keyvalue = value;
        }

        public void init()
        {
            this.keyname = "";
            this.keyvalue = "";
        }
        /// <summary>
        /// Splits on the first character of Constant.keysplit. Any result other than exactly two
        /// parts, such as a value that itself contains that character, resets the item to an empty
        /// key and value, and init_urlparam then skips it.
        /// </summary>
        public void init_str(string str)
        {
            string[] arr = str.Split(Constant.keysplit[0]);
            if (arr.Length != 2)
            {
                this.init();
                return;
            }
            this.keyname = arr[0];
            this.keyvalue = arr[1];
        }
        public string to_str()
        {
            return this.keyname + Constant.keysplit + this.keyvalue;
        }
    }
    public class UrlParam
    {
        public List<M_UrlItem> itemlst = new List<M_UrlItem>();

        public UrlParam()
        {
            this.itemlst = new List<M_UrlItem>();
        }
        public UrlParam(string key1, string kval1)
        {
            this.itemlst = new List<M_UrlItem>();
            this.additem(key1, kval1);
        }
        public UrlParam(string key1, string kval1, string key2, string kval2, string key3, string kval3, string key4, string kval4, string key5, string kval5)
        {
            this.itemlst = new List<M_UrlItem>();
            this.additem(key1, kval1, key2, kval2, key3, kval3, key4, kval4, key5, kval5);
        }
        public UrlParam(string key1, string kval1, string key2, string kval2, string key3, string kval3, string key4, string kval4)
        {
            this.itemlst = new List<M_UrlItem>();
            this.additem(key1, kval1, key2, kval2, key3, kval3, key4, kval4);
        }
        public UrlParam(string key1, string kval1, string key2, string kval2, string key3, string kval3)
        {
            this.itemlst = new List<M_UrlItem>();
            this.additem(key1, kval1, key2, kval2, key3, kval3);
        }
        public UrlParam(string key1, string kval1, string key2, string kval2)
        {
            this.itemlst = new List<M_UrlItem>();
            this.additem(key1, kval1, key2, kval2);
        }

        public void additem(string key1, string kval1, string key2, string kval2, string key3, string kval3, string key4, string kval4, string key5, string kval5)
        {
            this.additem(key1, kval1);
            this.additem(key2, kval2);
            this.additem(key3, kval3);
            this.additem(key4, kval4);
            this.additem(key5, kval5);
        }
        public void additem(string key1, string kval1, string key2, string kval2, string key3, string kval3, string key4, string kval4)
        {
            this.additem(key1, kval1);
            this.additem(key2, kval2);
            this.additem(key3, kval3);
            this.additem(key4, kval4);
        }
        public void additem(string key1, string kval1, string key2, string kval2, string key3, string kval3)
        {
            this.additem(key1, kval1);
            this.additem(key2, kval2);
            this.additem(key3, kval3);
        }
        public void additem(string key1, string kval1, string key2, string kval2)
        {
            this.additem(key1, kval1);
            this.additem(key2, kval2);
        }
        public void additem(string key1, string kval1)
        {
            M_UrlItem it = new M_UrlItem();
            it.keyname = key1;
            it.keyvalue = kval1;
            this.additem(it);
        }
        /// <summary>
        /// Works as an upsert: if the key is already present, its value is replaced and the entry
        /// keeps its position; otherwise the item goes on the end. For example, adding a=1, then
        /// b=2, then a=3 leaves [a=3, b=2].
        /// </summary>
        public void additem(M_UrlItem item)
        {
            int i = this.i_exist(item.keyname);
            if (i >= 0)
            {
                this.itemlst[i].keyvalue = item.keyvalue;
            }
            else
            {
                this.itemlst.Add(item);
            }
        }
        public void init_urlparam(string param)
        {
            string param_url = "";
            // Input containing '%' is treated as URL-encoded and decoded first; any other input is
            // decrypted as given.
            if (param.Contains("%"))
                param_url = this.UrlDecodeText(param);
            else
                param_url = param;

            string deps = this.DecodeText(param_url);
            // An empty result means decryption failed, so the raw input is URL-decoded
            // unconditionally and decrypted again. If that also fails, no item is added and the
            // list is left as it was.
            if (deps.Length < 1)
            {
                deps = UrlDecodeText(param);
                deps = this.DecodeText(deps);
            }

            // Splits on the first character of Constant.yhfh. Empty or malformed pieces yield an
            // empty key and are dropped, and a repeated key keeps the last value seen.
            string[] arr = deps.Split(Constant.yhfh[0]);
            foreach (string it in arr)
            {
                M_UrlItem item = new M_UrlItem();
                item.init_str(it);
                if (item.keyname.Length > 0)
                {
                    this.additem(item);
                }
            }
        }

        /// <summary>
        /// The separator goes only between pairs, so an empty list produces an empty plaintext
        /// before encryption.
        /// </summary>
        public string to_urlparam()
        {
            string re = "";
            foreach (M_UrlItem item in this.itemlst)
            {
                if (re.Length > 0)
                    re += Constant.yhfh;
                re += item.to_str();
            }
            string results = this.EncodeText(re);
            results = this.UrlEncodeText(results);
            return results;
        }

        /// <summary>
        /// Scans the list in order and returns the index of the first item whose key matches
        /// exactly, case included, or -1 when none does.
        /// </summary>
        public int i_exist(string keyname = "")
        {
            for (int i = 0; i < this.itemlst.Count; i++)
            {
                M_UrlItem it = this.itemlst[i];
                if (it.keyname == keyname)
                    return i;
            }
            return -1;
        }


        /// <summary>
        /// An empty key and an absent key both return an empty string, so a caller cannot tell a
        /// missing key from one stored with an empty value.
        /// </summary>
        public string getValue(string keyname = "")
        {
            if (keyname.Length < 1)
                return "";
            int i = this.i_exist(keyname);
            if (i < 0) return "";
            return this.itemlst[i].keyvalue;
        }

        private string UrlEncodeText(string a)
        {
            //及php中的UrlEncode
            return HttpUtility.UrlEncode(a);
        }

        private string UrlDecodeText(string a)
        {
            //解开php中的UrlEncode
            return HttpUtility.UrlDecode(a);
        }

        /// <summary>
        /// Trailing whitespace is trimmed before decryption. Any exception, such as malformed
        /// cipher text, becomes an empty string, which init_urlparam reads as a failure.
        /// </summary>
        private string DecodeText(object a)
        {
            try
            {
                return Des.DecodeDES(Constant.kd_keyn_gw, Convert.ToString(a).TrimEnd());
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Mirrors DecodeText with the same key. On failure, to_urlparam ends up URL-encoding an
        /// empty string.
        /// </summary>
        private string EncodeText(object a)
        {
            try
            {
                return Des.EncodeDES(Constant.kd_keyn_gw, Convert.ToString(a).TrimEnd());
            }
            catch
            {
                return "";
            }
        }

    }
}
