/*
 * Lets an application-specific ASN.1 object stream its contents as convertible objects.
 */
using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.Asn1
{
    public interface IAsn1ApplicationSpecificParser : IAsn1Convertible
    {
        /// <remarks>Read the next object.</remarks>
        IAsn1Convertible ReadObject();
    }
}
