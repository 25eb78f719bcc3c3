/*
 * Holds every field of one contact as read from or written to a vCard. The constructor gives each
 * text field an empty string and each multi-valued field a new empty collection. It sets the birth
 * date, revision date, time zone and geo coordinate to null and Gender to Unknown, so code filling
 * a contact can add to any collection without a null check. Collection properties have private
 * setters: the collection created here stays with the contact, and translators such as those for
 * N, ADR and CATEGORIES append to it rather than replace it.
 */
using System;
using System.Collections.Specialized;
using AltaZa.Util;

namespace AltaZa.VCard
{
    public class VCardContact
    {
        public VCardContact()
        {
            DisplayName = String.Empty;
            FormattedName = String.Empty;
            FamilyName = String.Empty;
            GivenName = String.Empty;
            AdditionalNames = new StringCollection();
            HonorificPrefixes = new StringCollection();
            HonorificSuffixes = new StringCollection();
            Nicknames = new StringCollection();
            Photos = new VCardPhotoCollection();
            // Null here means the card gave no birthday; null means the same for the time zone,
            // geo coordinate and revision date below.
            BirthDate = null;
            DeliveryAddresses = new VCardDeliveryAddressCollection();
            DeliveryLabels = new VCardDeliveryLabelCollection();
            Phones = new VCardPhoneCollection();
            EmailAddresses = new VCardEmailAddressCollection();
            Mailer = String.Empty;
            TimeZone = null;
            GeoCoordinate = null;
            Title = String.Empty;
            Role = String.Empty;
            Organization = new StringCollection();
            Categories = new StringCollection();
            Notes = new VCardNoteCollection();
            ProductId = String.Empty;
            RevisionDate = null;
            UniqueId = String.Empty;
            Websites = new VCardWebsiteCollection();
            // Unknown, rather than null, marks a contact whose card gave no gender.
            Gender = VCardGender.Unknown;
        }

        public String DisplayName { get; set; }
        public String FormattedName { get; set; }
        public String FamilyName { get; set; }
        public String GivenName { get; set; }
        /// <summary>
        /// Callers change the contents of these collections but never the instance, so a reference
        /// taken to one stays attached to this contact.
        /// </summary>
        public StringCollection AdditionalNames { get; private set; }
        public StringCollection HonorificPrefixes { get; private set; }
        public StringCollection HonorificSuffixes { get; private set; }
        public StringCollection Nicknames { get; private set; }
        public VCardPhotoCollection Photos { get; private set; }
        public TimeAvailabilityIndicationDateTime BirthDate { get; set; }
        public VCardDeliveryAddressCollection DeliveryAddresses { get; private set; }
        public VCardDeliveryLabelCollection DeliveryLabels { get; private set; }
        public VCardPhoneCollection Phones { get; private set; }
        public VCardEmailAddressCollection EmailAddresses { get; private set; }
        public String Mailer { get; set; }
        public VCardTimeZone TimeZone { get; set; }
        public GeoCoordinate GeoCoordinate { get; set; }
        public String Title { get; set; }
        public String Role { get; set; }
        public StringCollection Organization { get; private set; }
        public StringCollection Categories { get; private set; }
        public VCardNoteCollection Notes { get; private set; }
        public String ProductId { get; set; }
        public TimeAvailabilityIndicationDateTime RevisionDate { get; set; }
        public String UniqueId { get; set; }
        public VCardWebsiteCollection Websites { get; private set; }
        public VCardGender Gender { get; set; }
    }
}
