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
            string algorithm = cc.aao(1183835702);
            return algorithm;
        }

        public string GetFormat()
        {
            string format = cc.aao(1183757088);
            return format;
        }

        public AsymmetricKeyParameter GetKey()
        {
            AsymmetricKeyParameter result = this.publicKey;
            return result;
        }

        public byte[] GetEncoded()
        {
            byte[] result = null;
            return result;
        }
    }
}
