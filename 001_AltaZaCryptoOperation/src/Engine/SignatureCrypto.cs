/*
 * SHA-256-with-RSA signing and verifying on either provider. InitSign or InitVerify loads the key,
 * and only after that may Sign or Verify run. Each takes the whole message in one call and hashes
 * it internally, so callers pass data, not a digest.
 */
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;

namespace AltaZa.Crypto.Engine
{
	/// <summary>
	/// SHA-256 with RSA (PKCS#1 v1.5) signatures.
	/// </summary>
	public abstract class SignatureCrypto
	{
		/// <summary>
		/// The signature id is not consulted; only the provider decides.
		/// </summary>
		public static SignatureCrypto GetInstance(SignatureId signature, Provider provider)
		{
			return ProviderSupport.Select<SignatureCrypto>(provider,
				() => new MicrosoftSignatureCrypto(), () => new BouncyCastleSignatureCrypto());
		}

		public abstract void InitSign(IPteKey key);
		public abstract byte[] Sign(byte[] data);
		public abstract void InitVerify(IPubKey key);
		public abstract bool Verify(byte[] data, byte[] signature);
	}

	internal sealed class MicrosoftSignatureCrypto : SignatureCrypto
	{
		private RSACryptoServiceProvider rsa_;

		/// <summary>
		/// Both Init methods set the same field, so the latest Init decides which key is used.
		/// </summary>
		public override void InitSign(IPteKey key)
		{
			rsa_ = ProviderSupport.ToRsa(key.Parameters);
		}

		public override void InitVerify(IPubKey key)
		{
			rsa_ = ProviderSupport.ToRsa(key.Parameters);
		}

		public override byte[] Sign(byte[] data)
		{
			// SignData hashes data with SHA-256 before signing.
			return rsa_.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		}

		public override bool Verify(byte[] data, byte[] signature)
		{
			return rsa_.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		}
	}

	internal sealed class BouncyCastleSignatureCrypto : SignatureCrypto
	{
		private ISigner signer_;

		private void Init(bool forSigning, ICipherParameters key)
		{
			// A fresh signer per Init, looked up by name.
			signer_ = SignerUtilities.GetSigner("SHA-256withRSA");
			signer_.Init(forSigning, key);
		}

		public override void InitSign(IPteKey key)
		{
			Init(true, ProviderSupport.ToBouncyCastle(key));
		}

		public override void InitVerify(IPubKey key)
		{
			Init(false, ProviderSupport.ToBouncyCastle(key));
		}

		public override byte[] Sign(byte[] data)
		{
			signer_.BlockUpdate(data, 0, data.Length);
			return signer_.GenerateSignature();
		}

		public override bool Verify(byte[] data, byte[] signature)
		{
			// The whole message is fed in one call; a mismatch returns false rather than throwing.
			signer_.BlockUpdate(data, 0, data.Length);
			return signer_.VerifySignature(signature);
		}
	}
}
