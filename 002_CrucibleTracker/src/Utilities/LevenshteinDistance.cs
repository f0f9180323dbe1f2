/*
 * Computes edit distance with a full (n+1)×(m+1) table, where d[i,j] is the fewest
 * single-character insertions, deletions or substitutions turning the first i characters of s into
 * the first j characters of t.
 */
using System;


namespace CrucibleTracker.Utilities {
    public static class LevenshteinDistance {
        public static int Calc(string s, string t) {
            int n = s.Length;
            int m = t.Length;
            int[,] d = new int[n + 1, m + 1];

            // An empty string gives the other string's length.
            if(n == 0) {
                return m;
            }

            if(m == 0) {
                return n;
            }

            // Row and column zero hold pure deletion and insertion costs: d[i,0]=i and d[0,j]=j.
            for(int i = 0; i <= n; d[i, 0] = i++) {
            }

            for(int j = 0; j <= m; d[0, j] = j++) {
            }

            for(int i = 1; i <= n; i++) {
                for(int j = 1; j <= m; j++) {
                    // "kitten" to "sitting" gives 3: two substitutions and one insertion.
                    int cost = (t[j - 1] == s[i - 1]) ? 0 : 1;
                    d[i, j] = Math.Min(
                        Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1),
                        d[i - 1, j - 1] + cost);
                }
            }

            return d[n, m];
        }
    }

}
