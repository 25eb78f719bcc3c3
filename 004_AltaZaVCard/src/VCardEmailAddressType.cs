/*
 * Flag values for an e-mail address: the network or service kinds plus Home, Work and Preferred,
 * each one bit, so one address can carry several kinds combined by OR.
 */
using System;

namespace AltaZa.VCard
{
    [Flags]
    public enum VCardEmailAddressType
    {
        None        = 0x0,
        Internet    = 0x1,
        Aol         = 0x2,
        Applelink   = 0x4,
        AttMail     = 0x8,
        CompuServe  = 0x10,
        EWorld      = 0x20,
        IbmMail     = 0x40,
        MciMail     = 0x80,
        PowerShare  = 0x100,
        Prodigy     = 0x200,
        Telex       = 0x400,
        X400        = 0x800,
        Home        = 0x1000,
        Work        = 0x2000,
        Preferred   = 0x4000,
    }
}
