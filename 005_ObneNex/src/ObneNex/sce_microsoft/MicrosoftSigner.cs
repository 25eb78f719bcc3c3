/*
 * Makes and checks RSA signatures with SHA-1 on the .NET RSACryptoServiceProvider. SignByContent
 * hashes the content itself and signs it with the PKCS#1 formatter. SignByDigest and RecoverDigest
 * instead wrap or unwrap a SHA-1 DigestInfo structure around a given digest and pass it through
 * MicrosoftAsymmetricEncryption. RecoverDigest expects exactly the structure SignByDigest builds,
 * so the two are used as a pair with matching keys.
 */
namespace ObneNex.sce_microsoft
{
using ObneNex.p7.asn1;
    using ObneNex.sce;
    using ObneNex.security;
    using System;
    using System.Security.Cryptography;

    public class MicrosoftSigner : Signer
    {
        public MicrosoftSigner()
        {
        }

        public static MicrosoftSigner Get()
        {
            return new MicrosoftSigner();
        }

        /// <summary>
        /// A new provider is created on each call, so no key state is shared between signatures.
        /// </summary>
        public RSA GetCipher()
        {
            CspParameters parameters = new CspParameters();
            return new RSACryptoServiceProvider(parameters);
        }

        public AsymmetricSignatureFormatter GetSigner(AsymmetricAlgorithm crypto)
        {
            return new RSAPKCS1SignatureFormatter(crypto);
        }

        public byte[] SignByContent(byte[] content, PrivateKey key)
        {
            RSA cipher = GetCipher();
            RSAParameters parameters;
            // The RSAParameters come from one of two wrapper types; any other PrivateKey type
            // makes the cast throw InvalidCastException.
            if (key is p7.security.PublicKeyParameter)
            {
                parameters = ((p7.security.PublicKeyParameter) key).GetKey();
            }
            else
            {
                parameters = ((MicrosoftPrivateKey) key).GetKey();
            }
            cipher.ImportParameters(parameters);
            AsymmetricSignatureFormatter signer = GetSigner(cipher);
            signer.SetHashAlgorithm("SHA1");
            // The formatter signs a hash, so the content is hashed first.
            return signer.CreateSignature(new SHA1Managed().ComputeHash(content));
        }

        public byte[] SignByDigest(byte[] digest, ObneNex.security.Key key)
        {
            // Builds a DigestInfo: an algorithm identifier (SHA-1 OID with NULL parameters)
            // followed by the digest as an octet string; the digest length is not checked.
            object[] elements = new object[] { Builder.sequence(new object[] { Oids.sha1, new Asn1Null() }), new Asn1OctetString(digest) };
            byte[] buffer = BerConverter.encode(Builder.sequence(elements).output()).toByteArray();
            return MicrosoftAsymmetricEncryption.Get().Encrypt(buffer, key);
        }

        public byte[] RecoverDigest(byte[] sign, ObneNex.security.Key key)
        {
            byte[] buffer = MicrosoftAsymmetricEncryption.Get().Decrypt(sign, key);
            Asn1Element[] elementArray = BerConverter.synchronousDecode(buffer);
            // The decoded array must have exactly 7 entries, with the SHA-1 OID at index 2 and the
            // digest octet string at index 5. Any mismatch is written to the console and returns
            // null instead of throwing, so callers must check for null.
            if (elementArray.Length != 7)
            {
                Console.WriteLine("MSGSIGN: Decrypted signature length error : " + elementArray.Length);
                return null;
            }
            if (elementArray[2].GetType() != typeof(Asn1Oid))
            {
                Console.WriteLine("MSGSIGN: Algorithm ID error : " + elementArray[2].GetType());
                return null;
            }
            if (!Oids.sha1.equalsAsn1Oid((Asn1Oid) elementArray[2]))
            {
                Console.WriteLine("MSGSIGN: Algorithm error : " + elementArray[2].getValue());
                return null;
            }
            if (elementArray[5].GetType() != typeof(Asn1OctetString))
            {
                Console.WriteLine("MSGSIGN: Signature value error : " + elementArray[5].GetType());
                return null;
            }
            return (byte[]) elementArray[5].getValue();
        }
    }
}
