using System;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// Class for having a constructed ASN.1 custom type, i.e. that is not natively
    /// built-in this API.
    /// </summary>
    public class Asn1CustomConstructed : Asn1Constructed {

        /// <summary>
        /// Class identifier of this element.
        /// </summary>
        private Asn1Class classId;

        /// <summary>
        /// Tag for this element.
        /// </summary>
        private int tagNumber;

        #region Constructors

        /// <summary>
        /// Constructor with explicit values for class, tag and open boolean values.
        /// </summary>
        /// <param name="c">Class identifier.</param>
        /// <param name="tag">Tag in the scope of the class.</param>
        /// <param name="isOpen">True if it is an open encapsulation tag, false otherwise.</param>
        public Asn1CustomConstructed(Asn1Class c, int tag, bool isOpen)
            : base(isOpen) {
            // Only 0 to 30 fit in the five low header bits: 31 marks a multi-byte tag, and anything
            // larger would spill into the constructed and class bits in getHeader.
            if (!(tag >= 0 && tag <= 30)) {
                throw new ArgumentException(cc.aao(1183753547));
            }
            this.classId = c;
            this.tagNumber = tag;
        }

        /// <summary>
        /// Sets this element from a header byte.
        /// </summary>
        /// <param name="header">ASN.1 header byte as defined in citation.</param>
        /// <param name="isOpen">True if it is an open encapsulation tag, false otherwise.</param>
        public Asn1CustomConstructed(byte header, bool isOpen)
            : base(isOpen) {
            // Bits 7-6 give the class and bits 4-0 the tag. Bit 5 is ignored because
            // constructed-ness comes from this type. For example, 0xA3 gives class 2 and tag 3.
            this.classId = Asn1Class.get((header & 0xff) >> 6);
            this.tagNumber = header & 31;
        }
        #endregion

        /// <summary>
        /// Gets the ASN.1 class of this element.
        /// </summary>
        /// <returns>Asn1Class</returns>
        public override Asn1Class getClassID() {
            return this.classId;
        }

        /// <summary>
        /// Gets the ASN.1 tag of this element.
        /// </summary>
        /// <returns>Tag within the scope of its type class.</returns>
        public override int getTag() {
            return tagNumber;
        }

        /// <summary>
        /// Gets a string representation of this element
        /// </summary>
        /// <returns>String representation of this element.</returns>
        public override string toString() {
            // Only the open form includes the rebuilt header byte in its text.
            if (isOpenEncapsulatingTag()) {
                return string.Format(cc.aao(1183753529), getHeader());
            }
            else {
                return cc.aao(1183753501);
            }
        }
    }
}
