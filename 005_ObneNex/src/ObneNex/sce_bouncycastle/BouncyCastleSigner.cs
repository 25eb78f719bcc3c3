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
            var signature = new BouncyCastleSigner();
            return signature;
        }

        public byte[] SignByContent(byte[] content, ObneNex.security.PrivateKey key)
        {
            this.utilSigner = GetSigner();
            utilSigner.Init(true, ((BouncyCastlePrivateKey) key).GetKey());
            utilSigner.BlockUpdate(content, 0, content.Length);
            byte[] result = utilSigner.GenerateSignature();
            return result;
        }

        public byte[] SignByDigest(byte[] digest, Key key)
        {
            var sourceString = Builder.sequence(new object[] {
                    Builder.sequence(new object[] { Oids.sha1, new Asn1Null() }),
                    new Asn1OctetString(digest) }).output();

            var tepSigurceString = BerConverter.encode(sourceString).toByteArray();

            var result = BouncyCastleAsymmetricEncryption.Get().Encrypt(tepSigurceString, key);
            return result;
        }

        public byte[] RecoverDigest(byte[] sign, Key key)
        {
            byte[] plainSign = BouncyCastleAsymmetricEncryption.Get().Decrypt(sign, key);

            Asn1Element[] recoveryContent = BerConverter.synchronousDecode(plainSign);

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
            ISigner signature = SignerUtilities.GetSigner(cc.aao(1183757525));
            return signature;
        }
    }
}
