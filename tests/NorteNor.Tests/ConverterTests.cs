/*
 * xUnit checks of the Converter helpers: week numbers counted in weeks that start on Sunday, term
 * weeks from a start date, conversions that fall back to fixed values, and text builders for SQL
 * lists and filters, HTML and JavaScript lists and table names.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace NorteNor.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void WeekOfYearCountsSundayWeeksFromTheWeekOfFirstJanuary()
        {
            Assert.Equal(1, Converter.getweekofyear(new DateTime(2023, 1, 1)));
            Assert.Equal(2, Converter.getweekofyear(new DateTime(2023, 1, 8)));
            // 1 January 2021 is a Friday, so its short week up to Saturday counts as week 1 and
            // Sunday 3 January is already week 2.
            Assert.Equal(1, Converter.getweekofyear(new DateTime(2021, 1, 2)));
            Assert.Equal(2, Converter.getweekofyear(new DateTime(2021, 1, 3)));
            Assert.Equal(3, Converter.getweekofyear(new DateTime(2021, 1, 10)));
            Assert.Equal("星期日", Converter.getdayofweek(new DateTime(2021, 1, 10)));
        }

        [Fact]
        public void TermWeekCountsWithinAYearAndAcrossNewYear()
        {
            var start = new DateTime(2022, 9, 4);
            Assert.Equal(1, Converter.getschtermweek(start, new DateTime(2022, 9, 10)));
            Assert.Equal(2, Converter.getschtermweek(start, new DateTime(2022, 9, 11)));
            // 1 January 2023 is a Sunday.
            Assert.Equal(17, Converter.getschtermweek(start, new DateTime(2022, 12, 31)));
            // The expected numbers fit whole days from the start: 31 December is 118 days on, 118
            // / 7 = 16.9, week 17; 1 January is 119 days, exactly 17 weeks, week 18.
            Assert.Equal(18, Converter.getschtermweek(start, new DateTime(2023, 1, 1)));
            // 1 January 2022 is a Saturday.
            var start2021 = new DateTime(2021, 9, 5);
            Assert.Equal(17, Converter.getschtermweek(start2021, new DateTime(2022, 1, 1)));
            Assert.Equal(18, Converter.getschtermweek(start2021, new DateTime(2022, 1, 2)));
            // A date before the term start is expected to give 0.
            Assert.Equal(0, Converter.getschtermweek(start, new DateTime(2021, 12, 31)));
        }

        [Fact]
        public void ConversionsFallBack()
        {
            Assert.Equal(12, Converter.to_int(" 12 "));
            Assert.Equal(-1, Converter.to_int("x"));
            Assert.Equal(40000, Converter.to_int(40000));
            Assert.Equal(0, Converter.to_int_0("x"));
            Assert.Equal(40000, Converter.to_int_0("40000"));
            Assert.Equal(new DateTime(2024, 3, 5), Converter.to_dtime("2024-03-05"));
            // Both this 1999 date and a text that is no date are expected to give the fallback of
            // 1 January 1980.
            Assert.Equal(new DateTime(1980, 1, 1), Converter.to_dtime("1999-05-01"));
            Assert.Equal(new DateTime(1980, 1, 1), Converter.to_dtime("no date"));
            // The ideographic spaces at either end are expected to be trimmed like ASCII ones, and
            // the inner space is kept.
            Assert.Equal("a b", Converter.clear_empty("　a b\u3000 "));
        }

        [Fact]
        public void ListHelpersQuoteAndJoin()
        {
            Assert.Equal(" ( 'it''s', 'b')", Converter.list2str_sql(new List<string> { "it's", "b" }, ","));
            Assert.Equal(" ('it''s')", Converter.list2str_sql(new List<string> { "it's" }, ","));
            Assert.Equal("", Converter.list2str_sql(new List<string>(), ","));
            Assert.Equal("(qid like '01%' or qid like 'o''k%')", Converter.qidlist2where(new List<string> { "01", "o'k" }));
            Assert.Equal("", Converter.qidlist2where(new List<string>()));
            Assert.Equal("1. a<br/>\r\n2. b<br/>\r\n", Converter.list2str_html(new List<string> { "a", "b" }));
            Assert.Equal("1. a\\r\\n", Converter.list2str_js(new List<string> { "a" }));
            Assert.Equal("tb_jxgl_syldsqdj", Converter.stype2tbname("edit1"));
            // Table names are expected only for the exact lowercase type.
            Assert.Equal("", Converter.stype2tbname("EDIT1"));
        }
    }
}
