/*
 * Adds a phone entry to the contact for each TEL line, taking the number through the phone-number
 * value parser and the kind from TYPE values mapped to flag bits. TEL may repeat, each line adds
 * one entry in order and ORs in the Tel bit again; there is no duplicate check. An empty parsed
 * number throws before anything is added.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace AltaZa.VCard
{
    internal class VCardVer3Translator_Tel : VCardVer3Translator
    {
        /// <summary>
        /// Exact, case-sensitive keys with the default string comparer; a TYPE value not listed
        /// here is dropped without error.
        /// </summary>
        private static readonly Dictionary<string, VCardPhoneType> PhoneTypeMap = new Dictionary<string, VCardPhoneType>
        {
            { "HOME", VCardPhoneType.Home },
            { "MSG", VCardPhoneType.MessagingService },
            { "WORK", VCardPhoneType.Work },
            { "VOICE", VCardPhoneType.Voice },
            { "FAX", VCardPhoneType.Fax },
            { "CELL", VCardPhoneType.Cellular },
            { "VIDEO", VCardPhoneType.Video },
            { "PAGER", VCardPhoneType.Pager },
            { "BBS", VCardPhoneType.BBS },
            { "MODEM", VCardPhoneType.Modem },
            { "CAR", VCardPhoneType.Car },
            { "ISDN", VCardPhoneType.ISDN },
            { "PCS", VCardPhoneType.PCS },
            { "PREF", VCardPhoneType.Preferred },
            { "IPHONE", VCardPhoneType.IPhone },
            { "MAIN", VCardPhoneType.Main },
            { "OTHER", VCardPhoneType.Other },
        };

        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);

            string tel = VCardVer3ValueParser.ToPhoneNumberValue(fromContentLine.ProfileTypeValue);
            // Checks the parsed number, not the raw line value.
            Validate(tel);

            toContact.Phones.Add(new VCardPhone
            {
                FullNumber = tel,
                PhoneType = GetType(fromContentLine.ProfileTypeType)
            });

            parsed |= VCardVer3ProfileTypeName.Tel;
        }

        private static void Validate(string tel)
        {
            if (string.IsNullOrEmpty(tel))
                throw new VCardException("Missing profile type value for TEL");
        }

        /// <summary>
        /// ORs the flag of each recognised TYPE value. Example: WORK, VOICE, PREF give 0x4 | 0x10 |
        /// 0x8 = 0x1C; a value such as X-CUSTOM is skipped, and no match leaves None.
        /// </summary>
        private static VCardPhoneType GetType(StringCollection profileTypeType)
        {
            var phoneTypeFlags = VCardPhoneType.None;

            foreach (string param in profileTypeType)
            {
                if (PhoneTypeMap.ContainsKey(param))
                    phoneTypeFlags |= PhoneTypeMap[param];
            }

            return phoneTypeFlags;
        }
    }
}
