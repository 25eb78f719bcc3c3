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
            string algorithm = cc.aao(1183835702);
            return algorithm;
        }

        public string GetFormat()
        {
            string format = cc.aao(1183758290);
            return format;
        }

        public RSAParameters GetKey()
        {
            RSAParameters result = this.privateKey;
            return result;
        }

        public byte[] GetEncoded()
        {
            byte[] result = null;
            return result;
        }
    }
}
