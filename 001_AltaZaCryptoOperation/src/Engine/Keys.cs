/*
 * Provider-neutral key holders: both RSA key kinds carry .NET RSAParameters, which ProviderSupport
 * converts for BouncyCastle, while the secret key and the IV carry raw bytes.
 */
using System.Security.Cryptography;

namespace AltaZa.Crypto.Engine
{
	/// <summary>
	/// An RSA public key; every provider's engines take it.
	/// </summary>
	public interface IPubKey
	{
		RSAParameters Parameters { get; }
	}

	/// <summary>
	/// An RSA private key; every provider's engines take it.
	/// </summary>
	public interface IPteKey
	{
		RSAParameters Parameters { get; }
	}

	public interface ISecretKey
	{
		byte[] RawKey { get; }
	}

	internal sealed class RsaPubKey : IPubKey
	{
		internal RsaPubKey(RSAParameters parameters)
		{
			// Only modulus and exponent are copied, so a full private parameter set may be passed
			// and its private fields are dropped.
			Parameters = new RSAParameters { Modulus = parameters.Modulus, Exponent = parameters.Exponent };
		}

		public RSAParameters Parameters { get; private set; }
	}

	internal sealed class RsaPteKey : IPteKey
	{
		internal RsaPteKey(RSAParameters parameters)
		{
			// Keeps every field, the private exponent and CRT values included.
			Parameters = parameters;
		}

		public RSAParameters Parameters { get; private set; }
	}

	internal sealed class SecretKey : ISecretKey
	{
		internal SecretKey(byte[] rawKey)
		{
			// The array is kept by reference.
			RawKey = rawKey;
		}

		public byte[] RawKey { get; private set; }
	}

	public sealed class KeyPair
	{
		public KeyPair(IPubKey pubKey, IPteKey pteKey)
		{
			PubKey = pubKey;
			PteKey = pteKey;
		}

		public IPubKey PubKey { get; private set; }
		public IPteKey PteKey { get; private set; }
	}

	public sealed class Iv
	{
		public Iv(byte[] iv)
		{
			IV = iv;
		}

		public byte[] IV { get; private set; }
	}
}
