using ObneNex.p7.math;
using ObneNex.p7.security;
using ObneNex.scc;

namespace ObneNex.scc_sf
{
	public class SFRecipientInfo : RecipientInfo
	{
		X500Principal issuer;
		BigInteger serialNumber;
		byte[] encryptedKey;

		public SFRecipientInfo(X500Principal issuer, BigInteger serialNumber, byte[] encryptedKey)
		{
			this.issuer = issuer;
			this.serialNumber = serialNumber;
			this.encryptedKey = encryptedKey;
		}

		public byte[] GetEncryptedKey()
		{
			byte[] encryptedKey = this.encryptedKey;
			return encryptedKey;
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

		public string toString()
		{
			string text = GetType().ToString() + " class: " + "[issuer=" + issuer + ",serialNumber=" + serialNumber + "]";
			return text;
		}
	}
}
