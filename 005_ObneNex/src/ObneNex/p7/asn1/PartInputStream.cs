/*
 * Presents the next size bytes of another stream as a stream of their own. readSum counts bytes
 * handed out, each read is capped at what is left, and -1 is returned once the limit is reached.
 * close skips the unread rest, so the underlying stream ends just after the part.
 */
using ObneNex.io;

namespace ObneNex.p7.asn1
{
	public class PartInputStream : InputStream
	{
		long dataLeft;
		InputStream inputStream;
		
		long readSum = 0;
		
		public PartInputStream (InputStream inputStream, long size)
		{
			this.inputStream = inputStream;
			this.dataLeft = size;
		}
	
		
		public override int read ()
		{
			if (readSum >= dataLeft) {
				return -1;
			}
			
			readSum++;
			return inputStream.read ();
		}
		
		
		public override int read (byte[] bts)
		{
			if (readSum >= dataLeft) {
				return -1;
			}
			
			int result;
			// The array overload would try to fill the whole array, so a request larger than the
			// remainder goes through the offset form with the remaining count.
			if (bts.Length > dataLeft - readSum) {
				result = inputStream.read (bts, 0, (int) (dataLeft - readSum));
			} else {
				result = inputStream.read (bts);
			}
			readSum += result;
			return result;
		}

		
		public override int read (byte[] bts, int off, int len)
		{
			if (readSum >= dataLeft) {
				return -1;
			}
			
			int result;
			if (len > dataLeft - readSum) {
				result = inputStream.read (bts, off, (int) (dataLeft - readSum));
			} else {
				result = inputStream.read (bts, off, len);
			}
			readSum += result;
			return result;
			
		}

		
		public override void close ()
		{
			long toRead = dataLeft - readSum;
			inputStream.skip (toRead);
		}
		
		public override global::System.IO.Stream getStream ()
		{
			return inputStream.getStream();
		}
	}
}
