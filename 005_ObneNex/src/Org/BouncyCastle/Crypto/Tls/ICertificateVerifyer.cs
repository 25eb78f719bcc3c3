using System.Runtime.CompilerServices;
using Org.BouncyCastle.Asn1.X509;

namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>
    /// Decides whether the TLS peer's certificate chain is accepted.
    /// </summary>
    public interface ICertificateVerifyer
    {
        /// <returns>True, if the certificate chain is accepted, false otherwise.</returns>
        bool IsValid(X509CertificateStructure[] certs);
    }
}
