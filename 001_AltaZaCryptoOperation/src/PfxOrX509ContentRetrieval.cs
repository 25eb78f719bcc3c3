/*
 * Loads a certificate or a password-protected PKCS#12 stream through a provider-specific engine
 * and copies its key material into a PfxOrX509Container.
 */
namespace AltaZa.Crypto.Operation
{
	using AltaZa.Crypto.Engine;

	public class PfxOrX509ContentRetrieval
	{
		public PfxOrX509ContentRetrieval()
		{
		}

		public static PfxOrX509Container
		GetX509Content(Provider provider, System.IO.Stream x509PubKeyCert)
		{
			X509Crypto cryptoX509 = X509Crypto.GetInstance(provider);
			cryptoX509.Load(x509PubKeyCert);
			// A bare certificate carries no private key, so PteKey is passed as null.
			return new PfxOrX509Container(
				cryptoX509.PublicKey, null, cryptoX509.X509Certificate);
		}

		public static PfxOrX509Container
		GetPfxContent(Provider provider, System.IO.Stream pkcs12PteKey, string password)
		{
			Pkcs12Crypto cryptoPkcs12 = Pkcs12Crypto.GetInstance(provider);
			// Load runs before the engine's properties are read below.
			cryptoPkcs12.Load(pkcs12PteKey, password);
			return new PfxOrX509Container(
				cryptoPkcs12.PublicKey, cryptoPkcs12.PrivateKey,
				cryptoPkcs12.X509Certificate);
		}
	}
}
