using System.Linq;

namespace AltaZa.Util
{
    public static class ArrayUtil
    {
        /// <summary>
        /// True when both are null, or both hold the same bytes.
        /// </summary>
        public static bool ArrayEquals(byte[] a, byte[] b)
        {
            if (a == null || b == null)
                return a == b;
            return a.SequenceEqual(b);
        }
    }
}
