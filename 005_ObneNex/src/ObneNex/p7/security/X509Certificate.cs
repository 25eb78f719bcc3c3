using System;
using System.Security.Cryptography;
using ObneNex.p7.math;
using ObneNex.security;

namespace ObneNex.p7.security
{
    /// <summary>
    /// A certificate as the builders need it: whom to encrypt for.
    /// </summary>
    public interface X509
    {
        Key getPublicKey();
        X500Principal getIssuer();
        BigInteger getSerialNumber();
    }

    /// <summary>
    /// A distinguished name, kept in the encoding it was given in.
    /// </summary>
    public class X500Principal
    {
        private readonly byte[] encoded;

        public X500Principal(byte[] encoded)
        {
            this.encoded = encoded;
        }

        public byte[] getEncoded()
        {
            return encoded;
        }
    }

    /// <summary>
    /// The RSA public key of a certificate, which every AsymmetricEncryption accepts.
    /// </summary>
    public class PublicKeyParameter : PublicKey
    {
        private readonly RSAParameters key;

        public PublicKeyParameter(RSAParameters key)
        {
            this.key = key;
        }

        public RSAParameters GetKey()
        {
            return key;
        }

        public string GetAlgorithm()
        {
            return "RSA";
        }

        public string GetFormat()
        {
            return null;
        }

        public byte[] GetEncoded()
        {
            return null;
        }
    }

    /// <summary>
    /// An X.509 certificate: its DER encoding, issuer, subject, serial number and public key.
    /// </summary>
    public class X509Certificate : X509
    {
        private readonly byte[] encoded;
        private readonly X500Principal issuer;
        private readonly X500Principal subject;
        private readonly BigInteger serialNumber;
        private readonly PublicKey publicKey;

        public X509Certificate(byte[] encoded, X500Principal issuer, X500Principal subject, BigInteger serialNumber, PublicKey publicKey)
        {
            this.encoded = encoded;
            this.issuer = issuer;
            this.subject = subject;
            this.serialNumber = serialNumber;
            this.publicKey = publicKey;
        }

        /// <summary>
        /// Reads issuer, subject and serial number (big-endian) from the DER encoding.
        /// </summary>
        public X509Certificate(byte[] encoded) : this(encoded, new System.Security.Cryptography.X509Certificates.X509Certificate2(encoded), null)
        {
        }

        /// <summary>
        /// Issuer and subject as DER, the serial most significant byte first, as read from the parsed certificate.
        /// </summary>
        internal X509Certificate(byte[] encoded, System.Security.Cryptography.X509Certificates.X509Certificate2 parsed, PublicKey publicKey)
            : this(encoded, new X500Principal(parsed.IssuerName.RawData), new X500Principal(parsed.SubjectName.RawData),
                  new BigInteger(BigEndian(parsed.GetSerialNumber())), publicKey)
        {
        }

        private static byte[] BigEndian(byte[] littleEndian)
        {
            Array.Reverse(littleEndian);
            return littleEndian;
        }

        public byte[] getEncoded()
        {
            return encoded;
        }

        public X500Principal getIssuerX500Principal()
        {
            return issuer;
        }

        public X500Principal getIssuer()
        {
            return issuer;
        }

        public BigInteger getSerialNumber()
        {
            return serialNumber;
        }

        /// <summary>
        /// The certificate's RSA public key.
        /// </summary>
        public Key getPublicKey()
        {
            var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(encoded);
            return new PublicKeyParameter(((RSA)certificate.PublicKey.Key).ExportParameters(false));
        }
    }
}
