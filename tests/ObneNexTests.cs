using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using AltaZa.Encryption.Mivatra;
using ObneNex.io;
using ObneNex.p7.asn1;
using ObneNex.p7.security;
using ObneNex.sce;
using ObneNex.sce_bouncycastle;
using ObneNex.sce_microsoft;
using ObneNex.scc_sf;
using ObneNex.security;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;
using File = ObneNex.io.File;

namespace Security.Tests
{
    public class ObneNexTests
    {
        private static readonly byte[] Plain = Enumerable.Range(0, 5000).Select(i => (byte)(i * 13)).ToArray();

        private static SymmetricEncryption[] SymmetricEncryptions()
        {
            return new SymmetricEncryption[] { MicrosoftSymmetricEncryption.Get(), BouncyCastleSymmetricEncryption.Get() };
        }

        private static string TempFile(byte[] content)
        {
            var path = Path.GetTempFileName();
            System.IO.File.WriteAllBytes(path, content);
            return path;
        }

        // A self-signed certificate and its key in a PKCS#12 store, made with the BouncyCastle package.
        private static byte[] Pkcs12Store(out byte[] certificate)
        {
            var generator = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            generator.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new SecureRandom(), 1024));
            var pair = generator.GenerateKeyPair();
            var certificateGenerator = new X509V3CertificateGenerator();
            certificateGenerator.SetIssuerDN(new X509Name("CN=Issuer"));
            certificateGenerator.SetSubjectDN(new X509Name("CN=Issuer"));
            certificateGenerator.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.ValueOf(0x1234));
            certificateGenerator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certificateGenerator.SetNotAfter(DateTime.UtcNow.AddDays(1));
            certificateGenerator.SetPublicKey(pair.Public);
            var x509 = certificateGenerator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private));
            certificate = x509.GetEncoded();
            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("key", new AsymmetricKeyEntry(pair.Private), new[] { new X509CertificateEntry(x509) });
            var output = new MemoryStream();
            store.Save(output, "secret".ToCharArray(), new SecureRandom());
            return output.ToArray();
        }

        [Fact]
        public void SymmetricEncryptionOfBytesStreamsAndBlocks()
        {
            foreach (var encryption in SymmetricEncryptions())
            {
                var key = encryption.GenerateSecretKey();
                var cipherText = encryption.Encrypt(Plain, key);
                Assert.Equal(Plain, encryption.Decrypt(cipherText, key));
                foreach (var other in SymmetricEncryptions())
                    Assert.Equal(Plain, other.Decrypt(cipherText, key));

                var encrypted = new ByteArrayOutputStream();
                encryption.Encrypt(new ByteArrayInputStream(Plain), encrypted, key);
                Assert.Equal(cipherText, encrypted.toByteArray());
                var decrypted = new ByteArrayOutputStream();
                byte[] digest = new byte[1];
                encryption.Decrypt(new ByteArrayInputStream(cipherText), decrypted, key, MicrosoftDigester.Get(), ref digest);
                Assert.Equal(Plain, decrypted.toByteArray());
                Assert.Equal(SHA1.Create().ComputeHash(Plain), digest);

                // The file in 1024-byte chunks through the block API, as SFAll feeds it.
                encryption.initBlock(true, new byte[8], key);
                var blocks = new MemoryStream();
                for (int offset = 0; offset < Plain.Length; offset += 1024)
                {
                    var chunk = Plain.Skip(offset).Take(1024).ToArray();
                    var block = chunk.Length == 1024 ? encryption.EncryptBlock(chunk) : encryption.EncryptFinalBlock(chunk);
                    blocks.Write(block, 0, block.Length);
                }
                Assert.Equal(cipherText, blocks.ToArray());

                encryption.initBlock(false, new byte[8], key);
                var plain = new MemoryStream();
                var first = encryption.DecryptBlock(cipherText.Take(4096).ToArray());
                var last = encryption.DecryptFinalBlock(cipherText.Skip(4096).ToArray());
                plain.Write(first, 0, first.Length);
                plain.Write(last, 0, last.Length);
                Assert.Equal(Plain, plain.ToArray());
            }
        }

        [Fact]
        public void AsymmetricEncryptionWithCertificateKey()
        {
            byte[] certificate;
            var store = Pkcs12Store(out certificate);
            var secret = new byte[] { 1, 2, 3, 4, 5 };
            foreach (var pkcs12er in new Pkcs12er[] { MicrosoftPkcs12er.Get(), BouncyCastlePkcs12er.Get() })
            {
                var data = pkcs12er.Load(new ByteArrayInputStream(store), "secret");
                var publicKey = data.GetCertificate().getPublicKey();
                AsymmetricEncryption encryption = pkcs12er is MicrosoftPkcs12er
                    ? (AsymmetricEncryption)MicrosoftAsymmetricEncryption.Get() : BouncyCastleAsymmetricEncryption.Get();
                Assert.Equal(secret, encryption.Decrypt(encryption.Encrypt(secret, publicKey), data.GetPrivateKey()));
            }
            var microsoftPair = MicrosoftAsymmetricEncryption.Get().GenerateKeyPair();
            var microsoftPublic = new PublicKeyParameter(((MicrosoftPublicKey)microsoftPair.GetPublic()).GetKey());
            Assert.Equal(secret, MicrosoftAsymmetricEncryption.Get().Decrypt(MicrosoftAsymmetricEncryption.Get().Encrypt(secret, microsoftPublic), microsoftPair.GetPrivate()));
            var bouncyCastlePair = BouncyCastleAsymmetricEncryption.Get().GenerateKeyPair();
            var bouncyCastlePublic = new PublicKeyParameter(DotNetUtilities.ToRSAParameters(
                (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)((BouncyCastlePublicKey)bouncyCastlePair.GetPublic()).GetKey()));
            Assert.Equal(secret, BouncyCastleAsymmetricEncryption.Get().Decrypt(BouncyCastleAsymmetricEncryption.Get().Encrypt(secret, bouncyCastlePublic), bouncyCastlePair.GetPrivate()));
        }

        [Fact]
        public void MicrosoftDigesterHashesBytesAndFiles()
        {
            var expected = SHA1.Create().ComputeHash(Plain);
            Assert.Equal(expected, MicrosoftDigester.Get().UpdateAndDigest(Plain));
            Assert.Equal(expected, MicrosoftDigester.Get().UpdateAndDigest(new File(TempFile(Plain))));
        }

        [Fact]
        public void MicrosoftSignerSignsHash()
        {
            var pair = (MicrosoftKeyPair)MicrosoftAsymmetricEncryption.Get().GenerateKeyPair();
            var hash = SHA1.Create().ComputeHash(Plain);
            var signature = MicrosoftSigner.Get().SignByContent(hash, pair.GetPrivate());
            var rsa = new RSACryptoServiceProvider();
            rsa.ImportParameters(((MicrosoftPublicKey)pair.GetPublic()).GetKey());
            Assert.True(rsa.VerifyHash(hash, "1.3.14.3.2.26", signature));
        }

        [Fact]
        public void Pkcs12ersLoadKeyAndCertificate()
        {
            byte[] certificate;
            var store = Pkcs12Store(out certificate);
            var parsed = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate);
            var expectedKey = ((RSA)parsed.PublicKey.Key).ExportParameters(false);
            foreach (var pkcs12er in new Pkcs12er[] { MicrosoftPkcs12er.Get(), BouncyCastlePkcs12er.Get() })
            {
                var data = pkcs12er.Load(new ByteArrayInputStream(store), "secret");
                var x509 = data.GetCertificate();
                Assert.Equal(certificate, x509.getEncoded());
                Assert.Equal(expectedKey.Modulus, ((PublicKeyParameter)x509.getPublicKey()).GetKey().Modulus);
                Assert.NotNull(data.GetPrivateKey());
                if (pkcs12er is MicrosoftPkcs12er)
                {
                    Assert.Equal("CN=Issuer", System.Text.Encoding.UTF8.GetString(x509.getIssuerX500Principal().getEncoded()));
                    Assert.Equal("1234", System.Text.Encoding.UTF8.GetString(x509.getSerialNumber().toByteArray()));
                }
                else
                {
                    Assert.Equal(parsed.IssuerName.RawData, x509.getIssuerX500Principal().getEncoded());
                    Assert.Equal("4660", x509.getSerialNumber().ToString());
                }
            }
        }

        private sealed class Collector : Asn1DecodeListener
        {
            public readonly System.Collections.Generic.List<Asn1Element> Elements = new System.Collections.Generic.List<Asn1Element>();
            public bool decodeCallback(Asn1Element element) { Elements.Add(element); return true; }
            public Exception Error;
            public void exceptionCallback(Exception e) { Error = e; }
            public void noMoreElementsCallback() { }
        }

        [Fact]
        public void BerEncodesAndDecodesElements()
        {
            var builder = Builder.sequence(
                new Asn1Integer(new ObneNex.p7.math.BigInteger(new byte[] { 0x01, 0x00 })),
                Builder.set(new Asn1OctetString(new byte[] { 9, 8, 7 }), new Asn1Boolean(true), new Asn1Null()),
                new Asn1BitString(new byte[] { 0x04, 0xF0 }),
                Builder.customConstructed(0xA0, new Asn1PrintableString("abc")));
            var encoded = BerConverter.encode(builder.output()).toByteArray();

            var elements = BerConverter.synchronousDecode(encoded);
            var collector = new Collector();
            new BerConverter().asynchronousDecode(new ByteArrayInputStream(encoded), collector).join();

            Assert.Null(collector.Error);
            Assert.Equal(elements.Select(e => e.GetType()), collector.Elements.Select(e => e.GetType()));
            Assert.Equal(BerConverter.encode(elements).toByteArray(), encoded);
            Assert.Equal(new byte[] { 9, 8, 7 }, elements.OfType<Asn1OctetString>().Single().getValue());
            Assert.Equal(true, elements.OfType<Asn1Boolean>().Single().getValue());
            Assert.Equal("abc", elements.OfType<Asn1PrintableString>().Single().getValue());
        }

        [Fact]
        public void SFFileWrittenAndReadBack()
        {
            var encryption = MicrosoftSymmetricEncryption.Get();
            var key = encryption.GenerateSecretKey();
            var encryptedKey = new byte[] { 5, 6, 7 };
            var all = new SFAll(new[] { new SFRecipientInfo(null, null, encryptedKey) },
                new[] { new SFSignerInfo(null, null, new byte[] { 1 }) }, new File(TempFile(Plain)), key, encryption);
            var file = new MemoryStream();
            Assert.True(all.startEncryptData(new MivatraLiteWriterVer1pt0(file)));

            var reader = SFReader.load(new MivatraLiteReaderVer1pt0(new MemoryStream(file.ToArray())));
            Assert.Equal(encryptedKey, reader.GetRecipientInfos().Single().GetEncryptedKey());
            reader.SetAlgorithms(BouncyCastleSymmetricEncryption.Get(), MicrosoftDigester.Get());
            var plain = new ByteArrayOutputStream();
            byte[] digest = new byte[1];
            reader.StartReadData(key, plain, ref digest);
            Assert.Equal(Plain, plain.toByteArray());
            Assert.Equal(SHA1.Create().ComputeHash(Plain), digest);
        }
    }
}
