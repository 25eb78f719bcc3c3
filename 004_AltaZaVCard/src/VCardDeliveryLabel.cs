/*
 * Holds a formatted delivery label as one free-text string, tagged with the same delivery-address
 * flags as a structured address. The flag properties each read or write one bit of AddressType and
 * leave the other bits as they are. Equals and GetHashCode use the label text together with the
 * full flag set.
 */
using System;

namespace AltaZa.VCard {
    public class VCardDeliveryLabel {
        /// <summary>
        /// Label starts empty rather than null, which GetHashCode relies on when it calls
        /// Label.GetHashCode on a new instance.
        /// </summary>
        public VCardDeliveryLabel() {
            this.AddressType = VCardDeliveryAddressType.None;
            this.Label       = String.Empty;
        }
        /// <summary>
        /// Internal flag set; outside code sees it only through the Is… properties below, each of
        /// which owns one bit.
        /// </summary>
        internal VCardDeliveryAddressType AddressType {
            get;
            set;
        }
        public string Label {
            get;
            set;
        }
        /// <summary>
        /// The getter is true only when all bits of Domestic are set in AddressType; the setter ORs
        /// the bit in for true and masks it out for false. For example, setting IsWork true and
        /// then IsDomestic true keeps both flags, and setting IsDomestic false afterwards removes
        /// only Domestic. The seven properties that follow repeat this for their own flag.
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
        /// Runtime types must match exactly. Labels with the same text but different flags, such as
        /// one also marked preferred, are unequal.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null || (this.GetType() != obj.GetType())) return false;
            var that = (VCardDeliveryLabel)obj;
            return (this.AddressType == that.AddressType) &&
                   (this.Label       == that.Label      );
        }
        /// <summary>
        /// XOR of the two hashes; it stays consistent with Equals because both use the same two
        /// members.
        /// </summary>
        public override int GetHashCode() {
            return this.AddressType.GetHashCode() ^
                   this.Label      .GetHashCode();
        }
    }
}
