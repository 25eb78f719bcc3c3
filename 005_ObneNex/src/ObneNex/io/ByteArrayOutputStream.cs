namespace ObneNex.io
{
    /// <summary>
    /// An OutputStream that collects what is written in memory.
    /// </summary>
    public class ByteArrayOutputStream : OutputStream
    {
        private readonly System.IO.MemoryStream stream = new System.IO.MemoryStream();

        public override void write(int b)
        {
            stream.WriteByte((byte)b);
        }

        public override void write(byte[] b, int off, int len)
        {
            stream.Write(b, off, len);
        }

        public override System.IO.Stream getStream()
        {
            return stream;
        }

        public byte[] toByteArray()
        {
            return stream.ToArray();
        }
    }
}
