using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AltaZa.Util
{
    /// <summary>
    /// Utility class containing methods to handle various formatting conversions.
    /// In particular numeric to Packed BCD, which is stored in hex, conversions.
    /// </summary>
    public static class FormatConversion
    {
        /// <summary>
        /// Converts a numeric byte into Packed BCD stored in a byte.
        /// </summary>
        /// <param name="numeric">A byte &lt;= 99.</param>
        /// <returns>A byte: the Packed BCD representation of the supplied numeric.</returns>
        public static byte Numeric2PackedBcd(byte numeric)
        {
            if (numeric > 99)
            {
                throw new ArgumentException(String.Format("{0} value too large to convert to Packed BCD", numeric));
            }

            return Numeric2PackedBcd((UInt32)numeric)[3];
        }

        /// <summary>
        /// Converts a numeric ushort into Packed BCD stored in a byte array.
        /// </summary>
        /// <param name="numeric">A UInt16.</param>
        /// <returns>A two byte array containing the Packed BCD
        /// representation of the supplied numeric.</returns>
        public static byte[] Numeric2PackedBcd(UInt16 numeric)
        {
            // Four digits fill the four nibbles of two bytes.
            if (numeric > 9999)
            {
                throw new ArgumentException(String.Format("{0} value too large to convert to Packed BCD", numeric));
            }

            var results = Numeric2PackedBcd((UInt32)numeric);
            // In the big-endian result, indices 2 and 3 are the low-order bytes, which hold all
            // four digits.
            return new byte[] { results[2], results[3] };
        }

        /// <summary>
        /// Converts a numeric uint into Packed BCD stored in byte array.
        /// </summary>
        /// <param name="numeric"></param>
        /// <returns>A three byte array containing the Packed BCD.
        /// representation of the supplied numeric.</returns>
        public static byte[] Numeric2PackedBcd(UInt32 numeric)
        {
            if (numeric > 99999)
            {
                throw new ArgumentException(String.Format("{0} value too large to convert to Packed BCD", numeric));
            }

            UInt32 tenThousands = numeric / 10000;

            UInt32 hundreds = (numeric % 1000) / 100;
            UInt32 thousands = (numeric % 10000) / 1000;
            UInt32 tens = (numeric % 100) / 10;
            // Each decimal digit is shifted into its own nibble by adding 6 times a weighted digit
            // sum. For 1234 this is 6*(3 + 2*26 + 1*516) = 3426, and 1234 + 3426 = 4660 = 0x1234.
            uint output =
                (((tenThousands * 9256)
                + (thousands * 516)
                + (hundreds * 26)
                + tens) * 6) + numeric;
            return EndianAwareBitConverter.ToByte(output, Endian.Big);
        }

        /// <summary>
        /// Converts from packed BCD to Numeric
        /// </summary>
        /// <param name="packedBcd">The Packed BCD numeric to convert.</param>
        /// <returns>An int of the non BCD representation.  A textual 
        /// interpretation of the BCD equates to this value.</returns>
        public static int PackedBcd2Numeric(params byte[] packedBcd)
        {
            // Each byte adds two decimal digits, so {0x12, 0x34} gives 1234. Empty input gives 0,
            // and more than four bytes can exceed int range.
            int tmpInt = 0;
            foreach (byte b in packedBcd)
            {
                tmpInt *= 100;
                tmpInt += 10 * ((b & 0xF0) >> 4);
                tmpInt += b & 0x0F;
            }
            return tmpInt;
        }

        /// <summary>
        /// Converts a numeric string into a packed BCD
        /// </summary>
        /// <param name="input">A string of 0-9 e.g. "a string of 0-9 e.g."</param>
        /// <param name="outputEndian">This is the endian that will be used on the output.  You can't actually specify an endian for the input. That’s the whole point.  Your input is numeric therefore you can’t use an endian.  Your output is a jumble of values, probably shorter in length, that make absolutely no sense converted to any type, unless you are a total mete head.</param>
        /// <returns></returns>
        public static byte[] NumericString2PackedBcd(string input, Endian outputEndian)
        {
            // An empty string passes validation and yields an empty array.
            ValidateBcd(input);
            char[] inputCharArray = input.ToCharArray();
            // One byte holds two digits, rounded up, so "12345" needs 3 bytes.
            int numBytesRequired = input.Length / 2 + input.Length % 2;
            byte[] retBytes = new byte[numBytesRequired];
            // For odd lengths, a zero high nibble pads the first byte, so "123" becomes 0x01 0x23.
            int numUnusedBits = (input.Length % 2 == 1) ? 1 : 0;
            for (int index = numUnusedBits; index < inputCharArray.Length + numUnusedBits; index++)
            {
                byte toOrIn;
                if (index % 2 == 0)
                {
                    // Even here so shift left up to 2 byte boundary.
                    toOrIn = (byte)(inputCharArray[index - numUnusedBits] << 4);
                }
                else
                {
                    // remove high nibble.
                    toOrIn = (byte)(inputCharArray[index - numUnusedBits] & 0x0F);
                }
                // The byte cast drops the ASCII high bits. '5' (0x35) shifted left becomes 0x50,
                // and masking gives 0x05.
                retBytes[index / 2] |= toOrIn;
            }

            // Little reverses only the byte order; the nibbles inside each byte keep their order.
            return (outputEndian == Endian.Little) ? retBytes.Reverse().ToArray() : retBytes;
        }

        private static void ValidateBcd(string bcd)
        {
            // Only ASCII digits are accepted, so signs, spaces and hex letters throw.
            var violation = bcd.ToCharArray().Where(c => !"1234567890".Contains(c)).Count();
            if (violation > 0)
            {
                throw new ArgumentException("Values must be 0-9");
            }
        }

        /// <summary>
        /// Convert Hex String To Ascii
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static string HexString2AsciiString(string hexString)
        {
            var sb = new StringBuilder();
            // Input must have even length, because a single trailing character makes Substring
            // throw.
            for (var i = 0; i < hexString.Length; i += 2)
            {
                var hex = hexString.Substring(i, 2);
                sb.Append(Convert.ToChar(Convert.ToUInt32(hex, 16)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Convert a Hex String To Binary String
        /// </summary>
        /// <param name="hex">hex string e.g. "8422"</param>
        /// <returns>return bin value e.g. "1000010000100010"</returns>
        public static string HexString2BinString(string hex)
        {
            if (string.IsNullOrEmpty(hex)) { return string.Empty; }
            // Each hex digit becomes exactly four bits, so leading zeros are kept: "0F" gives
            // "00001111".
            return string.Join(string.Empty,
                hex.Select(c => Convert.ToString(Convert.ToInt32(c.ToString(), 16), 2).PadLeft(4, '0')).ToArray());
        }

        /// <summary>
        /// Convert a Binary String To Hex String
        /// </summary>
        /// <param name="bin"></param>
        /// <returns></returns>
        public static string BinString2HexString(string bin)
        {
            if (string.IsNullOrEmpty(bin)) { return string.Empty; }
            // This gives the same result the general path would.
            if (bin == "0") { return "00"; }
            if (bin == "1") { return "01"; }
            // Pads on the left to whole bytes, so "101" becomes "00000101" and then "05". The
            // output is lowercase.
            string alignedBinary = new string('0', (8 - bin.Length % 8) % 8) + bin;
            IEnumerable<string> bytesInHex =
                from i in Enumerable.Range(0, alignedBinary.Length / 8)
                let byteString = alignedBinary.Substring(8 * i, 8)
                let b = Convert.ToByte(byteString, 2)
                select b.ToString("x2");
            return string.Join(null, bytesInHex.ToArray());
        }

        /// <summary>Convert Hex String To Byte Array </summary>
        /// <param name="hexString">Hex String</param>
        /// <returns>Return Byte Array</returns>
        /// <exception cref="Exception">Hex String format incorrect</exception>
        public static byte[] HexString2ByteArray(string hexString)
        {
            // Null and odd-length input both return an empty array. Non-hex characters still make
            // int.Parse throw.
            if (hexString == null)
                return new byte[0];

            int length = hexString.Length;
            if (length % 2 == 1)
                return new byte[0];

            int count = length / 2;
            var bytes = new byte[count];

            for (int i = 0; i != count; i++)
            {
                bytes[i] = (byte)int.Parse(hexString.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }
            return bytes;
        }
    }
}
