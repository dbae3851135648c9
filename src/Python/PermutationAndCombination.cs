/*
 * Builds every ordered selection of n items by depth-first backtracking, with one current list and
 * one used flag per position shared down the recursion and undone after each branch.
 */
using System.Collections.Generic;

namespace NorteNor.Python
{
    public class PermutationAndCombination<T>
    {
        /// <summary>
        /// Every ordering of n of the items, each in an array of its own.
        /// </summary>
        public static List<T[]> GetPermutation(T[] items, int n)
        {
            List<T[]> result = new List<T[]>();
            Permute(items, n, new List<T>(), new bool[items.Length], result);
            return result;
        }

        static void Permute(T[] items, int n, List<T> cur, bool[] used, List<T[]> result)
        {
            // With n of 0 one empty array results; an n above items.Length gives none. Items a, b,
            // c with n 2 give ab, ac, ba, bc, ca, cb in that order.
            if (cur.Count == n)
            {
                result.Add(cur.ToArray());
                return;
            }
            for (int i = 0; i < items.Length; i++)
            {
                if (used[i]) continue;
                used[i] = true;
                cur.Add(items[i]);
                Permute(items, n, cur, used, result);
                cur.RemoveAt(cur.Count - 1);
                used[i] = false;
            }
        }
    }
}
