/*
 * Holds one recipient's issuer, certificate serial number and encrypted content key. SFBuilder
 * fills all three from a certificate, while SFReader leaves issuer and serial null and sets only
 * the key, so toString then prints them as empty.
 */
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
			return this.encryptedKey;
		}

		public X500Principal getIssuer()
		{
			return this.issuer;
		}

		public BigInteger getSerialNumber()
		{
			return this.serialNumber;
		}

		public string toString()
		{
			return GetType().ToString() + " class: " + "[issuer=" + issuer + ",serialNumber=" + serialNumber + "]";
		}
	}
}
