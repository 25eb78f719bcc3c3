/*
 * Holds, read-only, the public key, private key and certificate taken from a PKCS#12 or X.509
 * source. PfxOrX509ContentRetrieval fills it.
 */
namespace AltaZa.Crypto.Operation
{
	using AltaZa.Crypto.Engine;
	using Cert = System.Security.Cryptography.X509Certificates.X509Certificate;

	/// <summary>
	/// Generic container
	/// </summary>
	public sealed class PfxOrX509Container
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="pubKey"></param>
		/// <param name="pteKey"></param>
		/// <param name="x509Cert"></param>
		public PfxOrX509Container(
			IPubKey pubKey,
			IPteKey pteKey,
			Cert x509Cert)
		{
			pubKey_ = pubKey;
			// Null when the container comes from GetX509Content; the decryptor's Init throws
			// ArgumentNullException if no private key is supplied.
			pteKey_ = pteKey;
			x509Cert_ = x509Cert;
		}

		public IPubKey PubKey
		{
			get
			{
				return pubKey_;
			}
		}

		public IPteKey PteKey
		{
			get
			{
				return pteKey_;
			}
		}

		public Cert X509Cert
		{
			get
			{
				return x509Cert_;
			}
		}

		private IPubKey pubKey_;
		private IPteKey pteKey_;
		private Cert x509Cert_;
	}
}
