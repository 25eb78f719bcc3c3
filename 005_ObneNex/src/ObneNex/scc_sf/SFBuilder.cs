/*
 * Prepares container data from either in-memory bytes or a plain file. SetAlgorithms must supply
 * all four algorithm objects before GenerateData, which otherwise throws. GenerateData makes a
 * fresh secret key, digests the plain input, wraps the key for each recipient certificate and
 * signs the digest for each sender, then passes the results to SFAll. In-memory content is
 * encrypted here; a file is only digested and passed on, to be encrypted later by
 * SFAll.startEncryptData with the same key.
 */
using System;
using ObneNex.io;
using ObneNex.p7.lang;
using ObneNex.p7.math;
using ObneNex.p7.security;
using ObneNex.p7.util;
using ObneNex.scc;
using ObneNex.scc.utils;
using ObneNex.sce;
using ObneNex.security;
using AltaZa.Encryption.Mivatra;

namespace ObneNex.scc_sf
{
    public class SFBuilder : DataBuilder
    {
        SFRecipientInfo[] recipients;
        SFSignerInfo[] signerInfos;

        X509[] certificates;
        Pkcs12Data[] pkcs12Datum;

        SecretKey secretKey;
        byte[] digest;
        byte[] content;
        File file;
        SFAll dataAll;

        SymmetricEncryption symmetricEncryption;
        AsymmetricEncryption asymmetricEncryption;
        Signer signer;
        Digester digester;

        public SFBuilder(byte[] content, X509[] recipientCerts, Pkcs12Data[] senders)
        {
            certificates = recipientCerts;
            pkcs12Datum = senders;
            this.content = content;
        }

        public SFBuilder(File plainFile, X509[] recipientCerts, Pkcs12Data[] senders)
        {
            certificates = recipientCerts;
            pkcs12Datum = senders;
            this.file = plainFile;
        }

        public void SetAlgorithms(SymmetricEncryption symmetricEncryption, AsymmetricEncryption asymmetricEncryption, Signer signer, Digester digester)
        {
            this.symmetricEncryption = symmetricEncryption;
            this.asymmetricEncryption = asymmetricEncryption;
            this.signer = signer;
            this.digester = digester;
        }

        /// <summary>
        /// Throws RuntimeException with an empty message if any algorithm was not set through
        /// SetAlgorithms.
        /// </summary>
        private void setMembers()
        {
            if (symmetricEncryption == null || asymmetricEncryption == null ||
                digester == null || signer == null)
            {
                throw new RuntimeException("");
            }
        }

        /// <summary>
        /// Needs secretKey and digest, which GenerateData sets before calling it. Each recipient
        /// gets the same content key encrypted with its certificate's public key. Each sender's
        /// private key signs the digest, and the signature is then encrypted with the content key;
        /// SFAll later stores that value as the content hash.
        /// </summary>
        private void getRecipientInfos()
        {
            recipients = new SFRecipientInfo[certificates.Length];
            for (int i = 0; i < certificates.Length; ++i)
            {
                X509 cert = certificates[i];
                byte[] encryptedKey = asymmetricEncryption.Encrypt(secretKey.GetEncoded(), cert.getPublicKey());
                recipients[i] = new SFRecipientInfo(cert.getIssuer(), cert.getSerialNumber(), encryptedKey);
            }
            signerInfos = new SFSignerInfo[pkcs12Datum.Length];
            for (int i = 0; i < pkcs12Datum.Length; ++i)
            {
                Pkcs12Data pkcs12Data = pkcs12Datum[i];
                byte[] sgnData = signer.SignByDigest(digest, pkcs12Data.GetPrivateKey());
                byte[] encSgnData = symmetricEncryption.Encrypt(sgnData, secretKey);
                signerInfos[i] = new SFSignerInfo(pkcs12Data.GetCertificate(), encSgnData);
            }
        }

        public AllData GenerateData()
        {
            setMembers();
            // A new key is made on each call, so two GenerateData calls produce different
            // encrypted content and recipient keys.
            secretKey = symmetricEncryption.GenerateSecretKey();

            // Content wins when both are present; if neither is set, dataAll is never assigned and
            // null is returned.
            if (content != null)
            {
                System.Console.WriteLine("*** Content is defined and will be encrypted (" + content.Length + " bytes)");

                byte[] encryptedContent;
                digest = digester.UpdateAndDigest(content);
                getRecipientInfos();
                encryptedContent = symmetricEncryption.Encrypt(content, secretKey);
                dataAll = new SFAll(recipients, signerInfos, encryptedContent, symmetricEncryption);
            }
            else if (file != null)
            {
                System.Console.WriteLine("*** File is defined and will be encrypted (" + file.length() + " bytes)");

                // The digest covers the plain file; its encryption happens later in SFAll.
                digest = digester.UpdateAndDigest(file);
                getRecipientInfos();
                dataAll = new SFAll(recipients, signerInfos, file, secretKey, symmetricEncryption);
            }
            return dataAll;
        }
    }
}
