/*
 * Performs RSA with PKCS#1 v1.5 padding through BouncyCastle, building a fresh cipher on every
 * Encrypt or Decrypt call, so no cipher state carries over between calls. Both methods turn the
 * key into a BouncyCastle parameter with GetKeyParameter and process the input as one block;
 * GenerateKeyPair makes new 2048-bit key pairs.
 */
using System;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using ObneNex.sce;
using ObneNex.security;

namespace ObneNex.sce_bouncycastle
{
    public class BouncyCastleAsymmetricEncryption : AsymmetricEncryption
    {
        public BouncyCastleAsymmetricEncryption()
        {
        }
        public static BouncyCastleAsymmetricEncryption Get()
        {
            return new BouncyCastleAsymmetricEncryption();
        }

        public IAsymmetricBlockCipher GetCipher()
        {
            return new Pkcs1Encoding(new RsaEngine());
        }

        public Byte[] Encrypt(Byte[] plainText, Key key)
        {
            IAsymmetricBlockCipher cipher = GetCipher();
            cipher.Init(true, GetKeyParameter(key));
            // ProcessBlock handles a single block: with a 2048-bit key, PKCS#1 padding allows at
            // most 245 bytes (256 - 11), and longer input throws.
            return cipher.ProcessBlock(plainText, 0, plainText.Length);
        }

        /// <summary>
        /// A certificate's public key, a public key of this class's key pairs, or a private key.
        /// </summary>
        private static Org.BouncyCastle.Crypto.AsymmetricKeyParameter GetKeyParameter(Key key)
        {
            Org.BouncyCastle.Crypto.AsymmetricKeyParameter keyParameter;
            System.Security.Cryptography.RSAParameters parameter;
            // RSAParameters hold big-endian unsigned bytes; sign 1 keeps the values positive even
            // when the top bit is set.
            if (key is ObneNex.p7.security.PublicKeyParameter)
            {
                parameter = ((ObneNex.p7.security.PublicKeyParameter)key).GetKey();
                keyParameter = new BouncyCastlePublicKey(new RsaKeyParameters(false,
                    new Org.BouncyCastle.Math.BigInteger(1, parameter.Modulus),
                    new Org.BouncyCastle.Math.BigInteger(1, parameter.Exponent))).GetKey();
            }
            else if (key is BouncyCastlePublicKey)
            {
                keyParameter = ((BouncyCastlePublicKey)key).GetKey();
            }
            else
            {
                // Any other key type is cast to BouncyCastlePrivateKey, which throws
                // InvalidCastException if it is not one.
                keyParameter = ((BouncyCastlePrivateKey)key).GetKey();
            }
            return keyParameter;
        }

        public Byte[] Decrypt(Byte[] cipherText, Key key)
        {
            IAsymmetricBlockCipher cipher = GetCipher();
            // A public key recovers what the private key encrypted, as a signature's digest.
            cipher.Init(false, GetKeyParameter(key));
            return cipher.ProcessBlock(cipherText, 0, cipherText.Length);
        }

        public KeyPair GenerateKeyPair()
        {
            RsaKeyPairGenerator keyPairGenerator = new RsaKeyPairGenerator();
            // Public exponent 0x11 (17), a 2048-bit modulus, and certainty 25 for BouncyCastle's
            // probable-prime test.
            RsaKeyGenerationParameters keyGenerationParameters = new RsaKeyGenerationParameters(Org.BouncyCastle.Math.BigInteger.ValueOf(0x11), new SecureRandom(), 2048, 25);
            keyPairGenerator.Init(keyGenerationParameters);
            Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair cipherKeyPair = keyPairGenerator.GenerateKeyPair();
            RsaKeyParameters rsaPublicKeyParameters = (RsaKeyParameters)cipherKeyPair.Public;
            RsaKeyParameters rsaPrivateKeyParameters = (RsaKeyParameters)cipherKeyPair.Private;
            return new BouncyCastleKeyPair(rsaPublicKeyParameters, rsaPrivateKeyParameters);
        }
    }
}
