/*
 * Holds one email address string and a flag set, EmailType, that tags the address with one or more
 * kinds, such as home, work, preferred or one of several mail-system types. Each Is… property
 * reads or writes one bit of that set and leaves the rest alone, so any combination can be stored.
 * A new instance starts with the Internet flag set. Equals and GetHashCode treat two instances as
 * equal only when both the address text and the whole flag set match.
 */
namespace AltaZa.VCard {
    public class VCardEmailAddress {
        /// <summary>
        /// The flag set does not start at None: IsInternet reads true on a new instance until a
        /// caller sets it false.
        /// </summary>
        public VCardEmailAddress() {
            this.EmailAddress = string.Empty;
            this.EmailType    = VCardEmailAddressType.Internet;
        }
        /// <summary>
        /// Stored as given, with no format check here. The empty-string default keeps GetHashCode
        /// working on a new instance.
        /// </summary>
        public string EmailAddress {
            get;
            set;
        }
        /// <summary>
        /// Internal bit set; the public surface changes it only through the flag properties, one
        /// bit per property.
        /// </summary>
        internal VCardEmailAddressType EmailType {
            get;
            set;
        }
        /// <summary>
        /// The constructor sets Internet, and marking the address as another mail-system type does
        /// not clear it. A caller who wants only that type must also set IsInternet false. The
        /// getter tests that all bits of the flag are present; the setter ORs in or masks out the
        /// one bit.
        /// </summary>
        public bool IsInternet {
            get {
                return (this.EmailType & VCardEmailAddressType.Internet) == VCardEmailAddressType.Internet;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.Internet;
                else       this.EmailType &= ~VCardEmailAddressType.Internet;
            }
        }
        /// <summary>
        /// Same read-one-bit, write-one-bit pattern as IsInternet; the remaining properties in this
        /// class repeat it for their own flag.
        /// </summary>
        public bool IsAol {
            get {
                return (this.EmailType & VCardEmailAddressType.Aol) == VCardEmailAddressType.Aol;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.Aol;
                else       this.EmailType &= ~VCardEmailAddressType.Aol;
            }
        }
        public bool IsApplelink {
            get {
                return (this.EmailType & VCardEmailAddressType.Applelink) == VCardEmailAddressType.Applelink;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.Applelink;
                else       this.EmailType &= ~VCardEmailAddressType.Applelink;
            }
        }
        public bool IsAttMail {
            get {
                return (this.EmailType & VCardEmailAddressType.AttMail) == VCardEmailAddressType.AttMail;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.AttMail;
                else       this.EmailType &= ~VCardEmailAddressType.AttMail;
            }
        }
        public bool IsCompuServe {
            get {
                return (this.EmailType & VCardEmailAddressType.CompuServe) == VCardEmailAddressType.CompuServe;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.CompuServe;
                else       this.EmailType &= ~VCardEmailAddressType.CompuServe;
            }
        }
        public bool IsEWorld {
            get {
                return (this.EmailType & VCardEmailAddressType.EWorld) == VCardEmailAddressType.EWorld;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.EWorld;
                else       this.EmailType &= ~VCardEmailAddressType.EWorld;
            }
        }
        public bool IsIbmMail {
            get {
                return (this.EmailType & VCardEmailAddressType.IbmMail) == VCardEmailAddressType.IbmMail;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.IbmMail;
                else       this.EmailType &= ~VCardEmailAddressType.IbmMail;
            }
        }
        public bool IsMciMail {
            get {
                return (this.EmailType & VCardEmailAddressType.MciMail) == VCardEmailAddressType.MciMail;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.MciMail;
                else       this.EmailType &= ~VCardEmailAddressType.MciMail;
            }
        }
        public bool IsPowerShare {
            get {
                return (this.EmailType & VCardEmailAddressType.PowerShare) == VCardEmailAddressType.PowerShare;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.PowerShare;
                else       this.EmailType &= ~VCardEmailAddressType.PowerShare;
            }
        }
        public bool IsProdigy {
            get {
                return (this.EmailType & VCardEmailAddressType.Prodigy) == VCardEmailAddressType.Prodigy;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.Prodigy;
                else       this.EmailType &= ~VCardEmailAddressType.Prodigy;
            }
        }
        public bool IsTelex {
            get {
                return (this.EmailType & VCardEmailAddressType.Telex) == VCardEmailAddressType.Telex;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.Telex;
                else       this.EmailType &= ~VCardEmailAddressType.Telex;
            }
        }
        public bool IsX400 {
            get {
                return (this.EmailType & VCardEmailAddressType.X400) == VCardEmailAddressType.X400;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.X400;
                else       this.EmailType &= ~VCardEmailAddressType.X400;
            }
        }
        /// <summary>
        /// Location and preference flags share the bit set with the mail-system flags. For example,
        /// IsWork and IsPreferred can both be true on an address that is also IsInternet.
        /// </summary>
        public bool IsHome {
            get {
                return (this.EmailType & VCardEmailAddressType.Home) == VCardEmailAddressType.Home;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.Home;
                else       this.EmailType &= ~VCardEmailAddressType.Home;
            }
        }
        public bool IsWork {
            get {
                return (this.EmailType & VCardEmailAddressType.Work) == VCardEmailAddressType.Work;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.Work;
                else       this.EmailType &= ~VCardEmailAddressType.Work;
            }
        }
        public bool IsPreferred {
            get {
                return (this.EmailType & VCardEmailAddressType.Preferred) == VCardEmailAddressType.Preferred;
            }
            set {
                if (value) this.EmailType |=  VCardEmailAddressType.Preferred;
                else       this.EmailType &= ~VCardEmailAddressType.Preferred;
            }
        }
        /// <summary>
        /// Requires the same runtime type. EmailType is compared as a whole bit set, so an address
        /// with an extra Preferred flag does not equal the same address without it. String == is
        /// ordinal and case-sensitive, so addresses that differ only in letter case are unequal.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null || (this.GetType() != obj.GetType())) return false;
            var that = (VCardEmailAddress)obj;
            return (this.EmailAddress == that.EmailAddress) &&
                   (this.EmailType    == that.EmailType);
        }
        /// <summary>
        /// XOR of the address hash and the flag hash, matching the two members Equals compares.
        /// </summary>
        public override int GetHashCode() {
            return this.EmailAddress.GetHashCode() ^
                   this.EmailType   .GetHashCode();
        }
    }
}
