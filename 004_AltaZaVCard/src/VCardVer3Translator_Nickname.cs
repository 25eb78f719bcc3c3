/*
 * Reads a NICKNAME line into the contact's Nicknames after the parameter checks. It rejects a
 * second NICKNAME line through the parsed bit set and rejects a value that yields no names.
 */
using System;
using System.Collections.Specialized;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard {
    internal class VCardVer3Translator_Nickname : VCardVer3Translator {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed) {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);

            Validate(parsed);

            // Only the first semicolon-separated field is used and empty comma items are dropped.
            // So Bob,,Bobby;x gives Bob and Bobby, while a value of just a comma yields no names
            // and fails the check below.
            var nicknames = VCardVer3ValueParser.ToCommaDelimitedStructuredTextValue(fromContentLine.ProfileTypeValue);
            Validate(nicknames);

            nicknames.CopyTo(toContact.Nicknames);

            parsed |= VCardVer3ProfileTypeName.Nickname;
        }
        private static void Validate(VCardVer3ProfileTypeName parsed) {
            if ((parsed & VCardVer3ProfileTypeName.Nickname) != 0) throw new VCardException("Additional NICKNAME");
        }
        private static void Validate(StringCollection nicknames) {
            if (nicknames.Count < 1) throw new VCardException("Missing profile type value for NICKNAME");
        }
    }
}
