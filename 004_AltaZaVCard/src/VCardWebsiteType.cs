/*
 * Flag values for a website; each member is one bit, so kinds combine by OR.
 */
using System;

namespace AltaZa.VCard
{
    [Flags]
    public enum VCardWebsiteType
    {
        None        = 0x00,

        Home        = 0x01,
        Work        = 0x02,
        Preferred   = 0x04,
        Other       = 0x08,
    }
}
