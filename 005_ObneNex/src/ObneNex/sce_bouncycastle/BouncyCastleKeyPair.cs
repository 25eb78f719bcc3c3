/*
 * Adapts a pair of BouncyCastle key parameters to the library's KeyPair by wrapping each in its
 * BouncyCastle public or private key class.
 */
using Org.BouncyCastle.Crypto;
using ObneNex.security;

namespace ObneNex.sce_bouncycastle
{

    public class BouncyCastleKeyPair : KeyPair
    {

        public BouncyCastleKeyPair(AsymmetricKeyParameter publicKey, AsymmetricKeyParameter privateKey)
            : base(new BouncyCastlePublicKey(publicKey), new BouncyCastlePrivateKey(privateKey))
        {
        }
    }
}
