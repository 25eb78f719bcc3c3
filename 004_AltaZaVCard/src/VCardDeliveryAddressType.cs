/*
 * Flag values for a delivery address; each member is one bit, so several kinds combine by OR, and
 * None is zero.
 */
using System;

namespace AltaZa.VCard
{
    [Flags]
    public enum VCardDeliveryAddressType
    {
        None        = 0x00,

        Domestic    = 0x01,
        International = 0x02,
        Preferred   = 0x04,
        Postal      = 0x08,
        Parcel      = 0x10,
        Home        = 0x20,
        Work        = 0x40,
        Other       = 0x80,
    }
}
