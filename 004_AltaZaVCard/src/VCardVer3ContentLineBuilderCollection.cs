/*
 * Ordered list of content-line builders that VCardVer3Builder writes out in insertion order.
 */
using System.Collections.ObjectModel;

namespace AltaZa.VCard
{
    internal class VCardVer3ContentLineBuilderCollection : Collection<VCardVer3ContentLineBuilder>
    {
    }
}
