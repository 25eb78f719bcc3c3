namespace ObneNex.io
{
    /// <summary>
    /// Input counterpart of <see cref="OutputStream"/>, after Java's InputStream: read() returns
    /// the next byte, or -1 at the end. By default it reads the stream getStream() provides.
    /// </summary>
    public abstract class InputStream
    {
        protected InputStream()
        {
        }

        public virtual int read()
        {
            return getStream().ReadByte();
        }

        public virtual int read(byte[] b)
        {
            return read(b, 0, b.Length);
        }

        /// <summary>
        /// Reads up to len bytes; returns how many, or -1 at the end.
        /// </summary>
        public virtual int read(byte[] b, int off, int len)
        {
            if (len == 0)
            {
                return 0;
            }
            int count = getStream().Read(b, off, len);
            return count == 0 ? -1 : count;
        }

        /// <summary>
        /// Reads and drops up to n bytes; returns how many.
        /// </summary>
        public virtual long skip(long n)
        {
            long skipped = 0;
            while (skipped < n && read() != -1)
            {
                skipped++;
            }
            return skipped;
        }

        public virtual void close()
        {
            getStream().Close();
        }

        public abstract System.IO.Stream getStream();
    }

    public class ByteArrayInputStream : InputStream
    {
        private readonly System.IO.MemoryStream stream;

        public ByteArrayInputStream(byte[] buf)
        {
            stream = new System.IO.MemoryStream(buf, false);
        }

        public override System.IO.Stream getStream()
        {
            return stream;
        }
    }

    public class FileInputStream : InputStream
    {
        private readonly System.IO.FileStream stream;

        public FileInputStream(File file)
        {
            stream = System.IO.File.OpenRead(file.getPath());
        }

        public override System.IO.Stream getStream()
        {
            return stream;
        }
    }
}
