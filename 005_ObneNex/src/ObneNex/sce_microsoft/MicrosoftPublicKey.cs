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
            string algorithm = cc.aao(1183835702);
            return algorithm;
        }

        public string GetFormat()
        {
            string format = cc.aao(1183757088);
            return format;
        }

        public RSAParameters GetKey()
        {
            RSAParameters result = this.publicKey;
            return result;
        }

        public byte[] GetEncoded()
        {
            byte[] result = null;
            return result;
        }
    }
}
