using System;
using System.Text;
using System.Globalization;
using ObneNex.p7.util;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// This class represents an ASN.1 Generalized time content type.
    /// ASN.1 Generalized Time format is specified in citation 2.
    /// ASN.1 Generalized Time is a type for representing date and time. Only basic
    /// rules defined by the specification are applicable.
    /// ASN.1 GENERALIZED TIME has the following format:
    /// YYYYMMDDHHmmss[.S]Z where 'S' is fractional seconds, and
    /// the time is always in UTC timezone
    /// Examples:
    /// 20061015153225Z
    /// 20040909120000.1111Z
    /// </summary>
    public class Asn1GeneralizedTime : Asn1Primitive {

        /// <summary>
        /// A DateTime object to identify the ASN.1 date and time type.
        /// </summary>
        private System.DateTime dateValue;

        #region Constructors

        /// <summary>
        /// This function sets this object to the input values, encoded
        /// it in ASN.1 Generalized Time format.
        /// </summary>
        /// <param name="value">The date and time specified in bytes.</param>
        /// <exception cref="BerConversionException">If the format parameter
        /// cannot be parsed properly, i.e. it is malformed</exception>
        public Asn1GeneralizedTime(byte[] value) {
            DateTime dateTime;
            try {
                // The whole input must match the exact format under the invariant culture. A
                // FormatException is wrapped, while other exceptions pass through unchanged.
                dateTime = DateTime.ParseExact(Encoding.ASCII.GetString(value), cc.aao(1183755236), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException ex) {
                throw new BerConversionException(cc.aao(1183755215), ex);
            }
            this.dateValue = dateTime;
        }

        /// <summary>
        /// Constructor with defining DateTime instance.
        /// </summary>
        /// <param name="value">Datatime instance.</param>
        public Asn1GeneralizedTime(System.DateTime value) {
            // Encoded as UTC, so a local time is converted first.
            this.dateValue = value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : value;
        }
        #endregion

        /// <summary>
        /// This method gets the encoded form of this element, following ASN.1 DER.
        /// </summary>
        /// <returns>An array of bytes representing the encoded form for this element.</returns>
        public override byte[] encode() {
            // The suffix is appended after the formatted value. DateTime.ToString does no
            // time-zone conversion, so the value is written as stored.
            string myString = this.dateValue.ToString(cc.aao(1183791536)) + cc.aao(1183787953); // UTC timestamp
            return Encoding.ASCII.GetBytes(myString);
        }

        /// <summary>
        /// This method returns the ASN.1 identifier for this class type.
        /// </summary>
        /// <returns>The class type identifier.</returns>
        public override Asn1Class getClassID() {
            return Asn1Class.UNIVERSAL;
        }

        /// <summary>
        /// This method returns the tag identifier for this class type.
        /// </summary>
        /// <returns>The tag for this ASN.1 element.</returns>
        public override int getTag() {
            return 24;
        }

        /// <summary>
        /// Gets the DateTime object representing this element content.
        /// </summary>
        /// <returns></returns>
        public override object getValue() {
            return this.dateValue;
        }

        /// <summary>
        /// This method returns a string representation of this element.
        /// </summary>
        /// <returns>String representing this element.</returns>
        public override string toString() {
            // Uses the same format as encode, but without the suffix.
            return this.dateValue.ToString(cc.aao(1183791536));
        }
    }
}
