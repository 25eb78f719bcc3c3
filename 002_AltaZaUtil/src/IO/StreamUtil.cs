using System.IO;

namespace AltaZa.Util.IO
{
    public static class StreamUtil
    {
        /// <summary>
        /// Copies what remains of src into dest.
        /// </summary>
        public static void Copy(Stream src, Stream dest)
        {
            StreamExtension.CopyTo(src, dest);
        }

        /// <summary>
        /// Reads what remains of the stream.
        /// </summary>
        public static byte[] ToBytes(Stream stream)
        {
            var bytes = new MemoryStream();
            Copy(stream, bytes);
            return bytes.ToArray();
        }
    }
}
