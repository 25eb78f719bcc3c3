/*
 * OpenPGP compression algorithm identifiers, with fixed numeric values 0 through 3.
 */
using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.Bcpg
{
	public enum CompressionAlgorithmTag
	{
		Uncompressed = 0,
		Zip = 1,
		ZLib = 2,
		BZip2 = 3,
	}
}
