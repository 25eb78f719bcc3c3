/*
 * Writes into an existing array from a given offset instead of growing a buffer of its own;
 * LinkedByteBuffer.toByteArray uses it to let a DelayedBlock fill its slot in the result. Writing
 * past the array's end throws IOException.
 */
using ObneNex.io;

namespace ObneNex.p7.asn1
{
	public class ByteArrayReusingOutputStream : OutputStream
	{
		protected byte[] buf;
		protected int pos;
		
		public ByteArrayReusingOutputStream (byte[] existingArray, int startFrom)
		{
			buf = existingArray;
			pos = startFrom;
		}
	
		public override void write (int b)
		{
			if (pos >= buf.Length) {
				throw new IOException (cc.aao(1183755952));
			}
			buf[pos++] = (byte) b;
		}

	
		public override void write (byte[] b, int off, int len)
		{
			// Checks the source slice; off + len >= 0 also catches int overflow.
			if (!(off >= 0 && off <= b.Length && len >= 0 && off + len <= b.Length && off + len >= 0)) {
				throw new System.IndexOutOfRangeException ();
			} else if (len == 0) {
			} else {
				if (pos + len > buf.Length) {
					throw new IOException (cc.aao(1183755952));
				}
				
				System.Array.Copy (b, off, buf, pos, len);
				pos += len;
			}
		}

		
		/// <summary>
		/// Nothing to release; the array belongs to the caller.
		/// </summary>
		public override void close ()
		{
		}
		
		public override global::System.IO.Stream getStream ()
		{
			throw new System.Exception (cc.aao(1183755927));
		}
	}
}
