/*
 * Sets the contact's RevisionDate from a REV line with no parameters, throwing if REV is already
 * in the parsed bit set. The bit is added only after the date parses, so it stays clear when
 * parsing throws.
 */
using AltaZa.Util;

namespace AltaZa.VCard {
    internal class VCardVer3Translator_Rev : VCardVer3Translator {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed) {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);

            Validate(parsed);

            var revisionDate = VCardVer3ValueParser.ToDateTimeValue(fromContentLine.ProfileTypeValue);

            toContact.RevisionDate = revisionDate;

            parsed |= VCardVer3ProfileTypeName.Rev;
        }
        private static void Validate(VCardVer3ProfileTypeName parsed) {
            if ((parsed & VCardVer3ProfileTypeName.Rev) != 0) throw new VCardException("Additional REV");
        }
    }
}
