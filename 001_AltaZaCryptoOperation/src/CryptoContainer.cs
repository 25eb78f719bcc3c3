/*
 * Builds one engine of each kind (symmetric key factory, symmetric cipher, asymmetric cipher,
 * digest and, optionally, signature) from the chosen algorithms and hands them out through
 * internal getters. Each engine takes the provider field of the given MultipleCryptoProvider that
 * matches its kind. SingleRecipientDecryptor.Init reads every getter once and keeps the engines,
 * so the container's engine objects are shared with the operation that reads them.
 */
namespace AltaZa.Crypto.Operation
{
	using AltaZa.Crypto.Engine;

	/// <summary>
	/// Container class to store all required cryptography engines.
	/// </summary>
	public class CryptoContainer
	{
		/// <summary>
		/// Constructor which has Signer / Verifier.
		/// </summary>
		/// <param name="provider"></param>
		/// <param name="symKeyAlgo"></param>
		/// <param name="symAlgo"></param>
		/// <param name="asymAlgo"></param>
		/// <param name="digestAlgo"></param>
		/// <param name="signatureAlgo"></param>
		public CryptoContainer(
			MultipleCryptoProvider provider,
			SymmetricAlgorithmId symKeyAlgo,
			SymmetricEngineSpec symAlgo,
			AsymmetricEngineSpec asymAlgo,
			DigestId digestAlgo,
			SignatureId signatureAlgo)
		{
			// Each engine is built from its own provider field, so a different provider can back
			// each kind of engine.
			symKeyFactory_ = SymmetricKeyFactoryCrypto.GetInstance(symKeyAlgo, provider.symmetricKeyFactoryCryptoProvider);
			symEngine_ = SymmetricCrypto.GetInstance(symAlgo, provider.symmetricCryptoProvider);
			asymEngine_ = AsymmetricCrypto.GetInstance(asymAlgo, provider.asymmetricCryptoProvider);
			digestGenerator_ = DigestCrypto.GetInstance(digestAlgo, provider.digestCryptoProvider);
			signatureGenerator_ = SignatureCrypto.GetInstance(signatureAlgo, provider.signatureCryptoProvider);
		}

		/// <summary>
		/// Constructor which doesn't have Signer / Verifier.
		/// </summary>
		/// <param name="provider"></param>
		/// <param name="symKeyAlgo"></param>
		/// <param name="symAlgo"></param>
		/// <param name="asymAlgo"></param>
		/// <param name="digestAlgo"></param>
		public CryptoContainer(
			MultipleCryptoProvider provider,
			SymmetricAlgorithmId symKeyAlgo,
			SymmetricEngineSpec symAlgo,
			AsymmetricEngineSpec asymAlgo,
			DigestId digestAlgo)
		{
			// The signature engine is never created here, so signatureGenerator_ stays null; the
			// decryptor reaches for it only when the SIGNED option is set.
			symKeyFactory_ = SymmetricKeyFactoryCrypto.GetInstance(symKeyAlgo, provider.symmetricKeyFactoryCryptoProvider);
			symEngine_ = SymmetricCrypto.GetInstance(symAlgo, provider.symmetricCryptoProvider);
			asymEngine_ = AsymmetricCrypto.GetInstance(asymAlgo, provider.asymmetricCryptoProvider);
			digestGenerator_ = DigestCrypto.GetInstance(digestAlgo, provider.digestCryptoProvider);
		}

		internal SymmetricKeyFactoryCrypto GetSymmetricKeyFactory()
		{
			return symKeyFactory_;
		}

		internal SymmetricCrypto GetSymmetricCrypto()
		{
			return symEngine_;
		}

		internal AsymmetricCrypto GetAsymmetricCrypto()
		{
			return asymEngine_;
		}

		internal DigestCrypto GetDigestCrypto()
		{
			return digestGenerator_;
		}

		internal SignatureCrypto GetSignatureCrypto()
		{
			// Returns null when the container was built without a signature algorithm.
			return signatureGenerator_;
		}

		private SymmetricKeyFactoryCrypto symKeyFactory_;
		private SymmetricCrypto symEngine_;
		private AsymmetricCrypto asymEngine_;
		private DigestCrypto digestGenerator_;
		private SignatureCrypto signatureGenerator_;
	}
}
