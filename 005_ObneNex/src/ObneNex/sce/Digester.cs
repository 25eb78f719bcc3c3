/*
 * Hash contract: feed bytes with Update, then call Digest; UpdateAndDigest hashes a whole array or
 * file.
 */
using System.Runtime.CompilerServices;
using ObneNex.io;

namespace ObneNex.sce
{
	public interface Digester
	{
		byte[] UpdateAndDigest(byte[] content);
		byte[] UpdateAndDigest(File content);
		void Update(byte[] data, int offset, int length);
		byte[] Digest();
    }
}
