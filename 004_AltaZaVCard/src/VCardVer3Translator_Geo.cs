/*
 * Fills the contact's GeoCoordinate from a GEO line that has passed the base-class parameter
 * checks. parsed is a running bit set of names already handled: a second GEO line is rejected, and
 * the GEO bit is set only after the value parses.
 */
using AltaZa.Util;

namespace AltaZa.VCard {
    internal class VCardVer3Translator_Geo : VCardVer3Translator {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed) {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);

            Validate(parsed);

            toContact.GeoCoordinate = VCardVer3ValueParser.ToGeoValue(fromContentLine.ProfileTypeValue);

            parsed |= VCardVer3ProfileTypeName.Geo;
        }
        private static void Validate(VCardVer3ProfileTypeName parsed) {
            if ((parsed & VCardVer3ProfileTypeName.Geo) != 0) throw new VCardException("Additional GEO");
        }
    }
}
