/*
 * Adds one e-mail address to the contact for each EMAIL line, with type flags built from the
 * line's TYPE values. EMAIL may repeat: every line adds an entry in order and ORs in the Email bit
 * again, so there is no duplicate check. Empty address text throws.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace AltaZa.VCard
{
    internal class VCardVer3Translator_Email : VCardVer3Translator
    {
        /// <summary>
        /// Keys use the default string comparer, so matching is exact and case-sensitive; a TYPE
        /// value written differently or not listed adds no flag.
        /// </summary>
        private static readonly Dictionary<string, VCardEmailAddressType> EmailAddressTypeMap = new Dictionary<string, VCardEmailAddressType>
        {
            { "INTERNET", VCardEmailAddressType.Internet },
            { "AOL", VCardEmailAddressType.Aol },
            { "APPLELINK", VCardEmailAddressType.Applelink },
            { "ATTMAIL", VCardEmailAddressType.AttMail },
            { "COMPUSERVE", VCardEmailAddressType.CompuServe },
            { "EWORLD", VCardEmailAddressType.EWorld },
            { "IBMMAIL", VCardEmailAddressType.IbmMail },
            { "MCIMAIL", VCardEmailAddressType.MciMail },
            { "POWERSHARE", VCardEmailAddressType.PowerShare },
            { "PRODIGY", VCardEmailAddressType.Prodigy },
            { "TELEX", VCardEmailAddressType.Telex },
            { "X400", VCardEmailAddressType.X400 },
            { "HOME", VCardEmailAddressType.Home },
            { "WORK", VCardEmailAddressType.Work },
            { "PREF", VCardEmailAddressType.Preferred },
        };

        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            // Unlike NOTE, no type check runs here, since the TYPE values feed the address kind.
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);

            string email = VCardVer3ValueParser.ToTextValue(fromContentLine.ProfileTypeValue);
            Validate(email);

            toContact.EmailAddresses.Add(new VCardEmailAddress
            {
                EmailAddress = email,
                EmailType = GetEmailAddressType(fromContentLine.ProfileTypeType)
            });

            parsed |= VCardVer3ProfileTypeName.Email;
        }

        private static void Validate(string email)
        {
            if (string.IsNullOrEmpty(email))
                throw new VCardException("Missing profile type value for EMAIL");
        }

        /// <summary>
        /// ORs the flag of every recognised value. Example: INTERNET, HOME, PREF give 0x1 | 0x1000
        /// | 0x4000 = 0x5001; a repeated value changes nothing, and no match leaves None.
        /// </summary>
        private static VCardEmailAddressType GetEmailAddressType(StringCollection profileTypeType)
        {
            var emailAddressTypeFlags = VCardEmailAddressType.None;

            foreach (string param in profileTypeType)
            {
                if (EmailAddressTypeMap.ContainsKey(param))
                    emailAddressTypeFlags |= EmailAddressTypeMap[param];
            }

            return emailAddressTypeFlags;
        }
    }
}
