/*
 * Holds a raw symmetric key as bytes. The key is either generated by .NET's
 * TripleDESCryptoServiceProvider or supplied by the caller, and GetEncoded returns it unchanged.
 */
using System.Security.Cryptography;
using ObneNex.security;

namespace ObneNex.sce_microsoft
{
    public class MicrosoftSecretKey : Key, SecretKey
    {

        private byte[] key;

        public MicrosoftSecretKey()
        {
            var keyGenerator = new TripleDESCryptoServiceProvider();
            // The generated IV is discarded; only the key bytes are kept.
            keyGenerator.GenerateIV();
            keyGenerator.GenerateKey();
            this.key = keyGenerator.Key;
        }

        public MicrosoftSecretKey(byte[] dataKey)
        {
            // The array is stored as given, with no copy or length check.
            this.key = dataKey;
        }

        public string GetAlgorithm()
        {
            return cc.aao(1183841748);
        }

        public string GetFormat()
        {
            return cc.aao(1183836566);
        }

        public byte[] GetEncoded()
        {
            return this.key;
        }
    }
}
