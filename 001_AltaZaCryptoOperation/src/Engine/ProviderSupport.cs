/*
 * Chooses between provider implementations and converts RSA keys between .NET RSAParameters and
 * BouncyCastle key parameters, so engines of either provider take the same IPubKey and IPteKey.
 */
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace AltaZa.Crypto.Engine
{
	/// <summary>
	/// What the engines of both providers share: the choice of implementation and key conversions.
	/// </summary>
	internal static class ProviderSupport
	{
		/// <summary>
		/// Only the chosen factory runs; a value outside the enum throws ArgumentException.
		/// </summary>
		internal static T Select<T>(Provider provider, Func<T> microsoft, Func<T> allInOneJava)
		{
			switch (provider)
			{
				case Provider.MICROSOFT: return microsoft();
				case Provider.ALL_IN_ONE_JAVA: return allInOneJava();
				default: throw new ArgumentException("provider not supported");
			}
		}

		internal static RSACryptoServiceProvider ToRsa(RSAParameters parameters)
		{
			var rsa = new RSACryptoServiceProvider();
			rsa.ImportParameters(parameters);
			return rsa;
		}

		internal static RsaKeyParameters ToBouncyCastle(IPubKey key)
		{
			return DotNetUtilities.GetRsaPublicKey(key.Parameters);
		}

		internal static AsymmetricKeyParameter ToBouncyCastle(IPteKey key)
		{
			// GetRsaKeyPair needs the full CRT parameter set; only its private half is returned.
			return DotNetUtilities.GetRsaKeyPair(key.Parameters).Private;
		}

		internal static KeyPair ToKeyPair(RsaPrivateCrtKeyParameters key)
		{
			var parameters = DotNetUtilities.ToRSAParameters(key);
			// Both keys share one parameter set; RsaPubKey drops the private fields.
			return new KeyPair(new RsaPubKey(parameters), new RsaPteKey(parameters));
		}

		internal static IPubKey ToPubKey(RsaKeyParameters key)
		{
			return new RsaPubKey(DotNetUtilities.ToRSAParameters(key));
		}
	}
}
