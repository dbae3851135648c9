/*
 * Stores per-question score records and rolls them up into a text score breakdown. PmShitiQu holds
 * one question's number, two answer strings, two float scores and several line strings. PmShiti
 * keeps these in qulst, finds one by number, converts itself to and from text through
 * SerializersHelper, and totals both score columns in GetPingfenDetail.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.XPath;


using NorteNor.Python;

namespace NorteNor.Python
{
    public class PmShitiQu {        

        int quno = 0;
        public int Quno {
            get {
                return quno;
            }

            set {
                quno = value;
            }
        }


        int pffs = 0;
        public int Pffs {
            get {
                return pffs;
            }

            set {
                pffs = value;
            }
        }


        string quan = "";
        public string QuAn {
            get {
                return quan;
            }

            set {
                quan = value;
            }
        }

        string studan = "";
        public string StudAn {
            get {
                return studan;
            }

            set {
                studan = value;
            }
        }

        float qufs = 0;
        public float QuFs {
            get {
                return qufs;
            }

            set {
                qufs = value;
            }
        }

        float studfs = 0;
        public float StudFs {
            get {
                return studfs;
            }

            set {
                studfs = value;
            }
        }

        string stdLine = "";
        public string StdLine {
            get {
                return stdLine;
            }

            set {
                stdLine = value;
            }
        }

        string emptyLine = "";
        public string EmptyLine {
            get {
                return emptyLine;
            }

            set {
                emptyLine = value;
            }
        }

        /// <summary>
        /// Starts as an empty list, but the setter accepts any list, including null.
        /// </summary>
        List<string> emptyLineSplitArr = new List<string>();
        public List<string> EmptyLineSplitArr {
            get {
                return emptyLineSplitArr;
            }

            set {
                emptyLineSplitArr = value;
            }
        }

        string splitValue = "";
        public string SplitValue {
            get {
                return splitValue;
            }

            set {
                splitValue = value;
            }
        }

        string studLine = "";
        public string StudLine {
            get {
                return studLine;
            }

            set {
                studLine = value;
            }
        }

    }

    public class PmShiti
    {
        /// <summary>
        /// Linear scan that returns the index of the first entry with a matching Quno, so later
        /// duplicates are never found; returns -1 when no entry matches or the list is empty.
        /// </summary>
        public int FindQuIdx(int quno) {
            for (int i = 0; i < qulst.Count; ++i) {
                if (qulst[i].Quno == quno) { return i; }
            }
            return -1;
        }

        /// <summary>
        /// Public and mutable; its order is the line order of the GetPingfenDetail report.
        /// </summary>
        public List<PmShitiQu> qulst = new List<PmShitiQu>();

        public float stfs = 0;

        public float studfs = 0;

        public string stddata = "";

        public string emptydata = "";

        public string studdata = "";

        public string fsdata = "";

        /// <summary>
        /// Passes the same true flag that initTxt uses, so text produced here is read back with
        /// matching settings.
        /// </summary>
        public string toTxt() {
            return NorteNor.Encode.SerializersHelper.Object2String<PmShiti>(this, true);
        }

        /// <summary>
        /// Leaves the current instance unchanged, so callers must use the returned object; any
        /// exception during parsing yields an empty PmShiti instead of propagating.
        /// </summary>
        public PmShiti initTxt(string txt){
            try
            {
                return NorteNor.Encode.SerializersHelper.String2Objcec<PmShiti>(txt, true);
            }
            catch {
                return new PmShiti();
            }
        }


        /// <summary>
        /// Writes one line per question and then a totals line. For example, question 3 with
        /// answers "A" and "B" and scores 2 and 0 gives "3.A[B][2][0] ", and the last line is
        /// label[sum of QuFs][sum of StudFs]. An empty list gives only "label[0][0] ".
        /// </summary>
        public StringBuilder GetPingfenDetail(string label) {
            var sb = new StringBuilder();
            float stdfstotal = 0;
            float studfstotal = 0;
            for (int i = 0; i < qulst.Count; ++i)
            {
                sb.AppendLine(string.Format("{0}.{1}[{2}][{3}][{4}] ", qulst[i].Quno,  qulst[i].QuAn,  qulst[i].StudAn,  qulst[i].QuFs,  qulst[i].StudFs));
                stdfstotal += qulst[i].QuFs;
                studfstotal += qulst[i].StudFs;
            }

            sb.AppendLine(string.Format("{0}[{1}][{2}] ", label, stdfstotal, studfstotal));
            return sb;
          
        }


    }

}
