/*
 * Handles simple single-text lines in one of two ways, chosen by the factory used. ConstValue
 * checks the line's text against a fixed string and stores nothing. DynamicValue stores the text
 * in the contact property whose name it was given. Either way the line may carry no parameters,
 * may appear only once per card, and sets its own flag in the parsed set.
 */
using System;

namespace AltaZa.VCard
{
    /// <summary>
    /// Implementing VersitDotOrg / vCard Version 3.0
    /// </summary>
    internal class VCardVer3Translator_Generic : VCardVer3Translator
    {
        /// <summary>
        /// Private so that instances come only from the two factories, which set every property.
        /// </summary>
        private VCardVer3Translator_Generic()
        {
        }

        public static VCardVer3Translator_Generic ConstValue(VCardVer3ProfileTypeName parsedType, string constProfileTypeValue)
        {
            return new VCardVer3Translator_Generic
                         {
                             TargetPropertyName = String.Empty,
                             ParsedType = parsedType,
                             ConstProfileTypeValue = constProfileTypeValue
                         };
        }

        public static VCardVer3Translator_Generic DynamicValue(VCardVer3ProfileTypeName parsedType, string targetPropertyName)
        {
            return new VCardVer3Translator_Generic
            {
                TargetPropertyName = targetPropertyName, 
                ParsedType = parsedType, 
                ConstProfileTypeValue = String.Empty
            };
        }

        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);
            Validate(parsed);

            String parsedValue = VCardVer3ValueParser.ToTextValue(fromContentLine.ProfileTypeValue);

            Validate(parsedValue);

            // Reflection looks up a public property of VCardContact by this name. It must exist
            // and accept a String, such as Title or Mailer; otherwise the lookup yields null and
            // the next call throws, or SetValue throws.
            if (String.IsNullOrEmpty(TargetPropertyName) == false)
            {
                var propertyInfo = toContact.GetType().GetProperty(TargetPropertyName);
                propertyInfo.SetValue(toContact, parsedValue, null);
            }

            parsed |= ParsedType;
        }

        private void Validate(VCardVer3ProfileTypeName parsed)
        {
            if ((parsed & ParsedType) != 0)
            {
                throw new VCardException("Additional " + ParsedType);
            }
        }

        private void Validate(String value)
        {
            // The text is trimmed and both sides are upper-cased, so a value of " abc " matches a
            // constant of ABC. A mismatch on the Version line raises
            // VCardVersionNotSupportedException; a mismatch on any other line raises
            // VCardException.
            if (String.IsNullOrEmpty(ConstProfileTypeValue) == false
                && value.Trim().ToUpper() != ConstProfileTypeValue.ToUpper())
            {
                if (ParsedType == VCardVer3ProfileTypeName.Version)
                {
                    throw new VCardVersionNotSupportedException("VCard version other than 3.0 is not supported");
                }
                else
                {
                    throw new VCardException("Invalid profile type value for " + ParsedType);    
                }
            }
        }

        private string TargetPropertyName { get; set;  }

        private VCardVer3ProfileTypeName ParsedType { get; set; }

        private string ConstProfileTypeValue { get; set; }
    }
}
