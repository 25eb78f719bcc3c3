using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.Asn1
{
    /// <summary>Basic interface for encodable objects.</summary>
	public interface IAsn1Convertible
    {
        /// <summary>Return this object as an <see cref="Asn1Object"/>.</summary>
        Asn1Object ToAsn1Object();
    }
}
