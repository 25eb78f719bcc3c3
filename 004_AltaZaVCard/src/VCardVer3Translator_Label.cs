/*
 * Turns each LABEL content line into a VCardDeliveryLabel appended to the contact's
 * DeliveryLabels. The value is read as one text, which must not be empty. The TYPE parameter names
 * become the label's address-type flags through the same name table that ADR uses. LABEL lines are
 * not limited in number: the Label flag only records that one was seen.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace AltaZa.VCard
{
    /// <summary>
    /// Implementing VersitDotOrg / vCard Version 3.0
    /// </summary>
    internal class VCardVer3Translator_Label : VCardVer3Translator
    {
        /// <summary>
        /// Keys are compared case-sensitively, so only these exact upper-case names set a flag.
        /// </summary>
        private static readonly Dictionary<String, VCardDeliveryAddressType> DeliveryAddressTypeMap = new Dictionary<String, VCardDeliveryAddressType>
                                                                                                      {
                                                                                                          {"DOM", VCardDeliveryAddressType.Domestic},
                                                                                                          {"INTL", VCardDeliveryAddressType.International},
                                                                                                          {"POSTAL", VCardDeliveryAddressType.Postal},
                                                                                                          {"PARCEL", VCardDeliveryAddressType.Parcel},
                                                                                                          {"HOME", VCardDeliveryAddressType.Home},
                                                                                                          {"WORK", VCardDeliveryAddressType.Work},
                                                                                                          {"PREF", VCardDeliveryAddressType.Preferred},
                                                                                                          {"OTHER", VCardDeliveryAddressType.Other}
                                                                                                      };
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);

            // Validation runs on the parsed text, so a value that is null or empty after parsing
            // is refused.
            String parsedValue = VCardVer3ValueParser.ToTextValue(fromContentLine.ProfileTypeValue);
            Validate(parsedValue);

            // The label is created and added only after the text has passed validation, so a
            // rejected line adds nothing.
            toContact.DeliveryLabels.Add(new VCardDeliveryLabel
                                         {
                                             Label = parsedValue, 
                                             AddressType = GetType(fromContentLine.ProfileTypeType)
                                         });
            
            parsed |= VCardVer3ProfileTypeName.Label;
        }

        private static void Validate(String label)
        {
            if (String.IsNullOrEmpty(label))
            {
                throw new VCardException("Missing profile type value for LABEL");
            }
        }

        /// <summary>
        /// Starts from None and ORs in each known name: HOME,POSTAL gives Home | Postal, a list of
        /// only unknown names gives None, and a repeated name changes nothing.
        /// </summary>
        private static VCardDeliveryAddressType GetType(StringCollection profileTypeType)
        {
            VCardDeliveryAddressType types = VCardDeliveryAddressType.None;
            foreach (String type in profileTypeType)
            {
                if (DeliveryAddressTypeMap.ContainsKey(type))
                {
                    types |= DeliveryAddressTypeMap[type];
                }
            }
            return types;
        }
    }
}
