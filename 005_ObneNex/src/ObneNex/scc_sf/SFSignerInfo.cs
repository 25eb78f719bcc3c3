/*
 * Holds one signer's identity and the encrypted value that SFAll stores as the content hash. The
 * certificate constructor takes issuer and serial from the certificate and throws
 * NullReferenceException on a null one. The other constructor, which SFReader calls with nulls,
 * leaves the certificate null, so getCertificate and SFAll's signerCertificates then hold null.
 */
using ObneNex.p7.math;
using ObneNex.p7.security;
using ObneNex.scc;

namespace ObneNex.scc_sf
{
	public class SFSignerInfo : SignerInfo
	{
		X509Certificate cert;
		X500Principal issuer;
		BigInteger serialNumber;
		byte[] eSigContent; 

		public SFSignerInfo (X509Certificate cert, byte[] encryptedDigest)
		{
			this.cert = cert;
			this.issuer = cert.getIssuerX500Principal();
			this.serialNumber = cert.getSerialNumber();
			this.eSigContent = encryptedDigest;
		}

		public SFSignerInfo(X500Principal issuer, BigInteger serialNumber, byte[] encryptedDigest)
        {
			this.issuer = issuer;
			this.serialNumber = serialNumber;
			this.eSigContent = encryptedDigest;
		}

		public X509Certificate getCertificate()
        {
			return this.cert;
		}

		public X500Principal getIssuer()
        {
			return this.issuer;
		}

		public BigInteger getSerialNumber()
        {
			return this.serialNumber;
		}

		public byte[] getEncryptedDigest()
        {
			return this.eSigContent;
		}

		private string toString()
        {
			return GetType().ToString() + " class: " + "[issuer=" + issuer + ",serialNumber=" + serialNumber + "]";
		}
	}
}
