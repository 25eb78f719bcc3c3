using System;
using System.Text;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// ASN.1 class for ASN.1 PrintableString type.<br/>
    /// A character string type is an ordered set of characters from a defined
    /// character set, such as ASCII. In ASN.1, a character string type is denoted
    /// using keywords that end with the word string, such as GraphicString for
    /// the G0, G1, and G2 character sets as described in the ISO/IEC 2022 standard.
    /// </summary>
    public class Asn1PrintableString : Asn1Primitive {
        /// <summary>
        /// The PrintableString value in this class hold as string.
        /// </summary>
        private string text;

        #region Constructors

        /// <summary>
        /// This function sets this object to the input values.<br/>
        /// The encoding is ASCII as defined by the ASN.1 specification.
        /// </summary>
        /// <param name="value">The ASCII bytes of the string.</param>
        public Asn1PrintableString(byte[] value) {
            // Encoding.ASCII turns bytes above 0x7F into '?', so such input does not round-trip.
            this.text = Encoding.ASCII.GetString(value);
        }

        /// <summary>
        /// Constructor with a string as an argument.
        /// </summary>
        /// <param name="value">String.</param>
        public Asn1PrintableString(string value) {
            this.text = value;
        }
        #endregion

        /// <summary>
        /// Encodes this ASN.1 ASCII string.
        /// </summary>
        /// <returns>A byte array representing the contents</returns>
        public override byte[] encode() {
            // Characters outside ASCII are written as '?'. This class does not check the
            // PrintableString character set.
            return Encoding.ASCII.GetBytes(text);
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
        /// <returns>printable string tag</returns>
        public override int getTag() {
            return 19;
        }

        /// <summary>
        /// Gets the ASCII value of this ASN.1 element, as a string.
        /// </summary>
        /// <returns></returns>
        public override object getValue() {
            return (text);
        }

        /// <summary>
        /// Gets a string representation of this ASN.1 PrintableString.
        /// </summary>
        /// <returns>String representation of this instance.</returns>
        public override string toString() {
            return text;
        }
    }
}
