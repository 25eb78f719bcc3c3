using System;
using System.Text;
using System.Globalization;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// This class represents an ASN.1 Utc time content type.<br/>
    /// ASN.1 UTC TIME the datatype for timestamp. It supports only one ambiguous notation for time, YYMMDDHHmm. 
    /// Parsers are required to understand that MM..YY maps to years 19XX or 20XX in an implementation specific manner.
    /// </summary>
    public class Asn1UtcTime : Asn1Primitive {

        /// <summary>
        /// This object identifies the ASN.1 date and time value.
        /// </summary>
        private System.DateTime dateValue;

        #region Constructors

        /// <summary>
        /// This function sets this object to the input values, encoded
        /// it in ASN.1 UTC Time format.
        /// </summary>
        /// <param name="value">The dae and time specified in bytes.</param>
        /// <exception cref="BerConversionException">If the format parameter
        /// cannot be parsed properly, i.e. it is malformed</exception>
        public Asn1UtcTime(byte[] value) {
            DateTime dateTime;
            try {
                // Parsing uses the same format string as Asn1GeneralizedTime. Only the error
                // message and the tag differ.
                dateTime = DateTime.ParseExact(Encoding.ASCII.GetString(value), cc.aao(1183755236), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException ex) {
                throw new BerConversionException(cc.aao(1183754415), ex);
            }
            this.dateValue = dateTime;
        }

        /// <summary>
        /// Constructor with defining DateTime instance.
        /// </summary>
        /// <param name="value">DateTime instance.</param>
        public Asn1UtcTime(DateTime value) {
            // Encoded as UTC, so a local time is converted first.
            dateValue = value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : value;
        }
        #endregion


        /// <summary>
        /// This method gets the encoded form of this element, following ASN.1 DER.
        /// </summary>
        /// <returns>An array of bytes representing the encoded form for this element.</returns>
        public override byte[] encode() {
            // Encoding uses the same format and suffix as Asn1GeneralizedTime, and no time-zone
            // conversion is applied.
            string myString = this.dateValue.ToString(cc.aao(1183791536)) + cc.aao(1183787953); // UTC timestamp
            return Encoding.ASCII.GetBytes(myString);
        }

        /// <summary>
        /// This method returns the ASN.1 identifier for this class type.
        /// </summary>
        /// <returns></returns>
        public override Asn1Class getClassID() {
            return Asn1Class.UNIVERSAL;
        }

        /// <summary>
        /// This method returns the tag identifier defined for this class type.
        /// </summary>
        /// <returns></returns>
        public override int getTag() {
            // Tag 23 is what separates this type from GeneralizedTime (24) on the wire.
            return 23;
        }

        /// <summary>
        /// Gets the date and time object representing this element content.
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
            return this.dateValue.ToString(cc.aao(1183791536));
        }
    }
}
