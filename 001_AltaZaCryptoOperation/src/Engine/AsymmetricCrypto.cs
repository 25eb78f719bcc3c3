/*
 * RSA encryption with PKCS#1 v1.5 padding on either provider. GetInstance picks the
 * implementation, Init loads a public or private key, and Encrypt or Decrypt then handles one
 * block per call. Both implementations turn the shared IPubKey or IPteKey parameters into their
 * own key form through ProviderSupport.
 */
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;

namespace AltaZa.Crypto.Engine
{
	/// <summary>
	/// RSA with PKCS#1 v1.5 padding: encrypts with the key given to Init, or decrypts.
	/// </summary>
	public abstract class AsymmetricCrypto
	{
		/// <summary>
		/// The spec is not consulted, since its enum has the single value RSA_PKCS1; only the
		/// provider decides.
		/// </summary>
		public static AsymmetricCrypto GetInstance(AsymmetricEngineSpec spec, Provider provider)
		{
			return ProviderSupport.Select<AsymmetricCrypto>(provider,
				() => new MicrosoftAsymmetricCrypto(), () => new BouncyCastleAsymmetricCrypto());
		}

		public abstract void Init(OperationMode mode, IPubKey key);
		public abstract void Init(OperationMode mode, IPteKey key);
		public abstract byte[] Encrypt(byte[] data);
		public abstract byte[] Decrypt(byte[] data);
	}

	internal sealed class MicrosoftAsymmetricCrypto : AsymmetricCrypto
	{
		private RSACryptoServiceProvider rsa_;

		/// <summary>
		/// mode is not read here; the direction comes from calling Encrypt or Decrypt.
		/// </summary>
		public override void Init(OperationMode mode, IPubKey key)
		{
			rsa_ = ProviderSupport.ToRsa(key.Parameters);
		}

		public override void Init(OperationMode mode, IPteKey key)
		{
			rsa_ = ProviderSupport.ToRsa(key.Parameters);
		}

		public override byte[] Encrypt(byte[] data)
		{
			// false selects PKCS#1 v1.5 padding rather than OAEP, so input may be at most the
			// modulus size less 11 bytes, e.g. 245 bytes for a 2048-bit key.
			return rsa_.Encrypt(data, false);
		}

		public override byte[] Decrypt(byte[] data)
		{
			return rsa_.Decrypt(data, false);
		}
	}

	internal sealed class BouncyCastleAsymmetricCrypto : AsymmetricCrypto
	{
		private IAsymmetricBlockCipher cipher_;

		private void Init(OperationMode mode, ICipherParameters key)
		{
			// A fresh cipher per Init, so a later Init replaces both key and direction.
			cipher_ = new Pkcs1Encoding(new RsaEngine());
			cipher_.Init(mode == OperationMode.ENCRYPT_MODE, key);
		}

		public override void Init(OperationMode mode, IPubKey key)
		{
			Init(mode, ProviderSupport.ToBouncyCastle(key));
		}

		public override void Init(OperationMode mode, IPteKey key)
		{
			Init(mode, ProviderSupport.ToBouncyCastle(key));
		}

		public override byte[] Encrypt(byte[] data)
		{
			return cipher_.ProcessBlock(data, 0, data.Length);
		}

		public override byte[] Decrypt(byte[] data)
		{
			// The direction was fixed by Init, so this and Encrypt run the same ProcessBlock.
			return cipher_.ProcessBlock(data, 0, data.Length);
		}
	}
}
