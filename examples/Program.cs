/*
 * Runs one demonstration, picked by the first argument, each exercising a different library:
 * number and enum conversions, vCard reading and writing, a Mivatra Lite file round trip, signed
 * encryption with a self-signed certificate, a minimal setup program, and TripleDES with RSA key
 * wrapping in two implementations. Main passes the remaining arguments to the demonstration by
 * position. It maps the outcome to the exit code: 0 for success, 1 when a round trip fails to
 * match, and 2 for an unknown or missing command. For setup, the exit code is whatever
 * Environment.ExitCode holds afterwards.
 */
using System;
using System.IO;
using System.Linq;
using AltaZa.Crypto.Common;
using AltaZa.Crypto.Engine;
using AltaZa.Crypto.Operation;
using AltaZa.Encryption.Mivatra;
using AltaZa.Util;
using AltaZa.VCard;
using ObneNex.sce;
using ObneNex.sce_bouncycastle;
using ObneNex.sce_microsoft;
using ObneNex.scc_sf;
using SharpSetup.Base;

/// <summary>
/// One short example per library part, chosen by the first argument.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        // With no arguments the empty string is switched on, which leads to the usage text.
        switch (args.Length > 0 ? args[0] : string.Empty)
        {
            case "util": Util(args[1]); return 0;
            case "enum": Enum(args[1]); return 0;
            case "vcard": VCard(args[1]); return 0;
            case "mivatra": Mivatra(args[1], args[2]); return 0;
            case "crypto": return Crypto(args[1]) ? 0 : 1;
            case "setup": Setup(args.Skip(1).ToArray()); return Environment.ExitCode;
            case "obnenex": return ObneNex(args[1]) ? 0 : 1;
            default:
                Console.Error.WriteLine("usage: Examples.exe util <number 0-99999> | enum <flags int> | vcard <file.vcf> | mivatra <out-file> <content-file> | crypto <file> | setup [culture] key=value ... | obnenex <file>");
                return 2;
        }
    }

    // 002: packed BCD, hex and byte-order conversions of a number.
    private static void Util(string number)
    {
        // UInt32.Parse throws on negative or non-numeric text.
        var value = UInt32.Parse(number);
        var bcd = FormatConversion.Numeric2PackedBcd(value);
        Console.WriteLine("packed BCD (big endian): " + BitConverter.ToString(bcd));
        Console.WriteLine("back to number: " + FormatConversion.PackedBcd2Numeric(bcd));
        // Converting the number to little-endian bytes and back must give the parsed number again.
        var little = EndianAwareBitConverter.ToByte(value, Endian.Little);
        Console.WriteLine("little endian bytes: " + BitConverter.ToString(little));
        Console.WriteLine("read back as little endian: " + EndianAwareBitConverter.ToUInt32(little, Endian.Little));
    }

    // 003: the flags of AttributeTargets that a number holds.
    private static void Enum(string flags)
    {
        // The number is cast straight to AttributeTargets, so the bits of several members combine:
        // 12 holds Class (4) and Struct (8).
        var member = (AttributeTargets)Int32.Parse(flags);
        Console.WriteLine("members matching " + flags + ": " + string.Join(", ", EnumUtil.GetEnumMember(member)));
        Console.WriteLine("single flags set: " + string.Join(", ", EnumUtil.GetEnumMemberStrict(member)));
    }

    // 004: reads every card of a file, prints it, and writes it back.
    private static void VCard(string path)
    {
        using (var reader = new StreamReader(path))
        {
            // ToList reads every card before the first one is printed.
            foreach (var contact in new VCardVer3Reader(reader).Read().ToList())
            {
                // A missing birth date is printed as a question mark.
                Console.WriteLine("{0} ({1}, {2}): {3} phone(s), {4} e-mail(s), born {5}",
                    contact.FormattedName, contact.FamilyName, contact.GivenName, contact.Phones.Count,
                    contact.EmailAddresses.Count, contact.BirthDate == null ? "?" : contact.BirthDate.DateTime.ToShortDateString());
                new VCardVer3Writer(Console.Out).Write(contact);
            }
        }
    }

    // 007: writes a Mivatra Lite 1.0 file holding the content in 1024-byte chunks, then reads it back.
    private static void Mivatra(string outFile, string contentFile)
    {
        // The whole content is read into memory, because both the chunks and the closing hash are
        // taken from this array.
        var content = File.ReadAllBytes(contentFile);
        var text = System.Text.Encoding.ASCII;
        using (var output = File.Create(outFile))
        {
            var writer = new MivatraLiteWriterVer1pt0(output);
            // Both counts are set before any content, because the counts decide which contents are
            // available and so which ones the writer waits for before writing the file.
            writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.SGNCount, 0));
            writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.SignerCertCount, 0));
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.ContentEncAlgoId, text.GetBytes("none")));
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.EncAlgoParam, new byte[0]));
            // Each pass sends the next 1024 bytes at their offset, and the chunk whose end reaches
            // the content's length is marked last. For 2500 bytes the chunks start at 0, 1024 and
            // 2048, and the last holds 452 bytes. An empty content still sends one empty chunk
            // marked last.
            for (int offset = 0; ; offset += 1024)
            {
                var chunk = content.Skip(offset).Take(1024).ToArray();
                writer.Write(MivatraData.GetWritePartialContentData(MivatraParam.EncContentData, chunk, offset, offset + 1024 >= content.Length));
                // This is the same test that set IsLast, so the loop ends right after the last
                // chunk.
                if (offset + 1024 >= content.Length) break;
            }
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.HashAlgoId, text.GetBytes("SHA-256")));
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.EncContentDataHash,
                System.Security.Cryptography.SHA256.Create().ComputeHash(content)));
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.CEKEncAlgoId, text.GetBytes("none")));
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.CEKEncAlgoParam, new byte[0]));
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.EncCEK, new byte[0]));
        }
        // The file is read back only after output is closed. The writer put all of its bytes into
        // output once every available content was complete.
        using (var input = File.OpenRead(outFile))
        {
            // The constructor already checks the identifying fields and the size headers.
            var reader = new MivatraLiteReaderVer1pt0(input);
            foreach (var header in new[] { MivatraParam.FullFormatVersion, MivatraParam.FileSize, MivatraParam.HeaderSize,
                MivatraParam.SGNCount, MivatraParam.SignerCertCount, MivatraParam.EncContentDataLen, MivatraParam.HashAlgoIdLen })
            {
                Console.WriteLine("{0}: {1}", header, reader.Read(MivatraData.GetReadCompleteData(header)).HeaderValue);
            }
            // Read fetches the content bytes from the open stream, so it has to happen inside this
            // using block.
            var back = reader.Read(MivatraData.GetReadCompleteData(MivatraParam.EncContentData)).ContentValue;
            Console.WriteLine("content matched: " + back.SequenceEqual(content));
        }
    }

    // 001: a self-signed key pair, the file encrypted and signed for it, then decrypted and checked.
    private static bool Crypto(string path)
    {
        // Generate writes the DER certificate into this stream and the PKCS#12 bundle into the
        // next one.
        var certificate = new MemoryStream();
        var pkcs12 = new MemoryStream();
        var pair = new SelfSignedKeyPair();
        pair.InitCrypto(AsymmetricAlgorithmId.RSA, Provider.ALL_IN_ONE_JAVA, 2048);
        // The certificate is issued by its own subject, with serial 1, and is valid from now for
        // one year.
        pair.InitX509("CN=Example", new byte[] { 1 }, DateTime.Now, DateTime.Now.AddYears(1), "CN=Example", SignatureId.SHA256_WITH_RSA, false);
        pair.InitPkcs12("example", "password");
        pair.Generate(certificate, pkcs12);
        // New streams over ToArray copies start at position 0, whereas the written streams sit at
        // their end. The certificate yields only the public key; the PKCS#12 bundle yields both
        // keys of the same pair.
        var recipient = PfxOrX509ContentRetrieval.GetX509Content(Provider.MICROSOFT, new MemoryStream(certificate.ToArray()));
        var own = PfxOrX509ContentRetrieval.GetPfxContent(Provider.MICROSOFT, new MemoryStream(pkcs12.ToArray()), "password");
        Console.WriteLine("certificate: " + recipient.X509Cert.Subject + ", " + certificate.Length + " bytes DER");

        var options = new CryptoOptions(CryptoOption.SINGLE_RECIPIENT | CryptoOption.SIGNED);
        var crypto = new CryptoContainer(new MultipleCryptoProvider(Provider.MICROSOFT), SymmetricAlgorithmId.AES_256,
            SymmetricEngineSpec.AES_CBC_PKCS7, AsymmetricEngineSpec.RSA_PKCS1, DigestId.SHA256, SignatureId.SHA256_WITH_RSA);
        // There is one stream each for the IV, ciphertext, hash, wrapped key and signature; the
        // decryptor gets each back as a copy.
        MemoryStream iv = new MemoryStream(), data = new MemoryStream(), hash = new MemoryStream(), key = new MemoryStream(), signature = new MemoryStream();
        var encryptor = Encryptor.GetInstance(options);
        using (var input = File.OpenRead(path))
        {
            // The file is encrypted for the certificate's public key and signed with the bundle's
            // private key. Both keys belong to one pair, so that same pair decrypts and verifies
            // below.
            encryptor.Init(new EncryptorInputContainer(recipient.PubKey, own.PteKey, input), new EncryptorOutputContainer(iv, data, hash, key, signature), crypto);
            encryptor.Encrypt();
        }
        Console.WriteLine("encrypted: {0} bytes, wrapped key {1} bytes, signature {2} bytes", data.ToArray().Length, key.ToArray().Length, signature.ToArray().Length);

        var output = new MemoryStream();
        var decryptor = Decryptor.GetInstance(options);
        decryptor.Init(new DecryptorInputContainer(own.PubKey, own.PteKey, new MemoryStream(iv.ToArray()), new MemoryStream(key.ToArray()),
            new MemoryStream(data.ToArray()), new MemoryStream(hash.ToArray()), new MemoryStream(signature.ToArray())), output, crypto);
        // Success needs both the decryptor's own check and a byte-for-byte match with the original
        // file.
        bool successful = decryptor.DecryptSuccessful();
        bool matched = output.ToArray().SequenceEqual(File.ReadAllBytes(path));
        Console.WriteLine("decrypted and verified: {0}; matched the file: {1}", successful, matched);
        return successful && matched;
    }

    // 006: a minimal setup program; from a folder named after a Guid it reruns itself from a temporary copy.
    private static void Setup(string[] args)
    {
        // The handler is attached before Initialize and StartInstallation, so it is in place for
        // either call.
        SetupHelper.Install += (sender, e) =>
        {
            foreach (var option in SetupHelper.CommandLineOptions)
                Console.WriteLine("{0} = {1}", option.Key, option.Value);
            Console.WriteLine("installation mode: " + SetupHelper.InstallationModeFromCommandLine);
        };
        // Initialize receives only the arguments after the command word.
        SetupHelper.Initialize(args);
        SetupHelper.StartInstallation();
    }

    // 005: the file encrypted with TripleDES under a key wrapped with RSA, by both implementations;
    // its SHA-1 digest; and an SF (Mivatra) file of it, written and read back.
    private static bool ObneNex(string path)
    {
        var content = File.ReadAllBytes(path);
        bool matched = true;
        // Each implementation gets its own RSA key pair. Its tuple holds, as Item1 to Item5, the
        // name, symmetric engine, asymmetric engine, private key and public key.
        var microsoftPair = MicrosoftAsymmetricEncryption.Get().GenerateKeyPair();
        var bouncyCastlePair = BouncyCastleAsymmetricEncryption.Get().GenerateKeyPair();
        var implementations = new[]
        {
            Tuple.Create("Microsoft", (SymmetricEncryption)MicrosoftSymmetricEncryption.Get(), (AsymmetricEncryption)MicrosoftAsymmetricEncryption.Get(),
                microsoftPair.GetPrivate(), microsoftPair.GetPublic()),
            Tuple.Create("BouncyCastle", (SymmetricEncryption)BouncyCastleSymmetricEncryption.Get(), (AsymmetricEncryption)BouncyCastleAsymmetricEncryption.Get(),
                bouncyCastlePair.GetPrivate(), bouncyCastlePair.GetPublic()),
        };
        foreach (var implementation in implementations)
        {
            // For each implementation, the secret key encrypts the file, is wrapped with the
            // public key, is unwrapped with the private key, and is rebuilt as a
            // MicrosoftSecretKey, for both implementations, before decrypting.
            var key = implementation.Item2.GenerateSecretKey();
            var encrypted = new ObneNex.io.ByteArrayOutputStream();
            implementation.Item2.Encrypt(new ObneNex.io.FileInputStream(new ObneNex.io.File(path)), encrypted, key);
            var wrappedKey = implementation.Item3.Encrypt(key.GetEncoded(), implementation.Item5);
            var unwrappedKey = new MicrosoftSecretKey(implementation.Item3.Decrypt(wrappedKey, implementation.Item4));
            var decrypted = implementation.Item2.Decrypt(encrypted.toByteArray(), unwrappedKey);
            Console.WriteLine("{0}: {1} bytes TripleDES, key wrapped in {2} bytes RSA, decrypted matches: {3}", implementation.Item1,
                encrypted.toByteArray().Length, wrappedKey.Length, decrypted.SequenceEqual(content));
            // matched turns false if any implementation or the SF round trip differs, and it then
            // stays false.
            matched &= decrypted.SequenceEqual(content);
        }
        Console.WriteLine("SHA-1: " + BitConverter.ToString(MicrosoftDigester.Get().UpdateAndDigest(new ObneNex.io.File(path))));

        // The SF file uses a fresh Microsoft secret key, wrapped with the Microsoft public key, as
        // its only recipient, plus one signer entry holding an empty byte array.
        var secretKey = MicrosoftSymmetricEncryption.Get().GenerateSecretKey();
        var all = new SFAll(new[] { new SFRecipientInfo(null, null, implementations[0].Item3.Encrypt(secretKey.GetEncoded(), implementations[0].Item5)) },
            new[] { new SFSignerInfo(null, null, new byte[0]) }, new ObneNex.io.File(path), secretKey, MicrosoftSymmetricEncryption.Get());
        using (var sf = File.Create(path + ".sf"))
            all.startEncryptData(new MivatraLiteWriterVer1pt0(sf));
        using (var sf = File.OpenRead(path + ".sf"))
        {
            var reader = SFReader.load(new MivatraLiteReaderVer1pt0(sf));
            // The key is unwrapped from the first recipient entry read back from the file rather
            // than taken from secretKey, so the stored recipient data is exercised too.
            var key = new MicrosoftSecretKey(implementations[0].Item3.Decrypt(reader.GetRecipientInfos()[0].GetEncryptedKey(), implementations[0].Item4));
            // The algorithms are set before StartReadData is called.
            reader.SetAlgorithms(MicrosoftSymmetricEncryption.Get(), MicrosoftDigester.Get());
            var plain = new ObneNex.io.ByteArrayOutputStream();
            // The one-byte array is passed by ref, so StartReadData can replace it with the digest
            // it computes.
            var digest = new byte[1];
            reader.StartReadData(key, plain, ref digest);
            Console.WriteLine("SF file {0}.sf: {1} bytes, read back matches: {2}, SHA-1 {3}", path, new FileInfo(path + ".sf").Length,
                plain.toByteArray().SequenceEqual(content), BitConverter.ToString(digest));
            matched &= plain.toByteArray().SequenceEqual(content);
        }
        return matched;
    }
}
