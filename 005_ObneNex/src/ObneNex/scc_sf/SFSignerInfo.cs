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
			X509Certificate cert = this.cert;
			return cert;
		}

		public X500Principal getIssuer()
        {
			X500Principal issuer = this.issuer;
			return issuer;
		}

		public BigInteger getSerialNumber()
        {
			BigInteger serialNumber = this.serialNumber;
			return serialNumber;
		}

		public byte[] getEncryptedDigest()
        {
			byte[] eSigContent = this.eSigContent;
			return eSigContent;
		}

		private string toString()
        {
			string text = GetType().ToString() + " class: " + "[issuer=" + issuer + ",serialNumber=" + serialNumber + "]";
			return text;
		}
	}
}
