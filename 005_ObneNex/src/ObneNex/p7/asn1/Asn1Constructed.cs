using System;
using ObneNex.io;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// This abstract class is the base for all ASN.1 constructed types.
    /// </summary>
    public abstract class Asn1Constructed : Asn1Element {

        /// <summary>
        /// Boolean value that determine whether this element is an 
        /// open encapsulation tag.
        /// </summary>
        private bool isOpen;

        #region Constructor

        /// <summary>
        /// Creates a constructed type as an open encapsulation tag if
        /// the boolean is true; creates it as a completely defined element
        /// if boolean is false.
        /// </summary>
        /// <param name="isOpen">True to create this element as an open
        /// encapsulation tag, false otherwise.</param>
        public Asn1Constructed(bool isOpen) {
            // The flag is only stored here. It is reported unchanged by isOpenEncapsulatingTag.
            this.isOpen = isOpen;
        }
        #endregion

        /// <summary>
        /// Encodes this element. Not supported for constructed types.
        /// </summary>
        /// <returns>Never returns.</returns>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        public override byte[] encode() {
            // A constructed element has no content bytes of its own, so callers must encode its
            // children rather than call this.
            throw new InvalidOperationException(cc.aao(1183753616));
        }

        /// <summary>
        /// Gets the ASN.1 class of this element.
        /// </summary>
        /// <returns></returns>
        public abstract override Asn1Class getClassID();

        /// <summary>
        /// Gets an object representing the value of this element. Not supported for constructed types.
        /// </summary>
        /// <returns>Never returns.</returns>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        public override object getValue() {
            // Constructed types carry no single value, so asking for one always throws.
            throw new InvalidOperationException(cc.aao(1183753616));
        }

        /// <summary>
        /// Gets the tag of this element.
        /// </summary>
        /// <returns>The tag specific to the type implemented.</returns>
        public abstract override int getTag();

        /// <summary>
        /// Gets a boolean value determining whether this element is an
        /// open encapsulation tag.
        /// </summary>
        /// <returns>A boolean determining whether this element is an
        /// open encapsulation tag.</returns>
        public override bool isOpenEncapsulatingTag() {
            return isOpen;
        }

        /// <summary>
        /// This method determines whether the element is primitive(true) or not(false).
        /// </summary>
        /// <returns>Always false since it is not primitive.</returns>
        public override bool isPrimitive() {
            // Returning false makes getHeader set the constructed bit 0x20.
            return false;
        }
    }
}
