/*
 * Parses a Mivatra Lite 1.0 file from a seekable stream. The constructor checks the two
 * identifying fields, reads both counts and every placed header into the shared _paramInfo table,
 * and checks the size headers, all before any Read call. Contents are not loaded here: each Read
 * of a content fetches its bytes from the stream at the placed offset, so the stream must stay
 * open and unchanged while the reader is in use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AltaZa.Util;

namespace AltaZa.Encryption.Mivatra
{
    /// <summary>
    /// Reads a Mivatra Lite 1.0 file: the header when made, each field on request, in any order.
    /// </summary>
    public class MivatraLiteReaderVer1pt0 : MivatraLiteVer1pt0
    {
        private readonly EndianBinaryReader _reader;

        public MivatraLiteReaderVer1pt0(Stream input)
        {
            _reader = new EndianBinaryReader(input, Endian.Big);
            try
            {
                // The magic number is the UInt16 at offset 0 and the version is the UInt16 at
                // offset 6. A stream too short for these reads ends in EndOfStreamException, which
                // is reported as an unrecognized format.
                if (_reader.ReadUInt16(0) != MagicNumber || _reader.ReadUInt16(6) != FormatVersion)
                    throw new UnrecognizedFileFormatException("Not a Mivatra Lite 1.0 file.");
            }
            catch (EndOfStreamException e)
            {
                throw new UnrecognizedFileFormatException("Not a Mivatra Lite 1.0 file.", e);
            }
            try
            {
                // Once the format is recognized, a short stream means a damaged file, so it gets
                // InvalidFileFormatException instead. input.Length needs a stream that supports
                // seeking.
                ReadHeader(input.Length);
            }
            catch (EndOfStreamException e)
            {
                throw new InvalidFileFormatException("The header is truncated.", e);
            }
        }

        private void ReadHeader(long streamLength)
        {
            // SGNCount is read first and SignerCertCount next, each followed by its offset update,
            // because they decide where the later headers lie; only after both are the header
            // offsets final.
            var sgnCount = _paramInfo[InternalFileParamType.SGNCount];
            sgnCount.Value = _reader.ReadByte(sgnCount.Offset);
            UpdateVariableOffsetWhichDependsOnSGNCount();
            var signerCertCount = _paramInfo[InternalFileParamType.SignerCertCount];
            signerCertCount.Value = _reader.ReadByte(signerCertCount.Offset);
            UpdateVariableOffsetWhichDependsOnSignerCertCount();
            foreach (var header in PlacedHeaders)
            {
                header.Value.Value = ReadValue(header.Value);
            }

            // The computed layout must agree three ways: the stored HeaderSize with the computed
            // header length, the stored FileSize with the end of the last content, and that end
            // with the stream length.
            int fileSize = PlaceContents();
            if (_paramInfo[InternalFileParamType.HeaderSize].Value != ComputeHeaderSize()
                || _paramInfo[InternalFileParamType.FileSize].Value != fileSize
                || fileSize != streamLength)
                throw new InvalidFileFormatException("The header sizes contradict the file.");
        }

        private int ReadValue(FileParamInfo header)
        {
            switch (header.Count)
            {
                case 1: return _reader.ReadByte(header.Offset);
                case 2: return _reader.ReadUInt16(header.Offset);
                // A four-byte value is cast to int, so one above Int32.MaxValue turns negative.
                default: return (int)_reader.ReadUInt32(header.Offset);
            }
        }

        /// <summary>
        /// Returns the value of the requested field: HeaderValue for a header, ContentValue for a
        /// content.
        /// </summary>
        public MivatraData Read(MivatraData request)
        {
            var info = _paramInfo[ToInternal(request.Param)];
            // A header is answered from the value read in the constructor without touching the
            // stream; a content reads Count bytes at its offset on every call.
            if (info.Type != InfoType.Content)
                return MivatraData.GetReadResult(request.Param, true, info.Value, null);
            return MivatraData.GetReadResult(request.Param, false, 0, _reader.ReadBytes(info.Offset, info.Count));
        }
    }
}
