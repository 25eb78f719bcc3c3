/*
 * Turns one ADR content line into a VCardDeliveryAddress appended to the contact. The line may
 * carry TYPE parameters; its LANGUAGE, ENCODING and VALUE parameters go through the base class's
 * empty checks. Its value is split by semicolons and commas into seven components that fill the
 * address, and the TYPE names are folded into the address-type flags. Unlike N or CATEGORIES, ADR
 * lines are not limited to one per card: each one adds another address.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard
{
    /// <summary>
    /// Implementing VersitDotOrg / vCard Version 3.0
    /// </summary>
    internal class VCardVer3Translator_Adr : VCardVer3Translator
    {
        /// <summary>
        /// Maps TYPE names to address-type flags. The default dictionary comparer is
        /// case-sensitive, so only these exact upper-case spellings map; any other name is skipped.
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

            // The value becomes one collection per semicolon-separated component, each holding its
            // comma-separated items. For example, a;b;c,d;e;f;g;h gives seven components, with c
            // and d as two street items.
            StringCollection[] parsedValue = VCardVer3ValueParser.ToSemicolonAndCommaDelimitedStructuredTextValue(fromContentLine.ProfileTypeValue);
            Validate(parsedValue);

            var address = new VCardDeliveryAddress();
            GetValue(parsedValue, address);

            GetType(fromContentLine.ProfileTypeType, address);

            // The address joins the contact only after every check and copy has passed, so a line
            // that throws leaves the contact's addresses unchanged.
            toContact.DeliveryAddresses.Add(address);

            // The flag records that at least one ADR was seen; it is not tested here, so further
            // ADR lines are still accepted.
            parsed |= VCardVer3ProfileTypeName.Adr;
        }

        /// <summary>
        /// Requires exactly seven components: post office box; extended address; street; locality;
        /// region; postal code; country. A value with six semicolons therefore passes, and one with
        /// five fails. Every component except the street may hold at most one item; the street is
        /// left unchecked, so several street lines are allowed.
        /// </summary>
        private static void Validate(StringCollection[] adr)
        {
            if (adr.Length != 7)
            {
                throw new VCardException("Invalid profile type value for ADR");
            }
            else
            {
                if (adr[0].Count > 1)
                {
                    throw new VCardException("Additional profile type value for post office box");
                }
                if (adr[1].Count > 1)
                {
                    throw new VCardException("Additional profile type value for extended address");
                }
                if (adr[3].Count > 1)
                {
                    throw new VCardException("Additional profile type value for locality");    
                }
                if (adr[4].Count > 1)
                {
                    throw new VCardException("Additional profile type value for region");
                }
                if (adr[5].Count > 1)
                {
                    throw new VCardException("Additional profile type value for postal code");
                }
                if (adr[6].Count > 1)
                {
                    throw new VCardException("Additional profile type value for country");
                }
            }
        }
        
        /// <summary>
        /// Copies the single item of each one-value component into its property and leaves the
        /// property untouched when the component is empty. For ;;x;y;;z;w, no post office box,
        /// extended address or region is set. All street items are copied into StreetAddresses.
        /// </summary>
        private static void GetValue(StringCollection[] profileTypeValue, VCardDeliveryAddress addr)
        {
            if (profileTypeValue[0].Count > 0)
            {
                addr.PostOfficeBox = profileTypeValue[0][0];
            }
            if (profileTypeValue[1].Count > 0)
            {
                addr.ExtendedAddress = profileTypeValue[1][0];
            }

            profileTypeValue[2].CopyTo(addr.StreetAddresses);
            
            if (profileTypeValue[3].Count > 0)
            {
                addr.Locality = profileTypeValue[3][0];
            }
            if (profileTypeValue[4].Count > 0)
            {
                addr.Region = profileTypeValue[4][0];
            }
            if (profileTypeValue[5].Count > 0)
            {
                addr.PostalCode = profileTypeValue[5][0];
            }
            if (profileTypeValue[6].Count > 0)
            {
                addr.Country = profileTypeValue[6][0];
            }
        }

        /// <summary>
        /// ORs the flag of each known TYPE name into the address's existing AddressType, so
        /// WORK,PREF adds Work and Preferred; unknown names are ignored.
        /// </summary>
        private static void GetType(StringCollection profileTypeType, VCardDeliveryAddress address)
        {
            foreach (String type in profileTypeType)
            {
                if (DeliveryAddressTypeMap.ContainsKey(type))
                {
                    address.AddressType |= DeliveryAddressTypeMap[type];
                }
            }
        }
    }
}
