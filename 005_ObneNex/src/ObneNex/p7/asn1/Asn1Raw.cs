using System;

namespace ObneNex.p7.asn1 {
    /// <summary>
    /// This class represents a byte array which includes raw ASN.1 format that
    /// will later be encoded as body information.
    /// </summary>
    public class Asn1Raw : Asn1Element {
        /// <summary>
        /// Stores raw ASN.1 coded representation as bytes
        /// </summary>
        private byte[] rawContent;

        /// <summary>
        /// Constructor that gets a byte array at initializes the raw content.
        /// </summary>
        /// <param name="content">Raw ASN.1 content.</param>
        public Asn1Raw(byte[] content) {
            // Holds bytes that are already encoded, by reference. Only getContent and toString
            // work on this type.
            rawContent = content;
        }

        /// <summary>
        /// This method is not supported as Asn1Raw is used to byte representation.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        /// <returns></returns>
        public override byte[] encode() {
            // Raw bytes have no tag or value of their own. Callers must use getContent instead.
            throw new InvalidOperationException(cc.aao(1183755066));
        }

        /// <summary>
        /// This method is not supported as Asn1Raw is used to byte representation.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        /// <returns></returns>
        public override Asn1Class getClassID() {
            throw new InvalidOperationException(cc.aao(1183755066));
        }

        /// <summary>
        /// This method is not supported as Asn1Raw is used to byte representation.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        /// <returns></returns>
        public override int getTag() {
            throw new InvalidOperationException(cc.aao(1183755066));
        }

        /// <summary>
        /// This method is not supported as Asn1Raw is used to byte representation.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        /// <returns></returns>
        public override object getValue() {
            throw new InvalidOperationException(cc.aao(1183755066));
        }

        /// <summary>
        /// This method is not supported as Asn1Raw is used to byte representation.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        /// <returns></returns>
        public override bool isOpenEncapsulatingTag() {
            throw new InvalidOperationException(cc.aao(1183755066));
        }

        /// <summary>
        /// This method is not supported as Asn1Raw is used to byte representation.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        /// <returns></returns>
        public override bool isPrimitive() {
            throw new InvalidOperationException(cc.aao(1183755066));
        }

        /// <summary>
        /// Gets bytes that represent the content.
        /// </summary>
        /// <returns></returns>
        public byte[] getContent() {
            return rawContent;
        }

        /// <summary>
        /// This function returns a string representing this element.
        /// </summary>
        /// <returns>String representation of this element.</returns>
        public override string toString() {
            // Reports only the byte count, not the content.
            return cc.aao(1183755008) + rawContent.Length + cc.aao(1183755025);
        }
    }
}
