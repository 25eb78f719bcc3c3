/*
 * Exercises the ObneNex cryptography wrappers against each other and against .NET and BouncyCastle
 * directly. Symmetric encryption is checked through its byte, stream and block APIs, and across
 * the Microsoft and BouncyCastle providers. Asymmetric encryption, signing and PKCS#12 loading use
 * keys and certificates that Pkcs12Store builds with BouncyCastle. BER encoding and decoding,
 * failure paths of buffers and of the P7 reader, and a full SF file round trip through the Mivatra
 * writer and reader follow.
 */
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
        /// <summary>
        /// Holds 5000 bytes of i * 13 truncated to a byte; since 5000 is 4 × 1024 + 904, the block
        /// tests end with a short final chunk.
        /// </summary>
        private static readonly byte[] Plain = Enumerable.Range(0, 5000).Select(i => (byte)(i * 13)).ToArray();

        private static SymmetricEncryption[] SymmetricEncryptions()
        {
            // Both providers are listed so that every ciphertext is also decrypted by the other
            // one.
            return new SymmetricEncryption[] { MicrosoftSymmetricEncryption.Get(), BouncyCastleSymmetricEncryption.Get() };
        }

        private static string TempFile(byte[] content)
        {
            var path = Path.GetTempFileName();
            System.IO.File.WriteAllBytes(path, content);
            return path;
        }

        /// <summary>
        /// Every certificate names CN=Issuer as its issuer whatever key signs it, is valid from a
        /// day ago to a day ahead, and is signed with SHA-256 and RSA by issuerKey.
        /// </summary>
        private static Org.BouncyCastle.X509.X509Certificate Certificate(string subject, long serial, Org.BouncyCastle.Crypto.AsymmetricKeyParameter publicKey, Org.BouncyCastle.Crypto.AsymmetricKeyParameter issuerKey)
        {
            var certificateGenerator = new X509V3CertificateGenerator();
            certificateGenerator.SetIssuerDN(new X509Name("CN=Issuer"));
            certificateGenerator.SetSubjectDN(new X509Name(subject));
            certificateGenerator.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.ValueOf(serial));
            certificateGenerator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certificateGenerator.SetNotAfter(DateTime.UtcNow.AddDays(1));
            certificateGenerator.SetPublicKey(publicKey);
            return certificateGenerator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", issuerKey));
        }

        // A key and its certificate, issued by a self-signed CA, in a PKCS#12 store with the chain, made with the BouncyCastle package.
        private static byte[] Pkcs12Store(out byte[] certificate)
        {
            var generator = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            // Both the owner key pair and the CA key pair come from this 1024-bit RSA generator.
            generator.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new SecureRandom(), 1024));
            var pair = generator.GenerateKeyPair();
            var caPair = generator.GenerateKeyPair();
            var x509 = Certificate("CN=Owner", 0x1234, pair.Public, caPair.Private);
            certificate = x509.GetEncoded();
            var store = new Pkcs12StoreBuilder().Build();
            // The key entry's chain lists the owner certificate first, then the CA certificate,
            // whose subject and issuer are the same.
            store.SetKeyEntry("key", new AsymmetricKeyEntry(pair.Private),
                new[] { new X509CertificateEntry(x509), new X509CertificateEntry(Certificate("CN=Issuer", 1, caPair.Public, caPair.Private)) });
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
                // Ciphertext from either provider decrypts with both, so their output formats
                // agree.
                foreach (var other in SymmetricEncryptions())
                    Assert.Equal(Plain, other.Decrypt(cipherText, key));

                var encrypted = new ByteArrayOutputStream();
                encryption.Encrypt(new ByteArrayInputStream(Plain), encrypted, key);
                // For the same key, the stream API must give the same bytes as the one-shot
                // Encrypt.
                Assert.Equal(cipherText, encrypted.toByteArray());
                var decrypted = new ByteArrayOutputStream();
                // This is a placeholder; Decrypt replaces it by ref with the SHA-1 digest of the
                // plaintext it wrote.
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
                    // Only the short last chunk of 904 bytes goes through EncryptFinalBlock, and
                    // the joined output must equal the one-shot ciphertext.
                    var block = chunk.Length == 1024 ? encryption.EncryptBlock(chunk) : encryption.EncryptFinalBlock(chunk);
                    blocks.Write(block, 0, block.Length);
                }
                Assert.Equal(cipherText, blocks.ToArray());

                encryption.initBlock(false, new byte[8], key);
                var plain = new MemoryStream();
                // Decryption splits the ciphertext at 4096 bytes, independently of how encryption
                // produced it, and hands everything after that to DecryptFinalBlock.
                var first = encryption.DecryptBlock(cipherText.Take(4096).ToArray());
                var last = encryption.DecryptFinalBlock(cipherText.Skip(4096).ToArray());
                plain.Write(first, 0, first.Length);
                plain.Write(last, 0, last.Length);
                Assert.Equal(Plain, plain.ToArray());
            }

            // Chunks that are not whole blocks, each after a partial one.
            var bouncyCastle = BouncyCastleSymmetricEncryption.Get();
            var bouncyCastleKey = bouncyCastle.GenerateSecretKey();
            bouncyCastle.initBlock(true, new byte[8], bouncyCastleKey);
            // Encrypting in pieces of 5, 5 and 4990 bytes must equal one-shot encryption, so the
            // block API carries incomplete input over to the next call.
            var chunked = bouncyCastle.EncryptBlock(Plain.Take(5).ToArray()).Concat(bouncyCastle.EncryptBlock(Plain.Skip(5).Take(5).ToArray()))
                .Concat(bouncyCastle.EncryptFinalBlock(Plain.Skip(10).ToArray())).ToArray();
            Assert.Equal(bouncyCastle.Encrypt(Plain, bouncyCastleKey), chunked);
            bouncyCastle.initBlock(false, new byte[8], bouncyCastleKey);
            // Decryption cuts at 8 and 11 bytes, unrelated to the encryption cuts, and must still
            // rebuild the whole plaintext.
            Assert.Equal(Plain, bouncyCastle.DecryptBlock(chunked.Take(8).ToArray()).Concat(bouncyCastle.DecryptBlock(chunked.Skip(8).Take(3).ToArray()))
                .Concat(bouncyCastle.DecryptFinalBlock(chunked.Skip(11).ToArray())));
        }

        [Fact]
        public void AsymmetricEncryptionWithCertificateKey()
        {
            byte[] certificate;
            var store = Pkcs12Store(out certificate);
            var secret = new byte[] { 1, 2, 3, 4, 5 };
            foreach (var pkcs12er in new Pkcs12er[] { MicrosoftPkcs12er.Get(), BouncyCastlePkcs12er.Get() })
            {
                // Both loaders read the same BouncyCastle-made store with the same password.
                var data = pkcs12er.Load(new ByteArrayInputStream(store), "secret");
                var publicKey = data.GetCertificate().getPublicKey();
                // Each loader's keys are used with the asymmetric encryption of the same provider.
                AsymmetricEncryption encryption = pkcs12er is MicrosoftPkcs12er
                    ? (AsymmetricEncryption)MicrosoftAsymmetricEncryption.Get() : BouncyCastleAsymmetricEncryption.Get();
                Assert.Equal(secret, encryption.Decrypt(encryption.Encrypt(secret, publicKey), data.GetPrivateKey()));
            }
            var microsoftPair = MicrosoftAsymmetricEncryption.Get().GenerateKeyPair();
            // A Microsoft key pair has a 256-byte modulus, which matches the 2048 bits checked for
            // BouncyCastle below.
            Assert.Equal(256, ((MicrosoftPublicKey)microsoftPair.GetPublic()).GetKey().Modulus.Length);
            Assert.Equal(secret, MicrosoftAsymmetricEncryption.Get().Decrypt(MicrosoftAsymmetricEncryption.Get().Encrypt(secret, microsoftPair.GetPublic()), microsoftPair.GetPrivate()));
            var bouncyCastle = BouncyCastleAsymmetricEncryption.Get();
            var bouncyCastlePair = bouncyCastle.GenerateKeyPair();
            Assert.Equal(2048, ((Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)((BouncyCastlePublicKey)bouncyCastlePair.GetPublic()).GetKey()).Modulus.BitLength);
            Assert.Equal(secret, bouncyCastle.Decrypt(bouncyCastle.Encrypt(secret, bouncyCastlePair.GetPublic()), bouncyCastlePair.GetPrivate()));
            // What the private key encrypts, as a signature, the public key recovers.
            Assert.Equal(secret, bouncyCastle.Decrypt(bouncyCastle.Encrypt(secret, bouncyCastlePair.GetPrivate()), bouncyCastlePair.GetPublic()));
        }

        [Fact]
        public void MicrosoftDigesterHashesBytesAndFiles()
        {
            var expected = SHA1.Create().ComputeHash(Plain);
            Assert.Equal(expected, MicrosoftDigester.Get().UpdateAndDigest(Plain));
            var path = TempFile(Plain);
            // The File overload must hash the same bytes as the array overload.
            Assert.Equal(expected, MicrosoftDigester.Get().UpdateAndDigest(new File(path)));
            // The digester has closed the file, so it can be opened for writing alone.
            System.IO.File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }

        [Fact]
        public void MicrosoftSignerSignsContent()
        {
            var pair = (MicrosoftKeyPair)MicrosoftAsymmetricEncryption.Get().GenerateKeyPair();
            var hash = SHA1.Create().ComputeHash(Plain);
            // SignByContent hashes the content itself; .NET's own RSA then verifies the result as
            // a PKCS#1 v1.5 signature over the SHA-1 hash.
            var signature = MicrosoftSigner.Get().SignByContent(Plain, pair.GetPrivate());
            var rsa = new RSACryptoServiceProvider();
            rsa.ImportParameters(((MicrosoftPublicKey)pair.GetPublic()).GetKey());
            Assert.True(rsa.VerifyHash(hash, "1.3.14.3.2.26", signature));
        }

        [Fact]
        public void Pkcs12ersLoadKeyAndCertificate()
        {
            byte[] certificate;
            var store = Pkcs12Store(out certificate);
            // .NET parses the owner certificate separately to supply the expected public key and
            // issuer name.
            var parsed = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate);
            var expectedKey = ((RSA)parsed.PublicKey.Key).ExportParameters(false);
            foreach (var pkcs12er in new Pkcs12er[] { MicrosoftPkcs12er.Get(), BouncyCastlePkcs12er.Get() })
            {
                var data = pkcs12er.Load(new ByteArrayInputStream(store), "secret");
                var x509 = data.GetCertificate();
                // Both loaders must return the owner's certificate byte for byte, not the CA
                // certificate that follows it in the chain.
                Assert.Equal(certificate, x509.getEncoded());
                Assert.Equal(expectedKey.Modulus, ((PublicKeyParameter)x509.getPublicKey()).GetKey().Modulus);
                Assert.NotNull(data.GetPrivateKey());
                Assert.Equal(parsed.IssuerName.RawData, x509.getIssuerX500Principal().getEncoded());
                // Serial 0x1234 encodes as two bytes because its top bit is clear, so no leading
                // zero byte is needed.
                Assert.Equal(new byte[] { 0x12, 0x34 }, x509.getSerialNumber().toByteArray());
            }
        }

        /// <summary>
        /// Records each element the asynchronous decoder reports and the last exception it passes,
        /// and answers true for every element.
        /// </summary>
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
            // Builds a sequence nesting an integer of 256; a set of an octet string, a boolean and
            // a null; a bit string; and a custom constructed element holding a printable string.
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
            // Both decoders must report the same element types in the same order.
            Assert.Equal(elements.Select(e => e.GetType()), collector.Elements.Select(e => e.GetType()));
            // Re-encoding the decoded elements must reproduce the input exactly.
            Assert.Equal(BerConverter.encode(elements).toByteArray(), encoded);
            // Single finds the octet string although it sits inside a set inside the sequence, so
            // decoding returns nested elements in one flat array.
            Assert.Equal(new byte[] { 9, 8, 7 }, elements.OfType<Asn1OctetString>().Single().getValue());
            Assert.Equal(true, elements.OfType<Asn1Boolean>().Single().getValue());
            Assert.Equal("abc", elements.OfType<Asn1PrintableString>().Single().getValue());
        }

        private sealed class FailingBlock : DelayedBlock
        {
            public long length() { return 4; }
            public void write(OutputStream os) { throw new ObneNex.io.IOException("disk full"); }
        }

        [Fact]
        public async System.Threading.Tasks.Task BerDecodeRulesAndFailures()
        {
            // A definite-length sequence whose last child has indefinite length ends with it.
            Assert.Equal(5, BerConverter.synchronousDecode(new byte[] { 0x30, 0x07, 0x30, 0x80, 0x02, 0x01, 0x05, 0x00, 0x00 }).Length);
            // The octet string declares 5 content bytes, but only 2 follow.
            Assert.Throws<BerConversionException>(() => BerConverter.synchronousDecode(new byte[] { 0x04, 0x05, 1, 2 }));
            // ToString of a primitive read from a stream must not throw.
            Assert.NotNull(new Asn1CustomPrimitive(0x80, new ByteArrayInputStream(new byte[] { 1, 2, 3 }), 3).ToString());

            var failing = new LinkedByteBuffer(new FailingBlock());
            // Both the array export and the stream export must pass on the block's write failure.
            Assert.Throws<ObneNex.io.IOException>(() => failing.toByteArray());
            Assert.Throws<ObneNex.io.IOException>(() => failing.writeTo(new ByteArrayOutputStream()));

            // A truncated P7 file releases the reader's callers instead of leaving them waiting.
            var p7 = ObneNex.scc_p7.P7Reader.load(new ByteArrayInputStream(new byte[] { 0x30, 0x80, 0x06 }));
            // Waiting at most 10 seconds turns a hang into a failed assertion instead of a stuck
            // test run.
            var recipients = System.Threading.Tasks.Task.Run(() => p7.GetRecipientInfos());
            Assert.Same(recipients, await System.Threading.Tasks.Task.WhenAny(recipients, System.Threading.Tasks.Task.Delay(10000)));
            // The truncated file yields null recipient infos.
            Assert.Null(await recipients);
        }

        // A named pipe that another process fills in two pieces, so a read can return less than asked.
        private static string Fifo(byte[] content)
        {
            var source = TempFile(content);
            var path = source + ".fifo";
            // This needs the mkfifo and sh programs, so it runs only where both exist.
            System.Diagnostics.Process.Start("mkfifo", path).WaitForExit();
            // The shell is started without waiting, because opening the pipe for writing blocks
            // until a reader opens it; it writes the first 100 bytes, pauses 0.2 seconds, then
            // writes from byte 101 on.
            System.Diagnostics.Process.Start("sh", "-c \"(head -c 100 " + source + "; sleep 0.2; tail -c +101 " + source + ") > " + path + "\"");
            return path;
        }

        [Fact]
        public void SFFileWrittenAndReadBack()
        {
            // The same round trip runs on a regular temp file and on the pipe.
            foreach (var path in new[] { TempFile(Plain), Fifo(Plain) })
            {
                var encryption = MicrosoftSymmetricEncryption.Get();
                var key = encryption.GenerateSecretKey();
                var encryptedKey = new byte[] { 5, 6, 7 };
                // Passes one recipient with encrypted key 5, 6, 7 and one signer with digest 1,
                // with null for their other arguments; the test only reads these values back.
                var all = new SFAll(new[] { new SFRecipientInfo(null, null, encryptedKey) },
                    new[] { new SFSignerInfo(null, null, new byte[] { 1 }) }, new File(path), key, encryption);
                var file = new MemoryStream();
                Assert.True(all.startEncryptData(new MivatraLiteWriterVer1pt0(file)));

                var reader = SFReader.load(new MivatraLiteReaderVer1pt0(new MemoryStream(file.ToArray())));
                Assert.Equal(encryptedKey, reader.GetRecipientInfos().Single().GetEncryptedKey());
                Assert.Equal(new byte[] { 1 }, reader.getSignerInfos().Single().getEncryptedDigest());
                // Data encrypted by the Microsoft provider is decrypted here by the BouncyCastle
                // one.
                reader.SetAlgorithms(BouncyCastleSymmetricEncryption.Get(), MicrosoftDigester.Get());
                var plain = new ByteArrayOutputStream();
                byte[] digest = new byte[1];
                // StartReadData writes the plaintext to plain and replaces digest with its SHA-1.
                reader.StartReadData(key, plain, ref digest);
                Assert.Equal(Plain, plain.toByteArray());
                Assert.Equal(SHA1.Create().ComputeHash(Plain), digest);
            }
        }
    }
}
