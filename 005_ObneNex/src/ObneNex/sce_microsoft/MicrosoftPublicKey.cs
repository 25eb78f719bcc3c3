/*
 * Holds RSA public parameters behind the library's Key and PublicKey interfaces.
 * MicrosoftAsymmetricEncryption imports them through GetKey.
 */
using System.Security.Cryptography;
using ObneNex.security;

namespace ObneNex.sce_microsoft
{
    public class MicrosoftPublicKey : Key, PublicKey
    {
        private RSAParameters publicKey;

        public MicrosoftPublicKey(RSAParameters publicKey)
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

        public RSAParameters GetKey()
        {
            return this.publicKey;
        }

        /// <summary>
        /// No encoded form is produced; callers get null and must use GetKey.
        /// </summary>
        public byte[] GetEncoded()
        {
            return null;
        }
    }
}
