/*
 * Wraps a BouncyCastle private key parameter behind the library's Key and PrivateKey interfaces.
 * BouncyCastleSigner casts back to this class and calls GetKey to sign.
 */
using ObneNex.security;
using Org.BouncyCastle.Crypto;

namespace ObneNex.sce_bouncycastle
{
    public class BouncyCastlePrivateKey : Key, PrivateKey
    {
        private AsymmetricKeyParameter privateKey;

        public BouncyCastlePrivateKey(AsymmetricKeyParameter privateKey)
        {
            this.privateKey = privateKey;
        }

        public string GetAlgorithm()
        {
            return cc.aao(1183835702);
        }

        public string GetFormat()
        {
            return cc.aao(1183758290);
        }

        public AsymmetricKeyParameter GetKey()
        {
            return this.privateKey;
        }

        /// <summary>
        /// No encoded form is produced; callers get null and must use GetKey for the key material.
        /// </summary>
        public byte[] GetEncoded()
        {
            return null;
        }
    }
}
