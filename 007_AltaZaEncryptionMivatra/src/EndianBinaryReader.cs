/*
 * Reads bytes and 16-, 32- and 64-bit integers from a stream in a byte order fixed at
 * construction, little-endian unless another Endian value is given. Every multi-byte integer read
 * goes through ReadUnsigned, which fetches exactly the needed bytes via ReadExact and assembles
 * them into a UInt64 that the public method then narrows to its own type. Each overload taking a
 * position first seeks to that offset, so it needs a seekable stream and leaves the stream just
 * past the value read, where the overloads without a position continue.
 */
using System;
using System.IO;
using AltaZa.Util;

namespace AltaZa.Encryption.Mivatra
{
    sealed class EndianBinaryReader
    {
        BinaryReader reader;
        Endian endian;

        internal EndianBinaryReader(Stream stream)
            : this(stream, Endian.Little)
        {
        }

        internal EndianBinaryReader(Stream stream, Endian endianness)
        {
            reader = new BinaryReader(stream); //BinaryReader asume little endian
            endian = endianness;
        }

        public byte ReadByte(long position)
        {
            // Seeking from the start makes the position absolute, no matter where earlier reads
            // left the stream.
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            return ReadByte();
        }

        public byte ReadByte()
        {
            //Byte is 1 byte (8-bit) so no need to worry about endianness
            return reader.ReadByte();
        }

        public byte[] ReadBytes(long position, int count)
        {
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            return ReadBytes(count);
        }

        public byte[] ReadBytes(int count)
        {
            //Bytes are 1 byte (8-bit) so no need to worry about endianness
            return ReadExact(count);
        }

        private byte[] ReadExact(int count)
        {
            byte[] bytes = reader.ReadBytes(count);

            #region This could be a few lines if BinaryReader threw an Exception rather than returning fewer bytes than requested

            CheckLength(bytes.Length, count);
            return bytes;

            #endregion
        }

        /// <summary>
        /// Turns a short read into EndOfStreamException, the same exception BinaryReader itself
        /// throws for a single-byte read at end of stream.
        /// </summary>
        private static void CheckLength(int actual, int expected)
        {
            if (actual != expected) { throw new EndOfStreamException("Unable to read beyond the end of the stream."); }
        }

        public sbyte ReadSByte(long position)
        {
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            return ReadSByte();
        }

        public sbyte ReadSByte()
        {
            //SByte is 1 byte (8-bit) so no need to worry about endianness
            return reader.ReadSByte();
        }

        public Int16 ReadInt16(long position)
        {
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            return ReadInt16();
        }

        public Int16 ReadInt16()
        {
            // Narrowing the UInt64 keeps the two's-complement bits, so the bytes FE FF in
            // little-endian order give 0xFFFE and then -2.
            return (Int16)ReadUnsigned(2);
        }

        private UInt64 ReadUnsigned(int byteCount)
        {
            UInt64 result;
            // Any Endian value other than Little is treated as most-significant-byte first.
            if (endian != Endian.Little)
            {
                result = ReadMostSignificantFirst(byteCount);
            }
            else
            {
                result = ReadLeastSignificantFirst(byteCount);
            }
            return result;
        }

        private UInt64 ReadMostSignificantFirst(int byteCount)
        {
            byte[] bytes = ReadExact(byteCount);
            UInt64 result = 0;

            for (int i = byteCount; i > 0; i--)
            {
                // Earlier bytes land higher: for bytes 12 34 and byteCount 2, i=2 shifts 0x12 left
                // by 8 and i=1 shifts 0x34 by 0, giving 0x1234.
                result |= ((UInt64)bytes[byteCount - i]) << (i * 8 - 8);
            }
            return result;
        }

        private UInt64 ReadLeastSignificantFirst(int byteCount)
        {
            byte[] bytes = ReadExact(byteCount);
            UInt64 result = 0;

            for (int i = 0; i < byteCount; i++)
            {
                // The first byte is the lowest, so the same bytes 12 34 give 0x12 | 0x34 << 8 =
                // 0x3412.
                result |= ((UInt64)bytes[i]) << (i * 8);
            }
            return result;
        }

        public Int32 ReadInt32(long position)
        {
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            return ReadInt32();
        }

        public Int32 ReadInt32()
        {
            return (Int32)ReadUnsigned(4);
        }

        public Int64 ReadInt64(long position)
        {
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            return ReadInt64();
        }

        public Int64 ReadInt64()
        {
            return (Int64)ReadUnsigned(8);
        }

        public UInt16 ReadUInt16(long position)
        {
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            return ReadUInt16();
        }

        public UInt16 ReadUInt16()
        {
            return (UInt16)ReadUnsigned(2);
        }

        public UInt32 ReadUInt32(long position)
        {
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            return ReadUInt32();
        }

        public UInt32 ReadUInt32()
        {
            return (UInt32)ReadUnsigned(4);
        }
    }
}
