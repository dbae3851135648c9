using System;
using System.Collections.Generic;
using Microsoft.CSharp;

namespace NorteNor
{
    /// <summary>
    /// 类型转换辅助类
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// 得到某天对应的星期
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string getdayofweek(DateTime dt)
        {
            string[] weekday = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };

            // DayOfWeek counts 0 for Sunday through 6 for Saturday, so the array must start with
            // Sunday to line up with that index.
            String tagDate = weekday[(int)dt.DayOfWeek];

            return tagDate;
        }
        public static int getweekofyear(DateTime dt)
        {
            int daysOfYear = dt.DayOfYear;  //这一天是当前年份的第几天

            DateTime firstday = new DateTime(dt.Year, 1, 1);

            // Counts weeks as starting on Sunday, with the week holding 1 January as week 1.
            // Example: 1 January on a Friday (5) and dt = 10 January, a Sunday (0), day 10: (10 + 5 -
            // 0 - 1) / 7 + 1 = 3.
            int weekofyear = (daysOfYear + ((int)firstday.DayOfWeek) - ((int)dt.DayOfWeek) - 1) / 7 + 1;

            return weekofyear;
        }
        /// <summary>
        /// 开学周 = (dnow当年存在开学日的话：开学后的天/7) + 1；如果当年没有开学日(从上一年转过来)，开学周 = 开学周到年尾数+到12月31这之间的天数/7
        /// 计算开学那天是一年的第几周，加上现在的周数就是开学周
        /// </summary>
        /// <param name="sdate">开学日</param>
        /// <param name="dnow">现在日期</param>
        /// <returns></returns>
        public static int getschtermweek(DateTime sdate, DateTime dnow)
        {
            // A current date in an earlier year than the term start yields 0 rather than a
            // negative week.
            if (dnow.Year < sdate.Year) return 0;

            if (dnow.Year == sdate.Year)
            {
                int swk = getweekofyear(sdate);
                int nowwk = getweekofyear(dnow);

                //静态的实例
                //现在 :2010年 09月9日
                //开学：2010年 08月31日
                //周数相减后+1
                //34 33  sch=1
                int sch = nowwk - swk + 1;
                return sch;
            }
            else
            {
                //静态实例
                //现在：2011年 08月25日
                //开学：2010年 08月31日

                //开学的周数34，距离下一年的天数为：today - 12月31日
                //然后周数距离12月31是1 ，2010年的周数是53，2011年的周数是 5 (1月1号算第一周),
                //开学周= ( 53 - 34 + 1) + 5 - 1 (下一年的周数存在跨年，要减去一周的重复计算天数)

                DateTime oldyearlastday = new DateTime(dnow.Year, 1, 1);
                // 31 December of the previous year, so the next call returns how many Sunday-based
                // weeks that year ran to.
                oldyearlastday = oldyearlastday.AddDays(-1);//第一天所在的周数会被cout为一周

                int swk = getweekofyear(sdate);
                int oldyearEndWCount = getweekofyear(oldyearlastday);
                int firstdayofweek = (int)oldyearlastday.AddDays(1).DayOfWeek;
                int nowwk = getweekofyear(dnow);
                // Adds the weeks left in the start year, counting the start week, to the current
                // week of the new year.
                int sch = oldyearEndWCount - swk + 1 + nowwk;
                // Unless 1 January is a Sunday, the week holding it is already counted as the last
                // week of the old year, so it comes off once.
                if (firstdayofweek != 0) sch--;
                
                return sch;
            }
        }
        /// <summary>
        /// 去掉首尾字符串
        /// </summary>
        /// <param name="obj">获取其值非空</param>
        /// <returns>去掉首尾字符串的字符串</returns>
        public static string clear_empty(object obj)
        {
            // Removes full-width (ideographic) spaces anywhere in the text, not only at the ends,
            // and then trims ordinary whitespace. Convert.ToString turns null into an empty
            // string, so null input gives "".
            try { return Convert.ToString(obj).Replace("　", "").TrimEnd().TrimStart(); }
            catch { return ""; }
        }

        /// <summary>
        /// object转string 否则返回 ""
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>字符串</returns>
        public static string to_str(object obj)
        {
            try { return Convert.ToString(obj).TrimEnd(); }
            catch { return ""; }
        }
        /// <summary>
        /// object转string 否则返回 ""
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>字符串</returns>
        public static string to_strTAll(object obj)
        {
            try { return Convert.ToString(obj).TrimEnd().TrimStart(); }
            catch { return ""; }
        }
        /// <summary>
        /// object转int 否则返回 -1
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>int</returns>
        public static int to_int(this object obj)
        {
            // Text that is not a number gives -1, the same result as a real -1.
            try { return Convert.ToInt32(obj); }
            catch { return -1; }
        }
        /// <summary>
        /// object转int 否则返回 0
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>int</returns>
        public static int to_int_0(this object obj)
        {
            // Failure gives 0, which cannot be told apart from a real 0.
            try { return Convert.ToInt32(obj); }
            catch { return 0; }
        }
        /// <summary>
        /// object转int 否则返回 -1
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>int</returns>
        public static int to_int_1(object obj)
        {
            try { return Convert.ToInt32(obj); }
            catch { return -1; }
        }

        /// <summary>
        /// object转long 否则返回 -1
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>long</returns>
        public static long to_long(object obj)
        {
            try { return Convert.ToInt64(obj); }
            catch { return -1; }
        }
        /// <summary>
        /// object转long 否则返回 0
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>long</returns>
        public static long to_long_0(object obj)
        {
            try { return Convert.ToInt64(obj); }
            catch { return 0; }
        }
        /// <summary>
        /// object转bool 否则返回 false
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>bool</returns>
        public static bool to_bool(object obj)
        {
            try { return Convert.ToBoolean(obj); }
            catch { return false; }
        }
        /// <summary>
        /// object转DateTime 否则返回 DateTime 1980-01-01
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>DateTime</returns>
        public static DateTime to_dtime(object obj)
        {
            try
            {
                DateTime dt = Convert.ToDateTime(obj);
                // Any date before 2001 collapses to the 1980-01-01 sentinel, so callers can test
                // for a single value meaning "no usable date".
                if (dt.Year < 2001) dt = Convert.ToDateTime("1980-01-01");
                return dt;
            }
            catch { return Convert.ToDateTime("1980-01-01"); }
        }
        /// <summary>
        /// object转float 否则返回 -1
        /// </summary>
        /// <param name="val">对象</param>
        /// <returns>float</returns>
        public static float to_float(object val)
        {
            try { return Convert.ToSingle(val); }
            catch { return -1; }
        }
        /// <summary>
        /// object转float 否则返回 0
        /// </summary>
        /// <param name="val">对象</param>
        /// <returns>float</returns>
        public static float to_float_0(object val)
        {
            try { return Convert.ToSingle(val); }
            catch { return 0; }
        }
        /// <summary>
        /// 链表List转HTMLList型的换行字符串。
        /// </summary>
        /// <param name="ls">链表</param>
        /// <returns>HTML列表</returns>
        public static string list2str_html(List<string> ls)
        {
            string str = "";
            int m = 0;
            foreach (string s in ls)
            {
                m++;
                // Numbering starts at 1. An empty list gives "".
                str += m.ToString() + @". " + s + "<br/>\r\n";
            }
            return str;
        }
        /// <summary>
        /// 链表List转JS的列表型字符串。
        /// </summary>
        /// <param name="ls">链表</param>
        /// <returns>js列表</returns>
        public static string list2str_js(List<string> ls)
        {
            string str = "";
            int m = 0;
            foreach (string s in ls)
            {
                m++;
                // Writes a backslash-r backslash-n as literal text, for embedding inside a
                // JavaScript string literal.
                str += m.ToString() + @". " + s + "\\r\\n";
            }
            return str;
        }
        /// <summary>
        /// List链表List转SQL语句中条件(in ('id1','id2','id3'))
        /// </summary>
        /// <param name="ls">链表</param>
        /// <returns>SQL语句中条件字符串</returns>
        public static string list2str_sql(List<string> ls, string ch)
        {
            string str = "";
            int m = 0;
            // An empty list gives "", so the caller must not append it after "in" unconditionally.
            if (ls.Count < 1) return "";
            else if (ls.Count == 1)
                return " ('" + (ls[0] ?? "").Replace("'", "''") + "')";
            else
            {
                str = " (";
                foreach (string s in ls)
                {
                    m++;
                    // ch goes between items, for example ","; it is inserted as given, not
                    // escaped.
                    if (m > 1) str += ch;
                    // Doubling single quotes keeps each item inside its SQL string literal. A null
                    // item becomes ''.
                    str += " '" + (s ?? "").Replace("'", "''") + "'";
                }
                str += ")";
                return str;
            }
        }
        /// <summary>
        /// 实验室预约申请单类型代码转表名
        /// </summary>
        /// <param name="stype">实验室预约申请单类型代码</param>
        /// <returns>tb_jxgl_xxx</returns>
        public static string stype2tbname(string stype)
        {
            // Codes are case-sensitive. An unknown code returns "", which callers must check
            // before building a query. Several codes map to the same table.
            switch (stype)
            {
                case "appl0":
                    return "tb_jxgl_sydsqdj";
                case "appl1":
                    return "tb_jxgl_syldsqdj";
                case "edit0":
                    return "tb_jxgl_sydxqdj";
                case "edit1":
                    return "tb_jxgl_syldsqdj";
                case "delt0":
                    return "tb_jxgl_sydxqdj";
                case "delt1":
                    return "tb_jxgl_syldsqdj";
                default:
                    return "";
            }
        }
        /// <summary>
        /// 列表转where条件。
        /// </summary>
        /// <param name="qidlist">列表</param>
        /// <returns>where条件句</returns>
        public static string qidlist2where(List<string> qidlist)
        {
            if (qidlist.Count < 1) return "";
            string qid = "";
            foreach (string q in qidlist)
            {
                if (qid.Length > 0) qid += " or ";
                // Each id is a prefix match. Quotes are doubled, but % and _ inside an id still
                // act as wildcards.
                qid += "qid like '" + (q ?? "").Replace("'", "''") + "%'";
            }
            // Parentheses keep the OR chain together when the fragment is combined with AND.
            qid = "(" + qid + ")";
            return qid;
        }
    }
}
