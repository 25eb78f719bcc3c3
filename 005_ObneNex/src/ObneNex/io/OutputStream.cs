using System;
namespace ObneNex.io
{
    /// <summary>
    /// This class implements low-level output handling for ASN.1 structures.
    /// The concept is taken from Java (for easy porting), but this class is similar to .Net System.IO.Stream class.
    /// </summary>
    public abstract class OutputStream
    {
        /// <summary>
        /// This class cannot be instantiated.
        /// </summary>
        protected OutputStream()
        {
        }

        /// <summary>
        /// Writes a byte to the output stream.
        /// </summary>
        /// <param name="b">
        /// The byte to be written out.
        /// </param>
        public abstract void write(int b);

        /// <summary>
        /// Gets the stream's memory, as provided by the implementing class.
        /// </summary>
        /// <returns>
        /// The whole ASN.1 stream.
        /// </returns>
        public abstract System.IO.Stream getStream();

        /// <summary>
        /// Writes byte[].Length.
        /// </summary>
        /// <param name="b">
        /// Writes byte[].Length
        /// </param>
        public void write(byte[] b)
        {
            // Delegates to the ranged overload, so a subclass that overrides only write(byte[],
            // int, int) also changes this path. A null array fails here on b.Length, before the
            // ranged checks run.
            this.write(b, 0, b.Length);
        }

        /// <summary>
        /// Writes len byte starting at offset off to the underline OutputStream.
        /// </summary>
        /// <param name="b">
        /// This byte[] includes data to be written.
        /// </param>
        /// <param name="off">
        /// The start position of byte[].
        /// </param>
        /// <param name="len">
        /// The byte[] length to be written to output directly after off.
        /// </param>
        public virtual void write(byte[] b, int off, int len)
        {
            // check for boundary problems
            if (b == null)
            {
                // A null buffer is rejected before any byte is written, so no partial output
                // occurs.
                throw new System.NullReferenceException();
            }
            else if ((off < 0) 
                || (off > b.Length) 
                || (len < 0) 
                || ((off + len) > b.Length) 
                || ((off + len) < 0)) 
            {
                // The (off + len) < 0 test catches int overflow. For example, off = 10 and len =
                // int.MaxValue wrap to a negative sum that would otherwise pass the upper bound
                // check.
                throw new System.IndexOutOfRangeException();
            }
            else if (len == 0) 
            {
                // A zero length writes nothing, even with off == b.Length, which the checks above
                // allow.
                return;
            }

            // write per byte
            for (int i = 0; i < len; i++)
            {
                // Each byte goes through the abstract single-byte write, one call per byte. A
                // subclass that wants bulk writes overrides this whole method.
                write(b[off + i]);
            }
        }

        /// <summary>
        /// Flushes this OutputStream by writing any buffered output to the
        /// underlying stream.
        /// </summary>
        public void flush()
        {
        }

        /// <summary>
        /// Closes this output stream and releases resources associated with this
        /// ASN.1 stream.
        /// </summary>
        public virtual void close()
        {
        }
    }
}
