using System;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// This class represents an ASN.1 SEQUENCE instance that stores an ordered set of heterogenous components that may
    /// also be ASN.1 types. For example
    /// <syntax>MyNumberList ::= SEQUENCE {
    /// range INTEGER,
    /// sum INTEGER,
    /// numArray SEQUENCE OF INTEGER
    ///
    /// Asn1Type getComponentByPosition(0) returns INTEGER
    /// etc.</syntax>
    /// </summary>
    public class Asn1Sequence : Asn1Constructed {

        #region Constructor
        /// <summary>
        /// This function sets this element as an open tag or not. When a sequence is
        /// explicitly tagged to a different value, it represents an open tag. The variable
        /// isOpen exists mostly for decoding purpose. There also exists implicit tagging for SEQUENCE 
        /// which is transparent to the user.
        /// </summary>
        /// <param name="isOpen">true if it is explicitly tagged to a different numeric value, false otherwise.</param>
        public Asn1Sequence(bool isOpen)
            : base(isOpen) {
        }
        #endregion

        /// <summary>
        /// Gets the ASN.1 identifier class.
        /// </summary>
        /// <returns></returns>
        public override Asn1Class getClassID() {
            return Asn1Class.UNIVERSAL;
        }

        /// <summary>
        /// This method gets the tag associated with the constructed SEQUENCE class.
        /// </summary>
        /// <returns></returns>
        public override int getTag() {
            // With the constructed bit set, tag 16 gives header byte 0x30.
            return 16;
        }

        /// <summary>
        /// This method gets the string representation of this sequence.
        /// </summary>
        /// <returns>String instance.</returns>
        public override string toString() {
            // The text differs only by whether this element is an open encapsulation tag.
            if (isOpenEncapsulatingTag()) {
                return cc.aao(1183754467);
            }
            else {
                return cc.aao(1183754482);
            }
        }
    }
}
