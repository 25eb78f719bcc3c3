using ObneNex.p7.asn1;
using ObneNex.p7.lang;
using ObneNex.p7.security;
using ObneNex.p7.util;
using ObneNex.scc;
using ObneNex.sce;
using ObneNex.security;
using IO = ObneNex.io;

namespace ObneNex.scc_p7
{
	/// <summary>
	/// Holds the parts of a signed-and-enveloped structure: recipient infos, signer infos with
	/// their certificates, and either already encrypted content or a plain file with the key and
	/// algorithm to encrypt it. output() assembles them.
	/// </summary>
	public class P7All : AllData
	{
		/// <summary>
		/// Constructs an SCC all-in-one structure for the input data.
		/// </summary>
		/// <param name="recipients">array of recipient infos for recipients of encrypted provider data</param>
		/// <param name="signerInfos">array of signer infos for senders that signed the provider data</param>
		/// <param name="encryptedContent">encrypted provider data</param>
		/// <param name="symmetricEncryption">the algorithm used to encrypt the provider data. This object must be initialized with the same key.  It will be assumed
		/// that the asymmetric algorithms used to encrypt the key to each recipient, and to
		/// create the signer infos, are the respective objects in the recipient infos, and signer infos.</param>
		public P7All(P7RecipientInfo[] recipients, P7SignerInfo[] signerInfos, byte[] encryptedContent, SymmetricEncryption symmetricEncryption)
			:this(recipients, signerInfos)
		{
			this.encryptedContent = encryptedContent;
			this.symmetricEncryption = symmetricEncryption;
		}
		
		/// <summary>
		/// Constructs an SCC all-in-one structure for the input data
		/// </summary>
		/// <param name="recipients">array of recipient infos for recipients of encrypted provider data.</param>
		/// <param name="signerInfos">array of signer infos for senders that signed the provider data</param>
		/// <param name="plainFile">plain provided data file.</param>
		/// <param name="secretKey">symmetric key used to encrypt the plain data. This must be initalized, and used to initialize symmetricEncryption.</param>
		/// <param name="symmetricEncryption">he algorithm used to encrypt the provider data. This object must be initialized with the same key. 
		/// It will be assumed
		/// that the asymmetric algorithms used to encrypt the key to each recipient, 
		/// and to create the signer infos, are the respective objects in the recipient infos, and signer infos.</param>
		public P7All(P7RecipientInfo[] recipients, P7SignerInfo[] signerInfos, IO.File plainFile, SecretKey secretKey, SymmetricEncryption symmetricEncryption)
			:this(recipients, signerInfos)
		{
			this.plainFile = plainFile;
			this.secretKey = secretKey;
			this.symmetricEncryption = symmetricEncryption;
		}
		
		/// <summary>
		/// Constructs an SCC all-in-one structure for the input data
		/// </summary>
		/// <param name="recipients">array of recipient infos for recipients of encrypted provider data.</param>
		/// <param name="signerInfos">array of signer infos for senders that signed the provider data</param>
		private P7All(P7RecipientInfo[] recipients, P7SignerInfo[] signerInfos)
		{
			this.recipientInfos = recipients;
			this.signers = signerInfos;
			// Every signer info must carry a certificate, because output() encodes each entry of
			// this array. Infos built from only an issuer and serial number return null here.
			this.signerCertificates = new X509Certificate[signerInfos.Length];
			for(int i = 0; i < signerInfos.Length; i++)
				this.signerCertificates[i] = this.signers[i].getCertificate();
		}
		
		/// <summary>
		/// Generates an all-in-one structure as a list of Asn1Element
		/// </summary>
		/// <returns>all-in-one output as a list of Asn1Element</returns>
		public List<Asn1Element> output()
		{
			Builder recipients = Builder.set();
			Builder digestAlgorithms = Builder.set();
			Builder digestAlgorithm = Builder.sequence(
				Oids.sha1,
				new Asn1Null());
			foreach(P7RecipientInfo recipient in this.recipientInfos)
			{
				recipients.add(recipient.output());
			}
			
			Asn1Element encryptedData;
			// The file constructor leaves encryptedContent null, so only one of the two sources is
			// ever used. The file branch passes the key and algorithm so the element can produce
			// the encrypted bytes itself.
			if (this.encryptedContent != null)
				encryptedData = new Asn1CustomPrimitive(128, this.encryptedContent);
			else
				encryptedData = new Asn1DelayedEncryptedFile(128, this.plainFile, this.secretKey, this.symmetricEncryption);
			
			Builder contentInfo = Builder.sequence(
				Oids.data,
				Builder.sequence(
					Oids.des_ede3_cbc,
					new Asn1OctetString(new byte[8])),
				encryptedData);
			
			Builder certificates = Builder.customConstructed(162);
			foreach(X509Certificate cert in this.signerCertificates)
			{
				try
				{
					certificates.add(new Asn1Raw(cert.getEncoded()));
				}
				catch(CertificateEncodingException ex)
				{
					// Rethrown as a runtime exception with the original kept as the cause.
					throw new ObneNex.p7.lang.RuntimeException(cc.aao(1183756384), ex);
				}
			}
			
			Builder signerInfos = Builder.set();
			foreach(P7SignerInfo signerInfo in this.signers)
			{
				signerInfos.add(signerInfo.output());
				// One digest algorithm entry is added per signer, so both sets have the same
				// length. With no signers, both sets are empty.
				digestAlgorithms.add(digestAlgorithm);
			}
			
			// Field order inside the sequence is version, digest algorithms, content info,
			// certificates, signer infos. Readers locate elements by path, so reordering breaks
			// them.
			Builder result = Builder.sequence(
				Oids.signedAndEnvelopedData,
				Builder.customConstructed(160,
					Builder.sequence(
						new Asn1Integer((byte)1),
						digestAlgorithms,
						contentInfo,
						certificates,
						signerInfos)));
			
			return result.output();
		}
		
		private P7RecipientInfo[] recipientInfos;
		private byte[] encryptedContent;
		private IO.File plainFile;
		private P7SignerInfo[] signers;
		private X509Certificate[] signerCertificates;
		private SecretKey secretKey;
		private SymmetricEncryption symmetricEncryption;
	}
}
