namespace AltaZa
{
    namespace Util
    {
        public static partial class EnumUtil
        {
            /// <summary>
            /// Counts the set bits of value.
            /// </summary>
            public static int CountBits(int value)
            {
                int count = 0;
                for (uint bits = (uint)value; bits != 0; bits &= bits - 1)
                {
                    count++;
                }
                return count;
            }
        }
    }
}
