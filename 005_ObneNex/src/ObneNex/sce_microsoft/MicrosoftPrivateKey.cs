/*
 * Holds RSA private parameters for the .NET provider behind the library's Key and PrivateKey
 * interfaces. MicrosoftAsymmetricEncryption imports them through GetKey.
 */
using System.Security.Cryptography;
using ObneNex.security;

namespace ObneNex.sce_microsoft
{
    public class MicrosoftPrivateKey : Key, PrivateKey
    {
        private RSAParameters privateKey;

        public MicrosoftPrivateKey(RSAParameters privateKey)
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

        public RSAParameters GetKey()
        {
            return this.privateKey;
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
