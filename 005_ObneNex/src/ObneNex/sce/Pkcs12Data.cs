/*
 * Gives the private key and X.509 certificate held in PKCS#12 data.
 */
using System.Runtime.CompilerServices;
using ObneNex.p7.security;
using ObneNex.security;

namespace ObneNex.sce
{
	public interface Pkcs12Data
	{
        ObneNex.security.Key GetPrivateKey();
        ObneNex.p7.security.X509Certificate GetCertificate();
    }
}
