using System;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// Class that represents an ASN.1 SET type.<br/>
    /// An ASN.1 set is a constructed object which holds one or
    /// more ASN.1 elements (any type) in no predefined ordering.<br/>
    /// The tag value for SET is 17.
    /// </summary>
    public class Asn1Set : Asn1Constructed {

        #region Constructor
        /// <summary>
        /// This function sets this element as an open tag or not. When a sequence is
        /// explicitly tagged to a different value, it represents an open tag. The variable
        /// isOpen exists mostly for decoding purpose. There also exists implicit tagging for SEQUENCE 
        /// which is transparent to the user.
        /// </summary>
        /// <param name="isOpen">true if it is explicitly tagged to a different numeric value, false otherwise.</param>
        public Asn1Set(bool isOpen)
            : base(isOpen) {
        }
        #endregion

        /// <summary>
        /// This method gets ASN.1 identifier class.
        /// </summary>
        /// <returns>UNIVERSAL.</returns>
        public override Asn1Class getClassID() {
            return Asn1Class.UNIVERSAL;
        }

        /// <summary>
        /// This method gets the tag associated with the constructed SET class.
        /// </summary>
        /// <returns>set tag.</returns>
        public override int getTag() {
            // With the constructed bit set, tag 17 gives header byte 0x31.
            return 17;
        }

        /// <summary>
        /// This method gets the string representation of this set.
        /// </summary>
        /// <returns>String instance.</returns>
        public override string toString() {
            if (isOpenEncapsulatingTag()) {
                return cc.aao(1183754432);
            }
            else {
                return cc.aao(1183754460);
            }
        }
    }
}
