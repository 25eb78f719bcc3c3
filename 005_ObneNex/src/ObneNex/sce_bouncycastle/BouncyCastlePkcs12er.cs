/*
 * Loads a PKCS#12 file through BouncyCastle's Pkcs12Store and returns its RSA private key and a
 * certificate as a BouncyCastlePkcs12Data. The whole input stream is first buffered in memory,
 * then every key alias is visited. For each one, the private key and the first certificate of its
 * chain are converted into the library's own types. When the store holds several key aliases, the
 * last one visited supplies both values.
 */
using ObneNex.io;
using ObneNex.p7.math;
using ObneNex.p7.security;
using ObneNex.sce;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using System.IO;
using ObneNex.security;
using Org.BouncyCastle.Asn1.Pkcs;

namespace ObneNex.sce_bouncycastle
{
    public class BouncyCastlePkcs12er : Pkcs12er
    {

        public BouncyCastlePkcs12er()
        {
        }

        public static BouncyCastlePkcs12er Get()
        {
            return new BouncyCastlePkcs12er();
        }

        public Pkcs12Data Load(ObneNex.io.InputStream inputStream, string password)
        {
            // Drains the caller's stream one byte at a time and closes it, so the stream is
            // consumed before parsing starts.
            var output = new ByteArrayOutputStream();
            while (true)
            {
                int t = inputStream.read();
                if (t < 0) break;
                output.write(t);
            }
            inputStream.close();

            RsaPrivateCrtKeyParameters privateKey = null;
            ObneNex.p7.security.X509Certificate cert = null;

            using (var input = new StreamReader(new MemoryStream(output.toByteArray())))
            {
                var store = new Pkcs12Store(input.BaseStream, password.ToCharArray());

                foreach (string alias in store.Aliases)
                {
                    if (store.IsKeyEntry(alias))
                    {
                        AsymmetricKeyEntry keyEntry = store.GetKey(alias);

                        if (keyEntry.Key.IsPrivate)
                        {
                            // The cast yields null when the key is not an RSA CRT key. In that
                            // case a non-RSA store produces a wrapper around a null key rather
                            // than an exception here.
                            privateKey = keyEntry.Key as RsaPrivateCrtKeyParameters;
                        }

                        // Only the first chain entry is converted because the loop breaks after
                        // one pass. A chain with no entries leaves cert unchanged.
                        X509CertificateEntry[] chain = store.GetCertificateChain(alias);
                        foreach(X509CertificateEntry entry in chain)
                        {
                            var certificate = entry.Certificate;
                            var certContent = certificate.GetEncoded();
                            var subject = new X500Principal(certificate.SubjectDN.GetEncoded());
                            var issuer = new X500Principal(certificate.IssuerDN.GetEncoded());
                            var serial = new BigInteger(certificate.SerialNumber.ToByteArray());
                            var pubKey = new BouncyCastlePublicKey(certificate.GetPublicKey());
                            cert = new ObneNex.p7.security.X509Certificate(certContent, issuer, subject, serial, pubKey);
                            // The chain starts with the key owner's certificate; the CAs follow.
                            break;
                        }
                    }
                }
            }

            // If no key entry was found, privateKey and cert are both still null here, and the
            // returned wrapper holds a null key parameter.
            return new BouncyCastlePkcs12Data(new BouncyCastlePrivateKey(privateKey), cert);
        }
    }
}
