namespace ObneNex.io
{
    /// <summary>
    /// A file by its path, after Java's File.
    /// </summary>
    public class File
    {
        private readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        public string getPath()
        {
            return path;
        }

        /// <summary>
        /// The file's size in bytes.
        /// </summary>
        public long length()
        {
            return new System.IO.FileInfo(path).Length;
        }
    }

    public class IOException : System.IO.IOException
    {
        public IOException(string message) : base(message)
        {
        }
    }
}
