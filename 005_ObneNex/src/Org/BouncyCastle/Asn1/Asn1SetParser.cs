using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.Asn1
{
    /// <remarks>Base interface for ASN.1 Set object.</remarks>
	public interface Asn1SetParser
		: IAsn1Convertible
	{
        /// <remarks>Return the next object held within the implementing container.</remarks>
        IAsn1Convertible ReadObject();
    }
}
