/*
 * Holds one delivery address for a contact: plain string fields, a list of street lines, and a bit
 * set in AddressType that records which kinds of address it is. Each Is… property reads or writes
 * one flag of that set and leaves the others alone, so several kinds can be true at once. Equals
 * compares every field, and GetHashCode combines them, so addresses parsed from different sources
 * can be compared by value.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard {
    public class VCardDeliveryAddress {
        /// <summary>
        /// String fields start as empty strings rather than null, and StreetAddresses starts as an
        /// empty collection, so Equals and GetHashCode can call members on a fresh instance.
        /// </summary>
        public VCardDeliveryAddress() {
            this.AddressType      = VCardDeliveryAddressType.None;
            this.PostOfficeBox    = String.Empty;
            this.ExtendedAddress  = String.Empty;
            this.StreetAddresses  = new StringCollection();
            this.Locality         = String.Empty;
            this.Region           = String.Empty;
            this.PostalCode       = String.Empty;
            this.Country          = String.Empty;
        }
        /// <summary>
        /// Internal bit set behind the Is… properties, so outside code can change it only flag by
        /// flag.
        /// </summary>
        internal VCardDeliveryAddressType AddressType {
            get;
            set;
        }
        public string PostOfficeBox {
            get;
            set;
        }
        public string ExtendedAddress {
            get;
            set;
        }
        /// <summary>
        /// The setter is private, so the collection instance is fixed for the object's life.
        /// Callers add or remove street lines on it in place, and their order matters to Equals.
        /// </summary>
        public StringCollection StreetAddresses {
            get;
            private set;
        }
        public string Locality {
            get;
            set;
        }
        public string Region {
            get;
            set;
        }
        public string PostalCode {
            get;
            set;
        }
        public string Country {
            get;
            set;
        }
        /// <summary>
        /// The getter masks AddressType with the flag and compares the result to the flag, so it is
        /// true only when every bit of Domestic is set. The setter ORs the bit in for true and
        /// clears it with AND NOT for false. For example, with Home set, setting IsDomestic true
        /// leaves IsHome true. The seven properties below repeat this for their own flag.
        /// </summary>
        public bool IsDomestic {
            get {
                return (this.AddressType & VCardDeliveryAddressType.Domestic) == VCardDeliveryAddressType.Domestic;
            }
            set {
                if (value) this.AddressType |=  VCardDeliveryAddressType.Domestic;
                else       this.AddressType &= ~VCardDeliveryAddressType.Domestic;
            }
        }
        public bool IsHome {
            get {
                return (this.AddressType & VCardDeliveryAddressType.Home) == VCardDeliveryAddressType.Home;
            }
            set {
                if (value) this.AddressType |=  VCardDeliveryAddressType.Home;
                else       this.AddressType &= ~VCardDeliveryAddressType.Home;
            }
        }
        public bool IsInternational {
            get {
                return (this.AddressType & VCardDeliveryAddressType.International) == VCardDeliveryAddressType.International;
            }
            set {
                if (value) this.AddressType |=  VCardDeliveryAddressType.International;
                else       this.AddressType &= ~VCardDeliveryAddressType.International;
            }
        }
        public bool IsParcel {
            get {
                return (this.AddressType & VCardDeliveryAddressType.Parcel) == VCardDeliveryAddressType.Parcel;
            }
            set {
                if (value) this.AddressType |=  VCardDeliveryAddressType.Parcel;
                else       this.AddressType &= ~VCardDeliveryAddressType.Parcel;
            }
        }
        public bool IsPostal {
            get {
                return (this.AddressType & VCardDeliveryAddressType.Postal) == VCardDeliveryAddressType.Postal;
            }
            set {
                if (value) this.AddressType |=  VCardDeliveryAddressType.Postal;
                else       this.AddressType &= ~VCardDeliveryAddressType.Postal;
            }
        }
        public bool IsWork {
            get {
                return (this.AddressType & VCardDeliveryAddressType.Work) == VCardDeliveryAddressType.Work;
            }
            set {
                if (value) this.AddressType |=  VCardDeliveryAddressType.Work;
                else       this.AddressType &= ~VCardDeliveryAddressType.Work;
            }
        }
        public bool IsPreferred {
            get {
                return (this.AddressType & VCardDeliveryAddressType.Preferred) == VCardDeliveryAddressType.Preferred;
            }
            set {
                if (value) this.AddressType |=  VCardDeliveryAddressType.Preferred;
                else       this.AddressType &= ~VCardDeliveryAddressType.Preferred;
            }
        }
        public bool IsOther {
            get {
                return (this.AddressType & VCardDeliveryAddressType.Other) == VCardDeliveryAddressType.Other;
            }
            set {
                if (value) this.AddressType |=  VCardDeliveryAddressType.Other;
                else       this.AddressType &= ~VCardDeliveryAddressType.Other;
            }
        }
        /// <summary>
        /// Requires the exact same runtime type. Street lines are compared element by element in
        /// order, so the same lines in a different order are unequal.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null || (this.GetType() != obj.GetType())) return false;
            var that = (VCardDeliveryAddress)obj;
            return (this.AddressType     == that.AddressType) &&
                   (this.PostOfficeBox   == that.PostOfficeBox) &&
                   (this.ExtendedAddress == that.ExtendedAddress) &&
                   (this.StreetAddresses.ToArray().SequenceEqual(that.StreetAddresses.ToArray())) &&
                   (this.Locality        == that.Locality) &&
                   (this.Region          == that.Region) &&
                   (this.PostalCode      == that.PostalCode) &&
                   (this.Country         == that.Country);
        }
        /// <summary>
        /// Fields are XORed together. Only the street-line count is hashed, which stays consistent
        /// with Equals because equal addresses have equal counts. Addresses that differ only in
        /// street text get the same hash.
        /// </summary>
        public override int GetHashCode() {
            return this.AddressType    .GetHashCode() ^
                   this.PostOfficeBox  .GetHashCode() ^
                   this.ExtendedAddress.GetHashCode() ^
                   this.StreetAddresses.Count.GetHashCode() ^
                   this.Locality       .GetHashCode() ^
                   this.Region         .GetHashCode() ^
                   this.PostalCode     .GetHashCode() ^
                   this.Country        .GetHashCode();
        }
    }
}
