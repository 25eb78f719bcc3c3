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
            var keyGeneratorParameters = new KeyGenerationParameters(random, 192);
            var keyGenerator = new DesEdeKeyGenerator();
            keyGenerator.Init(keyGeneratorParameters);
            this.key = keyGenerator.GenerateKey();
        }

        public BouncyCastleSecretKey(byte[] dataKey)
        {
            this.key = dataKey;
        }

        public string GetAlgorithm()
        {
            string algorithm = cc.aao(1183841748);
            return algorithm;
        }

        public string GetFormat()
        {
            string format = cc.aao(1183836566);
            return format;
        }

        public byte[] GetEncoded()
        {
            var result = this.key;
            return result;
        }
    }
}
