using System;
using ObneNex.io;
using ObneNex.sce;
using ObneNex.security;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// This class handles an ASN.1 element which writing is delayed until getting its
    /// length and with a DelayedBlock defined in writing, using a 
    /// plain file taken from storage.
    /// </summary>
    public class Asn1DelayedEncryptedFile : Asn1Primitive, Asn1DelayedElement {

        /// <summary>
        /// Identifier class for this element.
        /// </summary>
        private Asn1Class classId;

        /// <summary>
        /// Tag identifying this element
        /// </summary>
        private int tagNumber;

        /// <summary>
        /// File whose content is to be written, stored in plain format.
        /// </summary>
        private File plainFile;

        /// <summary>
        /// Length of the plain file
        /// </summary>
        private long plainLength;

        /// <summary>
        /// Length of the whole element, which is the ciphertext encrypted length.
        /// </summary>
        private long encryptedLength;

        /// <summary>
        /// Secret key to use high-level encryption algorithms
        /// </summary>
        private SecretKey secretKey;

        /// <summary>
        /// This class is used to encrypt data
        /// </summary>
        private ObneNex.sce.SymmetricEncryption encryption;

        /// <summary>
        /// Delayed block writing class.
        /// That function is used to write the encrypted stream
        /// (without making an any byte array) to the output stream.
        /// </summary>
        public class P7DataDelayedBlock : DelayedBlock {

            /// <summary>
            /// Points the source class.
            /// </summary>
            private Asn1DelayedEncryptedFile outer;

            /// <summary>
            /// Constructor with a source class as an argument.
            /// </summary>
            /// <param name="outer">Pointer to the source class.</param>
            public P7DataDelayedBlock(Asn1DelayedEncryptedFile outer) {
                // The block keeps a reference to the element and reads its fields when it writes,
                // not at creation.
                this.outer = outer;
            }

            /// <summary>
            /// Gets the length of this DelayedBlock as the encrypted file length.
            /// </summary>
            /// <returns>Encrypted length of the file</returns>
            public long length() {
                // Reports the length computed in the element's constructor; it is not recomputed.
                return outer.encryptedLength;
            }

            /// <summary>
            /// This function is used to write the encrypted memory stream
            /// (during this process maintaining low memory usage) to the output stream.
            /// </summary>
            /// <param name="os">OutputStream that has already had the ASN.1 encrypted
            /// length octets written to the output stream</param>
            public void write(OutputStream os) {
                // The file is reopened on each call, so the block can be written more than once.
                FileInputStream fis = new FileInputStream(outer.plainFile);
                // The ciphertext streams straight into os, so the file is never held in memory.
                try {
                    outer.encryption.Encrypt(fis, os, outer.secretKey);
                }
                finally {
                    fis.close();
                }
            }
        }

        #region Constructors

        /// <summary>
        /// Constructor initializes.
        /// </summary>
        /// <param name="header">Identification tag and type (encrypted etc).</param>
        /// <param name="plainFile">Plain text file that will be written encrypted.</param>
        /// <param name="secretKey">Secret key to use high-level encryption.</param>
        /// <param name="encryption">Initialize SymmetricEncryption class.</param>
        public Asn1DelayedEncryptedFile(byte header, File plainFile, SecretKey secretKey, ObneNex.sce.SymmetricEncryption encryption) {
            this.encryption = encryption;
            this.classId = Asn1Class.get((header & 0xff) >> 6);
            this.tagNumber = header & 31;

            this.plainFile = plainFile;
            this.secretKey = secretKey;

            // The file length is captured once here. Later changes to the file do not update
            // encryptedLength.
            plainLength = plainFile.length();
            // Rounds down to a multiple of 8, then adds 8. For example, 20 becomes 24, and 16 also
            // becomes 24, so a full extra 8 bytes is added when the length is already a multiple.
            encryptedLength = ((plainLength / 8L) * 8L) + 8L;
        }
        #endregion
        /// <summary>
        /// Gets the class of this identifier such as UNIVERSAL, APPLICATION etc.
        /// </summary>
        /// <returns>Asn1Class type.</returns>
        public override Asn1Class getClassID() {
            return classId;
        }

        /// <summary>
        /// Gets the tag of this element.
        /// </summary>
        /// <returns>The tag taken from the header.</returns>
        public override int getTag() {
            return tagNumber;
        }

        /// <summary>
        /// Gets the length of this element in octets.
        /// </summary>
        /// <returns>The length of this element in bytes.</returns>
        public long getLength() {
            return encryptedLength;
        }

        /// <summary>
        /// This function is used to write the encrypted stream
        /// (without making an any byte array) to the output stream.
        /// </summary>
        /// <returns>A DelayedBlock structure that writes the encrypted file</returns>
        public DelayedBlock getDelayedBlock() {
            // Each call creates a new block, and all blocks share this element's state.
            return new P7DataDelayedBlock(this);
        }

        /// <summary>
        /// This method is not supported as this class is delayed.
        /// </summary>
        /// <exception cref="InvalidOperationException">Always thrown if this method is called</exception>
        /// <returns></returns>
        public override object getValue() {
            // The content exists only as a stream written through the delayed block, so there is
            // no value to return.
            throw new InvalidOperationException(cc.aao(1183754871));
        }

        /// <summary>
        /// This method is not supported as this class is delayed.
        /// </summary>
        /// <exception cref="InvalidOperationException">Always thrown if this method is called</exception>
        /// <returns></returns>
        public override byte[] encode() {
            throw new InvalidOperationException(cc.aao(1183754871));
        }

        /// <summary>
        /// This method is not supported as this class is delayed.
        /// </summary>
        /// <exception cref="InvalidOperationException">Always thrown if this method is called</exception>
        /// <returns></returns>
        public override bool isOpenEncapsulatingTag() {
            // This is overridden here so delayed elements fail the same way as other primitives.
            throw new InvalidOperationException(cc.aao(1183754871));
        }

        /// <summary>
        /// This method determines whether the element is primitive(true) or not(false).
        /// </summary>
        /// <returns>Always true since it is primitive.</returns>
        public override bool isPrimitive() {
            return true;
        }

        /// <summary>
        /// This function returns a string representing this element.
        /// </summary>
        /// <returns>String representation of this element.</returns>
        public override string toString() {
            return cc.aao(1183754833) + plainFile;
        }
    }
}
