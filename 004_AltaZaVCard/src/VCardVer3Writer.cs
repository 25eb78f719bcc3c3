/*
 * Serialises a VCardContact as a vCard 3.0 card. Write creates a VCardVer3Builder and runs the
 * AddBuilder_ methods in a fixed order, which is the order properties appear in the output; each
 * appends zero or more content lines whose values are encoded by VCardVer3ValueBuilder and whose
 * TYPE parameters come from enum flags through the static maps. The card goes to the TextWriter
 * only after every line is built, so a validation exception in any step means that call writes
 * nothing. FN and N are always emitted; single-valued properties are skipped when null, empty or
 * Unknown, and collection-backed ones give one line per item or none.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Collections.Specialized;

namespace AltaZa.VCard
{
    public class VCardVer3Writer
    {
        /// <summary>
        /// Every later Write call sends its card to this writer.
        /// </summary>
        public VCardVer3Writer(TextWriter textWriter)
        {
            TextWriter = textWriter;
        }

        /// <summary>
        /// Each call starts with a new builder, so nothing carries over between calls on the same
        /// writer.
        /// </summary>
        public void Write(VCardContact contact)
        {
            var builder = new VCardVer3Builder();
            AddBuilder_NAME(contact, builder);
            AddBuilder_FN(contact, builder);
            AddBuilder_N(contact, builder);
            AddBuilder_NICKNAME(contact, builder);
            AddBuilder_PHOTO(contact, builder);
            AddBuilder_BDAY(contact, builder);
            AddBuilder_ADR(contact, builder);
            AddBuilder_LABEL(contact, builder);
            AddBuilder_TEL(contact, builder);
            AddBuilder_EMAIL(contact, builder);
            AddBuilder_MAILER(contact, builder);
            AddBuilder_TZ(contact, builder);
            AddBuilder_GEO(contact, builder);
            AddBuilder_TITLE(contact, builder);
            AddBuilder_ROLE(contact, builder);
            AddBuilder_ORG(contact, builder);
            AddBuilder_CATEGORIES(contact, builder);
            AddBuilder_NOTE(contact, builder);
            AddBuilder_PRODID(contact, builder);
            AddBuilder_REV(contact, builder);
            AddBuilder_UID(contact, builder);
            AddBuilder_URL(contact, builder);
            AddBuilder_XGENDER(contact, builder);            
            // Runs last so all validation above has finished before any output.
            builder.WriteTo(TextWriter);
        }
        
        /// <summary>
        /// NAME comes from DisplayName and is omitted when that is null or empty.
        /// </summary>
        static void AddBuilder_NAME(VCardContact contact, VCardVer3Builder builder)
        {
            if (string.IsNullOrEmpty(contact.DisplayName)) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            { 
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Name,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contact.DisplayName)
                }
            });
        }

        /// <summary>
        /// FN is emitted unconditionally; a null FormattedName becomes an empty value rather than
        /// skipping the line.
        /// </summary>
        static void AddBuilder_FN(VCardContact contact, VCardVer3Builder builder)
        {
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Fn,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contact.FormattedName ?? string.Empty)
                }
            });
        }

        /// <summary>
        /// N always has five semicolon-separated components: family name, given name, additional
        /// names, honorific prefixes, honorific suffixes. Family and given names are wrapped as
        /// one-item collections with null turned into empty, so a contact with only GivenName "Ann"
        /// gets an empty family component and a given component of "Ann". The multi-valued parts
        /// are checked first, so a null or empty entry throws ArgumentException before the line is
        /// added.
        /// </summary>
        static void AddBuilder_N(VCardContact contact, VCardVer3Builder builder)
        {
            ValidateDoesNotContainEmptyString(contact.AdditionalNames);
            ValidateDoesNotContainEmptyString(contact.HonorificPrefixes);
            ValidateDoesNotContainEmptyString(contact.HonorificSuffixes);
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.N,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromSemicolonAndCommaDelimitedStructuredTextValue(
                        new [] { new StringCollection { contact.FamilyName ?? string.Empty }, //Mandatory
                                 new StringCollection { contact.GivenName ?? string.Empty }, //Mandatory
                                 contact.AdditionalNames, 
                                 contact.HonorificPrefixes, 
                                 contact.HonorificSuffixes })
                }
            });
        }

        /// <summary>
        /// Skipped when there are no nicknames; otherwise all entries, which must be non-empty,
        /// form one comma-delimited value.
        /// </summary>
        static void AddBuilder_NICKNAME(VCardContact contact, VCardVer3Builder builder)
        {
            if (contact.Nicknames.Count == 0) return;
            ValidateDoesNotContainEmptyString(contact.Nicknames);
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Nickname,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromCommaDelimitedStructuredTextValue(contact.Nicknames)
                }
            });
        }

        /// <summary>
        /// Each photo becomes its own PHOTO line. A binary photo gets the B encoding, no VALUE
        /// parameter and its Bytes as the value; any other photo gets VALUE uri, no encoding and
        /// its Url. TYPE is added only for a non-empty Type, in a new collection per line.
        /// </summary>
        static void AddBuilder_PHOTO(VCardContact contact, VCardVer3Builder builder)
        { 
            foreach(var contactPhoto in contact.Photos)
            {
                builder.ContentLines.Add(new VCardVer3ContentLineBuilder
                {
                    ContentLine = new VCardVer3ContentLine
                    {
                        ProfileTypeName = VCardVer3ProfileTypeName.Photo,
                        TypeParameterEncoding = contactPhoto.IsInBinaryFormat ? VCardVer3ParameterTypeEncoding.B : VCardVer3ParameterTypeEncoding.None,
                        TypeParameterValue = contactPhoto.IsInBinaryFormat ? VCardVer3ParameterTypeValue.None : VCardVer3ParameterTypeValue.Uri,
                        ProfileTypeType = !string.IsNullOrEmpty(contactPhoto.Type) ? new CommaDelimitedStringCollection { contactPhoto.Type } : new CommaDelimitedStringCollection(),
                        ProfileTypeValue = contactPhoto.IsInBinaryFormat ? VCardVer3ValueBuilder.FromBinaryValue(contactPhoto.Bytes) : VCardVer3ValueBuilder.FromUriValue(contactPhoto.Url)
                    }
                });
            }
        }

        /// <summary>
        /// TimeAvailable chooses between a date-time value and a date-only value built from the
        /// same DateTime.
        /// </summary>
        static void AddBuilder_BDAY(VCardContact contact, VCardVer3Builder builder)
        {
            if (contact.BirthDate == null) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.BDay,
                    ProfileTypeValue = contact.BirthDate.TimeAvailable ? VCardVer3ValueBuilder.FromDateTimeValue(contact.BirthDate.DateTime) :
                        VCardVer3ValueBuilder.FromDateValue(contact.BirthDate.DateTime)
                }
            });
        }

        /// <summary>
        /// One ADR line per address with seven semicolon-separated components: post office box,
        /// extended address, street addresses, locality, region, postal code, country. Only the
        /// street component takes a whole collection and so can carry several values; the rest are
        /// wrapped as one-item collections.
        /// </summary>
        static void AddBuilder_ADR(VCardContact contact, VCardVer3Builder builder)
        { 
            foreach(var contactDeliveryAddress in contact.DeliveryAddresses)
            {
                builder.ContentLines.Add(new VCardVer3ContentLineBuilder
                {
                    ContentLine = new VCardVer3ContentLine
                    { 
                        ProfileTypeName = VCardVer3ProfileTypeName.Adr,
                        ProfileTypeType = GetDeliveryAddressTypes(contactDeliveryAddress.AddressType),
                        ProfileTypeValue = VCardVer3ValueBuilder.FromSemicolonAndCommaDelimitedStructuredTextValue(
                            new [] { new StringCollection { contactDeliveryAddress.PostOfficeBox },
                                     new StringCollection { contactDeliveryAddress.ExtendedAddress },
                                     contactDeliveryAddress.StreetAddresses,
                                     new StringCollection { contactDeliveryAddress.Locality },
                                     new StringCollection { contactDeliveryAddress.Region },
                                     new StringCollection { contactDeliveryAddress.PostalCode },
                                     new StringCollection { contactDeliveryAddress.Country } })
                    }
                });
            }
        }

        /// <summary>
        /// Splits the enum's ToString text on commas and maps each trimmed name, so a value whose
        /// text is "Home, Preferred" yields home and pref. None returns the shared empty
        /// collection, which then sits on every such content line, so it must not be added to. A
        /// name missing from DeliveryAddressTypeMap makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        static CommaDelimitedStringCollection GetDeliveryAddressTypes(VCardDeliveryAddressType deliveryAddressType)
        {
            if (deliveryAddressType == VCardDeliveryAddressType.None) return EmptyCommaDelimitedStringCollection;
            var types = new CommaDelimitedStringCollection();
            var separatedTypes = deliveryAddressType.ToString().Split(',');
            foreach (var type in separatedTypes)
                types.Add(DeliveryAddressTypeMap[type.Trim()]);
            return types;
        }

        /// <summary>
        /// One LABEL line per delivery label, using the same address-type mapping as ADR and
        /// writing the label as text.
        /// </summary>
        void AddBuilder_LABEL(VCardContact contact, VCardVer3Builder builder)
        {
            foreach(var contactDeliveryLabel in contact.DeliveryLabels)
            {
                builder.ContentLines.Add(new VCardVer3ContentLineBuilder
                {
                    ContentLine = new VCardVer3ContentLine
                    {
                        ProfileTypeName = VCardVer3ProfileTypeName.Label,
                        ProfileTypeType = GetDeliveryAddressTypes(contactDeliveryLabel.AddressType),
                        ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contactDeliveryLabel.Label)
                    }
                });
            }
        }

        /// <summary>
        /// One TEL line per phone; FullNumber goes through the phone-number encoder and the types
        /// through PhoneTypeMap.
        /// </summary>
        void AddBuilder_TEL(VCardContact contact, VCardVer3Builder builder)
        {
            foreach(var contactPhone in contact.Phones)
            {
                builder.ContentLines.Add(new VCardVer3ContentLineBuilder
                {
                    ContentLine = new VCardVer3ContentLine
                    {
                        ProfileTypeName = VCardVer3ProfileTypeName.Tel,
                        ProfileTypeType = GetPhoneTypes(contactPhone.PhoneType),
                        ProfileTypeValue = VCardVer3ValueBuilder.FromPhoneNumberValue(contactPhone.FullNumber)
                    }
                });
            }
        }

        /// <summary>
        /// Same split-and-map scheme as GetDeliveryAddressTypes, using PhoneTypeMap: text "Work,
        /// Cellular" yields work and cell.
        /// </summary>
        static CommaDelimitedStringCollection GetPhoneTypes(VCardPhoneType phoneType)
        {
            if (phoneType == VCardPhoneType.None) return EmptyCommaDelimitedStringCollection;
            var types = new CommaDelimitedStringCollection();
            var separatedTypes = phoneType.ToString().Split(',');
            foreach (var type in separatedTypes)
                types.Add(PhoneTypeMap[type.Trim()]);
            return types;
        }

        /// <summary>
        /// One EMAIL line per address, written as text, with types from EmailAddressTypeMap.
        /// </summary>
        void AddBuilder_EMAIL(VCardContact contact, VCardVer3Builder builder)
        {
            foreach(var contactEmailAddress in contact.EmailAddresses)
            {
                builder.ContentLines.Add(new VCardVer3ContentLineBuilder
                {
                    ContentLine = new VCardVer3ContentLine
                    {
                        ProfileTypeName = VCardVer3ProfileTypeName.Email,
                        ProfileTypeType = GetEmailTypes(contactEmailAddress.EmailType),
                        ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contactEmailAddress.EmailAddress)
                    }
                });
            }
        }

        /// <summary>
        /// Same scheme with EmailAddressTypeMap: text "Internet, Preferred" yields internet and
        /// pref.
        /// </summary>
        static CommaDelimitedStringCollection GetEmailTypes(VCardEmailAddressType emailType)
        {
            if (emailType == VCardEmailAddressType.None) return EmptyCommaDelimitedStringCollection;
            var types = new CommaDelimitedStringCollection();
            var separatedTypes = emailType.ToString().Split(',');
            foreach (var type in separatedTypes)
                types.Add(EmailAddressTypeMap[type.Trim()]);
            return types;
        }

        /// <summary>
        /// Written only when Mailer is non-empty.
        /// </summary>
        void AddBuilder_MAILER(VCardContact contact, VCardVer3Builder builder)
        {
            if (string.IsNullOrEmpty(contact.Mailer)) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Mailer,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contact.Mailer)
                }
            });
        }

        /// <summary>
        /// A UTC-offset time zone is written as a bare offset with no VALUE parameter; otherwise
        /// its Text is written with VALUE text. Nothing is written when TimeZone is null.
        /// </summary>
        void AddBuilder_TZ(VCardContact contact, VCardVer3Builder builder)
        {
            if (contact.TimeZone == null) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Tz,
                    TypeParameterValue = contact.TimeZone.IsUtcOffset ? VCardVer3ParameterTypeValue.None : VCardVer3ParameterTypeValue.Text,
                    ProfileTypeValue = contact.TimeZone.IsUtcOffset ? VCardVer3ValueBuilder.FromUtcOffsetValue(contact.TimeZone.UtcOffset) :
                        VCardVer3ValueBuilder.FromTextValue(contact.TimeZone.Text)
                }
            });
        }

        /// <summary>
        /// The whole coordinate is passed to the geo encoder; a null coordinate writes nothing.
        /// </summary>
        void AddBuilder_GEO(VCardContact contact, VCardVer3Builder builder)
        {
            if (contact.GeoCoordinate == null) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Geo,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromGeoValue(contact.GeoCoordinate)
                }
            });
        }

        /// <summary>
        /// Optional single-valued text, omitted when Title is null or empty.
        /// </summary>
        void AddBuilder_TITLE(VCardContact contact, VCardVer3Builder builder)
        {
            if (string.IsNullOrEmpty(contact.Title)) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Title,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contact.Title)
                }
            });
        }

        /// <summary>
        /// Optional single-valued text, omitted when Role is null or empty.
        /// </summary>
        void AddBuilder_ROLE(VCardContact contact, VCardVer3Builder builder)
        {
            if (string.IsNullOrEmpty(contact.Role)) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Role,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contact.Role)
                }
            });
        }

        /// <summary>
        /// One ORG line whose components are the Organization entries separated by semicolons;
        /// entries are not checked for emptiness here, unlike NICKNAME and CATEGORIES.
        /// </summary>
        void AddBuilder_ORG(VCardContact contact, VCardVer3Builder builder)
        {
            if (contact.Organization.Count == 0) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Org,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromSemicolonDelimitedStructuredTextValue(contact.Organization)
                }
            });
        }

        /// <summary>
        /// Entries must be non-empty and are joined into one comma-delimited value; an empty
        /// collection writes nothing.
        /// </summary>
        void AddBuilder_CATEGORIES(VCardContact contact, VCardVer3Builder builder)
        {
            if (contact.Categories.Count == 0) return;
            ValidateDoesNotContainEmptyString(contact.Categories);
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Categories,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromCommaDelimitedStructuredTextValue(contact.Categories)
                }
            });
        }

        /// <summary>
        /// Each note becomes a separate NOTE line carrying only its Note text.
        /// </summary>
        void AddBuilder_NOTE(VCardContact contact, VCardVer3Builder builder)
        {            
            foreach(var contactNote in contact.Notes)
            {
                builder.ContentLines.Add(new VCardVer3ContentLineBuilder
                {
                    ContentLine = new VCardVer3ContentLine
                    {
                        ProfileTypeName = VCardVer3ProfileTypeName.Note,
                        ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contactNote.Note)
                    }
                });
            }
        }

        /// <summary>
        /// Optional text, omitted when ProductId is null or empty.
        /// </summary>
        void AddBuilder_PRODID(VCardContact contact, VCardVer3Builder builder)
        {
            if (string.IsNullOrEmpty(contact.ProductId)) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.ProdId,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contact.ProductId)
                }
            });
        }

        /// <summary>
        /// Same date versus date-time choice as BDAY, driven by RevisionDate.TimeAvailable.
        /// </summary>
        void AddBuilder_REV(VCardContact contact, VCardVer3Builder builder)
        {
            if (contact.RevisionDate == null) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Rev,
                    ProfileTypeValue = contact.RevisionDate.TimeAvailable ? VCardVer3ValueBuilder.FromDateTimeValue(contact.RevisionDate.DateTime) :
                        VCardVer3ValueBuilder.FromDateValue(contact.RevisionDate.DateTime)
                }
            });
        }

        /// <summary>
        /// Optional text, omitted when UniqueId is null or empty.
        /// </summary>
        void AddBuilder_UID(VCardContact contact, VCardVer3Builder builder)
        {
            if (string.IsNullOrEmpty(contact.UniqueId)) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.Uid,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contact.UniqueId)
                }
            });
        }

        /// <summary>
        /// One URL line per website, written as a URI value with types from WebsiteTypeMap.
        /// </summary>
        void AddBuilder_URL(VCardContact contact, VCardVer3Builder builder)
        { 
            foreach(var website in contact.Websites)
            {
                builder.ContentLines.Add(new VCardVer3ContentLineBuilder
                {
                    ContentLine = new VCardVer3ContentLine
                    {
                        ProfileTypeName = VCardVer3ProfileTypeName.Url,
                        ProfileTypeType = GetWebsiteTypes(website.WebsiteType),
                        ProfileTypeValue = VCardVer3ValueBuilder.FromUriValue(website.Website)
                    }
                });
            }
        }

        /// <summary>
        /// Same split-and-map scheme with WebsiteTypeMap: text "Work, Preferred" yields work and
        /// pref.
        /// </summary>
        static CommaDelimitedStringCollection GetWebsiteTypes(VCardWebsiteType websiteType)
        {
            if (websiteType == VCardWebsiteType.None) return EmptyCommaDelimitedStringCollection;
            var types = new CommaDelimitedStringCollection();
            var separatedTypes = websiteType.ToString().Split(',');
            foreach (var type in separatedTypes)
                types.Add(WebsiteTypeMap[type.Trim()]);
            return types;
        }

        /// <summary>
        /// Unknown writes no X-GENDER line; any other value is written as its enum member name in
        /// plain text.
        /// </summary>
        void AddBuilder_XGENDER(VCardContact contact, VCardVer3Builder builder)
        {
            if (contact.Gender == VCardGender.Unknown) return;
            builder.ContentLines.Add(new VCardVer3ContentLineBuilder
            {
                ContentLine = new VCardVer3ContentLine
                {
                    ProfileTypeName = VCardVer3ProfileTypeName.XGender,
                    ProfileTypeValue = VCardVer3ValueBuilder.FromTextValue(contact.Gender.ToString())
                }
            });
        }

        /// <summary>
        /// Throws ArgumentException on the first null or empty entry; an empty collection passes.
        /// Because callers run it before adding their line, one bad entry aborts the whole Write.
        /// </summary>
        static void ValidateDoesNotContainEmptyString(StringCollection stringCollection)
        {
            foreach(var s in stringCollection)
            {
                if (string.IsNullOrEmpty(s))
                    throw new System.ArgumentException("Empty string is not allowed in a StringCollection");
            }
        }

        TextWriter TextWriter { get; set; }

        /// <summary>
        /// Keys are enum member names exactly as ToString produces them, matching the trimmed
        /// pieces split out in GetDeliveryAddressTypes; values are the TYPE tokens written to the
        /// card. Any member that can appear in a value needs an entry here.
        /// </summary>
        static readonly Dictionary<string, string> DeliveryAddressTypeMap = new Dictionary<string, string>
        {
            { VCardDeliveryAddressType.Domestic.ToString(), "dom" },
            { VCardDeliveryAddressType.International.ToString(), "intl" },
            { VCardDeliveryAddressType.Postal.ToString(), "postal" },
            { VCardDeliveryAddressType.Parcel.ToString(), "parcel" },
            { VCardDeliveryAddressType.Home.ToString(), "home" },
            { VCardDeliveryAddressType.Work.ToString(), "work" },
            { VCardDeliveryAddressType.Preferred.ToString(), "pref" },
            { VCardDeliveryAddressType.Other.ToString(), "other" }
        };

        /// <summary>
        /// Lookup for GetPhoneTypes, keyed by member name in the same way as
        /// DeliveryAddressTypeMap.
        /// </summary>
        static readonly Dictionary<string, string> PhoneTypeMap = new Dictionary<string, string>
        {
            { VCardPhoneType.Home.ToString(), "home" },
            { VCardPhoneType.MessagingService.ToString(), "msg" },
            { VCardPhoneType.Work.ToString(), "work" },
            { VCardPhoneType.Voice.ToString(), "voice" },
            { VCardPhoneType.Fax.ToString(), "fax" },
            { VCardPhoneType.Cellular.ToString(), "cell" },
            { VCardPhoneType.Video.ToString(), "video" },
            { VCardPhoneType.Pager.ToString(), "pager" },
            { VCardPhoneType.BBS.ToString(), "bbs" },
            { VCardPhoneType.Modem.ToString(), "modem" },
            { VCardPhoneType.Car.ToString(), "car" },
            { VCardPhoneType.ISDN.ToString(), "isdn" },
            { VCardPhoneType.PCS.ToString(), "pcs" },
            { VCardPhoneType.Preferred.ToString(), "pref" },
            { VCardPhoneType.IPhone.ToString(), "iphone" },
            { VCardPhoneType.Main.ToString(), "main" },
            { VCardPhoneType.Other.ToString(), "other" },
        };

        /// <summary>
        /// Lookup for GetEmailTypes, keyed by member name in the same way.
        /// </summary>
        static readonly Dictionary<string, string> EmailAddressTypeMap = new Dictionary<string, string>
        {
            { VCardEmailAddressType.Internet.ToString(), "internet" },
            { VCardEmailAddressType.Aol.ToString(), "aol" },
            { VCardEmailAddressType.Applelink.ToString(), "applelink" },
            { VCardEmailAddressType.AttMail.ToString(), "attmail" },
            { VCardEmailAddressType.CompuServe.ToString(), "compuserve" },
            { VCardEmailAddressType.EWorld.ToString(), "eworld" },
            { VCardEmailAddressType.IbmMail.ToString(), "ibmmail" },
            { VCardEmailAddressType.MciMail.ToString(), "mcimail" },
            { VCardEmailAddressType.PowerShare.ToString(), "powerShare" },
            { VCardEmailAddressType.Prodigy.ToString(), "prodigy" },
            { VCardEmailAddressType.Telex.ToString(), "telex" },
            { VCardEmailAddressType.X400.ToString(), "x400" },
            { VCardEmailAddressType.Home.ToString(), "home" },
            { VCardEmailAddressType.Work.ToString(), "work" },
            { VCardEmailAddressType.Preferred.ToString(), "pref" }
        };

        /// <summary>
        /// Lookup for GetWebsiteTypes, keyed by member name in the same way.
        /// </summary>
        static readonly Dictionary<string, string> WebsiteTypeMap = new Dictionary<string, string>
        {
            { VCardWebsiteType.Home.ToString(), "home" },
            { VCardWebsiteType.Work.ToString(), "work" },
            { VCardWebsiteType.Preferred.ToString(), "pref" },
            { VCardWebsiteType.Other.ToString(), "other" },
        };

        static readonly StringCollection EmptyStringCollection = new StringCollection();
        /// <summary>
        /// Single instance returned for None by the Get...Types helpers and so shared by many
        /// content lines.
        /// </summary>
        static readonly CommaDelimitedStringCollection EmptyCommaDelimitedStringCollection = new CommaDelimitedStringCollection();
    }
}
