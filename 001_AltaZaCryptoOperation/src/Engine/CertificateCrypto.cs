/*
 * Creates and reads X.509 certificates and PKCS#12 stores. The two generators use BouncyCastle
 * only and hand back .NET X509Certificate objects by re-encoding the DER. The two loaders exist
 * for both providers and fill the PublicKey, PrivateKey and X509Certificate properties, which stay
 * null until Load runs. Keys cross between the libraries as IPubKey and IPteKey through
 * ProviderSupport, and on each generator Init must come before Generate.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using X509Certificate = System.Security.Cryptography.X509Certificates.X509Certificate;
using AltaZa.Util.IO;

namespace AltaZa.Crypto.Engine
{
	/// <summary>
	/// Makes an X.509 certificate signed by the given private key. Runs on ALL_IN_ONE_JAVA only.
	/// </summary>
	public sealed class X509GeneratorCrypto
	{
		/// <summary>
		/// This string, not the signatureAlgo argument of Init, picks the signing algorithm.
		/// </summary>
		private const string SignatureAlgorithm = "SHA256WITHRSA"; // SignatureId.SHA256_WITH_RSA, the only one
		private readonly X509V3CertificateGenerator generator_ = new X509V3CertificateGenerator();

		private X509GeneratorCrypto()
		{
		}

		public static X509GeneratorCrypto GetInstance(Provider provider)
		{
			if (provider != Provider.ALL_IN_ONE_JAVA)
				throw new ArgumentException("provider not supported");
			return new X509GeneratorCrypto();
		}

		public void Init(string issuer, byte[] serial, DateTime start, DateTime end, string subject,
			IPubKey pubKey, SignatureId signatureAlgo, bool isCa)
		{
			generator_.SetIssuerDN(new X509Name(issuer));
			// Sign 1 reads serial as an unsigned big-endian number, so a leading 0x80 byte still
			// gives a positive serial.
			generator_.SetSerialNumber(new BigInteger(1, serial));
			// Values of Kind Local or Unspecified are taken as local time and shifted to UTC.
			generator_.SetNotBefore(start.ToUniversalTime());
			generator_.SetNotAfter(end.ToUniversalTime());
			generator_.SetSubjectDN(new X509Name(subject));
			generator_.SetPublicKey(ProviderSupport.ToBouncyCastle(pubKey));
			// Marked critical; isCa decides whether the subject may act as a certificate
			// authority.
			generator_.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(isCa));
		}

		public X509Certificate Generate(IPteKey pteKey)
		{
			// The certificate is signed with pteKey in BouncyCastle form, then its DER bytes are
			// loaded into a .NET X509Certificate.
			var certificate = generator_.Generate(new Asn1SignatureFactory(SignatureAlgorithm, ProviderSupport.ToBouncyCastle(pteKey)));
			return new X509Certificate(certificate.GetEncoded());
		}
	}

	/// <summary>
	/// Makes a password-protected PKCS#12 store of a private key and its certificates. Runs on
	/// ALL_IN_ONE_JAVA only.
	/// </summary>
	public sealed class Pkcs12GeneratorCrypto
	{
		private string alias_;
		private IPteKey pteKey_;
		private X509Certificate[] chain_;

		private Pkcs12GeneratorCrypto()
		{
		}

		public static Pkcs12GeneratorCrypto GetInstance(Provider provider)
		{
			if (provider != Provider.ALL_IN_ONE_JAVA)
				throw new ArgumentException("provider not supported");
			return new Pkcs12GeneratorCrypto();
		}

		public void Init(string alias, IPteKey pteKey, X509Certificate[] chain)
		{
			alias_ = alias;
			pteKey_ = pteKey;
			chain_ = chain;
		}

		public void Generate(string password, Stream output)
		{
			var store = new Pkcs12StoreBuilder().Build();
			var parser = new X509CertificateParser();
			// Each .NET certificate is parsed from its raw DER into a BouncyCastle entry, keeping
			// the order of chain.
			var entries = chain_.Select(c => new X509CertificateEntry(parser.ReadCertificate(c.GetRawCertData()))).ToArray();
			store.SetKeyEntry(alias_, new AsymmetricKeyEntry(ProviderSupport.ToBouncyCastle(pteKey_)), entries);
			// A null password throws at ToCharArray; the SecureRandom supplies the randomness Save
			// needs.
			store.Save(output, password.ToCharArray(), new SecureRandom());
		}
	}

	/// <summary>
	/// Loads a DER certificate: its public key and the certificate.
	/// </summary>
	public abstract class X509Crypto
	{
		public static X509Crypto GetInstance(Provider provider)
		{
			return ProviderSupport.Select<X509Crypto>(provider,
				() => new MicrosoftX509Crypto(), () => new BouncyCastleX509Crypto());
		}

		public abstract void Load(Stream certificate);

		public IPubKey PublicKey { get; protected set; }
		public X509Certificate X509Certificate { get; protected set; }
	}

	internal sealed class MicrosoftX509Crypto : X509Crypto
	{
		public override void Load(Stream certificate)
		{
			var x509 = new X509Certificate2(StreamUtil.ToBytes(certificate));
			// The cast expects an RSA key; ExportParameters(false) takes only the public part.
			PublicKey = new RsaPubKey(((RSA)x509.PublicKey.Key).ExportParameters(false));
			X509Certificate = x509;
		}
	}

	internal sealed class BouncyCastleX509Crypto : X509Crypto
	{
		public override void Load(Stream certificate)
		{
			// Parses straight from the stream, then re-encodes below so both providers expose the
			// same .NET type.
			var x509 = new X509CertificateParser().ReadCertificate(certificate);
			PublicKey = ProviderSupport.ToPubKey((RsaKeyParameters)x509.GetPublicKey());
			X509Certificate = new X509Certificate(x509.GetEncoded());
		}
	}

	/// <summary>
	/// Loads a password-protected PKCS#12 store: the private key, its certificate and that
	/// certificate's public key.
	/// </summary>
	public abstract class Pkcs12Crypto
	{
		public static Pkcs12Crypto GetInstance(Provider provider)
		{
			return ProviderSupport.Select<Pkcs12Crypto>(provider,
				() => new MicrosoftPkcs12Crypto(), () => new BouncyCastlePkcs12Crypto());
		}

		public abstract void Load(Stream pkcs12, string password);

		public IPubKey PublicKey { get; protected set; }
		public IPteKey PrivateKey { get; protected set; }
		public X509Certificate X509Certificate { get; protected set; }
	}

	internal sealed class MicrosoftPkcs12Crypto : Pkcs12Crypto
	{
		public override void Load(Stream pkcs12, string password)
		{
			// Exportable is needed so that ExportParameters(true) below may return the private
			// parts.
			var x509 = new X509Certificate2(StreamUtil.ToBytes(pkcs12), password, X509KeyStorageFlags.Exportable);
			var parameters = ((RSA)x509.PrivateKey).ExportParameters(true);
			// Both keys come from the full parameter set; RsaPubKey keeps only modulus and
			// exponent.
			PublicKey = new RsaPubKey(parameters);
			PrivateKey = new RsaPteKey(parameters);
			X509Certificate = x509;
		}
	}

	internal sealed class BouncyCastlePkcs12Crypto : Pkcs12Crypto
	{
		public override void Load(Stream pkcs12, string password)
		{
			var store = new Pkcs12Store(pkcs12, password.ToCharArray());
			// Takes the first alias holding a private key; First throws InvalidOperationException
			// when the store has none.
			var alias = store.Aliases.Cast<string>().First(store.IsKeyEntry);
			// The cast expects an RSA CRT private key, from which ToKeyPair derives both halves.
			var keyPair = ProviderSupport.ToKeyPair((RsaPrivateCrtKeyParameters)store.GetKey(alias).Key);
			PublicKey = keyPair.PubKey;
			PrivateKey = keyPair.PteKey;
			X509Certificate = new X509Certificate(store.GetCertificate(alias).Certificate.GetEncoded());
		}
	}
}
