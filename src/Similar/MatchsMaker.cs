/*
 * Scores how alike two strings are as 1 minus their Levenshtein distance over the longer length;
 * two empty strings keep the default 1.
 */
using System;

namespace NorteNor.Similar
{
    /// <summary>
    /// Similarity of two texts: 1 - edit distance / the longer length (1 for equal texts).
    /// </summary>
    public class MatchsMaker
    {
        public float Score = 1f;

        public MatchsMaker(string a, string b)
        {
            int longer = Math.Max(a.Length, b.Length);
            if (longer > 0)
                this.Score = 1f - (float)EditDistance(a, b) / longer;
        }

        static int EditDistance(string a, string b)
        {
            int[] prev = new int[b.Length + 1];
            int[] cur = new int[b.Length + 1];
            for (int j = 0; j <= b.Length; j++) prev[j] = j;
            for (int i = 1; i <= a.Length; i++)
            {
                cur[0] = i;
                for (int j = 1; j <= b.Length; j++)
                {
                    // prev holds the row for i - 1 and cur the row being built; a substitution
                    // costs 1 only when the characters differ. kitten against sitting gives
                    // distance 3, so the score is 1 - 3/7 = 0.571.
                    int change = prev[j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1);
                    cur[j] = Math.Min(change, Math.Min(prev[j], cur[j - 1]) + 1);
                }
                int[] t = prev; prev = cur; cur = t;
            }
            return prev[b.Length];
        }
    }
}
