using System;
using ObneNex.p7.math;

namespace ObneNex.p7.asn1 {
    /// <summary>
    /// Class that represents an ASN.1 signed INTEGER type.
    /// </summary>
    public class Asn1Integer : Asn1Primitive {
        /// <summary>
        /// This class' value as BigInteger.
        /// </summary>
        private ObneNex.p7.math.BigInteger integerValue;

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Round BigInteger.</param>
        public Asn1Integer(ObneNex.p7.math.BigInteger value) {
            this.integerValue = value;
        }

        /// <summary>
        /// Constructor to create copy from another byte array.
        /// </summary>
        /// <param name="value">Byte array.</param>
        public Asn1Integer(byte[] value) {
            // How the bytes are read as a number is defined by this BigInteger constructor.
            this.integerValue = new ObneNex.p7.math.BigInteger(value);
        }

        /// <summary>
        /// Constructor that creates an Asn1Integer from a byte value.
        /// </summary>
        /// <param name="value">The byte value to set.</param>
        public Asn1Integer(byte value) {
            this.integerValue = new ObneNex.p7.math.BigInteger(value);
        }
        #endregion

        /// <summary>
        /// This method gets the encoded form of this element, following DER.
        /// </summary>
        /// <returns>An array of bytes representing the contents.</returns>
        public override byte[] encode() {
            // The content is exactly what BigInteger.toByteArray returns, with no further trimming
            // here.
            return integerValue.toByteArray();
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
        /// <returns>integer tag</returns>
        public override int getTag() {
            return 2; // integer tag
        }

        /// <summary>
        /// Gets an integer value of this element.
        /// </summary>
        /// <returns>An integer value.</returns>
        public override object getValue() {
            return this.integerValue;
        }

        /// <summary>
        /// Gets a string representation of this element.<br/>
        /// The value is formatted by the BigInteger string representation.
        /// </summary>
        /// <returns>String representation of this element.</returns>
        public override string toString() {
            return this.integerValue.toString();
        }
    }
}
