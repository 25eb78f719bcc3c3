using ObneNex.p7.lang;
using ObneNex.p7.security;
using ObneNex.scc;
using ObneNex.sce;
using ObneNex.security;
using IO = ObneNex.io;
using System;

namespace ObneNex.scc_p7
{
	/// <summary>
	/// This class is used to construct P7 -based AllData objects. After constructing
	/// this with data, senders, recipients, then symmetric, digest, sign, and asymmetric encryptions need to be set using
	/// SetAlgorithms, then call GenerateData
	/// </summary>
	public class P7Builder : DataBuilder
	{
		/// <summary>
		/// Construct a data builder for with plain data in bytes.
		/// </summary>
		/// <param name="content">Plain data</param>
		/// <param name="recipientCerts">Array of certificates for recipients. Must be X509 format. 
		/// The class P12Data has a method to get certificate array.</param>
		/// <param name="senders">sender certificates and private keys.</param>
		public P7Builder(byte[] content, X509[] recipientCerts, Pkcs12Data[] senders)
		{
			this.recipientCertificates = recipientCerts;
			this.senders = senders;
			this.content = content;
		}
		
		/// <summary>
		/// Construct a data builder for with plain data in a file.
		/// </summary>
		/// <param name="plainFile">Plain data file</param>
		/// <param name="recipientCerts">Array of certificates for recipients. Must be X509 format. 
		/// The class P12Data has a method to get certificate array.</param>
		/// <param name="senders">sender certificates and private keys.</param>
		public P7Builder(IO.File plainFile,X509[] recipientCerts, Pkcs12Data[] senders)
		{
			this.recipientCertificates = recipientCerts;
			this.senders = senders;
			this.plainFile = plainFile;
		}
		
		/// <summary>
		/// Specify the algorithms that will be used to build the structure. The algorithms will perform either encryption, signing or hash operations. All operations must be specified.
		/// </summary>
		/// <param name="symmetricEncryption">the symmetric algorithm used to encrypt the data.</param>
		/// <param name="asymmetricEncryption">the asymmetric algorithm used to encrypt a symmetric key for recipients of encrypted data.</param>
		/// <param name="signer">the algorithm used to sign the data.</param>
		/// <param name="digester">the algorithm used to hash the data.</param>
		public void SetAlgorithms(SymmetricEncryption symmetricEncryption, AsymmetricEncryption asymmetricEncryption, Signer signer, Digester digester)
		{
			symmetricAlgorithm = symmetricEncryption;
			asymmetricAlgorithm = asymmetricEncryption;
			signAlgorithm = signer;
			digestAlgorithm = digester;
		}
		
		/// <summary>
		/// Throws unless all four algorithms were given to SetAlgorithms. GenerateData runs this
		/// first, so nothing is built with partial settings.
		/// </summary>
		private void CheckAlgorithms()
		{
			if (symmetricAlgorithm == null || asymmetricAlgorithm == null || digestAlgorithm == null || signAlgorithm == null)
			{
				throw new RuntimeException(cc.aao(1183756356));
			}
		}
		
		private void BuildInfos()
		{
			// Every recipient receives the same secret key, encrypted with that recipient's own
			// public key. recipientCertificates must not be null.
			recipientInfos = new P7RecipientInfo[recipientCertificates.Length];
			for(int i = 0; i < recipientCertificates.Length; i++)
			{
				X509 cert = recipientCertificates[i];
				byte[] encryptedKey = asymmetricAlgorithm.Encrypt(secretKey.GetEncoded(), cert.getPublicKey());
				recipientInfos[i] = new P7RecipientInfo(cert.getIssuer(), cert.getSerialNumber(), encryptedKey);
			}
			
			// Each sender signs the digest computed in GenerateData, and the signature is then
			// encrypted with the same secret key as the content. So digest and secretKey must be
			// set before this runs.
			signerInfos = new P7SignerInfo[senders.Length];
			for(int i = 0; i < senders.Length; i++)
			{
				Pkcs12Data pkcs12 = senders[i];
				byte[] signedDigest = signAlgorithm.SignByDigest(digest, pkcs12.GetPrivateKey());
				byte[] encryptedDigest = symmetricAlgorithm.Encrypt(signedDigest, secretKey);
				signerInfos[i] = new P7SignerInfo(pkcs12.GetCertificate(), encryptedDigest);
			}
		}
		
		/// <summary>
		/// Generate the data structure.
		/// </summary>
		/// <returns>An object that derives from p7all class.</returns>
		public AllData GenerateData()
		{
			CheckAlgorithms();
			// A new key is made on every call, and a second call replaces the key, the digest and
			// all infos.
			secretKey = symmetricAlgorithm.GenerateSecretKey();
			// With neither content nor a file, nothing is built and the method returns whatever
			// allData already holds, which is null on a first call.
			if(content != null)
			{
				System.Console.WriteLine(cc.aao(1183756325) + content.Length + cc.aao(1183827388));
				digest = digestAlgorithm.UpdateAndDigest(content);
				// Must follow the digest step, since the signer infos sign the digest.
				BuildInfos();
				byte[] encryptedContent = symmetricAlgorithm.Encrypt(content, secretKey);
				allData = new P7All(recipientInfos, signerInfos, encryptedContent, symmetricAlgorithm);
			}
			else if(plainFile != null)
			{
				System.Console.WriteLine(cc.aao(1183756299) + plainFile.length() + cc.aao(1183827388));
				digest = digestAlgorithm.UpdateAndDigest(plainFile);
				BuildInfos();
				// The file is not encrypted here. The key and algorithm are handed on so P7All can
				// encrypt the file when output() is called.
				allData = new P7All(recipientInfos, signerInfos, plainFile, secretKey, symmetricAlgorithm);
			}
			return allData;
		}
		
		private byte[] digest;
		private P7RecipientInfo[] recipientInfos;
		private P7SignerInfo[] signerInfos;
		private X509[] recipientCertificates;
		private SecretKey secretKey;
		private Pkcs12Data[] senders;
		private byte[] content;
		private IO.File plainFile;
		private P7All allData;
		private SymmetricEncryption symmetricAlgorithm;
		private AsymmetricEncryption asymmetricAlgorithm;
		private Signer signAlgorithm;
		private Digester digestAlgorithm;
	}
}
