/*
 * Codec contract: encode or decode a slice of a byte array, or decode a string, writing the result
 * to a Stream and returning an int.
 */
using System.Runtime.CompilerServices;
using System.IO;

namespace Org.BouncyCastle.Utilities.Encoders
{
	public interface IEncoder
    {
        int Encode(byte[] data, int off, int length, Stream outStream);

        int Decode(byte[] data, int off, int length, Stream outStream);

        int DecodeString(string data, Stream outStream);
    }
}
