using System;
using System.Text;
using ObneNex.io;
using ObneNex.p7.lang;
using ObneNex.p7.util;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// Class that represents an ASN.1 BIT STRING type.<br/>
    /// "A bit sting is a string of bits that represents a series of values (end to end);
    /// for example, a bit string could represent TRUE, TRUE, FALSE, FALSE, FALSE.". Each
    /// boolean value is represented with one bit but no length constraints exist. So, a bit 
    /// string can have an arbitrary size.<br/>
    /// As internal representation, a instance of this class uses a BitArray, which
    /// is very handy for get and set bit opertations, and a bit string can be seen "from
    /// the inside" as an array of bits.<br/>
    /// Since a bit string can be of arbitrary size, to get/set a particular bit, one can
    /// specify the bit index as 'int'. This restricts the size of a bit string to 2^31 bits;
    /// anyway, 256^(2^28) is a huge number so BER encoding/decoding cannot deal with so
    /// large bit strings.<br/>
    /// There are two special kinds of bit strings.<br/>
    /// For a bit string of zero length, BER requires a byte array of length one
    /// to be used for its encoding and decoding. Therefore, the byte array must
    /// consist of one single byte whose value must be zero. Byte arrays of length
    /// greater than one are illegal.<br/>
    /// For bit strings of length > 0, BER requires the length to be a multiple of
    /// one byte. If the effective length is not a multiple of one byte, the bits are
    /// stored in the higher address bits of one byte, and the number of complement
    /// bits is stored at the leading address for decoding, with the same length
    /// characteristic.
    /// In both cases, the info needed to represent a bit string to/from a byte
    /// array is kept within this class, thus being transparent to the user.
    /// </summary>
    public class Asn1BitString : Asn1Primitive {

        /// <summary>
        /// Internal bit array to store the bit
        /// string.
        /// </summary>
        private BitArray bits;

        #region Constructors

        /// <summary>
        /// Constructs a bit string from its encoded content.
        /// </summary>
        /// <param name="value">The encoded content: the number of unused trailing bits
        /// followed by the bits, the first bit being the most significant bit.</param>
        /// <exception cref="BerConversionException">If the content is empty or malformed.</exception>
        public Asn1BitString(byte[] value) {
            // We must look for the following cases
            // Typical byte[] array, including first byte for length encoding (trailing bits)
            // Unclaimed bits should be set to zero.
            // 00 ff            8 bits (Notice, there is no checking about whether trailing bits are set to zero)
            // 06 ff            2 bits
            //
            if (value.Length < 1) {
                // The content must hold at least the leading unused-bits byte.
                throw new BerConversionException(cc.aao(1183753685));
            }
            else if (value.Length == 1) {
                // A single byte must be zero and means no bits
                //
                if (value[0] != 0) {
                    // A one-byte content means an empty bit string, so its only byte must be zero.
                    throw new BerConversionException(cc.aao(1183753685));
                }
                bits = new BitArray(0);
            }
            else {
                int trailingBits = value[0];
                // The unused-bits count must be in the range 0 to 7.
                if (trailingBits > 7) {
                    throw new BerConversionException(cc.aao(1183753685));
                }

                // Get real size of bit string
                int bitStringLength = (((value.Length - 1) * 8) - trailingBits);

                // The result is filled into a temporary array and assigned only after the whole
                // content has been decoded.
                BitArray tmpBitArray = new BitArray(bitStringLength);
                for (int i = 0; i < bitStringLength;i++) {
                    // bits are stored as big-endians at each byte
                    byte shiftValue = (byte)(1 << (7 - (i % 8)));
                    // The offset 1 skips the unused-bits byte. Bit i lies in byte i / 8 and is
                    // read most significant bit first: i = 9 reads value[2] with mask 0x40. The
                    // first wire bit is stored at the highest index.
                    if ((value[1 + (i / 8)] & shiftValue) != 0) {
                        // Although index(start) is 0, first bit should be recovered because little 
                        // endian
                        tmpBitArray.set((bitStringLength - 1) - i, true);
                    }
                }
                this.bits = tmpBitArray;
            }
        }
        #endregion 

        /// <summary>
        /// Encodes this bit string. 
        /// </summary>
        /// <returns>A byte array representing the contents, a single zero byte
        /// for unset bit strings.</returns>
        public override byte[] encode() {
            // Only an empty bit string encodes as the single zero byte; clear bits keep their count.
            bool isLengthZero = bits.size() == 0;

            if (isLengthZero) {
                return new byte[] { 0 };
            }

            ByteArrayOutputStream output = new ByteArrayOutputStream();
            // Get the remainder, and write it into leading address
            // If it is not remainders of 8, then it should be 8 - remainder.
            int remainder = bits.size() % 8;
            // The leading byte counts the padding bits in the last byte. For example, 10 bits give
            // remainder 2 and a leading byte of 6; a multiple of 8 gives 0.
            byte unusedBits = 0;
            if (remainder > 0) {
                unusedBits = (byte)(8 - remainder);
            }
            // The unused-bits byte must come before the data bytes.
            output.write(unusedBits);

            byte currentByte = 0;
            int shiftRight = 7;
            // This walks from the highest index down, mirroring the decoder, which stored the
            // first wire bit at the highest index. Bits are packed most significant first.
            for (int i = bits.size() - 1; i >= 0; i--) {
                currentByte |= (byte)(bits.get(i) ? (1 << shiftRight) : 0);
                shiftRight--;

                // A full byte is flushed after eight bits. When i reaches 0 mid-byte, the partial
                // byte is written with its low padding bits left zero.
                if (shiftRight == -1) {
                    output.write(currentByte);
                    currentByte = 0;
                    shiftRight = 7;
                }
                else if (i == 0) {
                    // Last bit: write the partial byte
                    output.write(currentByte);
                }
            }

            return output.toByteArray();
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
        /// <returns>bit string tag</returns>
        public override int getTag() {
            return 3;
        }

        /// <summary>
        /// Gets the internal bit array that represents this bit string.
        /// </summary>
        /// <returns>An array of bits, the first element being the most
        /// significant bit and the last element being the least significant
        /// bit.</returns>
        public override object getValue() {
            return bits;
        }

        /// <summary>
        /// Gets a formatted string representation of this bit string.
        /// This representation always indicates the total bit string size, and
        /// shows the value of the 300 most significant bits.
        /// </summary>
        /// <returns>The bit string formatted.</returns>
        public override string toString() {
            // Beyond 300 bits, the text shows the total size and only the 300 highest-index bits.
            if (300 < bits.size()) {
                // Only the 300 most significant bits are shown
                StringBuilder strB = new StringBuilder(400);

                strB.Append(string.Format(cc.aao(1183753650), bits.size()));
                int index = bits.size() - 1;
                // This runs exactly 300 times, from size - 1 down to size - 300.
                for (; index >= bits.size() - 300; index--) {
                    strB.Append(bits.get(index) ? cc.aao(1183818297) : cc.aao(1183791294));
                }
                strB.Append(cc.aao(1183753627));
                return strB.ToString();
            }
            else {
                StringBuilder strB = new StringBuilder(bits.size());
                for (int i = bits.size() - 1; i >= 0; i--) {
                    strB.Append(bits.get(i) ? cc.aao(1183818297) : cc.aao(1183791294));
                }
                return strB.ToString();
            }
        }
    }
}
