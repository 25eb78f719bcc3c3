/*
 * Holds one parsed vCard 3.0 content line for the translators: the property name, the LANGUAGE,
 * ENCODING and VALUE parameters, the TYPE parameter values and the raw value text the translators
 * then parse. Every field starts as None or empty, which is the state the translators'
 * ValidateIsEmpty checks are called on when a line may not carry that parameter.
 */
using System;
using System.Configuration;

namespace AltaZa.VCard
{
    /// <summary>
    /// Supporting VersitDotOrg / vCard Version 3.0
    /// See RFC-2425, RFC-2426 
    /// </summary>
    internal class VCardVer3ContentLine
    {
        public VCardVer3ContentLine()
        {
            ProfileTypeName = VCardVer3ProfileTypeName.None;
            TypeParameterLanguage = String.Empty;
            TypeParameterEncoding = VCardVer3ParameterTypeEncoding.None;
            TypeParameterValue = VCardVer3ParameterTypeValue.None;
            ProfileTypeType = new CommaDelimitedStringCollection();
            ProfileTypeValue = String.Empty;
        }

        public VCardVer3ProfileTypeName ProfileTypeName { get; set; }
        public String TypeParameterLanguage { get; set; }
        public VCardVer3ParameterTypeEncoding TypeParameterEncoding { get; set; }
        public VCardVer3ParameterTypeValue TypeParameterValue { get; set; }
        public CommaDelimitedStringCollection ProfileTypeType { get; set; }
        public String ProfileTypeValue { get;  set; }
    }
}
