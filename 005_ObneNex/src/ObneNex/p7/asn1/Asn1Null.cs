using System;
using ObneNex.io;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// Class that represents an ASN.1 NULL type.<br/>
    /// "A NULL value means that a value of the type 'null' exists. Since it is
    /// known that the value could only be null, it does not need to be transmitted
    /// and thus has zero-length. You use this construct when you must transmit a
    /// type, but there is nothing to send."<br/>
    /// NULL type gets a zero-length for its content.
    /// </summary>
    public class Asn1Null : Asn1Primitive {

        #region Constructors

        /// <summary>
        /// Constructor with a byte array as an argument, which is ignored.
        /// </summary>
        /// <param name="value">Content bytes.</param>
        public Asn1Null(byte[] value) {

        }


        /// <summary>
        /// Default constructor.
        /// </summary>
        public Asn1Null() {
            // Do nothing
        }
        #endregion


        /// <summary>
        /// This method gets the encoded form of this element, following DER.
        /// The length is always 0.
        /// </summary>
        /// <returns>Empty byte array.</returns>
        public override byte[] encode() {
            // NULL content is always empty, whatever bytes were passed to the constructor.
            return new byte[0];
        }

        /// <summary>
        /// Gets the ASN.1 class of this element, which is UNIVERSAL.
        /// </summary>
        /// <returns>Asn1Class.UNIVERSAL</returns>
        public override Asn1Class getClassID() {
            return Asn1Class.UNIVERSAL;
        }

        /// <summary>
        /// Gets the tag of this element, which is the one defined for
        /// this type.
        /// </summary>
        /// <returns>NULL tag</returns>
        public override int getTag() {
            // With the UNIVERSAL class and the primitive bit, this gives header byte 0x05.
            return 5; // boolean tag is 1, integer is 2, and NULL is 5
        }

        /// <summary>
        /// This method is not supported by this ASN.1 type.
        /// </summary>
        /// <returns>Throws InvalidOperationException only.</returns>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        public override object getValue() {
            // NULL carries no value, so callers must check the type before asking for one.
            throw new InvalidOperationException(cc.aao(1183755188));
        }

        /// <summary>
        /// This method returns a string representation of this element.
        /// </summary>
        /// <returns>String representation of this element.</returns>
        public override string toString() {
            return cc.aao(1183722076);
        }
    }
}
