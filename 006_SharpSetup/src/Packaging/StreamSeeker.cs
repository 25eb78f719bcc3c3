/*
 * Finds a byte pattern that follows a separator in a stream and returns the pattern's absolute
 * start position, or -1 when either the separator or the pattern is missing. FindOffset scans
 * forward from the current position for the separator, then rescans from the separator's first
 * byte for the pattern. Both scans use overlapping reads of up to 1000 bytes. The stream must be
 * readable and seekable, and its position is restored before each return.
 */
using System;
using System.IO;

namespace SharpSetup.Packaging
{
    public sealed class StreamSeeker
    {
        /// <summary>
        /// Private so that this type, which holds only a static method, cannot be instantiated.
        /// </summary>
        private StreamSeeker()
        { }

        public static long FindOffset(Stream stream, byte[] separator, byte[] offsetPattern)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            if (separator == null)
            {
                throw new ArgumentNullException("separator");
            }
            if (offsetPattern == null)
            {
                throw new ArgumentNullException("offsetPattern");
            }

            long offset = -1;
            int bufferSize = 1000;
            byte[] buffer = new byte[bufferSize];
            // Offsets are absolute, so a search that starts mid-stream still reports positions
            // counted from the stream's start.
            long currentBufferOffset = stream.Position;

            long positionBackup = stream.Position;

            while (currentBufferOffset < stream.Length)
            {
                bool foundSeparator = false;

                int bytesRead = stream.Read(buffer, 0, bufferSize);
                for (int i = 0; i <= bytesRead - separator.Length; i++)
                {
                    foundSeparator = true;

                    for (int j = 0; j < separator.Length; j++)
                    {
                        if (buffer[i + j] != separator[j])
                        {
                            foundSeparator = false;
                            break;
                        }
                    }

                    if (foundSeparator)
                    {
                        offset = currentBufferOffset + i;
                        break;
                    }
                }

                if (foundSeparator)
                {
                    break;
                }

                // Stepping back by the separator length makes consecutive reads overlap, so a
                // separator split across two reads lies whole in the next buffer. For example,
                // starting at 0 with a 4-byte separator at 998, the first read covers 0..999 with
                // no match. The next read starts at 996 and matches at i=2, giving 998.
                stream.Seek(-separator.Length, SeekOrigin.Current);
                currentBufferOffset += (bufferSize - separator.Length);
            }

            if (offset < 0)
            {
                stream.Seek(positionBackup, SeekOrigin.Begin);
                return offset;
            }

            // The pattern search starts at the separator's first byte, so its result is never
            // before the separator. Without a pattern after it, -1 is returned.
            stream.Seek(offset, SeekOrigin.Begin);

            long rawOffsetPos = offset;
            offset = -1;
            while (rawOffsetPos < stream.Length)
            {
                bool foundPattern = false;

                int bytesRead = stream.Read(buffer, 0, bufferSize);
                for (int i = 0; i <= bytesRead - offsetPattern.Length; i++)
                {
                    foundPattern = true;

                    for (int j = 0; j < offsetPattern.Length; j++)
                    {
                        if (buffer[i + j] != offsetPattern[j])
                        {
                            foundPattern = false;
                            break;
                        }
                    }

                    if (foundPattern)
                    {
                        offset = rawOffsetPos + i;
                        break;
                    }
                }

                if (foundPattern)
                {
                    break;
                }

                // Uses the same overlap as the separator scan, based on the pattern's length.
                stream.Seek(-offsetPattern.Length, SeekOrigin.Current);
                rawOffsetPos += (bufferSize - offsetPattern.Length);
            }

            stream.Seek(positionBackup, SeekOrigin.Begin);

            return offset;
        }
    }
}
