/*
 * Finds each start index of a byte pattern within a slice of a buffer by comparing at every
 * position.
 */
using System.Collections.Generic;

namespace AltaZa.Util
{
    public static class ArrayExtension
    {
        /// <summary>
        /// Returns the start index of every occurrence of pattern inside buffer[start, start + count).
        /// </summary>
        public static int[] LocateIndexOfAllOccurenceOfBytePattern(this byte[] buffer, int start, int count, byte[] pattern)
        {
            var indexes = new List<int>();
            // The bound keeps a whole match inside the slice; overlaps count, so {1,1} in {1,1,1}
            // gives 0 and 1.
            for (int i = start; i <= start + count - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && buffer[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    indexes.Add(i);
                }
            }
            return indexes.ToArray();
        }
    }
}
