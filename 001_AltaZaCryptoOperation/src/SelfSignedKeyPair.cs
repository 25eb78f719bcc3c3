namespace AltaZa.Crypto.Operation
{
	using AltaZa.Crypto.Engine;

	/// <summary>
	/// Simple container to generate X509 cert and Pkcs keypair.
	/// The generated keypair must be managed by client.
	/// </summary>
	public class SelfSignedKeyPair
	{
		/// <summary>
		/// The three Init methods must all run before Generate, or Generate works on default field
		/// values such as null strings and a key size of zero.
		/// </summary>
		public SelfSignedKeyPair()
		{
		}
		
		/// <summary>
		/// Call this function first.
		/// </summary>
		/// <param name="keyAlgorithm"></param>
		/// <param name="provider"></param>
		/// <param name="keySizeInBits"></param>
		public void InitCrypto(
			AsymmetricAlgorithmId keyAlgorithm,
			Provider provider,
			int keySizeInBits)
		{
			keyAlgo_ = keyAlgorithm;
			provider_ = provider;
			keySize_ = keySizeInBits;
		}

		/// <summary>
		/// Call this function second.
		/// </summary>
		/// <param name="issuer"></param>
		/// <param name="serial"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="subject"></param>
		/// <param name="signatureAlgo"></param>
		/// <param name="isCa"></param>
		public void InitX509(
			string issuer,
			byte[] serial,
			System.DateTime start,
			System.DateTime end,
			string subject,
			SignatureId signatureAlgo,
			bool isCa)
		{
			issuer_ = issuer;
			serial_ = serial;
			start_ = start;
			end_ = end;
			subject_ = subject;
			sigAlgo_ = signatureAlgo;
			isCa_ = isCa;
		}

		/// <summary>
		/// Call this function third.
		/// </summary>
		/// <param name="alias"></param>
		/// <param name="password"></param>
		public void InitPkcs12(
			string alias,
			string password)
		{
			alias_ = alias;
			password_ = password;
		}

		/// <summary>
		/// Generate the pair.
		/// </summary>
		/// <param name="pubKeyX509cert"></param>
		/// <param name="pkcs12PteKey"></param>
		public void Generate(
			System.IO.Stream pubKeyX509cert,
			System.IO.Stream pkcs12PteKey)
		{
			// The order matters because the certificate is signed with the new private key and the
			// PKCS#12 store bundles that same key with the certificate.
			KeyPair keyPair = GenerateKeyPair();
			System.Security.Cryptography.X509Certificates.X509Certificate
				x509 = GenerateX509(keyPair);

			// The key store is written before the certificate bytes, so the certificate stream
			// stays empty if writing the store throws.
			GeneratePkcs12(keyPair.PteKey, x509, pkcs12PteKey);

			// Only the raw DER certificate is written, with no PEM armour, and neither stream gets
			// closed here.
			byte[] bytes = x509.GetRawCertData();
			pubKeyX509cert.Write(bytes, 0, bytes.Length);
		}

		private KeyPair GenerateKeyPair()
		{
			return AsymmetricKeyFactoryCrypto
				.GetInstance(keyAlgo_, provider_).GenerateKeyPair(keySize_);
		}

		private System.Security.Cryptography.X509Certificates.X509Certificate
		GenerateX509(
			KeyPair keyPair)
		{
			// The subject's own private key signs the certificate, which is what makes it
			// self-signed even when the issuer string differs from the subject.
			X509GeneratorCrypto gen = X509GeneratorCrypto.GetInstance(provider_);
			gen.Init(issuer_, serial_, start_, end_,
				subject_, keyPair.PubKey, sigAlgo_, isCa_);
			System.Security.Cryptography.X509Certificates.X509Certificate
				x509 = gen.Generate(keyPair.PteKey);

			return x509;
		}

		private void GeneratePkcs12(
			IPteKey pteKey,
			System.Security.Cryptography.X509Certificates.X509Certificate x509cert,
			System.IO.Stream pkcs12PteKey)
		{
			Pkcs12GeneratorCrypto gen = Pkcs12GeneratorCrypto.GetInstance(provider_);
			// The chain holds just the one self-signed certificate, filed under the alias that
			// InitPkcs12 gave.
			gen.Init(alias_, pteKey, new
				System.Security.Cryptography.X509Certificates.X509Certificate[] {
				x509cert });
			gen.Generate(password_, pkcs12PteKey);
		}

		private AsymmetricAlgorithmId keyAlgo_;
		private Provider provider_;
		private int keySize_;
		private string issuer_;
		private byte[] serial_;
		private System.DateTime start_;
		private System.DateTime end_;
		private string subject_;
		private SignatureId sigAlgo_;
		private bool isCa_;
		private string alias_;
		private string password_;
	}
}
