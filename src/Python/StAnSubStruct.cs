/*
 * Turns a tree of expression pieces into lists of text variants. Each StAnSubStruct is either an
 * operand (text in StAnSub) or an operator (Op set, StAnSub blank), and can hold child nodes in
 * StAnSubLst. MakeResultLstNew first collapses children bottom-up into single operand nodes. It
 * then repeatedly merges the runs of operators with the lowest level number, ranked by the
 * position of their group in StAnswerPythonHelper.OpSxLst, replacing each run and its operands
 * with one node whose text joins all variants. getResultLst builds the variants for a single
 * operator, adding a swapped form for operators listed in OpChangeLst. MakeStAnLst with
 * MakeOpResult is a separate path that stores variants on each node's ListStAnLst without
 * collapsing the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Converter = NorteNor.Converter;
using jeJ4i7ON243ech1asS9d = FuokOEiJqcO6HPSs76vw.jeJ4i7ON243ech1asS9d;

namespace NorteNor.Python
{
    public class StAnSubStruct
    {
        /// <summary>
        /// Operand text; after merging it can hold several variants joined by a separator string,
        /// which GetResultSpilt splits apart again.
        /// </summary>
        public string StAnSub { get; set; } = "";
        /// <summary>
        /// -1 marks no position; every node built or rewritten in this class gets -1 for both Start
        /// and End.
        /// </summary>
        public int Start { get; set; } = -1;
        public int End { get; set; } = -1;
        /// <summary>
        /// Operator text; empty on operand and merged result nodes.
        /// </summary>
        public string Op { get; set; } = "";
        /// <summary>
        /// When 1, each variant of this node is wrapped between two fixed strings, by MakeStAnSubKh
        /// or in MakeStAnLst.
        /// </summary>
        public int KhType { get; set; } = 0;
        public bool bEnd { get; set; } = false;
        /// <summary>
        /// The 1-based position of the operator's group in OpSxLst, set by CountOpYxLevel; 10000
        /// stays on nodes whose Op matches no group.
        /// </summary>
        public int YxLevel { get; set; } = 10000;

        /// <summary>
        /// An operator node needs a non-blank Op and a blank StAnSub, so a node with both set
        /// counts as an operand.
        /// </summary>
        public bool BOp
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Op) && string.IsNullOrWhiteSpace(StAnSub))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// True only for a finished text node: no position, empty Op, non-blank text.
        /// </summary>
        public bool BResult
        {
            get
            {
                if (Start == -1 && End == -1 && Op == "" && !string.IsNullOrWhiteSpace(StAnSub))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Variants filled in by MakeStAnLst or MakeOpResult for this node.
        /// </summary>
        public List<string> ListStAnLst { get; set; } = new List<string>();
        /// <summary>
        /// Child nodes in expression order; MakeResultLstNew clears it once the children are
        /// collapsed into StAnSub.
        /// </summary>
        public List<StAnSubStruct> StAnSubLst = new List<StAnSubStruct>();


        /// <summary>
        /// No group check exits early, so if an operator appears in several groups the last one
        /// wins: an Op found in the 1st and 3rd groups gets YxLevel 3. Nodes that match nothing
        /// keep their current YxLevel.
        /// </summary>
        public void CountOpYxLevel(List<StAnSubStruct> sublst)
        {
            int i = 0;
            while (i < sublst.Count)
            {
                var curitem = sublst[i];
                int j = 0;
                foreach (var lst in StAnswerPythonHelper.OpSxLst)
                {
                    j++;
                    var sx = lst.Where(o => o.Equals(curitem.Op)).ToList();
                    if (sx != null && sx.Count > 0)
                    {
                        sublst[i].YxLevel = j;
                    }
                }


                i++;
            }
        }

        /// <summary>
        /// Collects runs of operators at yxlevel; an operator at another level ends a run, while
        /// operand nodes do not. Example: operators at 1, 3, 5, 7 with levels 2, 2, 1, 2 and
        /// yxlevel 2 give runs [1,3] and [7]. Being a stack, [7] pops first, so runs come out from
        /// right to left.
        /// </summary>
        public Stack<List<int>> GetYxLevelOpIdxLst(List<StAnSubStruct> sublst, int yxlevel)
        {
            var rstack = new Stack<List<int>>();
            var cuylst = new List<int>();

            for (int i = 0; i < sublst.Count; i++)
            {
                var item = sublst[i];
                if (item.BOp)
                {
                    if (item.YxLevel == yxlevel)
                        cuylst.Add(i);
                    else
                    {
                        //不相等
                        if (cuylst.Count > 0)
                            rstack.Push(cuylst);

                        cuylst = new List<int>();
                    }
                }
            }

            if (cuylst.Count > 0)
            {
                rstack.Push(cuylst);
            }

            return rstack;
        }

        public void MakeResultLstKhFirst(List<StAnSubStruct> sublst)
        {

            foreach (var subitem in sublst)
            {
                if (subitem.StAnSubLst.Count > 0)
                {
                    MakeResultLstKhFirst(subitem.StAnSubLst);
                }
            }
        }

        /// <summary>
        /// Splits the merged variants, wraps each one between the two fixed strings, and joins them
        /// again with the separator.
        /// </summary>
        public string MakeStAnSubKh(string subresult)
        {
            var arr = GetResultSpilt(subresult);
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-75373269 ^ -75373053)
                    + arr[i]
                    + jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(1733878797 >> 4 ^ 108367518);
            }

            string result =
                string.Join(
                        jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-227056935 >> 1 ^ -113528376),
                        arr);
            return result;
        }

        /// <summary>
        /// Puts prev in front of every variant of subresult, so one operand text is joined to each
        /// alternative of the node that follows it.
        /// </summary>
        public string MakeStAnSubKhPrev(string subresult, string prev)
        {
            var arr = GetResultSpilt(subresult);
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = prev + arr[i];
            }

            string result =
                string.Join(
                        jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(unchecked(-639899484 - -621760432) ^ -18138896),
                        arr);
            return result;
        }

        /// <summary>
        /// Collapses sublst into one string of joined variants, and rewrites sublst while it runs.
        /// Nested lists are handled first by recursion. Then every operator level is merged,
        /// starting from the lowest level number, until no operator node is left.
        /// </summary>
        public string MakeResultLstNew(List<StAnSubStruct> sublst)
        {
            string result = "";

            #region Make SubStruct
            foreach (var subitem in sublst)
            {
                if (subitem.StAnSubLst.Count > 0)
                {
                    // The nested list is reduced to one string first, so at this level the node
                    // acts as a plain operand.
                    var cursubitemlst = StAnswerPythonHelper.DeepCopyObject(subitem.StAnSubLst);

                    string subresult = MakeResultLstNew(cursubitemlst);
                    subitem.Start = -1;
                    subitem.End = -1;

                    // Clearing Op makes BOp false, so the wrapped node is treated as an operand
                    // from here on.
                    if (subitem.KhType == 1)
                    {
                        subitem.StAnSub = MakeStAnSubKh(subresult);
                        subitem.Op = "";
                    }
                    else
                    {
                        subitem.StAnSub = subresult;
                    }
                    subitem.StAnSubLst.Clear();
                }
                else
                {
                    // A leaf with KhType 1 is wrapped the same way as a collapsed branch.
                    if (subitem.KhType == 1)
                    {
                        subitem.Start = -1;
                        subitem.End = -1;

                        subitem.StAnSub = MakeStAnSubKh(subitem.StAnSub);
                        subitem.Op = "";
                        subitem.StAnSubLst.Clear();
                    }
                }
            }
            #endregion

            // KhType is not reset above, so wrapped nodes are still found here. A wrapped node
            // that follows an operand gets that operand's text put in front of each of its
            // variants, and the node is then removed. Walking from the end keeps the indices not
            // yet visited valid after RemoveAt.
            for (int i = sublst.Count - 1; i >= 1; i--)
            {//30^40-(20+35+50)-20
                if (sublst[i].KhType == 1 && !sublst[i - 1].BOp)
                {
                    var curitem = sublst[i];
                    sublst[i - 1].StAnSub = MakeStAnSubKhPrev(curitem.StAnSub, sublst[i - 1].StAnSub);
                    sublst.RemoveAt(i);
                    i--; //this node remove
                }
            }

            // GetYxLevelOpIdxLst compares the YxLevel values set here, while GetOpYxLevelIdx works
            // out its own ranks through GetOpSx.
            CountOpYxLevel(sublst);
            var yxlevel = GetOpYxLevelIdx(sublst);
            // With no operator left, the result is just the operand texts joined end to end.
            if (yxlevel < 0)
            {
                result = "";
                foreach (var lstitem in sublst)
                {
                    result += lstitem.StAnSub;
                }
                return result;
            }
            int j = 0;
            // Each pass merges every run at the current lowest level; merged nodes are operands,
            // so the level is read again after the pass.
            while (yxlevel >= 0)
            {
                Stack<List<int>> yxlevelopidxstack
                    = GetYxLevelOpIdxLst(sublst, yxlevel);

                var yxlevelsublst = new List<StAnSubStruct>();
                var yxlevelidxlst = new List<List<int>>();
                // Runs pop rightmost first, and yxlevelsublst and yxlevelidxlst keep that order,
                // so matching entries share an index.
                while (yxlevelopidxstack.Count > 0)
                {
                    var curyxlevelidxlst = yxlevelopidxstack.Pop();

                    var curlst_resultlst = getResultLstByOpLst(
                        sublst, curyxlevelidxlst);

                    StAnSubStruct curstansubitem = new StAnSubStruct
                    {
                        StAnSub = string.Join(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-127486363 ^ -127486271), curlst_resultlst),
                        Start = -1,
                        End = -1,
                        Op = "",
                        KhType = 0,
                        bEnd = false
                    };
                    yxlevelsublst.Add(curstansubitem);
                    yxlevelidxlst.Add(curyxlevelidxlst);
                }

                int removecount = 0;
                // With two or more runs this is true, because the stack gave them in falling index
                // order; with one run it is false and no shift is applied.
                bool bopdesc =
                    BOpLstDesc(yxlevelidxlst);
                if (yxlevelidxlst.Count == 1)
                {
                    Console.WriteLine(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-1165361975 ^ -1165365805));
                }

                // Runs from the last entry, so the leftmost run is merged first. Each merge
                // shortens sublst, and removecount carries that shift into the runs further right.
                // Example: [a,*,b,+,c,*,d] with * as the lowest level gives runs [5] and [1]. Run
                // [1] merges to [X,+,c,*,d] with removecount 2, so run [5] is then taken at 5-2=3.
                for (int i = yxlevelidxlst.Count - 1; i >= 0; i--)
                {
                    int removedelta = bopdesc ? removecount : 0;
                    int newitemidx = -1;
                    var startidx = yxlevelidxlst[i][0] - removedelta;
                    var endidx = yxlevelidxlst[i][yxlevelidxlst[i].Count - 1] - removedelta;

                    // The merged node goes where the left operand of the run stood, or at 0 if the
                    // run starts the list.
                    if (startidx == 0)
                        newitemidx = 0;
                    else
                        newitemidx = startidx - 1;

                    // Single operator: the right operand, the operator and the left operand are
                    // removed in that order. Example: [a,+,b] at 1 removes b, +, then a, leaving
                    // removecount 2. That matches the net shift once the merged node is inserted.
                    if (startidx == endidx)
                    {
                        int remove1 = startidx;
                        if (remove1 < sublst.Count - 1)
                        {
                            if (!sublst[remove1 + 1].BOp)
                            {
                                sublst.RemoveAt(remove1 + 1);
                                removecount++;
                            }
                        }

                        sublst.RemoveAt(remove1);

                        if (remove1 > 0)
                        {
                            if (!sublst[remove1 - 1].BOp)
                            {
                                sublst.RemoveAt(remove1 - 1);
                                removecount++;
                            }
                        }
                    }
                    else
                    {
                        // Every node from endidx down to startidx is removed, including the
                        // operands between operators, plus the operands outside each end. Example:
                        // [a,*,b,*,c] with run 1..3 removes five nodes; the count becomes 2+2=4,
                        // which is the net shift after one insert.
                        int remove2count = endidx - startidx;
                        for (int x = endidx; x >= startidx; x--)
                        {
                            if (x == endidx)
                            {
                                if (x < sublst.Count - 1)
                                {
                                    if (!sublst[x + 1].BOp)
                                    {
                                        sublst.RemoveAt(x + 1);
                                        remove2count++;
                                    }
                                }

                                sublst.RemoveAt(x);
                            }
                            else
                            {

                                sublst.RemoveAt(x);
                                if (x == startidx)
                                {
                                    if (x > 0)
                                    {
                                        if (!sublst[x - 1].BOp)
                                        {
                                            sublst.RemoveAt(x - 1);
                                            remove2count++;
                                        }
                                    }
                                }
                            }
                        }
                        removecount = removecount + remove2count;
                    }

                    // A plain operand node holding the joined variants of the whole run takes the
                    // place of the removed nodes.
                    var insertitem = new StAnSubStruct
                    {
                        StAnSub = yxlevelsublst[i].StAnSub,
                        Start = -1,
                        End = -1,
                        Op = "",
                        KhType = 0,
                        bEnd = false
                    };
                    sublst.Insert(newitemidx, insertitem);

                    // result keeps the text of the last merge, which the method returns once no
                    // operator is left.
                    result = yxlevelsublst[i].StAnSub;
                    Console.WriteLine(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-715835384 ^ 777742960 ^ -82951342));
                    Console.WriteLine(result);
                }

                j++;
                // Returns -1 once sublst holds no operator node, which ends the loop.
                yxlevel = GetOpYxLevelIdx(sublst);
                
                // Caps the number of passes at 100000.
                if (j > 100000)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Compares only the first index of the first two runs: [[5],[1]] gives true and [[1],[5]]
        /// gives false. Fewer than two runs, or an empty run, gives false.
        /// </summary>
        public bool BOpLstDesc(List<List<int>> oplst)
        {
            if (oplst.Count < 2)
                return false;

            var oplst1 = oplst[0];
            var oplst2 = oplst[1];
            if (oplst1.Count > 0 && oplst2.Count > 0)
            {
                if (oplst1[0] > oplst2[0])
                    return true;

                return false;
            }
            return false;
        }

        /// <summary>
        /// Appends each new variant to resultlst in place and returns the same list. Variants
        /// already present are skipped, as are those whose first character is an OpChangeLst entry
        /// or that start with either of the two fixed strings. The two Replace calls are applied
        /// before the variant is stored.
        /// </summary>
        public List<string> ResultLstAddRange(List<string> resultlst, List<string> resultlstadd)
        {
            foreach (var item in resultlstadd)
            {
                var checklst = resultlst.Where(o => o.Equals(item)).ToList();
                if (checklst.Count > 0)
                {
                    continue;
                }
                string curresult = item;
                if (item.Length > 0)
                {
                    var curop = item.Substring(0, 1);
                    var checkoplst = StAnswerPythonHelper.OpChangeLst.Where(o => o.Equals(curop)).ToList();
                    if (checkoplst.Count > 0)
                    {
                        continue;
                    }
                }

                if (item.StartsWith(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(1785641429 << 5 ^ 1305948448)) ||
                    item.StartsWith(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-1258319841 ^ -1258323669)))
                {
                    continue;
                }

                curresult = curresult.Replace(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(1020592620 ^ 1020596432), jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(243594657 >> 5 ^ 7613485)).Replace(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-75373269 ^ -75369361), jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(673641887 ^ -2009463020 ^ -1608714551));
                resultlst.Add(curresult);
            }
            return resultlst;
        }


        /// <summary>
        /// Returns the distinct variants for one run of same-level operators.
        /// </summary>
        public List<string> getResultLstByOpLst(List<StAnSubStruct> sublst, List<int> opresultlst)
        {
            if (opresultlst.Count < 1)
                return new List<string>();

            // One operator: its variants come straight from its two neighbours.
            if (opresultlst.Count == 1)
            {
                int idx = opresultlst[0];
                var op = sublst[idx].Op;
                var left = idx > 0 ? sublst[idx - 1].StAnSub : "";
                var right = idx < sublst.Count - 1 ? sublst[idx + 1].StAnSub : "";

                var calcresult = getResultLst(left, op, right);
                return calcresult;
            }

            // Several operators: each ordering returned by GetPermutation applies the operators in
            // that order, so every order of evaluation adds its variants.
            var combnumlstdesc =
                PermutationAndCombination<int>.GetPermutation(
                        opresultlst.ToArray(),
                        opresultlst.Count);

            var opcalcresultlst = new List<string>();

            // Declared outside the orderings, so it only ever moves down to the lowest position a
            // merged node has taken.
            int startidx = -1 ;

            foreach (var numitem in combnumlstdesc)
            {
                // Each ordering starts from its own copy of sublst, because applying operators
                // removes nodes.
                var opcalcreslst = StAnswerPythonHelper.DeepCopyObject(sublst);
                for (int i = 0; i < numitem.Length; i++)
                {
                    var idx = numitem[i];
                    Console.Write(idx.ToString() + jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(unchecked(1036042210 + 600593574) ^ 1636635728));
                    var op = opcalcreslst[idx].Op;
                    var left = idx > 0 ? opcalcreslst[idx - 1].StAnSub : "";
                    var right = idx < opcalcreslst.Count - 1 ? opcalcreslst[idx + 1].StAnSub : "";

                    var calcresult = getResultLst(left, op, right);

                    opcalcreslst[idx].Start = -1;
                    opcalcreslst[idx].End = -1;
                    opcalcreslst[idx].Op = "";
                    opcalcreslst[idx].KhType = 0;

                    opcalcreslst[idx].StAnSub = string.Join(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-1979262258 ^ -1979262358),
                            calcresult);

                    // The right neighbour is removed before the left one, so idx - 1 still points
                    // at the left operand.
                    if (idx < opcalcreslst.Count - 1)
                        opcalcreslst.RemoveAt(idx + 1);
                    if (idx > 0)
                    {
                        opcalcreslst.RemoveAt(idx - 1);
                        if (startidx == -1 || startidx > idx - 1)
                            startidx = idx - 1;
                    }
                    else
                    {
                        if (startidx == -1 || startidx > idx)
                            startidx = idx;
                    }

                    // Two nodes before any later operator were removed, so indices above this one
                    // drop by 2. Example: on [a,+,b,*,c], the order (1,3) applies + to give
                    // [Y,*,c]; index 3 becomes 1 and * then yields [Z].
                    for (int j = i + 1; j < numitem.Length; j++)
                    {
                        if (numitem[j] > numitem[i])
                            numitem[j] -= 2;
                    }
                }

                //set result number

                if (startidx >= 0)
                {
                    // Once the run is applied it has become one node at startidx, whose variants
                    // are split and added without duplicates.
                    var splitresultarr = GetResultSpilt(opcalcreslst[startidx].StAnSub);
                    ResultLstAddRange(opcalcresultlst, splitresultarr.ToList());
                }
                Console.WriteLine("");
            }
            return opcalcresultlst;
        }

        /// <summary>
        /// Returns the lowest level number among the operator nodes, or -1 when there are none.
        /// </summary>
        public int GetOpYxLevelIdx(List<StAnSubStruct> sublst)
        {
            var opliststansubstructlst = new List<StAnSubStructIdx>();
            for (int i = 0; i < sublst.Count; i++)
            {
                var item = sublst[i];
                if (item.BOp)
                {
                    opliststansubstructlst.Add(new StAnSubStructIdx(i, item, 10000));
                }
            }
            var opSxStAnSubStructLst = GetOpSx(opliststansubstructlst);
            var lst1 =
                opSxStAnSubStructLst.GroupBy(o => o.yxlevel)
                        .Select(g => new { idx = g.Key }).ToList();

            // GetOpSx sorts by level, so the first group holds the lowest level.
            if (lst1.Count > 0)
                return lst1[0].idx.to_int();
            return -1;
        }

        /// <summary>
        /// Recursively fills ListStAnLst. A node with children processes its operand children
        /// first, then works out variants for its operator children in level order. A leaf operand
        /// gets its own text, wrapped first when KhType is 1.
        /// </summary>
        public void MakeStAnLst(StAnSubStruct stansub)
        {
            if (stansub.StAnSubLst.Count > 0)
            {
                var opliststansubstructlst = new List<StAnSubStructIdx>();
                for (int i = 0; i < stansub.StAnSubLst.Count; i++)
                {
                    StAnSubStruct item = stansub.StAnSubLst[i];

                    if (!item.BOp)
                    {
                        MakeStAnLst(item);
                    }
                    else
                    {
                        //op store
                        opliststansubstructlst.Add(new StAnSubStructIdx(i, item, 10000));
                    }
                }
                var opSxStAnSubStructLst = GetOpSx(opliststansubstructlst);
                MakeOpResult(stansub, opSxStAnSubStructLst);

                return;
            }
            else
            {
                // An operator leaf gets nothing here; its variants come from MakeOpResult on its
                // parent.
                if (stansub.BOp) return;

                if (stansub.KhType == 1)
                {
                    var khresult =
                        jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-1165361975 ^ -1165361183)
                        + stansub.StAnSub
                        + jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-429495297 ^ -429495519);
                    stansub.ListStAnLst.Add(khresult);
                }
                else
                {
                    stansub.ListStAnLst.Add(stansub.StAnSub);
                }
            }
        }


        /// <summary>
        /// Gives each wrapper the position of its operator's group in OpSxLst, with the same
        /// last-group-wins rule as CountOpYxLevel, and then sorts by level and then by index.
        /// Entries that match no group keep the level they came in with.
        /// </summary>
        public List<StAnSubStructIdx> GetOpSx(List<StAnSubStructIdx> opStAnSubStructLst)
        {
            for (int i = 0; i < opStAnSubStructLst.Count; i++)
            {
                var curitem = opStAnSubStructLst[i];
                int j = 0;
                foreach (var lst in StAnswerPythonHelper.OpSxLst)
                {
                    j++;
                    var sx = lst.Where(o => o.Equals(curitem.stansub.Op)).ToList();
                    if (sx != null && sx.Count > 0)
                    {
                        opStAnSubStructLst[i].yxlevel = j;
                    }
                }
            }
            var rtlst =
                opStAnSubStructLst.OrderBy(o => o.yxlevel)
                        .ThenBy(o => o.idx)
                        .ToList();

            return rtlst;
        }

        /// <summary>
        /// True when op is one of the entries in OpChangeLst.
        /// </summary>
        public bool bIndexOp(string op)            
        {
            var rt =
                StAnswerPythonHelper.OpChangeLst.Where(o => o.Equals(op)).ToList();
            if (rt == null || rt.Count < 1)
                return false;
            return true;

        }

        /// <summary>
        /// A new Regex is built on each call. Splitting an empty string returns a single empty
        /// element, so an empty operand still gives one piece.
        /// </summary>
        public string[] GetResultSpilt(string result)
        {
            Regex regex = new Regex(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(~-673195171 ^ 673195014));
            string[] arr = regex.Split(result);
            return arr;
        }

        /// <summary>
        /// Pairs each left variant with each right variant through mid. Example: a left side
        /// holding 2 variants and a right side holding 1 give 2 entries, or 4 when mid is listed in
        /// OpChangeLst.
        /// </summary>
        public List<string> getResultLst(string left, string mid, string right)
        {
            var rt = new List<string>();

            var larr = GetResultSpilt(left);
            var rarr = GetResultSpilt(right);

            // Operators in OpChangeLst also get a form with the operands swapped, and two of them
            // build that form from other fixed strings instead of mid.
            if (bIndexOp(mid))
            {
                foreach (var litem in larr)
                {
                    foreach (var ritem in rarr)
                    {
                        if (mid == jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-1258319841 ^ -1258316897))
                        {
                            rt.Add(litem + mid + ritem);
                            rt.Add(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(189074199 ^ 189071511)
                                + ritem
                                + jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(unchecked(-1438109130 + 1011254048) ^ -426852828)
                                + litem);
                        }
                        else if (mid == jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-2060640370 ^ -2060641332))
                        {
                            rt.Add(litem + mid + ritem);
                            rt.Add(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(~-1568345906 ^ 1568349701)
                                + ritem
                                + jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-1374387665 ^ -1374385817)
                                + litem);
                        }
                        else
                        {
                            // Any other listed operator keeps mid and simply swaps the two sides.
                            rt.Add(litem + mid + ritem);
                            rt.Add(ritem + mid + litem);
                        }
                    }
                }
            }
            else
            {
                // Operators not in OpChangeLst keep only the written order.
                foreach (var litem in larr)
                {
                    foreach (var ritem in rarr)
                    {
                        rt.Add(litem + mid + ritem);
                    }
                }
            }

            return rt;
        }

        /// <summary>
        /// Groups are visited in the order they first appear in idxlst, which is sorted by level
        /// when it comes from GetOpSx. Each operator's variants are built from the text of its
        /// neighbours, or from the variants of the operators already merged beside them.
        /// </summary>
        public void MakeOpResult(StAnSubStruct stansub, List<StAnSubStructIdx> idxlst)
        {
            // Working copy of the operand texts; entries next to merged operators are overwritten
            // while the method runs.
            var txtlst = stansub.StAnSubLst.Select(o => o.StAnSub).ToList();
            var donelst = new List<int>();
            var groupbyyxleveldescidxlst =
                    idxlst.GroupBy(o => o.yxlevel)
                            .Select(g => new { idx = g.Key });
            // GroupBy keeps the order in which each level first appears in idxlst.
            foreach (var yxlevelitem in groupbyyxleveldescidxlst)
            {
                var curyxlevelitemlst =
                    idxlst.Where(o => o.yxlevel == yxlevelitem.idx)
                            .ToList();
                foreach (var yxleveloitem in curyxlevelitemlst)
                {
                    var op = stansub.StAnSubLst[yxleveloitem.idx].Op;
                    var left = yxleveloitem.idx > 0 ? txtlst[yxleveloitem.idx - 1] : "";
                    var right = yxleveloitem.idx < txtlst.Count - 1 ? txtlst[yxleveloitem.idx + 1] : "";

                    var calcresult = getResultLst(left, op, right);
                    // The variants are stored on the operator child, not on stansub.
                    stansub.StAnSubLst[yxleveloitem.idx].ListStAnLst = calcresult;

                    // The merged variants now stand for every operand that this operator joins,
                    // through the operators merged before it, so a later neighbour builds on them.
                    donelst.Add(yxleveloitem.idx);
                    var merged = string.Join(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(-127486363 ^ -127486271), calcresult);
                    // Example: in [a,+,b,*,c], * at 3 is done first and writes its text M into
                    // slots 2 and 4. Then + at 1 builds from a and M and writes its text N to slot
                    // 0, and to slot 2. Because 3 is already done, the walk goes on and also
                    // writes N to slot 4.
                    for (int k = yxleveloitem.idx - 1; k >= 0; k -= 2)
                    {
                        txtlst[k] = merged;
                        if (!donelst.Contains(k - 1)) break;
                    }
                    for (int k = yxleveloitem.idx + 1; k < txtlst.Count; k += 2)
                    {
                        txtlst[k] = merged;
                        if (!donelst.Contains(k + 1)) break;
                    }

                    // Logs the variants of each operator as it is processed.
                    Console.WriteLine(string.Join(jeJ4i7ON243ech1asS9d.etiZndONNUO8l2hfD7RO.rn6ONJMKcJ7(2141266493 << 6 ^ -397898654), calcresult));
                }
            }
        }
    }
}
