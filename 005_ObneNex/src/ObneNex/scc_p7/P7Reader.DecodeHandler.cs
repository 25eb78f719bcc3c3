using ObneNex.p7.asn1;
using ObneNex.p7.security;

namespace ObneNex.scc_p7
{
	public partial class P7Reader
	{
		private sealed partial class DecodeHandler
		{
			/// <summary>
			/// Turns the collected certificate elements into a certificate and starts a new
			/// collection.
			/// </summary>
			private void addCollectedCertificate()
			{
				byte[] encodedCertificate = BerConverter.encode(certificateElements).toByteArray();
				certificates.@add(new X509Certificate(encodedCertificate));
				certificateElements = null;
			}
		}
	}
}
