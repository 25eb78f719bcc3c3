/*
 * Sets the contact's one time zone from a TZ line: with value type TEXT the text is kept,
 * otherwise the value is parsed as a UTC offset. Only none or TEXT is allowed as value type, and a
 * second TZ in the same contact throws.
 */
namespace AltaZa.VCard
{
    internal class VCardVer3Translator_Tz : VCardVer3Translator
    {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);
            Validate(parsed);

            // ValidateValue has already limited the value type to None or Text, so the else branch
            // is the None case.
            if (fromContentLine.TypeParameterValue == VCardVer3ParameterTypeValue.Text)
            {
                toContact.TimeZone = new VCardTimeZone(VCardVer3ValueParser.ToTextValue(fromContentLine.ProfileTypeValue));
            }
            else
            {
                toContact.TimeZone = new VCardTimeZone(VCardVer3ValueParser.ToUtcOffsetValue(fromContentLine.ProfileTypeValue));
            }

            parsed |= VCardVer3ProfileTypeName.Tz;
        }

        private static void ValidateValue(VCardVer3ParameterTypeValue value)
        {
            if (value == VCardVer3ParameterTypeValue.None || value == VCardVer3ParameterTypeValue.Text)
                return;

            throw new VCardException("Invalid type parameter value for TZ");
        }

        private static void Validate(VCardVer3ProfileTypeName parsed)
        {
            if ((parsed & VCardVer3ProfileTypeName.Tz) != 0)
                throw new VCardException("Additional TZ");
        }
    }
}
