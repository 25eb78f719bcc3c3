/*
 * Copies an ORG content line into the contact's Organization collection. It rejects any LANGUAGE,
 * ENCODING, VALUE or TYPE parameter, rejects a second ORG by checking the Org bit in the ref
 * flags, splits the value on semicolons and requires at least one component.
 */
using System.Collections.Specialized;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard
{
    class VCardVer3Translator_Org : VCardVer3Translator
    {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);            
            Validate(parsed);
            var organization = VCardVer3ValueParser.ToSemicolonDelimitedStructuredTextValue(fromContentLine.ProfileTypeValue);
            Validate(organization);
            organization.CopyTo(toContact.Organization);
            // The bit is set only after every check passes, so a failed line does not mark ORG as
            // seen.
            parsed |= VCardVer3ProfileTypeName.Org;
        }
        
        static void Validate(VCardVer3ProfileTypeName parsed)
        {
            if ((parsed & VCardVer3ProfileTypeName.Org) != 0)
                throw new VCardException("Additional ORG");
        }

        static void Validate(StringCollection organization)
        {
            if (organization.Count < 1)
                throw new VCardException("Missing profile type value for ORG");
        }
    }
}
