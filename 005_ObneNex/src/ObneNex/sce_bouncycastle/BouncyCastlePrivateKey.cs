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
            string algorithm = cc.aao(1183835702);
            return algorithm;
        }

        public string GetFormat()
        {
            string format = cc.aao(1183758290);
            return format;
        }

        public AsymmetricKeyParameter GetKey()
        {
            AsymmetricKeyParameter result = this.privateKey;
            return result;
        }

        public byte[] GetEncoded()
        {
            byte[] result = null;
            return result;
        }
    }
}
