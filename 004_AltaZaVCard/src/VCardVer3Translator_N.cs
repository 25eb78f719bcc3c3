/*
 * Fills the contact's structured name from the single N line of a card. The components come in
 * this order: family name, given name, additional names, honorific prefixes and honorific
 * suffixes. The line may carry no parameters, and a second N line fails.
 */
using System;
using System.Collections.Specialized;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard
{
    /// <summary>
    /// Implementing VersitDotOrg / vCard Version 3.0
    /// </summary>
    internal class VCardVer3Translator_N : VCardVer3Translator
    {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);
            Validate(parsed);

            // There may be fewer than five components: for a;b only the family and given names are
            // set, and the three lists stay as they were. Components beyond the fifth are ignored.
            StringCollection[] nParts = VCardVer3ValueParser.ToSemicolonAndCommaDelimitedStructuredTextValue(fromContentLine.ProfileTypeValue);

            Validate(nParts);

            if (nParts.Length > 0)
            {
                if (nParts[0].Count > 0)
                {
                    toContact.FamilyName = nParts[0][0];
                }
            }
            if (nParts.Length > 1)
            {
                if (nParts[1].Count > 0)
                {
                    toContact.GivenName = nParts[1][0];
                    
                }
            }
            if (nParts.Length > 2)
            {
                // Every item of the list components is copied, so b,c in the third component
                // yields two additional names.
                nParts[2].CopyTo(toContact.AdditionalNames);
            }
            if (nParts.Length > 3)
            {
                nParts[3].CopyTo(toContact.HonorificPrefixes);
            }
            if (nParts.Length > 4)
            {
                nParts[4].CopyTo(toContact.HonorificSuffixes);
            }

            parsed |= VCardVer3ProfileTypeName.N;
        }
        
        private static void Validate(VCardVer3ProfileTypeName parsed)
        {
            if ((parsed & VCardVer3ProfileTypeName.N) != 0)
            {
                throw new VCardException("Additional N");
            }
        }

        /// <summary>
        /// Each length test comes before the index, so a short value cannot index past the array.
        /// Only the family and given names are limited to one item.
        /// </summary>
        private static void Validate(StringCollection[] nParts)
        {
            if (nParts.Length > 0 && nParts[0].Count > 1)
            {
                throw new VCardException("Additional profile type value for Family Name");
            }

            if (nParts.Length > 1 && nParts[1].Count > 1)
            {
                throw new VCardException("Additional profile type for Given Name");
            }
        }
    }
}
