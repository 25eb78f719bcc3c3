/*
 * Parses, inspects and queries enum values: name parsing with or without case, splitting a flags
 * value into its single-bit members, testing bit containment and reading an attribute off a
 * member.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace AltaZa.Util
{
    public static class EnumExtension
    {
        public static bool TryParse<TEnum>(this string value, bool ignoreCase, out TEnum result) where TEnum : struct
        {
            result = default(TEnum);

            if (ignoreCase)
            {
                // Both checks match member names only, so numeric strings and comma-joined names
                // return false with result left at default.
                if (!IsDefinedIgnoringCase(typeof(TEnum), value))
                {
                    return false;
                }
            }
            else if (!Enum.IsDefined(typeof(TEnum), value))
            {
                return false;
            }

            // The name is known to exist by this point, so the parse finds a member.
            result = (TEnum)Enum.Parse(typeof(TEnum), value, ignoreCase);
            return true;
        }

        public static bool IsDefinedIgnoringCase(Type enumType, string value)
        {
            return Enum.GetNames(enumType).Any(name => name.ToUpper() == value.ToUpper());
        }

        public static IEnumerable<T> GetAllUniqueSelectedItems<T>(Enum value)
        {
            var valueAsInt = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            foreach (var item in Enum.GetValues(typeof(T)))
            {
                var itemAsInt = Convert.ToInt32(item, CultureInfo.InvariantCulture);
   
                // For value 5 and members 1, 2, 4 and 5, this yields 1 and 4: 2 is not contained
                // and 5 has two bits set.
                if (itemAsInt == (valueAsInt & itemAsInt) && CountSetBits(itemAsInt) == 1)
                {
                    yield return (T)item;
                }
            }
        }

        private static int CountSetBits(int value)
	    {
	        var v = (uint) value;
	        // Counts set bits in parallel over pairs, then nibbles, then bytes, which the multiply
	        // sums into the top byte; for example 0b1011 gives 3.
	        v = v - ((v >> 1) & 0x55555555);
	        v = (v & 0x33333333) + ((v >> 2) & 0x33333333);
	        var c = (((v + (v >> 4)) & 0xF0F0F0F) * 0x1010101) >> 24;
	        return (int) c;
	    }

        public static bool Contains<T>(Enum value, T request)
        {
            var valueAsInt = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            var requestAsInt = Convert.ToInt32(request, CultureInfo.InvariantCulture);

            // True when every bit of request is set in value; a request of 0 is always contained.
            if (requestAsInt == (valueAsInt & requestAsInt))
            {
                return true;
            }

            return false;
        }

        public static T GetAttributeOfType<T>(this Enum enumVal) where T:System.Attribute
        {
            var type = enumVal.GetType();
            // Looks the member up by its name, so enumVal must be a single named member that
            // carries T.
            var memInfo = type.GetMember(enumVal.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            return (T)attributes[0];
        }
    }
}
