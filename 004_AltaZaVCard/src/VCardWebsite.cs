/*
 * Holds one website URI, fixed at construction, and a flag set recording whether it is a home,
 * work, preferred or other site. Each of the four flag properties sets or clears one bit of
 * WebsiteType and leaves the others unchanged. Equals and GetHashCode use the URI together with
 * the whole flag set.
 */
using System;

namespace AltaZa.VCard {
    public class VCardWebsite {
        public VCardWebsite(Uri website) {
            this.WebsiteType = VCardWebsiteType.None;
            this.Website     = website;
        }
        internal VCardWebsiteType WebsiteType {
            get;
            set;
        }
        public Uri Website {
            get;
            private set;
        }
        /// <summary>
        /// True only when every bit of Home is present. Setting it false masks out just this bit,
        /// so IsWork and IsPreferred are unaffected. The three properties below repeat this for
        /// their own flag.
        /// </summary>
        public bool IsHome {
            get {
                return (this.WebsiteType & VCardWebsiteType.Home) == VCardWebsiteType.Home;
            }
            set {
                if (value) this.WebsiteType |=  VCardWebsiteType.Home;
                else       this.WebsiteType &= ~VCardWebsiteType.Home;
            }
        }
        public bool IsWork {
            get {
                return (this.WebsiteType & VCardWebsiteType.Work) == VCardWebsiteType.Work;
            }
            set {
                if (value) this.WebsiteType |=  VCardWebsiteType.Work;
                else       this.WebsiteType &= ~VCardWebsiteType.Work;
            }
        }
        public bool IsPreferred {
            get {
                return (this.WebsiteType & VCardWebsiteType.Preferred) == VCardWebsiteType.Preferred;
            }
            set {
                if (value) this.WebsiteType |=  VCardWebsiteType.Preferred;
                else       this.WebsiteType &= ~VCardWebsiteType.Preferred;
            }
        }
        public bool IsOther {
            get {
                return (this.WebsiteType & VCardWebsiteType.Other) == VCardWebsiteType.Other;
            }
            set {
                if (value) this.WebsiteType |=  VCardWebsiteType.Other;
                else       this.WebsiteType &= ~VCardWebsiteType.Other;
            }
        }
        public override bool Equals(object obj) {
            if (obj == null || (this.GetType() != obj.GetType())) return false;
            var that = (VCardWebsite)obj;
            // Uri overloads ==, so two separately built Uri objects for the same address compare
            // equal here rather than by reference.
            return (this.Website     == that.Website) &&
                   (this.WebsiteType == that.WebsiteType);
        }
        public override int GetHashCode() {
            return this.Website    .GetHashCode() ^
                   this.WebsiteType.GetHashCode();
        }
    }
}
