/*
 * Reads the single CATEGORIES line of a card into the contact's Categories list. The line may
 * carry no parameters, may appear only once per card and must hold at least one comma-separated
 * category.
 */
using System;
using System.Collections.Specialized;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard
{
    /// <summary>
    /// Implementing VersitDotOrg / vCard Version 3.0
    /// </summary>
    internal class VCardVer3Translator_Categories : VCardVer3Translator
    {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);
            // The parsed flags already hold Categories if an earlier line set them, so a second
            // CATEGORIES line fails here before its value is read.
            Validate(parsed);

            StringCollection parsedValue = VCardVer3ValueParser.ToCommaDelimitedStructuredTextValue(fromContentLine.ProfileTypeValue);
            
            Validate(parsedValue);

            parsedValue.CopyTo(toContact.Categories);

            parsed |= VCardVer3ProfileTypeName.Categories;
        }

        private static void Validate(VCardVer3ProfileTypeName parsed)
        {
            if ((parsed & VCardVer3ProfileTypeName.Categories) != 0)
            {
                throw new VCardException("Additional CATEGORIES");
            }
        }
        
        private static void Validate(StringCollection nicknames)
        {
            // A value such as a,b,c gives three items; a value that parses to zero items is
            // refused.
            if (nicknames.Count < 1)
            {
                throw new VCardException("Missing profile type value for CATEGORIES");
            }
        }
    }
}
