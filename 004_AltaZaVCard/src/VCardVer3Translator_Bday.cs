/*
 * Turns a BDAY line into the contact's birth date. The language, encoding and type parameters go
 * through the base checks, the value type may only be none or DATE, a second BDAY in the same
 * contact throws, and a year before 1900 throws. The BDay bit is set only after all checks pass.
 */
using AltaZa.Util;

namespace AltaZa.VCard
{
    internal class VCardVer3Translator_Bday : VCardVer3Translator
    {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateParameterValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);
            // Checked before the value is parsed, so a repeated BDAY fails even if its value is
            // bad.
            Validate(parsed);

            var birthDate = VCardVer3ValueParser.ToDateTimeValue(fromContentLine.ProfileTypeValue);
            Validate(birthDate);

            toContact.BirthDate = birthDate;

            parsed |= VCardVer3ProfileTypeName.BDay;
        }

        private static void ValidateParameterValue(VCardVer3ParameterTypeValue val)
        {
            if (val == VCardVer3ParameterTypeValue.None || val == VCardVer3ParameterTypeValue.Date)
                return;

            throw new VCardException("Disallowed parameter type value for BDAY");
        }

        private static void Validate(VCardVer3ProfileTypeName parsed)
        {
            // The BDay bit is set only at the end of a successful Translate, so it is present only
            // if an earlier BDAY in this contact went through.
            if ((parsed & VCardVer3ProfileTypeName.BDay) != 0)
                throw new VCardException("Additional BDAY");
        }

        private static void Validate(TimeAvailabilityIndicationDateTime birthDate)
        {
            // Example: a parsed year of 1899 throws, 1900 passes.
            if (birthDate.DateTime.Year < 1900)
                throw new VCardException("Invalid profile type value for BDAY");
        }
    }
}
