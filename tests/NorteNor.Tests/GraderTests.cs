/*
 * xUnit checks of the Python program grader: a question record holds one standard answer per
 * numbered blank, and the student program marks each answering line with ;;__n__. The tests assert
 * per-blank scores, totals, record round trips and the scoring modes chosen by pffs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using NorteNor.Encode;
using NorteNor.Python;
using Xunit;

namespace NorteNor.Tests
{
    public class GraderTests
    {
        const string EmptyCode = "a = 3\r\nb = __1__\r\nprint(__2__)";
        const string ZxEmptyCode = "a = 3\r\nb = __(1)__\r\nprint(__(2)__)";

        /// <summary>
        /// Every blank gets the same pffs, 5 marks and one standard answer, and the question is
        /// worth 10.
        /// </summary>
        static M_TStTmStQuAn Question(int pffs, params string[] answers)
        {
            var q = new M_TStTmStQuAn { qid = "q1", stype = "编程", stfs = 10 };
            for (int i = 0; i < answers.Length; i++)
            {
                var quno = new M_TStTmStQunoAn { quno = i + 1, pffs = pffs, stfs = 5 };
                quno.addAnSubitem(new M_TStTmStAnSub { quno = i + 1, dano = 1, anitem = answers[i] });
                q.quanlst.Add(quno);
            }
            return q;
        }

        [Fact]
        public void PythonCodePfGradesEachBlankOfTheQuestionRecord()
        {
            var q = Question(0, "5", "a+b");
            q.pingfengcode = SerializersHelper.Object2String(new M_TStTmProgramTk { stcode = EmptyCode }, true);

            PmShiti p = PythonPingfen.PythonCodePf(q.to_TmStQuStr(), 10, "a = 3\r\nb = 5;;__1__\r\nprint(a - b);;__2__");

            // Blank 1 answers 5 like the standard and gets 5; a - b differs from a+b and gets 0,
            // so the paper totals 5.
            Assert.Equal(new[] { 5f, 0f }, p.qulst.Select(o => o.StudFs));
            Assert.Equal("5", p.qulst[0].StudAn.Trim());
            Assert.Equal(5f, p.studfs);
        }

        [Fact]
        public void GetShitiGradesFromFourFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string[] files = new[] { "fs.txt", "std.py", "empty.py", "stud.py" }.Select(f => Path.Combine(dir, f)).ToArray();
            // Each line of the score file gives a blank number and its marks: 4 for blank 1, 6 for
            // blank 2.
            System.IO.File.WriteAllText(files[0], "1,4\n2,6\n");
            System.IO.File.WriteAllText(files[1], "a = 3\nb = 5;;__1__\nprint(a+b);;__2__\n");
            System.IO.File.WriteAllText(files[2], "a = 3\nb = __1__\nprint(__2__)\n");
            System.IO.File.WriteAllText(files[3], "a = 3\nb = 5;;__1__\nprint(b+a);;__2__\n");

            var helper = new ProgramHelper();
            PmShiti p = helper.getShiti(files[0], files[1], files[2], files[3]);
            ProgramHelper.HzShitiFs(p);

            // Each detail line reads number, standard answer, then student answer, full marks and
            // marks got in brackets; b+a scores 0 against a+b here.
            Assert.Equal("1.5[5][4][4] \n2.a+b[b+a][6][0] \ntotal[10][4] \n", p.GetPingfenDetail("total").ToString().Replace("\r\n", "\n"));
            // Assert.Throws demands exactly System.Exception, not a subclass.
            Assert.Throws<Exception>(() => helper.getShiti(files[0], files[1], Path.Combine(dir, "missing.py"), files[3]));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CjBdsGivesEquivalentForms()
        {
            Assert.Equal(new[] { "a←b", "b←a" }, ProgramHelper.CjBds("a←b", new StringBuilder()));
            Assert.Equal(new[] { "a»b" }, ProgramHelper.CjBds("a»b", new StringBuilder()));
        }

        [Fact]
        public void BracketBesideASpacedOperatorSplitsAtTheOperator()
        {
            string a = new StAnSubStruct().MakeStAnSubKh("a");
            // The = comes back as ═ and (a) as the MakeStAnSubKh token; only the operands around
            // the spaced × swap, keeping their own spaces.
            Assert.Equal(new[] { "x═2 ×" + a, "x═" + a + "×2 " }, ProgramHelper.CjBds("x=2 × (a)", new StringBuilder()));
            Assert.Equal(new[] { "x═" + a + "× b", "x═ b×" + a }, ProgramHelper.CjBds("x=(a) × b", new StringBuilder()));
            Assert.Contains("x═c←" + a + "× b", ProgramHelper.CjBds("x=c←(a) × b", new StringBuilder()));
        }

        [Fact]
        public void MakeStAnLstKeepsBracketsAndBuildsOnEarlierLevels()
        {
            var helper = new StAnswerPythonHelper("");
            var s = new StAnSubStruct { StAnSub = "a←(b)" };
            helper.CfNoEqualChar(s);
            s.MakeStAnLst(s);
            Assert.Equal(new[] { s.MakeStAnSubKh("b") }, s.StAnSubLst[2].ListStAnLst);

            s = new StAnSubStruct { StAnSub = "a←b且c" };
            helper.CfNoEqualChar(s);
            s.MakeStAnLst(s);
            Assert.Equal(new[] { "a←b且c", "b且c←a" }, s.StAnSubLst[1].ListStAnLst);
        }

        [Fact]
        public void BlanksAreListedAndFilledWithTheStandardAnswers()
        {
            Assert.Equal(new[] { 1, 2 }, ProgramHelper.GetEmptyQuLst(EmptyCode));
            // Filling the __(n)__ blanks with the standard answers 5 and a+b rebuilds the whole
            // program.
            Assert.Equal("a = 3\r\nb = 5\r\nprint(a+b)", new ProgramHelper().GetCodeForAntoEmpty(Question(0, "5", "a+b"), ZxEmptyCode));
        }

        [Fact]
        public void RecordsRoundTrip()
        {
            var q = Question(2, "a←b", "x");
            q.tip = "tip";
            q.quanlst[0].quanlst[0].anstud = "b←a";
            var back = new M_TStTmStQuAn(q.to_TmStQuStr());

            Assert.Equal("q1", back.qid);
            Assert.Equal("tip", back.tip);
            Assert.Equal(10f, back.stfs);
            Assert.Equal(2, back.quanlst[1].pffs);
            Assert.Equal("a←b", back.quanlst[0].quanlst[0].anitem);
            Assert.Equal("b←a", back.quanlst[0].quanlst[0].anstud);

            var helper = new ProgramHelper();
            // With pffs 2, b←a matches a←b and earns 5; y earns 0.
            PmShiti p = helper.ProgramPingfeng(q, 10, EmptyCode, "b = b←a;;__1__\r\nprint(y);;__2__");
            // This writes the score, the student answer and the graded paper back into the record,
            // and reading pingfengresult must rebuild the same detail.
            helper.UpdateStQuPingfeng(q, p);
            Assert.Equal(5f, q.studfs);
            Assert.Equal("b←a", q.quanlst[0].quanlst[0].anstud.Trim());
            Assert.Equal(p.GetPingfenDetail("t").ToString(), new PmShiti().initTxt(q.pingfengresult).GetPingfenDetail("t").ToString());
            Assert.Empty(new PmShiti().initTxt("not a paper").qulst);
        }

        [Fact]
        public void EachPffsScoresItsOwnWay()
        {
            var helper = new ProgramHelper();
            // pffs 0 ignores case and spacing but keeps operand order; pffs 1 lets whole operands
            // of + and * swap; pffs 2 swaps around ← only.
            Assert.Equal(4f, helper.PingfenQuestionStudQuAn("print(A)", "print (a)", 4f, 0));
            Assert.Equal(0f, helper.PingfenQuestionStudQuAn("a+b", "b+a", 4f, 0));
            Assert.Equal(4f, helper.PingfenQuestionStudQuAn("a+b", "b+a", 4f, 1));
            Assert.Equal(0f, helper.PingfenQuestionStudQuAn("a+b", "b+c", 4f, 1));
            Assert.Equal(0f, helper.PingfenQuestionStudQuAn("ab+c", "ac+b", 4f, 1));
            Assert.Equal(4f, helper.PingfenQuestionStudQuAn("a*b", "b*a", 4f, 1));
            Assert.Equal(4f, helper.PingfenQuestionStudQuAn("a←b", "b←a", 4f, 2));
            Assert.Equal(0f, helper.PingfenQuestionStudQuAn("a+b", "b+a", 4f, 2));
        }

        [Fact]
        public void BzxcodeGivesPartialMarks()
        {
            var q = Question(0, "5", "a+b");
            var p = new ProgramHelper().ProgramPingfeng(q, 10, ZxEmptyCode, "b = __5__;;__(1)__\r\nprint(a*b);;__(2)__", true);
            // With the bzxcode flag marks are partial: __5__ earns 3.75 of 5 and a*b for a+b earns
            // 2.5.
            Assert.Equal(new[] { 3.75, 2.5 }, p.qulst.Select(o => Math.Round(o.StudFs, 3)));

            p = new ProgramHelper().ProgramPingfeng(q, 10, ZxEmptyCode, "b = 123456789;;__(1)__\r\nprint(a+b)", true);
            Assert.Equal(new[] { 0.5, 0 }, p.qulst.Select(o => Math.Round(o.StudFs, 3)));
        }
    }
}
