using System;
using ObneNex.p7.lang;
using System.Text;
using ObneNex.p7.util;

namespace ObneNex.p7.asn1 {
    /// <summary>
    /// This class represents an ASN.1 OBJECT IDENTIFIER typed element.                                      
    /// </summary>
    public class Asn1Oid : Asn1Primitive {
        /// <summary>
        /// This ASN.1 OBJECT IDENTIFIER's value in form of ObneNex.p7.util.Oid.
        /// </summary>
        private Oid oid;

        #region Constructors
        /// <summary>
        /// This function sets this object to the input values
        /// The encoding rule has been applied to this element as
        /// described above.
        /// </summary>
        /// <param name="bytes">The encoded value of the object identifier.</param>
        public Asn1Oid(byte[] bytes) {
            StringBuilder oidString = new StringBuilder();
            int number = 0;
            
            foreach (byte myByte in bytes) {
                // A clear high bit marks the last byte of a subidentifier. Each byte adds 7 bits.
                bool lastByte = (myByte & 0x80) == 0;
                byte low7Bits = (byte)(myByte & 127);
                // Accumulates base 128. For example, 0x86 0x48 gives 6 * 128 + 72 = 840.
                number *= 128;
                number += low7Bits;

                if (lastByte) {
                    if (oidString.Length == 0) {
                        // The first subidentifier packs two arcs as X * 40 + Y. For example, 42
                        // splits into 1 and 2.
                        oidString.Append(string.Format(cc.aao(1183755130), number / 40, number % 40));
                    }
                    else {
                        oidString.Append(string.Format(cc.aao(1183755124), number));
                    }
                    number = 0;
                }
            }

            // Only completed subidentifiers reach the string. Trailing bytes with the high bit set
            // are dropped.
            this.oid = new Oid(oidString.ToString());
        }

        /// <summary>
        /// Constructor that creates an OID instance from an
        /// ObneNex.p7.util.Oid object.
        /// </summary>
        /// <param name="value">The OID value as an Oid.</param>
        public Asn1Oid(Oid value) {
            this.oid = value;
        }

        /// <summary>
        /// Constructor that creates an OID instance from an
        /// OID value given as string.
        /// </summary>
        /// <param name="st">The OID value as a string.(e.g "1.2.3.456")</param>
        public Asn1Oid(string st) {
            this.oid = new Oid(st);
        }
        #endregion

        /// <summary>
        /// This function encodes this OID, following DER.
        /// </summary>
        /// <returns>A byte array representing this OBJECT IDENTIFIER.</returns>
        public override byte[] encode() {
            string dotted = oid.toString();
            ObneNex.p7.util.List<byte> encoded = new ObneNex.p7.util.ArrayList<byte>();
            string[] arcs = dotted.Split(new char[] { '.' });
            // Holds one fewer entry than there are arcs, because the first two arcs merge. An OID
            // with fewer than two arcs fails here or on arcs[1].
            int[] subidentifiers = new int[arcs.Length - 1];

            // For example, "1.2.840" yields the values 42 and 840.
            subidentifiers[0] = ObneNex.p7.lang.Integer.parseInt(arcs[0]) * 40 + ObneNex.p7.lang.Integer.parseInt(arcs[1]);

            for (int i = 2; i < arcs.Length; i++) {
                subidentifiers[i - 1] = ObneNex.p7.lang.Integer.parseInt(arcs[i]);
            }

            // Built back to front, with each byte inserted at index 0 so the output ends up most
            // significant first. For example, 840 gives 72 (0x48), then 6 with the high bit set
            // (0x86), producing 0x86 0x48.
            for (int i = subidentifiers.Length - 1; i >= 0; i--) {
                int remaining = subidentifiers[i];
                int continuationBit = 0;
                // A zero arc still needs one 0x00 byte, because the loop below would emit nothing.
                if (remaining == 0) {
                    encoded.add(0, (byte)continuationBit);
                }
                else {
                    while (remaining > 0) {
                        encoded.add(0, (byte)(continuationBit + (remaining % 128)));
                        remaining = remaining / 128;
                        continuationBit = 128;
                    }
                }
            }

            byte[] result = new byte[encoded.size()];
            for (int i = 0; i < encoded.size(); i++) {
                result[i] = (byte)encoded.get(i);
            }

            return result;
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
        /// <returns>OID tag</returns>
        public override int getTag() {
            return 6; // Object identifier
        }

        /// <summary>
        /// Gets the OID value of this element, as an Oid object.
        /// </summary>
        /// <returns>An ObneNex.p7.util.Oid value of this element.</returns>
        public override object getValue() {
            return this.oid;
        }

        /// <summary>
        /// Gets a string representation of this element.
        /// </summary>
        /// <returns>String representation of this element.</returns>
        public override string toString() {
            return oid.toString();
        }

        /// <summary>
        /// Determines whether this object equals another.
        /// </summary>
        /// <param name="other">The other object.</param>
        /// <returns>true if equal, otherwise false.</returns>
        public bool equalsAsn1Oid(Asn1Oid other) {
            if (other == null) {
                return false;
            }
            else {
                // Equality compares the dotted string forms, not the encoded bytes.
                return other.oid.toString().Equals(oid.toString());
            }
        }
    }
}
