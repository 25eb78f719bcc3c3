/*
 * Exposes one recipient's encrypted key as a byte array.
 */
using System.Runtime.CompilerServices;

namespace ObneNex.scc
{
	public interface RecipientInfo
	{
		byte[] GetEncryptedKey();
	}
}
