/*
 * Lets an ASN.1 element expose a DelayedBlock, which reports a length and writes itself.
 */
using System.Runtime.CompilerServices;

namespace ObneNex.p7.asn1
{
	public interface Asn1DelayedElement
    {
        DelayedBlock getDelayedBlock();
    }
}
