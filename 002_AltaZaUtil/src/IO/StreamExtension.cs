using System;
using System.IO;

namespace AltaZa.Util.IO
{
    public static class StreamExtension
    {
        public static void CopyTo(this Stream src, Stream dest)
        {
            try
            {
                // Copy memory stream to another
                if (src is MemoryStream)
                {
                    CopyTo((MemoryStream)src, dest);
                }
                // Copy any stream to memory
                else if (dest is MemoryStream)
                {
                    CopyTo(src, (MemoryStream)dest);
                }
                else
                // Default stream to stream copy
                {
                    Stream2StreamCopy(src, dest);
                }
            }
            catch (UnauthorizedAccessException)
            {
                Stream2StreamCopy(src, dest); // ensures that if UnauthorizedAccessException (e.g. memory stream buffer is not accessible), then it is simply copied chunk by chunk
            }
        }

        // Helper function to copy memory stream
        public static void CopyTo(this MemoryStream src, Stream dest)
        {
            // Only the bytes from Position to Length are written. src.Position itself is not
            // advanced.
            dest.Write(src.GetBuffer(), (Int32)src.Position, (Int32)(src.Length - src.Position));
            dest.Flush();
        }

        // Helper function to copy to memory stream
        public static void CopyTo(this Stream src, MemoryStream dest)
        {
            if (src.CanSeek)
            {
                // dest is grown to hold its current position plus the remaining bytes of src, and
                // then src reads directly into dest's buffer.
                Int32 pos = (Int32)dest.Position;
                Int32 length = (Int32)(src.Length - src.Position) + pos;
                dest.SetLength(length);

                while (pos < length)
                    pos += src.Read(dest.GetBuffer(), pos, length - pos);
            }
            else
            {
                Stream2StreamCopy(src, dest);
            }
        }

        // Generic stream to stream private copy helper function
        private static void Stream2StreamCopy(Stream src, Stream dest)
        {
            // Copy bytes based on buffer size
            Int32 _bufferSize = src.CanSeek ? (Int32)Math.Min(src.Length - src.Position, 8192) : 8192;
            Byte[] _byteArray = new Byte[_bufferSize];
            Int32 _bytesRead;

            // Read and write loop
            do
            {
                _bytesRead = src.Read(_byteArray, 0, _byteArray.Length);
                // The final zero-byte read is also passed to Write, with a count of 0.
                dest.Write(_byteArray, 0, _bytesRead);
            }
            while (_bytesRead != 0);

            dest.Flush();
        }
    }
}
