/*
 * Loads a PKCS#12 file through .NET's X509Certificate2 and returns the RSA private key and the
 * certificate as a MicrosoftPkcs12Data. The stream is buffered into memory and closed first. The
 * certificate is opened with Exportable so that the private parameters can be exported. Both keys
 * are cast to RSACryptoServiceProvider, so a key of another type throws InvalidCastException.
 */
using ObneNex.io;
using ObneNex.p7.security;
using ObneNex.sce;
using ObneNex.security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ObneNex.sce_microsoft
{
    public class MicrosoftPkcs12er : Pkcs12er
    {
        public MicrosoftPkcs12er()
        {
        }

        public static MicrosoftPkcs12er Get()
        {
            return new MicrosoftPkcs12er();
        }

        public Pkcs12Data Load(ObneNex.io.InputStream inputStream, string password)
        {
            var output = new ByteArrayOutputStream();
            while (true)
            {
                int t = inputStream.read();
                if (t < 0) break;
                output.write(t);
            }
            inputStream.close();

            ObneNex.p7.security.X509Certificate cert = null;

            var x509cert2 = new X509Certificate2(output.toByteArray(), password, X509KeyStorageFlags.Exportable);
            var publicRsa = (RSACryptoServiceProvider)x509cert2.PublicKey.Key;
            var publicParams = publicRsa.ExportParameters(false);

            // PrivateKey is null when the file holds no private key, and the ExportParameters call
            // below then throws.
            var rsa = (RSACryptoServiceProvider)x509cert2.PrivateKey;

            var privateParams = rsa.ExportParameters(true);

            var pubKey = new MicrosoftPublicKey(publicParams);
            cert = new ObneNex.p7.security.X509Certificate(x509cert2.GetRawCertData(), x509cert2, pubKey);

            return new MicrosoftPkcs12Data(new MicrosoftPrivateKey(privateParams), cert);
        }
    }
}
