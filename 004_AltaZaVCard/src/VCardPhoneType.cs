/*
 * Flag values for a phone number; each member is one bit, so a number can be several kinds at
 * once, e.g. Home | Voice | Preferred = 0x1 | 0x10 | 0x8 = 0x19.
 */
using System;

namespace AltaZa.VCard
{
    [Flags]
    public enum VCardPhoneType
    {
        None            = 0x00000,
        Home            = 0x00001,
        MessagingService  = 0x00002,
        Work            = 0x00004,
        Preferred       = 0x00008,
        Voice           = 0x00010,
        Fax             = 0x00020,
        Cellular        = 0x00040,
        Video           = 0x00080,
        Pager           = 0x00100,
        BBS             = 0x00200,
        Modem           = 0x00400,
        Car             = 0x00800,
        ISDN            = 0x01000,
        PCS             = 0x02000,
        Main            = 0x04000,
        IPhone          = 0x08000,
        Other           = 0x10000,
    }
}
