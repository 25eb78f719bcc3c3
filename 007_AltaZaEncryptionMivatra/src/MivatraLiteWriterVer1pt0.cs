/*
 * Assembles a Mivatra Lite 1.0 file in memory and emits it in one go. Write accepts headers and
 * content chunks in any order. Each content is buffered in its own MemoryStream, and its length
 * header follows that buffer's length. When a last chunk leaves every available content complete,
 * WriteFile places the contents, fills in the size headers, and writes headers and contents at
 * absolute offsets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AltaZa.Util;

namespace AltaZa.Encryption.Mivatra
{
    /// <summary>
    /// Writes a Mivatra Lite 1.0 file. Header values (the counts) come first; the file is written
    /// to the stream as soon as every content that the counts make available is complete.
    /// </summary>
    public class MivatraLiteWriterVer1pt0 : MivatraLiteVer1pt0
    {
        private readonly EndianBinaryWriter _writer;
        /// <summary>
        /// Holds one buffer per content; a content gets its buffer on its first chunk.
        /// </summary>
        private readonly Dictionary<InternalFileParamType, MemoryStream> _contents = new Dictionary<InternalFileParamType, MemoryStream>();
        /// <summary>
        /// Holds the contents whose chunk marked IsLast has arrived.
        /// </summary>
        private readonly HashSet<InternalFileParamType> _completeContents = new HashSet<InternalFileParamType>();

        public MivatraLiteWriterVer1pt0(Stream output)
        {
            _writer = new EndianBinaryWriter(output, Endian.Big);
            // The identifying fields are set here so that WriteFile writes them together with the
            // other headers.
            _paramInfo[InternalFileParamType.MagicNumber].Value = MagicNumber;
            _paramInfo[InternalFileParamType.Version].Value = FormatVersion;
        }

        public void Write(MivatraData data)
        {
            var type = ToInternal(data.Param);
            var info = _paramInfo[type];
            if (data.IsHeader)
            {
                WriteHeader(info, data.HeaderValue);
                return;
            }

            ValidateNotHeader(type);
            MemoryStream content;
            if (!_contents.TryGetValue(type, out content))
            {
                _contents[type] = content = new MemoryStream();
            }
            // Each chunk is written at its own offset, so chunks may arrive out of order. A chunk
            // placed past the buffer's end leaves zero bytes in the gap, and one at an earlier
            // offset overwrites. Example: chunks at 0 and 1024 holding 1024 and 452 bytes give a
            // Length of 1476.
            content.Position = data.Offset;
            content.Write(data.ContentValue, 0, data.ContentValue.Length);
            // The length header follows the buffer after every chunk, and PlaceContents later
            // sizes the content by it.
            _paramInfo[info.HeaderRef].Value = (int)content.Length;
            if (data.IsLast)
            {
                _completeContents.Add(type);
                if (AllAvailableContentsComplete())
                {
                    WriteFile();
                }
            }
        }

        private static void WriteHeader(FileParamInfo info, int value)
        {
            switch (info.Status)
            {
                // A Fixed field accepts only its own value and an AutoCompute field accepts none.
                // Any other field takes the value and is marked Ready.
                case Status.Fixed:
                    if (info.Value != value)
                        throw new ArgumentException("The field has the fixed value " + info.Value + ".");
                    break;
                case Status.AutoCompute:
                    throw new ArgumentException("The field is computed by the writer.");
                default:
                    info.Value = value;
                    info.Status = Status.Ready;
                    break;
            }
        }

        private bool AllAvailableContentsComplete()
        {
            // Only contents for which Available holds are awaited; PlaceContents gives the others
            // a length of zero.
            return _paramInfo.Where(p => p.Value.Type == InfoType.Content && Available(p.Key))
                             .All(p => _completeContents.Contains(p.Key));
        }

        private void WriteFile()
        {
            int fileSize = PlaceContents();
            // Both size headers are set after PlaceContents and before the header loop, so they
            // are written with the final layout.
            _paramInfo[InternalFileParamType.HeaderSize].Value = ComputeHeaderSize();
            _paramInfo[InternalFileParamType.FileSize].Value = fileSize;
            foreach (var header in PlacedHeaders)
            {
                WriteValue(header.Value);
            }
            for (var type = InternalFileParamType.ContentEncAlgoId; type != InternalFileParamType.NotUsed; type = _paramInfo[type].NextContentRef)
            {
                // A content placed with length zero is skipped, which covers the unavailable ones.
                if (_paramInfo[type].Count > 0)
                {
                    _writer.Write(_contents[type].ToArray(), _paramInfo[type].Offset);
                }
            }
        }

        private void WriteValue(FileParamInfo header)
        {
            switch (header.Count)
            {
                // The header's width chooses how many bytes are written, and the value is cast
                // down to that width.
                case 1: _writer.Write((byte)header.Value, header.Offset); break;
                case 2: _writer.Write((UInt16)header.Value, header.Offset); break;
                default: _writer.Write((UInt32)header.Value, header.Offset); break;
            }
        }
    }
}
