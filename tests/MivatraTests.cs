/*
 * Writes Mivatra Lite files with MivatraLiteWriterVer1pt0 and reads them back with
 * MivatraLiteReaderVer1pt0. WriteFile writes the header counts first. It then writes every content
 * parameter those counts allow, each filled with bytes from ValueOf, so the reader's results can
 * be compared with recomputed values. Other tests check that chunked writes give identical bytes,
 * and which inputs the writer and the reader reject.
 */
using System;
using System.IO;
using System.Linq;
using AltaZa.Encryption.Mivatra;
using Xunit;

namespace Security.Tests
{
    public class MivatraTests
    {
        private static readonly MivatraParam[] Contents =
        {
            MivatraParam.ContentEncAlgoId, MivatraParam.EncAlgoParam, MivatraParam.EncContentData, MivatraParam.HashAlgoId,
            MivatraParam.EncContentDataHash, MivatraParam.CEKEncAlgoId, MivatraParam.CEKEncAlgoParam, MivatraParam.EncCEK,
            MivatraParam.SGNAlgoId, MivatraParam.SGNData, MivatraParam.SignerCert
        };

        /// <summary>
        /// The length is the parameter's numeric value minus 295, and each byte is its index plus
        /// that value, truncated to a byte, so every parameter gets distinct content; a value below
        /// 295 would make Range throw.
        /// </summary>
        private static byte[] ValueOf(MivatraParam param)
        {
            return Enumerable.Range(0, (int)param - 295).Select(i => (byte)(i + (int)param)).ToArray();
        }

        private static byte[] WriteFile(int sgnCount, int signerCertCount, int chunkSize)
        {
            var output = new MemoryStream();
            var writer = new MivatraLiteWriterVer1pt0(output);
            writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.FullFormatVersion, 1));
            writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.SGNCount, sgnCount));
            writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.SignerCertCount, signerCertCount));
            writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.EncCEKCount, 1));
            // Without a signature, every parameter from SGNAlgoId on is skipped, which relies on
            // the enum order; SignerCert is written only when its count is 1.
            foreach (var param in Contents.Where(p => (sgnCount == 1 || p < MivatraParam.SGNAlgoId) && (signerCertCount == 1 || p != MivatraParam.SignerCert)))
            {
                var value = ValueOf(param);
                for (int offset = 0; offset < value.Length; offset += chunkSize)
                {
                    var chunk = value.Skip(offset).Take(chunkSize).ToArray();
                    // The last flag marks the chunk that reaches the end: 10 bytes in chunks of 3
                    // are written at offsets 0, 3, 6 and 9, and only 9 + 3 >= 10 holds.
                    writer.Write(MivatraData.GetWritePartialContentData(param, chunk, offset, offset + chunkSize >= value.Length));
                }
            }
            return output.ToArray();
        }

        private static int Header(MivatraLiteReaderVer1pt0 reader, MivatraParam param)
        {
            return reader.Read(MivatraData.GetReadCompleteData(param)).HeaderValue;
        }

        [Theory]
        [InlineData(0, 0, 35)]
        [InlineData(1, 0, 39)]
        [InlineData(1, 1, 41)]
        public void FileReadsBackFieldByField(int sgnCount, int signerCertCount, int headerSize)
        {
            var file = WriteFile(sgnCount, signerCertCount, 1000);
            // The file starts with two fixed bytes, two zero bytes and the low two bytes of its
            // own length, big-endian.
            Assert.Equal(new byte[] { 0x53, 0x4C, 0, 0, (byte)(file.Length >> 8), (byte)file.Length }, file.Take(6));
            var reader = new MivatraLiteReaderVer1pt0(new MemoryStream(file));
            // Fields are read in the reverse of the order they were written, so the reader must
            // find each one by parameter rather than by position.
            foreach (var param in Contents.Reverse().Where(p => (sgnCount == 1 || p < MivatraParam.SGNAlgoId) && (signerCertCount == 1 || p != MivatraParam.SignerCert)))
            {
                Assert.Equal(ValueOf(param), reader.Read(MivatraData.GetReadCompleteData(param)).ContentValue);
                // The parameter 100 below each content parameter must hold that content's length.
                Assert.Equal(ValueOf(param).Length, Header(reader, param - 100));
            }
            // The expected header sizes grow by 4 bytes with a signature and by 2 more with a
            // signer certificate: 35, 39, 41.
            Assert.Equal(headerSize, Header(reader, MivatraParam.HeaderSize));
            Assert.Equal(file.Length, Header(reader, MivatraParam.FileSize));
            Assert.Equal(1, Header(reader, MivatraParam.FullFormatVersion));
            Assert.Equal(1, Header(reader, MivatraParam.EncCEKCount));
            Assert.Equal(sgnCount, Header(reader, MivatraParam.SGNCount));
            Assert.Equal(signerCertCount, Header(reader, MivatraParam.SignerCertCount));
        }

        [Fact]
        public void ContentInPartialChunksReadsBackWhole()
        {
            // Writing every field in 3-byte pieces must produce exactly the same file as writing
            // each field whole.
            Assert.Equal(WriteFile(1, 1, 1000), WriteFile(1, 1, 3));
        }

        [Fact]
        public void UnrecognizedAndTruncatedFilesThrow()
        {
            // A stream whose leading bytes differ, or that is too short to hold them, counts as
            // unrecognized; a file with the right start that is cut short counts as invalid,
            // whether one byte is missing or most of it.
            Assert.Throws<UnrecognizedFileFormatException>(() => new MivatraLiteReaderVer1pt0(new MemoryStream(new byte[] { 0x50, 0x4B, 3, 4, 0, 0, 0, 1 })));
            Assert.Throws<UnrecognizedFileFormatException>(() => new MivatraLiteReaderVer1pt0(new MemoryStream(new byte[] { 0x53 })));
            var file = WriteFile(0, 0, 1000);
            Assert.Throws<InvalidFileFormatException>(() => new MivatraLiteReaderVer1pt0(new MemoryStream(file.Take(file.Length - 1).ToArray())));
            Assert.Throws<InvalidFileFormatException>(() => new MivatraLiteReaderVer1pt0(new MemoryStream(file.Take(20).ToArray())));
        }

        [Fact]
        public void FieldsThatAreNotAvailableOrComputedThrow()
        {
            var writer = new MivatraLiteWriterVer1pt0(new MemoryStream());
            // A writer that was given no headers rejects signature content, a count written as
            // content, the file size, any format version but 1 and an undefined parameter value;
            // the reader rejects a signature length that the file does not contain.
            Assert.Throws<ArgumentException>(() => writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.SGNData, new byte[1])));
            Assert.Throws<ArgumentException>(() => writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.SignerCertCount, new byte[1])));
            Assert.Throws<ArgumentException>(() => writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.FileSize, 10)));
            Assert.Throws<ArgumentException>(() => writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.FullFormatVersion, 2)));
            Assert.Throws<System.ComponentModel.InvalidEnumArgumentException>(() => writer.Write(MivatraData.GetWriteHeaderData((MivatraParam)1, 0)));
            var reader = new MivatraLiteReaderVer1pt0(new MemoryStream(WriteFile(0, 0, 1000)));
            Assert.Throws<ArgumentException>(() => reader.Read(MivatraData.GetReadCompleteData(MivatraParam.SGNAlgoIdLen)));
        }
    }
}
