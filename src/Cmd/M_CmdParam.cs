/*
 * Builds and reads a command as an ordered list of M_CmdItem key/value pairs, and turns it into
 * one URL parameter string. The constructors add CMD, TERMINAL and LABELID items, then numbered
 * values V1, V2 and onward; additem keeps each key once by overwriting its value. to_urlparam
 * joins the items with Constant.yhfh, adds a CMDDATE timestamp, encodes the text with
 * DESEncoder.encodecmd and then URL-encodes it. init_urlparam undoes these steps in reverse order.
 * Values are read back by key, or by 1-based position through getSelection, and a missing entry
 * comes back as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using NorteNor.Encode;
using NorteNor.Common;

namespace NorteNor.Cmd
{
    public class M_CmdParam
    {

        /// <summary>
        /// to_urlparam writes the items in this list's insertion order. Going through additem keeps
        /// each key at most once.
        /// </summary>
        public List<M_CmdItem> itemlst = new List<M_CmdItem>();

        public M_CmdParam()
        {
            this.itemlst = new List<M_CmdItem>();
        }

        /// <summary>
        /// Array elements go to V1, V2 and onward in order. getSelection names only ten slots, so
        /// in a 12-element array the 11th and 12th both get the empty key, and only the 12th value
        /// is kept under it.
        /// </summary>
        public M_CmdParam(string cmd,
                                     int terminal,
                                     string labelid,
                                    string[] arr)
        {
            this.itemlst = new List<M_CmdItem>();

            this.additem(Gkey.CMD, cmd);
            this.additem(Gkey.TERMINAL, terminal.ToString());
            this.additem(Gkey.LABELID, labelid);

            for (int i = 0; i < arr.Length; i++)
            {
                string key = this.getSelection(i + 1);
                this.additem(key, arr[i]);

            }

        }



        /// <summary>
        /// Each fixed-size overload below adds the same three header items, then its values as V1
        /// up to V8 in argument order. This matches what the array constructor builds from the same
        /// values.
        /// </summary>
        public M_CmdParam(string cmd,
                                      int terminal,
                                      string labelid,
                                     string val1)
        {
            this.itemlst = new List<M_CmdItem>();
            this.additem(Gkey.CMD, cmd);
            this.additem(Gkey.TERMINAL, terminal.ToString());
            this.additem(Gkey.LABELID, labelid);

            this.additem(Gkey.V1, val1);
        }


        public M_CmdParam(string cmd,
                                     int terminal,
                                     string labelid,
                                    string val1,
                                    string val2)
        {

            this.itemlst = new List<M_CmdItem>();

            this.additem(Gkey.CMD, cmd);
            this.additem(Gkey.TERMINAL, terminal.ToString());
            this.additem(Gkey.LABELID, labelid);

            this.additem(Gkey.V1, val1);
            this.additem(Gkey.V2, val2);
        }

        public M_CmdParam(string cmd,
                                     int terminal,
                                     string labelid,

                                    string val1,
                                    string val2,
                                    string val3
                                    )
        {

            this.itemlst = new List<M_CmdItem>();

            this.additem(Gkey.CMD, cmd);
            this.additem(Gkey.TERMINAL, terminal.ToString());
            this.additem(Gkey.LABELID, labelid);

            this.additem(Gkey.V1, val1);
            this.additem(Gkey.V2, val2);
            this.additem(Gkey.V3, val3);
        }

        public M_CmdParam(string cmd,
                                     int terminal,
                                     string labelid,

                                    string val1,
                                    string val2,
                                    string val3,
                                    string val4)
        {

            this.itemlst = new List<M_CmdItem>();

            this.additem(Gkey.CMD, cmd);
            this.additem(Gkey.TERMINAL, terminal.ToString());
            this.additem(Gkey.LABELID, labelid);

            this.additem(Gkey.V1, val1);
            this.additem(Gkey.V2, val2);
            this.additem(Gkey.V3, val3);
            this.additem(Gkey.V4, val4);
        }

        public M_CmdParam(string cmd,
                                     int terminal,
                                     string labelid,

                                    string val1,
                                    string val2,
                                    string val3,
                                    string val4,
                                    string val5
                                    )
        {

            this.itemlst = new List<M_CmdItem>();

            this.additem(Gkey.CMD, cmd);
            this.additem(Gkey.TERMINAL, terminal.ToString());
            this.additem(Gkey.LABELID, labelid);

            this.additem(Gkey.V1, val1);
            this.additem(Gkey.V2, val2);
            this.additem(Gkey.V3, val3);
            this.additem(Gkey.V4, val4);
            this.additem(Gkey.V5, val5);
        }

        public M_CmdParam(string cmd,
                                     int terminal,
                                     string labelid,

                                    string val1,
                                    string val2,
                                    string val3,
                                    string val4,
                                    string val5,
                                    string val6
                                    )
        {

            this.itemlst = new List<M_CmdItem>();

            this.additem(Gkey.CMD, cmd);
            this.additem(Gkey.TERMINAL, terminal.ToString());
            this.additem(Gkey.LABELID, labelid);

            this.additem(Gkey.V1, val1);
            this.additem(Gkey.V2, val2);
            this.additem(Gkey.V3, val3);
            this.additem(Gkey.V4, val4);
            this.additem(Gkey.V5, val5);
            this.additem(Gkey.V6, val6);
        }

        public M_CmdParam(string cmd,
                                     int terminal,
                                     string labelid,

                                    string val1,
                                    string val2,
                                    string val3,
                                    string val4,
                                    string val5,
                                    string val6,
                                    string val7
                                    )
        {

            this.itemlst = new List<M_CmdItem>();

            this.additem(Gkey.CMD, cmd);
            this.additem(Gkey.TERMINAL, terminal.ToString());
            this.additem(Gkey.LABELID, labelid);

            this.additem(Gkey.V1, val1);
            this.additem(Gkey.V2, val2);
            this.additem(Gkey.V3, val3);
            this.additem(Gkey.V4, val4);
            this.additem(Gkey.V5, val5);
            this.additem(Gkey.V6, val6);
            this.additem(Gkey.V7, val7);
        }


        public M_CmdParam(string cmd,
                                     int terminal,
                                     string labelid,

                                    string val1,
                                    string val2,
                                    string val3,
                                    string val4,
                                    string val5,
                                    string val6,
                                    string val7,
                                    string val8
                                    )
        {

            this.itemlst = new List<M_CmdItem>();

            this.additem(Gkey.CMD, cmd);
            this.additem(Gkey.TERMINAL, terminal.ToString());
            this.additem(Gkey.LABELID, labelid);

            this.additem(Gkey.V1, val1);
            this.additem(Gkey.V2, val2);
            this.additem(Gkey.V3, val3);
            this.additem(Gkey.V4, val4);
            this.additem(Gkey.V5, val5);
            this.additem(Gkey.V6, val6);
            this.additem(Gkey.V7, val7);
            this.additem(Gkey.V8, val8);
        }



        public void additem(string key1, string kval1)
        {
            M_CmdItem item = new M_CmdItem();
            item.keyname = key1;
            item.keyvalue = kval1;
            this.additem(item);
        }

        /// <summary>
        /// If the key already exists, the item keeps its place in the list and only its value is
        /// replaced: adding V1 as a and then as b leaves one V1 holding b. A new key is appended as
        /// the given object.
        /// </summary>
        public void additem(M_CmdItem item)
        {
            int idx = this.i_exist(item.keyname);
            if (idx >= 0)
            {
                this.itemlst[idx].keyvalue = item.keyvalue;
            }
            else
            {
                this.itemlst.Add(item);
            }
        }

        public void init_urlparam(string param)
        {

            // Decodes the raw parameter first. If that gives an empty string, the parameter is
            // URL-decoded and then decoded again, which handles input that still carries
            // to_urlparam's URL encoding.
            string str = DESEncoder.decodecmd(param);
            if (str.Length < 1)
            {
                str = HttpUtility.UrlDecode(param);
                str = DESEncoder.decodecmd(str);
            }

            string[] arr = str.Split(Constant.yhfh[0]);
            foreach (string tmp in arr)
            {
                M_CmdItem item = new M_CmdItem();
                item.init_str(tmp);
                // Segments that give no key, such as empty ones, are dropped. The rest are merged
                // through additem, so a repeated key keeps its last value, and the CMDDATE that
                // to_urlparam appends replaces any earlier CMDDATE.
                if (item.keyname.Length > 0)
                {
                    this.additem(item);
                }
            }

        }

        public string to_urlparam()
        {
            string param = "";




            foreach (M_CmdItem item in this.itemlst)
            {
                // The separator goes only between items, so an empty list gives an empty string at
                // this point.
                if (param.Length > 0) param += Constant.yhfh;
                param += item.to_str();

            }

            M_CmdItem dateitem = new M_CmdItem(Gkey.CMDDATE, Format.format_datetime(System.DateTime.Now, 5));

            // CMDDATE is added on every call with the current local time, even when the list is
            // empty or already has a CMDDATE. It is never stored in itemlst, so each call carries
            // a fresh time. With an empty list the result starts with the separator, which
            // init_urlparam skips.
            param += Constant.yhfh;
            param += dateitem.to_str();


            string sendstr = DESEncoder.encodecmd(param);
            sendstr = HttpUtility.UrlEncode(sendstr);

            return sendstr;


        }


        /// <summary>
        /// Linear search with a case-sensitive ordinal comparison that returns the first matching
        /// index, or -1 if none matches.
        /// </summary>
        public int i_exist(string keyname = "")
        {
            for (int i = 0; i < this.itemlst.Count; i++)
            {
                M_CmdItem item = this.itemlst[i];
                if (item.keyname == keyname) return i;
            }


            return -1;
        }

        public object getObject(string keyname = "")
        {
            // An empty key or a missing key returns an empty string, so a missing item looks the
            // same as one whose value is empty. A null key throws at the Length check.
            if (keyname.Length < 1) return "";

            int idx = this.i_exist(keyname);
            if (idx < 0) return "";
            return this.itemlst[idx].keyvalue;
        }

        public object getObject(int idx)
        {
            // Positions start at 1. Zero, negatives and anything past 10 return an empty string;
            // for example, 3 looks up the V3 item.
            if (idx <= 0) return "";


            string key = this.getSelection(idx);
            if( key == "" ) return "";

            int idx2 = this.i_exist(key);
            if (idx2 < 0) return "";
            return this.itemlst[idx2].keyvalue;
        }

        public string getValue(string keyname = "")
        {
            // The cast always works because getObject returns either a stored string value or the
            // empty fallback.
            return (string)this.getObject(keyname);
        }
        public string getValue(int idx)
        {
            return this.getObject(idx).ToString();
        }

        public string CMD { get { return this.getValue(Gkey.CMD); } }
        /// <summary>
        /// If there is no TERMINAL item, the empty fallback makes int.Parse throw a
        /// FormatException.
        /// </summary>
        public int TERMINAL { get { return int.Parse(this.getValue(Gkey.TERMINAL)); } }
        public string LABELID { get { return this.getValue(Gkey.LABELID); } }
        /// <summary>
        /// CMDDATE exists only after init_urlparam or an explicit additem, because to_urlparam does
        /// not store it. Without it, the empty fallback makes DateTime.Parse throw.
        /// </summary>
        public DateTime CMDDATE { get { return DateTime.Parse(this.getValue(Gkey.CMDDATE)); } }

        // value from 1,2...
        public string getSelection(int idx)
        {
            // Only 1 through 10 have names. Any other number gives an empty string, which
            // getObject(int) treats as not found.
            switch(idx)
            {
                case 1: return Gkey.V1;
                case 2: return Gkey.V2;
                case 3: return Gkey.V3;
                case 4: return Gkey.V4;
                case 5: return Gkey.V5;
                case 6: return Gkey.V6;
                case 7: return Gkey.V7;
                case 8: return Gkey.V8;
                case 9: return Gkey.V9;
                case 10: return Gkey.V10;


            };
            return "";
        }

}

}
