/*
 * A block that reports a long length and can write itself to an OutputStream.
 */
using System.Runtime.CompilerServices;
using ObneNex.io;

namespace ObneNex.p7.asn1
{
	public interface DelayedBlock
	{
		long length();
		void write(OutputStream os);
    }
}
