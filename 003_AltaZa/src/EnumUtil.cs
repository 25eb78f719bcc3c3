using System;
using System.Collections.Generic;

namespace AltaZa
{
    namespace Util
    {
        public static partial class EnumUtil
        {
            /// <summary>
            /// Returns all members of the Enum type of the given member.
            /// </summary>
            public static IEnumerable<T> GetEnumMembers<T>(T member)
            {
                // The argument only lets the compiler infer T; its value is never read. A non-enum
                // T throws, but only once the sequence is enumerated.
                foreach (T t in Enum.GetValues(typeof(T)))
                    yield return t;
            }

            /// <summary>
            /// Returns all members of given Enum type.
            /// </summary>
            public static IEnumerable<T> GetEnumMembers<T>() where T : struct
            {
                foreach (T t in Enum.GetValues(typeof(T)))
                    yield return t;
            }

            /// <summary>
            /// Returns only members of Enum with specific flags set or matching value.
            /// </summary>
            /// <param name="member"></param>
            public static IEnumerable<T> GetEnumMember<T>(T member)
            {
                // Throws OverflowException, on enumeration, for values outside the int range, such
                // as large uint or long members.
                int value = Convert.ToInt32(member, System.Globalization.CultureInfo.InvariantCulture);
                foreach (T t in Enum.GetValues(typeof(T)))
                {
                    int flags = Convert.ToInt32(t, System.Globalization.CultureInfo.InvariantCulture);
                    // A member matches when all its bits are in value: for 5, members 1, 4 and 5
                    // match, 2 and 3 don't, and zero always does.
                    if (flags != (value & flags)) continue;
                    yield return t;
                }
            }

            /// <summary>
            /// Returns only single-flag members of Enum whose flag is set in the given value.
            /// </summary>
            /// <param name="member"></param>
            public static IEnumerable<T> GetEnumMemberStrict<T>(T member)
            {
                int value = Convert.ToInt32(member, System.Globalization.CultureInfo.InvariantCulture);
                foreach (T t in Enum.GetValues(typeof(T)))
                {
                    int flags = Convert.ToInt32(t, System.Globalization.CultureInfo.InvariantCulture);
                    // This also drops composite members and the always-matching zero member.
                    if ((flags != (value & flags)) || (EnumUtil.CountBits(flags) != 1)) continue;
                    yield return t;
                }
            }
        }
    }
}
