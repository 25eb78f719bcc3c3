/*
 * Asymmetric cipher contract: encrypt or decrypt bytes with a Key, and create key pairs.
 */
using System.Runtime.CompilerServices;
using ObneNex.security;

namespace ObneNex.sce
{
	public interface AsymmetricEncryption
	{
		byte[] Encrypt(byte[] plainText, Key key);
        byte[] Decrypt(byte[] cipherText, Key key);
        KeyPair GenerateKeyPair();
    }
}
