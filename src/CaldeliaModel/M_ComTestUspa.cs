/*
 * Holds eight named values and converts them to and from one encoded string using UrlParam, so the
 * whole set can travel as a single parameter. initUspa reads each key back with getValue. to_Uspa
 * writes every field with additem in a fixed order, using the same key names, so a string produced
 * by to_Uspa can be fed to initUspa.
 */
using System;

namespace NorteNor.CaldeliaModel
{
    public class M_ComTestUspa
    {
        public string lmguid = "";
        public int lmid = 0;
        public string kdguid = "";
        public int kdlmid = 0;
        public int pano = 0;
        public string panolst = "";
        public string userid = "";
        public string cid = "";

        /// <summary>
        /// Maps lmid to a label: 3, 4 and 5 each have their own, and every other value, including
        /// the default 0, gets the fallback label.
        /// </summary>
        public string TESTLM()
        {
            switch (this.lmid)
            {
                case 3: return "单选";
                case 4: return "多选";
                case 5: return "判断";
                default: return "简答";
            }
        }

        public M_ComTestUspa()
        {
            this.init();
        }
        public M_ComTestUspa(string uspa)
        {
            this.initUspa(uspa);
        }
        /// <summary>
        /// A key missing from the decoded string makes getValue return an empty string, so the
        /// string fields end up empty rather than null.
        /// </summary>
        public void initUspa(string uspa)
        {
            UrlParam p = new UrlParam();
            p.init_urlparam(uspa);
            this.lmguid = p.getValue("lmguid");
            this.lmid = Converter.to_int_0(p.getValue("lmid"));
            this.kdguid = p.getValue("kdguid");
            this.kdlmid = Converter.to_int_0(p.getValue("kdlmid"));
            this.pano = Converter.to_int_0(p.getValue("pano"));
            this.panolst = p.getValue("panolst");
            this.userid = p.getValue("userid");
            this.cid = p.getValue("cid");
        }

        public string to_Uspa()
        {
            UrlParam p = new UrlParam();
            p.additem("lmguid", this.lmguid);
            p.additem("lmid", this.lmid.ToString());
            p.additem("kdguid", this.kdguid);
            p.additem("kdlmid", this.kdlmid.ToString());
            p.additem("pano", this.pano.ToString());
            p.additem("panolst", this.panolst);
            p.additem("userid", this.userid);
            p.additem("cid", this.cid);
            return p.to_urlparam();
        }

        public void init()
        {
            this.lmguid = "";
            this.lmid = 0;
            this.kdguid = "";
            this.kdlmid = 0;
            this.pano = 0;
            this.panolst = "";
            this.userid = "";
            this.cid = "";
        }
    }
}
