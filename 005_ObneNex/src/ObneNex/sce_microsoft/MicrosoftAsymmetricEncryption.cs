/*
 * Performs RSA encryption and key generation with .NET's RSACryptoServiceProvider. Encrypt and
 * Decrypt each create a new provider, import the RSAParameters carried by the key, and use PKCS#1
 * v1.5 padding: the false flag selects it over OAEP.
 */
using System.Security.Cryptography;
using ObneNex.sce;
using ObneNex.security;

namespace ObneNex.sce_microsoft
{
    public class MicrosoftAsymmetricEncryption : AsymmetricEncryption
    {

        public MicrosoftAsymmetricEncryption()
        {
        }

        public static MicrosoftAsymmetricEncryption Get()
        {
            return new MicrosoftAsymmetricEncryption();
        }

        public RSA GetCipher()
        {
            var param = new CspParameters();

            return new RSACryptoServiceProvider(param);
        }

        public byte[] Encrypt(byte[] plainText, Key key)
        {
            var cryptor = (RSACryptoServiceProvider)GetCipher();
            RSAParameters param;

            // Anything that is neither a PublicKeyParameter nor a MicrosoftPublicKey is cast to
            // MicrosoftPrivateKey, so other key classes throw InvalidCastException. With private
            // parameters imported, Encrypt still uses only the public modulus and exponent.
            if (key is ObneNex.p7.security.PublicKeyParameter)
            {
                param = ((ObneNex.p7.security.PublicKeyParameter)key).GetKey();
            }
            else if (key is MicrosoftPublicKey)
            {
                param = ((MicrosoftPublicKey)key).GetKey();
            }
            else
            {
                param = ((MicrosoftPrivateKey)key).GetKey();
            }
            cryptor.ImportParameters(param);
            return cryptor.Encrypt(plainText, false);
        }

        public byte[] Decrypt(byte[] cipherText, Key key)
        {
            var cryptor = (RSACryptoServiceProvider)GetCipher();
            // Decryption needs the private fields, so only a MicrosoftPrivateKey is accepted here.
            RSAParameters param = ((MicrosoftPrivateKey)key).GetKey();
            cryptor.ImportParameters(param);
            return cryptor.Decrypt(cipherText, false);
        }

        public KeyPair GenerateKeyPair()
        {
            // Generates a 2048-bit pair. Exporting with true includes the private fields;
            // exporting with false gives only the modulus and exponent.
            var keyGenerator = new RSACryptoServiceProvider(2048);
            var privateParams = keyGenerator.ExportParameters(true);
            var publicParams = keyGenerator.ExportParameters(false);
            return new MicrosoftKeyPair(publicParams, privateParams);
        }
    }
}
