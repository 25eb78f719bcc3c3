/*
 * Turns each URL content line into a VCardWebsite appended to the contact's Websites, with no
 * limit on how many URL lines a card holds. The value is parsed as a URI, and the TYPE parameter
 * names become the site's type flags. The LANGUAGE, ENCODING and VALUE parameters go through the
 * base class's empty checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace AltaZa.VCard
{
    /// <summary>
    /// Implementing VersitDotOrg / vCard Version 3.0
    /// </summary>
    internal class VCardVer3Translator_Url : VCardVer3Translator
    {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);

            // The website is built and added in one statement, so if ToUriValue throws, nothing is
            // added.
            toContact.Websites.Add(new VCardWebsite(VCardVer3ValueParser.ToUriValue(fromContentLine.ProfileTypeValue))
                                   {
                                       WebsiteType = GetType(fromContentLine.ProfileTypeType)
                                   });

            parsed |= VCardVer3ProfileTypeName.Url;
        }

        private static readonly Dictionary<String, VCardWebsiteType> WebsiteTypeMap = new Dictionary<string, VCardWebsiteType>
                                                                                     {
                                                                                         {"HOME", VCardWebsiteType.Home},
                                                                                         {"WORK", VCardWebsiteType.Work},
                                                                                         {"PREF", VCardWebsiteType.Preferred},
                                                                                         {"OTHER", VCardWebsiteType.Other}
                                                                                     };
        /// <summary>
        /// Starts from None and ORs in each name found in WebsiteTypeMap, so WORK,PREF gives Work |
        /// Preferred. Lookups are case-sensitive, and unknown names are skipped.
        /// </summary>
        private static VCardWebsiteType GetType(StringCollection profileTypeType)
        {
            VCardWebsiteType types = VCardWebsiteType.None;
            foreach (String type in profileTypeType)
            {
                if (WebsiteTypeMap.ContainsKey(type))
                {
                    types |= WebsiteTypeMap[type];
                }
            }
            return types;
        }
    }
}
