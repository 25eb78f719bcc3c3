using System;
using System.Text;
using ObneNex.io;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// Class that represents an ASN.1 OCTET STRING type.<br/>
    /// An OCTET STRING is an array of octets(bytes) that represents its value.<br/>
    /// The ASN.1 type states there is no arbitrary restriction on
    /// the length of an octet string; hence, this class' length
    /// is defined by the array length.
    /// </summary>
    public class Asn1OctetString : Asn1Primitive {

        /// <summary>
        /// A byte representation of this ASN.1 object.
        /// </summary>
        private byte[] octets;

        #region Constructors
        /// <summary>
        /// This function sets this object to the input values
        /// by explicitly setting its content by an octet string value.<br/>
        /// There are no restrictions about the byte array size, instead
        /// it is this class that just sets its length to this array length.
        /// </summary>
        /// <param name="value">The value of the octet string.</param>
        public Asn1OctetString(byte[] value) {
            // Kept by reference without a copy, so encode and getValue return this same array.
            this.octets = value;
        }
        #endregion

        /// <summary>
        /// Encodes this octet string.
        /// </summary>
        /// <returns>A byte array representing the contents</returns>
        public override byte[] encode() {
            return octets;
        }

        /// <summary>
        /// Returns the ASN.1 identifier of this ASN.1 element.
        /// </summary>
        /// <returns>The class type identifier.</returns>
        public override Asn1Class getClassID() {
            return Asn1Class.UNIVERSAL;
        }

        /// <summary>
        /// Gets the tag of this element.
        /// </summary>
        /// <returns></returns>
        public override int getTag() {
            return 4;
        }

        /// <summary>
        /// Gets the value of this object.
        /// </summary>
        /// <returns>The array of bytes as defined in constructor.</returns>
        public override object getValue() {
            return octets;
        }

        /// <summary>
        /// Gets a string representation of this octet string.
        /// </summary>
        /// <returns>String representing this element.</returns>
        public override string toString() {
            StringBuilder strBuilder = new StringBuilder(octets.Length / 2);
            // Above 100 bytes, only the length and the first 100 bytes are shown in hex.
            if(octets.Length > 100)
            {
                strBuilder.Append(cc.aao(1183755115) + octets.Length + cc.aao(1183754934));
                for (int i = 0; i < 100; i++) {
                    strBuilder.Append(string.Format(cc.aao(1183754892), (octets[i])));
                }
                strBuilder.Append(cc.aao(1183754910));
                return strBuilder.ToString();
            }

            foreach (byte b in octets) {
                strBuilder.Append(string.Format(cc.aao(1183754892), (b)));
            }
            
            return strBuilder.ToString();
        }
    }
}
