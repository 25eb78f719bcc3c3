/*
 * Sets the contact's gender from an X-GENDER line, at most once per contact.
 */
using System;

namespace AltaZa.VCard
{
    internal class VCardVer3Translator_XGender : VCardVer3Translator
    {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);
            Validate(parsed);

            string gender = VCardVer3ValueParser.ToTextValue(fromContentLine.ProfileTypeValue);
            Validate(gender);

            // Cannot fail here, because Validate let through only exact member names.
            toContact.Gender = (VCardGender)Enum.Parse(typeof(VCardGender), gender);

            parsed |= VCardVer3ProfileTypeName.XGender;
        }

        private void Validate(VCardVer3ProfileTypeName parsed)
        {
            if ((parsed & VCardVer3ProfileTypeName.XGender) != 0)
                throw new VCardException("Additional X-GENDER");
        }

        private void Validate(string value)
        {
            // Enum.IsDefined with a string matches member names exactly and case-sensitively, so
            // only "Female" and "Male" pass: "Unknown" is turned away by the second test, and text
            // such as "1" or "male" is not a defined name.
            if (!Enum.IsDefined(typeof(VCardGender), value)
                || value == VCardGender.Unknown.ToString())
                throw new VCardException("Invalid profile type value for X-GENDER");
        }
    }
}
