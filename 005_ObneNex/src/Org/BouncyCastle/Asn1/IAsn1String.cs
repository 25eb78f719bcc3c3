/*
 * Lets an ASN.1 string type return its value as a .NET string.
 */
using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.Asn1
{
    public interface IAsn1String
    {
        string GetString();
    }
}
