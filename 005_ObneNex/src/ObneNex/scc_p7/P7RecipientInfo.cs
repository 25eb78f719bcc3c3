using ObneNex.p7.asn1;
using ObneNex.p7.math;
using ObneNex.p7.security;
using ObneNex.scc;


namespace ObneNex.scc_p7
{
	/// <summary>
	/// Recipient Info of SCC/P7 format
	/// </summary>
	public class P7RecipientInfo : RecipientInfo
	{
		/// <param name="issuer">Issuer of recipient certificate</param>
		/// <param name="serialNumber">Serial number of recipient certificate</param>
		/// <param name="encryptedKey">Encrypted symmetric key</param>
		public P7RecipientInfo(X500Principal issuer, BigInteger serialNumber, byte[] encryptedKey)
		{
			this.issuer = issuer;
			this.serialNumber = serialNumber;
			this.encryptedKey = encryptedKey;
			
			// The sequence is built once from the constructor values and never rebuilt. issuer
			// must not be null, since its encoding is taken here. Order: version 1, issuer with
			// serial number, key algorithm, encrypted key.
			Asn1Element issuerElement = new Asn1Raw(issuer.getEncoded());
			this.builder = Builder.sequence(
				new Asn1Integer((byte)1),
				Builder.sequence(
					issuerElement,
					new Asn1Integer(serialNumber)),
				Builder.sequence(
					Oids.rsaEncryption,
					new Asn1Null()),
				new Asn1OctetString(encryptedKey));			
		}
		
		/// <summary>
		/// Get the encrypted key
		/// </summary>
		/// <returns>encrypted key of this recipient</returns>
		public byte[] GetEncryptedKey()
		{
			return this.encryptedKey;
		}
		
		/// <summary>
		/// Get the issuer of this recipient
		/// </summary>
		/// <returns>an object derived from X500 principal class</returns>
		public X500Principal getIssuer()
		{
			return this.issuer;
		}
		
		/// <summary>
		/// Get the serial number of this recipient
		/// </summary>
		/// <returns>an object of BigInteger</returns>
		public BigInteger getSerialNumber()
		{
			return this.serialNumber;
		}
		
		/// <summary>
		/// Summary information about this recipient info as a string
		/// </summary>
		public string toString()
		{
			return GetType().ToString() + cc.aao(1183756449) +this.issuer + cc.aao(1183756465) + this.serialNumber + cc.aao(1183756392);
		}
		
		/// <summary>
		/// This output produces an ASN1 sequence
		/// </summary>
		/// <returns>an AsnTypeBuilder for sequence</returns>
		public Builder output()
		{
			// Returns the same builder instance on every call.
			return this.builder;
		}
		
		private Builder builder;
		private X500Principal issuer;
		private BigInteger serialNumber;
		private byte[] encryptedKey;
	}
}
