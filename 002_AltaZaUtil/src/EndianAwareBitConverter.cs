/*
 * Converts between integers and byte arrays in a chosen byte order, whatever the machine's own
 * order is. Every integer is widened to UInt64, then built up or split by shifting one byte at a
 * time, and finally narrowed to the requested width. Reading accepts arrays of any length, while
 * writing emits exactly 2, 4 or 8 bytes.
 */
using System;

namespace AltaZa.Util
{
    public static class EndianAwareBitConverter
    {
        #region Public methods
        public static short ToInt16(Byte[] input, Endian inputEndian)
        {
            // In an unchecked context the narrowing keeps only the low bits, so {0xFF, 0xFF} read
            // in either order gives 0xFFFF, which becomes -1.
            return (short)ToValue(input, inputEndian);
        }

        public static int ToInt32(Byte[] input, Endian inputEndian)
        {
            return (int)ToValue(input, inputEndian);
        }

        public static long ToInt64(Byte[] input, Endian inputEndian)
        {
            return (long)ToValue(input, inputEndian);
        }

        public static UInt16 ToUInt16(Byte[] input, Endian inputEndian)
        {
            return (UInt16)ToValue(input, inputEndian);
        }

        public static UInt32 ToUInt32(Byte[] input, Endian inputEndian)
        {
            return (UInt32)ToValue(input, inputEndian);
        }

        public static UInt64 UToInt64(Byte[] input, Endian inputEndian)
        {
            return ToValue(input, inputEndian);
        }
        #endregion

        #region Private methods
        private static UInt64 ToValue(Byte[] input, Endian inputEndian)
        {
            // Any value other than Endian.Big is read as little-endian.
            return inputEndian == Endian.Big
                ? GetBigEndianValue(input)
                : GetLittleEndianValue(input);
        }

        private static UInt64 GetBigEndianValue(Byte[] input)
        {
            UInt64 value = 0;
            for (int i = input.Length; i > 0; i--)
            {
                // The first byte lands highest: for {0x12, 0x34}, i=2 shifts 0x12 left by 8 and
                // i=1 shifts 0x34 by 0, giving 0x1234.
                value |= ((UInt64)input[input.Length - i]) << ((i * 8) - 8);
            }

            return value;
        }

        private static UInt64 GetLittleEndianValue(Byte[] input)
        {
            UInt64 value = 0;
            for (int i = 0; i < input.Length; i++)
            {
                // Byte i goes to bit 8*i upward, so {0x12, 0x34} gives 0x3412, and an empty array
                // gives 0.
                value |= ((UInt64)input[i]) << (i * 8);
            }

            return value;
        }
        #endregion

        #region Public methods
        public static Byte[] ToByte(Int16 input, Endian outputEndian)
        {
            // Converting a negative Int16 to UInt64 sign-extends it, but only the low 2 bytes are
            // emitted, so -1 becomes FF FF.
            return ToByte((UInt64)input, outputEndian, 2);
        }

        public static Byte[] ToByte(Int32 input, Endian outputEndian)
        {
            return ToByte((UInt64)input, outputEndian, 4);
        }

        public static Byte[] ToByte(Int64 input, Endian outputEndian)
        {
            return ToByte((UInt64)input, outputEndian, 8);
        }

        public static Byte[] ToByte(UInt16 input, Endian outputEndian)
        {
            return ToByte((UInt64)input, outputEndian, 2);
        }

        public static Byte[] ToByte(UInt32 input, Endian outputEndian)
        {
            return ToByte((UInt64)input, outputEndian, 4);
        }

        public static Byte[] ToByte(UInt64 input, Endian outputEndian)
        {
            return ToByte(input, outputEndian, 8);
        }
        #endregion

        #region Private methods
        private static Byte[] ToByte(UInt64 input, Endian outputEndian, Int32 outputByteCount)
        {
            return outputEndian == Endian.Big
                ? GetBigEndianBytes(input, outputByteCount)
                : GetLittleEndianBytes(input, outputByteCount);
        }

        private static Byte[] GetBigEndianBytes(UInt64 value, Int32 byteCount)
        {
            Byte[] outputBytes = new Byte[byteCount];
            for (int i = byteCount; i > 0; i--)
            {
                // Each cast to Byte keeps the low 8 bits of the shifted value, so 0x1234 with 2
                // bytes gives {0x12, 0x34}, and bits above byteCount bytes are dropped.
                outputBytes[byteCount - i] = (Byte)(value >> ((i * 8) - 8));
            }

            return outputBytes;
        }

        private static Byte[] GetLittleEndianBytes(UInt64 value, Int32 byteCount)
        {
            Byte[] outputBytes = new Byte[byteCount];
            for (int i = 0; i < byteCount; i++)
            {
                outputBytes[i] = (Byte)(value >> (i * 8));
            }

            return outputBytes;
        }
        #endregion
    }
}
