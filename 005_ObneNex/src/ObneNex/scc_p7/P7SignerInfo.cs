using ObneNex.p7.asn1;
using ObneNex.p7.math;
using ObneNex.p7.security;
using ObneNex.scc;

namespace ObneNex.scc_p7
{
	/// <summary>
	/// Signer info of SCC/P7 format
	/// </summary>
	public class P7SignerInfo : SignerInfo
	{
		/// <param name="cert">X509 format certificate of sender who encrypted the data. Must be able to get issuer, serial number 
		/// and rsa public key from this certificate</param>
		/// <param name="encryptedDigest">encrypted digest. Must be at least 20 bytes.</param>
		public P7SignerInfo(X509Certificate cert, byte[] encryptedDigest)
		{
			this.certificate = cert;
			this.issuer = cert.getIssuerX500Principal();
			this.serialNumber = cert.getSerialNumber();
			this.encryptedDigest = encryptedDigest;
			
			// Issuer and serial number come from the certificate, so both constructors give the
			// same sequence for the same certificate.
			this.BuildSequence(encryptedDigest, this.serialNumber, this.issuer);
		}
		
		/// <param name="issuer">Issuer of sender certificate</param>
		/// <param name="serialNumber">Serial number of sender certificate</param>
		/// <param name="encryptedDigest">Encrypted digest. Must be at least 20 bytes.</param>
		public P7SignerInfo(X500Principal issuer, BigInteger serialNumber, byte[] encryptedDigest)
		{
			// No certificate is kept, so getCertificate returns null. P7All needs certificates, so
			// infos made this way cannot be passed to it.
			this.issuer = issuer;
			this.serialNumber = serialNumber;
			this.encryptedDigest = encryptedDigest;
			
			this.BuildSequence(encryptedDigest, serialNumber, issuer);
		}
		
		private void BuildSequence(byte[] digest, BigInteger serial, X500Principal issuerName)
		{
			// Order: version 1, issuer with serial number, digest algorithm, signature algorithm,
			// encrypted digest. The digest algorithm written here is the same SHA-1 identifier
			// that P7All adds once per signer to its digest algorithm set.
			this.builder = Builder.sequence(
				new Asn1Integer((byte)1),
				Builder.sequence(
					new Asn1Raw(issuerName.getEncoded()),
					new Asn1Integer(serial)),
				Builder.sequence(
					Oids.sha1,
					new Asn1Null()),
				Builder.sequence(
					Oids.rsaEncryption,
					new Asn1Null()),
				new Asn1OctetString(digest));
		}
		
		/// <summary>
		/// Returns the builder made in the constructor, the same instance on every call.
		/// </summary>
		public Builder output()
		{
			return this.builder;
		}
		
		/// <summary>
		/// Get the certificate of this signer.
		/// </summary>
		/// <returns>Certificate in X509Certificate object. If the constructor that does not have the certificate parameter is used, then returns null.</returns>
		public X509Certificate getCertificate()
		{
			return this.certificate;
		}
		
		/// <summary>
		/// Get Issuer of this signer.
		/// </summary>
		/// <returns>Issuer of the certificate in X500Principal</returns>
		public X500Principal getIssuer()
		{
			return this.issuer;
		}
		
		/// <summary>
		/// Gets the serial number of this signer
		/// </summary>
		/// <returns>The serial number immediately from the constructor parameter or from the certificate from the constructor parameter.</returns>
		public BigInteger getSerialNumber()
		{
			return this.serialNumber;
		}
		
		/// <summary>
		/// Get the encrypted digest of this signer.
		/// </summary>
		/// <returns>Encrypted digest</returns>
		public byte[] getEncryptedDigest()
		{
			return this.encryptedDigest;
		}
		
		private string Describe()
		{
			return GetType().ToString() + cc.aao(1183756449) + this.issuer + cc.aao(1183756465) + this.serialNumber + cc.aao(1183756392);
		}
		
		private Builder builder;
		private X509Certificate certificate;
		private X500Principal issuer;
		private BigInteger serialNumber;
		private byte[] encryptedDigest;
	}
}
