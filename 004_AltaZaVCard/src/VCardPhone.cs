namespace AltaZa.VCard {
    /// <summary>
    /// A telephone number with its types; a new phone has no type set.
    /// </summary>
    public class VCardPhone {
        public VCardPhone() {
            this.FullNumber = string.Empty;
            this.PhoneType  = VCardPhoneType.None;
        }
        public string FullNumber {
            get;
            set;
        }
        /// <summary>
        /// Flag word behind the Is* properties; each property reads or toggles one bit.
        /// </summary>
        internal VCardPhoneType PhoneType {
            get;
            set;
        }
        public bool IsHome {
            get {
                return (this.PhoneType & VCardPhoneType.Home) == VCardPhoneType.Home;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Home;
                else       this.PhoneType &= ~VCardPhoneType.Home;
            }
        }
        public bool IsMessagingService {
            get {
                return (this.PhoneType & VCardPhoneType.MessagingService) == VCardPhoneType.MessagingService;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.MessagingService;
                else       this.PhoneType &= ~VCardPhoneType.MessagingService;
            }
        }
        public bool IsWork {
            get {
                return (this.PhoneType & VCardPhoneType.Work) == VCardPhoneType.Work;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Work;
                else       this.PhoneType &= ~VCardPhoneType.Work;
            }
        }
        public bool IsPreferred {
            get {
                return (this.PhoneType & VCardPhoneType.Preferred) == VCardPhoneType.Preferred;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Preferred;
                else       this.PhoneType &= ~VCardPhoneType.Preferred;
            }
        }
        public bool IsVoice {
            get {
                return (this.PhoneType & VCardPhoneType.Voice) == VCardPhoneType.Voice;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Voice;
                else       this.PhoneType &= ~VCardPhoneType.Voice;
            }
        }
        public bool IsFax {
            get {
                return (this.PhoneType & VCardPhoneType.Fax) == VCardPhoneType.Fax;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Fax;
                else       this.PhoneType &= ~VCardPhoneType.Fax;
            }
        }
        public bool IsCellular {
            get {
                return (this.PhoneType & VCardPhoneType.Cellular) == VCardPhoneType.Cellular;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Cellular;
                else       this.PhoneType &= ~VCardPhoneType.Cellular;
            }
        }
        public bool IsVideo {
            get {
                return (this.PhoneType & VCardPhoneType.Video) == VCardPhoneType.Video;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Video;
                else       this.PhoneType &= ~VCardPhoneType.Video;
            }
        }
        public bool IsPager {
            get {
                return (this.PhoneType & VCardPhoneType.Pager) == VCardPhoneType.Pager;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Pager;
                else       this.PhoneType &= ~VCardPhoneType.Pager;
            }
        }
        public bool IsBBS {
            get {
                return (this.PhoneType & VCardPhoneType.BBS) == VCardPhoneType.BBS;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.BBS;
                else       this.PhoneType &= ~VCardPhoneType.BBS;
            }
        }
        public bool IsModem {
            get {
                return (this.PhoneType & VCardPhoneType.Modem) == VCardPhoneType.Modem;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Modem;
                else       this.PhoneType &= ~VCardPhoneType.Modem;
            }
        }
        public bool IsCar {
            get {
                return (this.PhoneType & VCardPhoneType.Car) == VCardPhoneType.Car;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Car;
                else       this.PhoneType &= ~VCardPhoneType.Car;
            }
        }
        public bool IsISDN {
            get {
                return (this.PhoneType & VCardPhoneType.ISDN) == VCardPhoneType.ISDN;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.ISDN;
                else       this.PhoneType &= ~VCardPhoneType.ISDN;
            }
        }
        public bool IsPCS {
            get {
                return (this.PhoneType & VCardPhoneType.PCS) == VCardPhoneType.PCS;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.PCS;
                else       this.PhoneType &= ~VCardPhoneType.PCS;
            }
        }
        public bool IsMain {
            get {
                return (this.PhoneType & VCardPhoneType.Main) == VCardPhoneType.Main;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Main;
                else       this.PhoneType &= ~VCardPhoneType.Main;
            }
        }
        public bool IsIPhone {
            get {
                return (this.PhoneType & VCardPhoneType.IPhone) == VCardPhoneType.IPhone;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.IPhone;
                else       this.PhoneType &= ~VCardPhoneType.IPhone;
            }
        }
        public bool IsOther {
            get {
                return (this.PhoneType & VCardPhoneType.Other) == VCardPhoneType.Other;
            }
            set {
                if (value) this.PhoneType |=  VCardPhoneType.Other;
                else       this.PhoneType &= ~VCardPhoneType.Other;
            }
        }
        /// <summary>
        /// Exact type match is required, and the number compares case-sensitively.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null || (this.GetType() != obj.GetType())) return false;
            var that = (VCardPhone)obj;
            return (this.FullNumber == that.FullNumber) &&
                   (this.PhoneType  == that.PhoneType);
        }
        /// <summary>
        /// FullNumber must not be null here or GetHashCode throws.
        /// </summary>
        public override int GetHashCode() {
            return this.FullNumber.GetHashCode() ^
                   this.PhoneType .GetHashCode();
        }
    }
}
