/*
 * Holds one key/value pair of a command. It turns the pair into a single string and back, with
 * Constant.keysplit between the key and the value.
 */
using System;
using NorteNor.Encode;

namespace NorteNor.Cmd
{
    public class M_CmdItem
    {
        public string keyname = "";
        public string keyvalue = "";

        
        

        public M_CmdItem()
        {
            this.init();
        }

        public M_CmdItem(string key,string value)
        {
            this.keyname = key;
            this.keyvalue = value;
        }


        public void init()
        {
            this.keyname = "";
            this.keyvalue = "";
        }
        public void init_str(string str)
        {
            // Splits on only the first character of Constant.keysplit. If there are not exactly
            // two parts, for example a value that holds that character or no separator at all,
            // both fields are reset to empty.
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
}
