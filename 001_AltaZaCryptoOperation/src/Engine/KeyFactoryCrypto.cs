/*
 * Makes key material for the engines: AES-256 secret keys from random bytes or from checked raw
 * bytes, and RSA key pairs. The base classes hold the shared rules, the key size and the wrapping
 * in SecretKey or KeyPair, while each subclass supplies only its provider's randomness or RSA
 * generator.
 */
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace AltaZa.Crypto.Engine
{
	/// <summary>
	/// Makes AES-256 secret keys, or recovers one from its raw bytes.
	/// </summary>
	public abstract class SymmetricKeyFactoryCrypto
	{
		/// <summary>
		/// 32 bytes is 256 bits, the AES-256 key size.
		/// </summary>
		private const int KeySizeInBytes = 32;

		/// <summary>
		/// algorithm is not consulted; only the provider decides.
		/// </summary>
		public static SymmetricKeyFactoryCrypto GetInstance(SymmetricAlgorithmId algorithm, Provider provider)
		{
			return ProviderSupport.Select<SymmetricKeyFactoryCrypto>(provider,
				() => new MicrosoftSymmetricKeyFactoryCrypto(), () => new BouncyCastleSymmetricKeyFactoryCrypto());
		}

		public ISecretKey GenerateSecretKey()
		{
			var key = new byte[KeySizeInBytes];
			FillRandom(key);
			return new SecretKey(key);
		}

		public ISecretKey RecoverSecretKey(byte[] rawKey)
		{
			// Only the length is checked: a 16-byte key throws, any 32 bytes pass. The array
			// itself is kept, not copied.
			if (rawKey.Length != KeySizeInBytes)
				throw new CryptographicException("not an AES-256 key");
			return new SecretKey(rawKey);
		}

		protected abstract void FillRandom(byte[] key);
	}

	internal sealed class MicrosoftSymmetricKeyFactoryCrypto : SymmetricKeyFactoryCrypto
	{
		protected override void FillRandom(byte[] key)
		{
			// The generator is disposed after this one fill.
			using (var random = RandomNumberGenerator.Create())
				random.GetBytes(key);
		}
	}

	internal sealed class BouncyCastleSymmetricKeyFactoryCrypto : SymmetricKeyFactoryCrypto
	{
		protected override void FillRandom(byte[] key)
		{
			new SecureRandom().NextBytes(key);
		}
	}

	/// <summary>
	/// Makes RSA key pairs.
	/// </summary>
	public abstract class AsymmetricKeyFactoryCrypto
	{
		public static AsymmetricKeyFactoryCrypto GetInstance(AsymmetricAlgorithmId algorithm, Provider provider)
		{
			return ProviderSupport.Select<AsymmetricKeyFactoryCrypto>(provider,
				() => new MicrosoftAsymmetricKeyFactoryCrypto(), () => new BouncyCastleAsymmetricKeyFactoryCrypto());
		}

		public abstract KeyPair GenerateKeyPair(int keySizeInBits);
	}

	internal sealed class MicrosoftAsymmetricKeyFactoryCrypto : AsymmetricKeyFactoryCrypto
	{
		public override KeyPair GenerateKeyPair(int keySizeInBits)
		{
			using (var rsa = new RSACryptoServiceProvider(keySizeInBits))
			{
				// true includes the private parts, so both keys come from one export.
				var parameters = rsa.ExportParameters(true);
				return new KeyPair(new RsaPubKey(parameters), new RsaPteKey(parameters));
			}
		}
	}

	internal sealed class BouncyCastleAsymmetricKeyFactoryCrypto : AsymmetricKeyFactoryCrypto
	{
		public override KeyPair GenerateKeyPair(int keySizeInBits)
		{
			var generator = new RsaKeyPairGenerator();
			// Public exponent 65537, and a certainty of 100 for the prime tests.
			generator.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(65537), new SecureRandom(), keySizeInBits, 100));
			AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
			// The cast holds because this generator makes CRT private keys, which carry the
			// modulus and public exponent too.
			return ProviderSupport.ToKeyPair((RsaPrivateCrtKeyParameters)pair.Private);
		}
	}
}
