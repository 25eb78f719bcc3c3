using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.Asn1
{
    /// <summary>
    /// Parser for a tagged ASN.1 object; the tag and explicit flag pick the inner parser.
    /// </summary>
    public interface Asn1TaggedObjectParser : IAsn1Convertible
    {
        /// <remarks>Return the tag number associated with this object.</remarks>
        int TagNo { get; }

        /// <remarks>
        /// Get an object consistent with the <c>isExplicit</c> flag and the current tagged object's contents.
        /// </remarks>
        IAsn1Convertible GetObjectParser(int tag, bool isExplicit);
    }
}
