using System;

namespace ObneNex.p7.asn1 {
    /// <summary>
    /// This class represents an ASN.1 <i>primitive type instance</i>,
    /// i.e. non constructed.<br/>
    /// Ultimately, all ASN.1 types are primitives, and constructed ones
    /// just build their contents from these primitives.<br/>
    /// This abstract class class is the inherited class for primitive
    /// ASN.1 types (built-in or not).
    /// </summary>
    public abstract class Asn1Primitive : Asn1Element {

        /// <summary>
        /// This class can be extended but instantiated only with calling
        /// this constructor
        /// </summary>
        protected Asn1Primitive() {
            
        }

        /// <summary>
        /// Encodes this element, following DER. Methods must be implemented
        /// by subclasses.
        /// </summary>
        /// <returns>A byte array representing this element.</returns>
        public abstract override byte[] encode();

        public abstract override Asn1Class getClassID();

        public abstract override int getTag();
        
        public abstract override object getValue();

        /// <summary>
        /// This method is not supported in this class since this class
        /// represents a primitive.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        public override bool isOpenEncapsulatingTag() {
            // A primitive is never an encapsulation tag, so asking is rejected rather than
            // answered.
            throw new InvalidOperationException(cc.aao(1183755073));
        }
        /// <summary>
        /// This method determines whether the element is primitive(true) or not(false) 
        /// since this is a primitive object
        /// </summary>
        /// <returns></returns>
        public override bool isPrimitive() {
            // Returning true keeps the constructed bit 0x20 clear in getHeader.
            return true;
        }
    }
}
