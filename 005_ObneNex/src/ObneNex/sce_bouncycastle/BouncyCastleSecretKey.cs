/*
 * Holds a raw symmetric key as bytes. The key is either generated fresh with BouncyCastle's
 * DES-EDE key generator or supplied by the caller, and is handed out unchanged by GetEncoded.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Security;
using ObneNex.security;

namespace ObneNex.sce_bouncycastle
{
    public class BouncyCastleSecretKey : Key, SecretKey
    {

        private byte[] key;

        public BouncyCastleSecretKey()
        {
            var random = new SecureRandom();
            // A strength of 192 asks the generator for a 24-byte three-key DES-EDE key, drawn from
            // a new SecureRandom.
            var keyGeneratorParameters = new KeyGenerationParameters(random, 192);
            var keyGenerator = new DesEdeKeyGenerator();
            keyGenerator.Init(keyGeneratorParameters);
            this.key = keyGenerator.GenerateKey();
        }

        public BouncyCastleSecretKey(byte[] dataKey)
        {
            // The array is stored as given, with no copy or length check. GetEncoded later returns
            // this same array.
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
