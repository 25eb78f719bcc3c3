/*
 * Copies StringCollection contents, in order, into a new array or onto another collection.
 */
using System.Collections.Specialized;

namespace AltaZa.Util.Collections.Specialized
{
    public static class StringCollectionExtension
    {
        public static string[] ToArray(this StringCollection src)
        {
            var dest = new string[src.Count];
            src.CopyTo(dest, 0);
            return dest;
        }

        public static void CopyTo(this StringCollection src, StringCollection dest)
        {
            // dest is not cleared first; entries are appended and duplicates kept.
            foreach (var i in src)
            {
                dest.Add(i);
            }
        }
    }
}
