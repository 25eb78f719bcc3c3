/*
 * Signs and recovers digests with BouncyCastle along two paths. SignByContent hashes and signs raw
 * content with a signer chosen by name, creating a fresh signer on every call. SignByDigest
 * instead wraps a precomputed digest in a DigestInfo structure tagged with the SHA-1 OID and
 * encrypts it under the given key with BouncyCastleAsymmetricEncryption. RecoverDigest reverses
 * this: it decrypts the block, checks the decoded element list and returns the embedded digest.
 */
using System;
using ObneNex.p7.asn1;
using ObneNex.sce;
using ObneNex.security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;

namespace ObneNex.sce_bouncycastle
{

    public class BouncyCastleSigner : Signer
    {

        ISigner utilSigner;


        public BouncyCastleSigner()
        {
            utilSigner = GetSigner();
        }

        public static BouncyCastleSigner Get()
        {
            return new BouncyCastleSigner();
        }

        public byte[] SignByContent(byte[] content, ObneNex.security.PrivateKey key)
        {
            // A new signer per call keeps any earlier Init or BlockUpdate state out of this
            // signature.
            this.utilSigner = GetSigner();
            // The cast requires a BouncyCastlePrivateKey; any other PrivateKey implementation
            // throws InvalidCastException.
            utilSigner.Init(true, ((BouncyCastlePrivateKey) key).GetKey());
            utilSigner.BlockUpdate(content, 0, content.Length);
            return utilSigner.GenerateSignature();
        }

        public byte[] SignByDigest(byte[] digest, Key key)
        {
            // Builds SEQUENCE { SEQUENCE { sha1 OID, NULL }, OCTET STRING digest }, the DigestInfo
            // layout, before BER encoding.
            var digestInfo = Builder.sequence(new object[] {
                    Builder.sequence(new object[] { Oids.sha1, new Asn1Null() }),
                    new Asn1OctetString(digest) }).output();

            var encodedDigestInfo = BerConverter.encode(digestInfo).toByteArray();

            return BouncyCastleAsymmetricEncryption.Get().Encrypt(encodedDigestInfo, key);
        }

        public byte[] RecoverDigest(byte[] sign, Key key)
        {
            byte[] plainSign = BouncyCastleAsymmetricEncryption.Get().Decrypt(sign, key);

            Asn1Element[] recoveryContent = BerConverter.synchronousDecode(plainSign);

            // The decoded list must have exactly seven elements, with the algorithm OID at index 2
            // and the digest octet string at index 5. Any other shape, or an OID other than SHA-1,
            // is written to the console and returns null.
            if (recoveryContent.Length != 7)
            {
                Console.WriteLine(cc.aao(1183758246) + recoveryContent.Length);
                return null;
            }
            if (typeof(Asn1Oid) != recoveryContent[2].GetType())
            {
                Console.WriteLine(cc.aao(1183758189) + recoveryContent[2].GetType());
                return null;
            }
            if (!Oids.sha1.equalsAsn1Oid((Asn1Oid) recoveryContent[2]))
            {
                Console.WriteLine(cc.aao(1183758124) + recoveryContent[2].getValue());
                return null;
            }
            if (typeof(Asn1OctetString) != recoveryContent[5].GetType())
            {
                Console.WriteLine(cc.aao(1183758102) + recoveryContent[5].GetType());
                return null;
            }

            return (byte[]) recoveryContent[5].getValue();
        }

        public ISigner GetSigner()
        {
            return SignerUtilities.GetSigner(cc.aao(1183757525));
        }
    }
}
