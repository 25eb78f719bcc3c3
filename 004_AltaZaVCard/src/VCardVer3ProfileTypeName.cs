/*
 * Gives each supported content line kind its own bit, so the reader can gather everything seen in
 * one contact into a single mask and test any kind with an AND. Each member also carries its
 * written name through an attribute; the written name differs from the member name only for
 * X-Gender. The highest bit, End at 0x02000000, stays below the sign bit, so every mask built from
 * these is positive.
 */
using System;

namespace AltaZa.VCard
{
    [Flags]
    internal enum VCardVer3ProfileTypeName
    {
        /// <summary>
        /// Mask value before any mapped line of a contact has been handled; the reader resets to it
        /// for each new contact and treats it as "nothing read" at end of input.
        /// </summary>
        None        = 0x00000000,

        /// <summary>
        /// Lowest bit; the reader requires it in the mask from the first mapped line of each
        /// contact onwards.
        /// </summary>
        [VCardVer3EncodedProfileTypeName("Begin")]
        Begin       = 0x00000001,
        [VCardVer3EncodedProfileTypeName("Version")]
        Version     = 0x00000002,
        [VCardVer3EncodedProfileTypeName("Name")]
        Name        = 0x00000004,
        [VCardVer3EncodedProfileTypeName("Fn")]
        Fn          = 0x00000008,
        [VCardVer3EncodedProfileTypeName("N")]
        N           = 0x00000010,
        [VCardVer3EncodedProfileTypeName("Nickname")]
        Nickname    = 0x00000020,
        [VCardVer3EncodedProfileTypeName("Photo")]
        Photo       = 0x00000040,
        [VCardVer3EncodedProfileTypeName("BDay")]
        BDay        = 0x00000080,
        [VCardVer3EncodedProfileTypeName("Adr")]
        Adr         = 0x00000100,
        [VCardVer3EncodedProfileTypeName("Label")]
        Label       = 0x00000200,
        [VCardVer3EncodedProfileTypeName("Tel")]
        Tel         = 0x00000400,
        [VCardVer3EncodedProfileTypeName("Email")]
        Email       = 0x00000800,
        [VCardVer3EncodedProfileTypeName("Mailer")]
        Mailer      = 0x00001000,
        [VCardVer3EncodedProfileTypeName("Tz")]
        Tz          = 0x00002000,
        [VCardVer3EncodedProfileTypeName("Geo")]
        Geo         = 0x00004000,
        [VCardVer3EncodedProfileTypeName("Title")]
        Title       = 0x00008000,
        [VCardVer3EncodedProfileTypeName("Role")]
        Role        = 0x00010000,
        [VCardVer3EncodedProfileTypeName("Org")]
        Org         = 0x00020000,
        [VCardVer3EncodedProfileTypeName("Categories")]
        Categories  = 0x00040000,
        [VCardVer3EncodedProfileTypeName("Note")]
        Note        = 0x00080000,
        [VCardVer3EncodedProfileTypeName("ProdId")]
        ProdId      = 0x00100000,
        [VCardVer3EncodedProfileTypeName("Rev")]
        Rev         = 0x00200000,
        [VCardVer3EncodedProfileTypeName("Uid")]
        Uid         = 0x00400000,
        [VCardVer3EncodedProfileTypeName("Url")]
        Url         = 0x00800000,
        /// <summary>
        /// Written with a hyphen while the member name has none.
        /// </summary>
        [VCardVer3EncodedProfileTypeName("X-Gender")]
        XGender     = 0x01000000,
        /// <summary>
        /// The reader takes this bit being set as the end of one contact record.
        /// </summary>
        [VCardVer3EncodedProfileTypeName("End")]
        End         = 0x02000000,
    }
}
