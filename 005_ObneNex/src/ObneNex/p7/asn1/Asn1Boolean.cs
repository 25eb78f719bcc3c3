using System;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// Class that represents an ASN.1 BOOLEAN type.<br/>
    /// A zero content byte maps to FALSE, any other value maps to TRUE.
    /// </summary>
    public class Asn1Boolean : Asn1Primitive {

        /// <summary>
        /// Boolean value of this element.
        /// </summary>
        private bool boolValue;

        #region Constructors

        /// <summary>
        /// Creates an instance of this class from a boolean value
        /// by explicitly setting its value.
        /// </summary>
        /// <param name="value">Boolean value to set.</param>
        public Asn1Boolean(bool value) {
            this.boolValue = value;
        }

        /// <summary>
        /// Creates an instance of this class from a byte array
		/// by setting its value.
        /// </summary>
        /// <param name="value">Byte value to set.</param>
        public Asn1Boolean(byte[] value) {
            // Content other than one byte is rejected. Any nonzero single byte reads as TRUE, so
            // 0x01 decodes as TRUE and re-encodes as 0xFF.
            if (value.Length != 1) {
                throw new BerConversionException(cc.aao(1183753685));
            }
            else if (value[0] == falseByte) {
                boolValue = false;
            }
            else {
                boolValue = true;
            }
        }
        #endregion

        /// <summary>
        /// encode writes only these two values: 0x00 for FALSE and 0xFF for TRUE.
        /// </summary>
        private static byte falseByte = 0;
        private static byte trueByte = 0xff;

        /// <summary>
        /// Encodes this boolean. 
        /// </summary>
        /// <returns>A byte array representing the contents</returns>
        public override byte[] encode() {
            byte[] resultArr;
            if (boolValue == false)
                resultArr = new byte[] { falseByte };
            else
                resultArr = new byte[] { trueByte };

            return resultArr;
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
        /// <returns>boolean tag</returns>
        public override int getTag() {
            return 1;
        }

        /// <summary>
        /// Gets the boolean value of this element.
        /// </summary>
        /// <returns>Boolean value.</returns>
        public override object getValue() {
            return boolValue;
        }

        /// <summary>
        /// Gets a string representation of this boolean type.
        /// </summary>
        /// <returns>String representation of this instance.</returns>
        public override string toString() {
            return string.Empty + boolValue;
        }
    }
}
