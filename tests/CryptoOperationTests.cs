/*
 * xUnit tests of the AltaZa.Crypto operation layer. The Encrypt and Decrypt helpers each run one
 * full encryptor or decryptor pass over a fixed 20000-byte plaintext, and the tests vary
 * providers, options, keys and ciphertext around them. The static key pairs are created once and
 * shared by all tests: recipient keys come from the Microsoft provider and sender keys from the
 * Java provider. The tests cover round trips, detection of changed ciphertext and a wrong
 * verifying key, argument checks, and a self-signed certificate loaded by either provider.
 */
using System;
using System.IO;
using System.Linq;
using AltaZa.Crypto.Common;
using AltaZa.Crypto.Engine;
using AltaZa.Crypto.Operation;
using Xunit;

namespace Security.Tests
{
    public class CryptoOperationTests
    {
        /// <summary>
        /// Each byte is i*7 cut to 8 bits; for example, i=40 gives 280, stored as 24.
        /// </summary>
        private static readonly byte[] Plain = Enumerable.Range(0, 20000).Select(i => (byte)(i * 7)).ToArray();
        /// <summary>
        /// These 1024-bit keys are generated once, when the class is first used, and shared by
        /// every test.
        /// </summary>
        private static readonly KeyPair Recipient = AsymmetricKeyFactoryCrypto.GetInstance(AsymmetricAlgorithmId.RSA, Provider.MICROSOFT).GenerateKeyPair(1024);
        private static readonly KeyPair Sender = AsymmetricKeyFactoryCrypto.GetInstance(AsymmetricAlgorithmId.RSA, Provider.ALL_IN_ONE_JAVA).GenerateKeyPair(1024);

        /// <summary>
        /// Holds the five encryptor outputs, so that Decrypt can rebuild fresh input streams from
        /// them any number of times.
        /// </summary>
        private sealed class Package
        {
            public readonly MemoryStream Iv = new MemoryStream(), Data = new MemoryStream(), Hash = new MemoryStream(),
                Key = new MemoryStream(), Signature = new MemoryStream();
        }

        private static CryptoContainer Container(MultipleCryptoProvider provider)
        {
            return new CryptoContainer(provider, SymmetricAlgorithmId.AES_256, SymmetricEngineSpec.AES_CBC_PKCS7,
                AsymmetricEngineSpec.RSA_PKCS1, DigestId.SHA256, SignatureId.SHA256_WITH_RSA);
        }

        /// <summary>
        /// The encryptor reads from a new stream over Plain, so each call starts from its first
        /// byte.
        /// </summary>
        private static Package Encrypt(CryptoOption options, MultipleCryptoProvider provider, IPubKey recipient, IPteKey sender)
        {
            var package = new Package();
            var encryptor = Encryptor.GetInstance(new CryptoOptions(options));
            encryptor.Init(new EncryptorInputContainer(recipient, sender, new MemoryStream(Plain)),
                new EncryptorOutputContainer(package.Iv, package.Data, package.Hash, package.Key, package.Signature), Container(provider));
            encryptor.Encrypt();
            return package;
        }

        /// <summary>
        /// data is passed apart from package, so a test can feed changed ciphertext while keeping
        /// the IV, wrapped key, hash and signature.
        /// </summary>
        private static bool Decrypt(CryptoOption options, MultipleCryptoProvider provider, Package package, byte[] data,
            IPteKey recipient, IPubKey sender, out byte[] plain)
        {
            var output = new MemoryStream();
            var decryptor = Decryptor.GetInstance(new CryptoOptions(options));
            // The sender's public key comes first and the recipient's private key second. Each
            // part is copied into a new stream at position 0, so one package can be decrypted more
            // than once.
            decryptor.Init(new DecryptorInputContainer(sender, recipient, new MemoryStream(package.Iv.ToArray()),
                new MemoryStream(package.Key.ToArray()), new MemoryStream(data), new MemoryStream(package.Hash.ToArray()),
                new MemoryStream(package.Signature.ToArray())), output, Container(provider));
            // The check result and the plaintext are returned separately so that callers test
            // both; plain holds whatever reached the output, even when the check fails.
            bool successful = decryptor.DecryptSuccessful();
            plain = output.ToArray();
            return successful;
        }

        private static MultipleCryptoProvider Mixed()
        {
            // Starts from Microsoft for everything, then moves symmetric encryption and signing to
            // the Java provider.
            var mixed = new MultipleCryptoProvider(Provider.MICROSOFT);
            mixed.symmetricCryptoProvider = Provider.ALL_IN_ONE_JAVA;
            mixed.signatureCryptoProvider = Provider.ALL_IN_ONE_JAVA;
            return mixed;
        }

        [Theory]
        [InlineData(Provider.MICROSOFT, CryptoOption.SINGLE_RECIPIENT)]
        [InlineData(Provider.MICROSOFT, CryptoOption.SINGLE_RECIPIENT | CryptoOption.SIGNED)]
        [InlineData(Provider.ALL_IN_ONE_JAVA, CryptoOption.SINGLE_RECIPIENT)]
        [InlineData(Provider.ALL_IN_ONE_JAVA, CryptoOption.SINGLE_RECIPIENT | CryptoOption.SIGNED)]
        public void EncryptThenDecrypt(Provider provider, CryptoOption options)
        {
            var package = Encrypt(options, new MultipleCryptoProvider(provider), Recipient.PubKey, Sender.PteKey);
            // AES works on 16-byte blocks, so the IV is 16 bytes long.
            Assert.Equal(16, package.Iv.ToArray().Length);
            Assert.NotEqual(Plain.Take(100), package.Data.ToArray().Take(100));
            // A signature is produced exactly when SIGNED is set.
            Assert.Equal(options.HasFlag(CryptoOption.SIGNED), package.Signature.ToArray().Length > 0);
            byte[] plain;
            Assert.True(Decrypt(options, new MultipleCryptoProvider(provider), package, package.Data.ToArray(), Recipient.PteKey, Sender.PubKey, out plain));
            Assert.Equal(Plain, plain);
        }

        [Fact]
        public void EncryptAndDecryptWithMixedProviders()
        {
            const CryptoOption options = CryptoOption.SINGLE_RECIPIENT | CryptoOption.SIGNED;
            var package = Encrypt(options, Mixed(), Recipient.PubKey, Sender.PteKey);
            byte[] plain;
            // Decrypting with Microsoft alone what the mixed setup produced shows that both
            // providers give compatible AES output and signatures.
            Assert.True(Decrypt(options, new MultipleCryptoProvider(Provider.MICROSOFT), package, package.Data.ToArray(), Recipient.PteKey, Sender.PubKey, out plain));
            Assert.Equal(Plain, plain);
        }

        [Theory]
        [InlineData(Provider.MICROSOFT)]
        [InlineData(Provider.ALL_IN_ONE_JAVA)]
        public void ChangedCiphertextOrForeignSignatureGivesFalse(Provider provider)
        {
            const CryptoOption options = CryptoOption.SINGLE_RECIPIENT | CryptoOption.SIGNED;
            var package = Encrypt(options, new MultipleCryptoProvider(provider), Recipient.PubKey, Sender.PteKey);
            var changed = package.Data.ToArray();
            // Flipping bit 0x40 of the fourth ciphertext byte must make the check fail.
            changed[3] ^= 0x40;
            byte[] plain;
            Assert.False(Decrypt(options, new MultipleCryptoProvider(provider), package, changed, Recipient.PteKey, Sender.PubKey, out plain));
            // Verifying with the recipient's public key in place of the sender's must fail too,
            // because the signature was made with the sender's private key.
            Assert.False(Decrypt(options, new MultipleCryptoProvider(provider), package, package.Data.ToArray(), Recipient.PteKey, Recipient.PubKey, out plain));
        }

        [Fact]
        public void OptionsAndContainersAreChecked()
        {
            // Both factories refuse SIGNED without SINGLE_RECIPIENT.
            Assert.Throws<ArgumentException>(() => Encryptor.GetInstance(new CryptoOptions(CryptoOption.SIGNED)));
            Assert.Throws<ArgumentException>(() => Decryptor.GetInstance(new CryptoOptions(CryptoOption.SIGNED)));
            var encryptor = Encryptor.GetInstance(new CryptoOptions(CryptoOption.SINGLE_RECIPIENT | CryptoOption.SIGNED));
            // This output container is built from four streams and leaves out the signature
            // stream, so a signed Init must throw ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => encryptor.Init(new EncryptorInputContainer(Recipient.PubKey, Sender.PteKey, new MemoryStream(Plain)),
                new EncryptorOutputContainer(new MemoryStream(), new MemoryStream(), new MemoryStream(), new MemoryStream()),
                Container(new MultipleCryptoProvider(Provider.MICROSOFT))));
            // X509GeneratorCrypto must refuse the Microsoft provider.
            Assert.Throws<ArgumentException>(() => X509GeneratorCrypto.GetInstance(Provider.MICROSOFT));
        }

        [Theory]
        [InlineData(Provider.MICROSOFT)]
        [InlineData(Provider.ALL_IN_ONE_JAVA)]
        public void SelfSignedKeyPairLoadsAndDecrypts(Provider loader)
        {
            var pair = new SelfSignedKeyPair();
            // The key pair is always made by the Java provider; only the provider that loads the
            // files varies.
            pair.InitCrypto(AsymmetricAlgorithmId.RSA, Provider.ALL_IN_ONE_JAVA, 1024);
            pair.InitX509("CN=Test", new byte[] { 1, 2, 3 }, DateTime.Now.AddDays(-1), DateTime.Now.AddYears(1), "CN=Test", SignatureId.SHA256_WITH_RSA, false);
            pair.InitPkcs12("test", "secret");
            var certificate = new MemoryStream();
            var pkcs12 = new MemoryStream();
            pair.Generate(certificate, pkcs12);

            var x509 = PfxOrX509ContentRetrieval.GetX509Content(loader, new MemoryStream(certificate.ToArray()));
            var pfx = PfxOrX509ContentRetrieval.GetPfxContent(loader, new MemoryStream(pkcs12.ToArray()), "secret");
            Assert.Null(x509.PteKey);
            // The serial bytes 1, 2, 3 give the hex string 010203.
            Assert.Equal("010203", x509.X509Cert.GetSerialNumberString());
            // The certificate file and the PKCS#12 bundle must hold the same certificate bytes.
            Assert.Equal(x509.X509Cert.GetRawCertData(), pfx.X509Cert.GetRawCertData());

            const CryptoOption options = CryptoOption.SINGLE_RECIPIENT | CryptoOption.SIGNED;
            // The data is encrypted with Microsoft and decrypted with Java, both using the loaded
            // keys; recipient and sender here are the same pair.
            var package = Encrypt(options, new MultipleCryptoProvider(Provider.MICROSOFT), x509.PubKey, pfx.PteKey);
            byte[] plain;
            Assert.True(Decrypt(options, new MultipleCryptoProvider(Provider.ALL_IN_ONE_JAVA), package, package.Data.ToArray(), pfx.PteKey, pfx.PubKey, out plain));
            Assert.Equal(Plain, plain);
            // A Provider value cast from 7 must be rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => PfxOrX509ContentRetrieval.GetX509Content((Provider)7, new MemoryStream()));
        }
    }
}
