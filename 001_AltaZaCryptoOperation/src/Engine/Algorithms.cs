namespace AltaZa.Crypto.Engine
{
	/// <summary>
	/// The library an engine runs on.
	/// </summary>
	public enum Provider
	{
		/// <summary>System.Security.Cryptography.</summary>
		MICROSOFT,
		/// <summary>BouncyCastle; its symmetric engine is fed buffer by buffer.</summary>
		ALL_IN_ONE_JAVA
	}

	/// <summary>
	/// The provider of each kind of engine, so that the parts of an operation may come from
	/// different providers.
	/// </summary>
	public class MultipleCryptoProvider
	{
		public MultipleCryptoProvider(Provider provider)
		{
			symmetricKeyFactoryCryptoProvider = provider;
			symmetricCryptoProvider = provider;
			asymmetricCryptoProvider = provider;
			digestCryptoProvider = provider;
			signatureCryptoProvider = provider;
		}

		public Provider symmetricKeyFactoryCryptoProvider;
		public Provider symmetricCryptoProvider;
		public Provider asymmetricCryptoProvider;
		public Provider digestCryptoProvider;
		public Provider signatureCryptoProvider;
	}

	public enum OperationMode
	{
		ENCRYPT_MODE,
		DECRYPT_MODE
	}

	/// <summary>Secret keys: AES with a 256-bit key.</summary>
	public enum SymmetricAlgorithmId
	{
		AES_256
	}

	/// <summary>Symmetric ciphers.</summary>
	public enum SymmetricEngineSpec
	{
		AES_CBC_PKCS7
	}

	/// <summary>Key pairs.</summary>
	public enum AsymmetricAlgorithmId
	{
		RSA
	}

	/// <summary>Asymmetric ciphers.</summary>
	public enum AsymmetricEngineSpec
	{
		RSA_PKCS1
	}

	public enum DigestId
	{
		SHA256
	}

	public enum SignatureId
	{
		SHA256_WITH_RSA
	}
}
