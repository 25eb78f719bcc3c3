/*
 * Writes bytes and 16-, 32- and 64-bit integers to a stream in a byte order fixed at construction,
 * little-endian unless another Endian value is given, using the same byte layout the reader
 * assembles. Each integer is widened to UInt64 and split by GetBytes into exactly 2, 4 or 8 bytes,
 * which are then written as one array. Overloads taking a position seek to that offset first, so
 * they need a seekable stream and leave it just past the written value for later plain writes.
 */
using System;
using System.IO;
using AltaZa.Util;

namespace AltaZa.Encryption.Mivatra
{
    sealed class EndianBinaryWriter
    {
        BinaryWriter writer;
        Endian endian;
 
        internal EndianBinaryWriter(Stream stream) 
            : this(stream, Endian.Little)
        {
        }
 
        internal EndianBinaryWriter(Stream stream, Endian endianness) 
        {
            writer = new BinaryWriter(stream);  //BinaryWriter assumes little endian
            endian = endianness;
        }

        public void Write(byte value, long position)
        {
            // Seeking from the start makes the position absolute, independent of where previous
            // writes ended.
            writer.BaseStream.Seek(position, SeekOrigin.Begin);
            Write(value);
        }
 
        public void Write(byte value)
        {
            writer.Write(value);
        }
 
        public void Write(byte[] value, long position)
        {
            writer.BaseStream.Seek(position, SeekOrigin.Begin);
            Write(value);
        }

        public void Write(byte[] value)
        {
            // The array is written as is, with no length prefix and no reordering, whatever the
            // configured byte order.
            writer.Write(value);
        }

        public void Write(sbyte value, long position)
        {
            writer.BaseStream.Seek(position, SeekOrigin.Begin);
            Write(value);
        }

        public void Write(sbyte value)
        {
            writer.Write(value);
        }

        public void Write(Int16 value, long position)
        {
            writer.BaseStream.Seek(position, SeekOrigin.Begin);
            Write(value);
        }

        public void Write(Int16 value)
        {
            // Widening a negative Int16 sign-extends it, but only the low two bytes are kept, so
            // -2 is written as FE FF in little-endian order.
            byte[] bytes = GetBytes((UInt64)value, 2);
            writer.Write(bytes);
        }

        private byte[] GetBytes(UInt64 value, int byteCount)
        {
            byte[] result;
            // Any Endian value other than Little writes the most significant byte first.
            if (endian != Endian.Little)
            {
                result = GetBytesMostSignificantFirst(value, byteCount);
            }
            else
            {
                result = GetBytesLeastSignificantFirst(value, byteCount);
            }
            return result;
        }

        private byte[] GetBytesMostSignificantFirst(UInt64 value, int byteCount)
        {
            byte[] result = new byte[byteCount];

            for (int i = byteCount; i > 0; i--)
            {
                // The cast keeps the low 8 bits of the shifted value: for 0x1234 with byteCount 2,
                // i=2 stores 0x12 at index 0 and i=1 stores 0x34 at index 1.
                result[byteCount - i] = (byte)(value >> (i * 8 - 8));
            }
            return result;
        }

        private byte[] GetBytesLeastSignificantFirst(UInt64 value, int byteCount)
        {
            byte[] result = new byte[byteCount];

            for (int i = 0; i < byteCount; i++)
            {
                // Index i holds bits 8i to 8i+7, so 0x1234 becomes the bytes 34 12.
                result[i] = (byte)(value >> (i * 8));
            }
            return result;
        }

        public void Write(Int32 value, long position)
        {
            writer.BaseStream.Seek(position, SeekOrigin.Begin);
            Write(value);
        }

        public void Write(Int32 value)
        {
            byte[] bytes = GetBytes((UInt64)value, 4);
            writer.Write(bytes);
        }

        public void Write(Int64 value, long position)
        {
            writer.BaseStream.Seek(position, SeekOrigin.Begin);
            Write(value);
        }

        public void Write(Int64 value)
        {
            byte[] bytes = GetBytes((UInt64)value, 8);
            writer.Write(bytes);
        }

        public void Write(UInt16 value, long position)
        {
            writer.BaseStream.Seek(position, SeekOrigin.Begin);
            Write(value);
        }

        public void Write(UInt16 value)
        {
            byte[] bytes = GetBytes(value, 2);
            writer.Write(bytes);
        }

        public void Write(UInt32 value, long position)
        {
            writer.BaseStream.Seek(position, SeekOrigin.Begin);
            Write(value);
        }

        public void Write(UInt32 value)
        {
            byte[] bytes = GetBytes(value, 4);
            writer.Write(bytes);
        }

        public void Write(UInt64 value, long position)
        {
            writer.BaseStream.Seek(position, SeekOrigin.Begin);
            Write(value);
        }

        public void Write(UInt64 value)
        {
            byte[] bytes = GetBytes(value, 8);
            writer.Write(bytes);
        }
    }
}
