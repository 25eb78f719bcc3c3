/*
 * Wraps a BouncyCastle public key parameter behind the library's Key and PublicKey interfaces.
 * BouncyCastlePkcs12er builds one from each certificate's public key.
 */
using ObneNex.security;
using Org.BouncyCastle.Crypto;

namespace ObneNex.sce_bouncycastle
{
    public class BouncyCastlePublicKey : Key, PublicKey
    {
        private AsymmetricKeyParameter publicKey;

        public BouncyCastlePublicKey(AsymmetricKeyParameter publicKey)
        {
            this.publicKey = publicKey;
        }

        public string GetAlgorithm()
        {
            return cc.aao(1183835702);
        }

        public string GetFormat()
        {
            return cc.aao(1183757088);
        }

        public AsymmetricKeyParameter GetKey()
        {
            return this.publicKey;
        }

        /// <summary>
        /// Returns null rather than an encoding; the key material is reachable only through GetKey.
        /// </summary>
        public byte[] GetEncoded()
        {
            return null;
        }
    }
}
