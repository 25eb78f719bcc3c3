using System.Text;
using ObneNex.io;

namespace ObneNex.p7.asn1 {
    /// <summary>
    /// This class represents any ASN.1 primitive element, built-in or custom.
    /// </summary>
    public class Asn1CustomPrimitive : Asn1Primitive {

        /// <summary>
        /// Class identifier for this element.
        /// </summary>
        private Asn1Class classId;

        /// <summary>
        /// Tag for this element.
        /// </summary>
        private int tagNumber;

        /// <summary>
        /// Raw content of the element.
        /// </summary>
        private byte[] content;

        /// <summary>
        /// Input stream from where the element content will be taken.
        /// </summary>
        private PartInputStream contentStream;

        #region Constructors

        /// <summary>
        /// Explicitly sets this element parameters: tag and identifier
        /// class in the header, and its content as an array of bytes
        /// </summary>
        /// <param name="header">The identifier class, whether it is open encapsulation
        /// tag (bit 6 set to 1) and the tag of this element. Format is the
        /// same as described in ITU-T X.690</param>
        /// <param name="value">The content of this element, given
        /// as byte array. For primitives, this value is kept as-is;
        /// for constructs, this is the concatenation of the contents
        /// of contained elements</param>
        public Asn1CustomPrimitive(byte header, byte[] value) {
            // Same split as the constructed form, with bit 5 dropped. getHeader rebuilds the byte
            // as primitive, so 0x24 comes back as 0x04.
            this.classId = Asn1Class.get((header & 0xff) >> 6);
            this.tagNumber = header & 31;

            // The array is kept by reference, so later changes by the caller show up in encode and
            // getValue.
            this.content = value;
        }

        /// <summary>
        /// Explicitly sets this element parameters: tag and identifier
        /// class in the header, and its content as an array of bytes
        /// </summary>
        /// <param name="header">The identifier class, whether it is open encapsulation
        /// tag (bit 6 set to 1) and the tag of this element. Format is the
        /// same as described in ITU-T X.690</param>
        /// <param name="sourceStream">An InputStream used to read the content for this
        /// element (after the ASN.1 identifier octets + length octets). This InputStream must
        /// be positioned just after this element's identifier and length octets, thus the content
        /// octets can read from it in order to fill this element.</param>
        /// <param name="length">The length of the content octets for this element, as taken
        /// from the length octets, or the definite length if the indefinite
        /// form (0x80) is used.</param>
        public Asn1CustomPrimitive(byte header, InputStream sourceStream, long length) {
            this.classId = Asn1Class.get((header & 0xff) >> 6);
            this.tagNumber = header & 31;

            // Only length bytes of the source are exposed. content stays null until encode drains
            // this stream.
            this.contentStream = new PartInputStream(sourceStream, length);
        }
        #endregion

        /// <summary>
        /// Encodes this element, following DER.<br/>
        /// This is a fall-back method, so it can be overriden by subclasses wishing to
        /// write output more efficiently.
        /// </summary>
        /// <returns>a byte array representing the contents</returns>
        public override byte[] encode() {
            // The first encode reads the stream into content. Later calls return that same array
            // without reading again.
            if (null == content) {
                try {
                    /* Lazily initialized */
                    this.content = toByteArray(contentStream);
                }
                catch (IOException e) {
                    // I/O failures surface as a conversion error, with the original exception kept
                    // as the cause.
                    throw new BerConversionException(cc.aao(1183754976), e);
                }
            }
            return content;
        }

        /// <summary>
        /// Gets this element's value as an InputStream, whether it exists, in a memory
        /// byte array or in another stream.
        /// </summary>
        /// <returns>An InputStream with the element value content</returns>
        public InputStream getInputStream() {
            if (null == contentStream)
                return new ByteArrayInputStream(content);

            // A memory-backed element gets a fresh stream on every call. A stream-backed one
            // always returns the same stream object.
            return contentStream;
        }

        /// <summary>
        /// Gets class identification of this ASN.1 element.
        /// </summary>
        /// <returns>Asn1Class identifier for this element identified</returns>
        public override Asn1Class getClassID() {
            return this.classId;
        }

        /// <summary>
        /// Gets the tag for this ASN.1 element.
        /// </summary>
        /// <returns>This element's tag, in range 0-30</returns>
        public override int getTag() {
            return tagNumber;
        }

        /// <summary>
        /// Gets the value for this element.
        /// </summary>
        /// <returns></returns>
        public override object getValue() {
            // For a stream-built element this is null until encode has run.
            return content;
        }

        /// <summary>
        /// Gets a textual representation of this element.<br/>
        /// If the element has a length greater than 100, only the first
        /// 100 bytes are shown.<br/>
        /// </summary>
        /// <returns>A string representation of this element.</returns>
        public override string toString() {
            // A stream-built element shows no content bytes until encode has read them.
            byte[] content = this.content ?? new byte[0];
            // Long content shows the header, the total length and only the first 100 bytes in hex.
            if (content.Length > 100) {
                string text;

                text = string.Format(cc.aao(1183754968), (getHeader()));

                text += (cc.aao(1183754912) + content.Length + cc.aao(1183754934));

                for (int i = 0; i < 100; i++) {
                    text += string.Format(cc.aao(1183754892), (content[i]));
                }

                text += cc.aao(1183754910);
                return text;
            }
            else {
                // The capacity is only a hint; the buffer grows as hex pairs are appended.
                StringBuilder hexBuffer = new StringBuilder(content.Length / 2);
                foreach (byte b in content) {
                    hexBuffer.Append(string.Format(cc.aao(1183754892), (b)));
                }
                string hex = hexBuffer.ToString();

                return string.Format(cc.aao(1183754900), getHeader(), hex);
            }
        }

        /// <summary>
        /// Copies stream content to a byte array. The copy method is used internally.
        /// </summary>
        /// <param name="input">The source InputStream form where data will be read.</param>
        /// <returns>A byte array containing the copied data.</returns>
        public static byte[] toByteArray(InputStream input) {
            ByteArrayOutputStream output = new ByteArrayOutputStream();
            copyLarge(input, output);
            return output.toByteArray();
        }

        /// <summary>
        /// Copies bytes from a large (over 2GB) InputStream to an OutputStream.
        /// </summary>
        /// <param name="input">The input stream from where data will be read.</param>
        /// <param name="output">The output stream from where data will be written.</param>
        /// <returns>The number of bytes copied.</returns>
        public static long copyLarge(InputStream input, OutputStream output)
        {
            // The count is kept as a long, so totals beyond int range are reported correctly.
            byte[] buffer = new byte[4096];
            long count = 0;
            int n = 0;
            // read returns -1 at end of stream. Each chunk of n bytes is passed on as is.
            while (-1 != (n = input.read(buffer)))
            {
                output.write(buffer, 0, n);
                count += n;
            }
            return count;
        }
    }
}
