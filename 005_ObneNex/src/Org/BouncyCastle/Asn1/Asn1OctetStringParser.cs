using System.Runtime.CompilerServices;
using System.IO;

namespace Org.BouncyCastle.Asn1
{
    /// <remarks>Asn1OctetString interface that can stream it's contents.</remarks>
	public interface Asn1OctetStringParser
		: IAsn1Convertible
	{
        /// <remarks>Return a Stream representing the contents of the object.</remarks>
		Stream GetOctetStream();
    }
}
