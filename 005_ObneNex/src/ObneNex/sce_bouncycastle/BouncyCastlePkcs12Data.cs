/*
 * Holds the private key and certificate that BouncyCastlePkcs12er extracts from a PKCS#12 file.
 * The getters return the constructor's references unchanged, including null.
 */
using ObneNex.p7.security;
using ObneNex.sce;
using ObneNex.security;

namespace ObneNex.sce_bouncycastle
{

    public class BouncyCastlePkcs12Data : Pkcs12Data
    {

        private Key privateKey;

        private X509Certificate cert;

        public BouncyCastlePkcs12Data(Key key, X509Certificate cert)
        {
            this.privateKey = key;
            this.cert = cert;
        }

        public Key GetPrivateKey()
        {
            return this.privateKey;
        }

        public X509Certificate GetCertificate()
        {
            return this.cert;
        }
    }
}
