using System;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// This class represents an ASN.1 type class.<br/>
    /// The ASN.1 type system defines 4 type classes which an
    /// object can belong to.<br/>
    /// Class UNIVERSAL is for universal types (e.g. INTEGER),
    /// class CONTEXT_SPECIFIC is for context-specific types,
    /// class APPLICATION is for application types, and class
    /// PRIVATE is for private types.
    /// </summary>
    public class Asn1Class {

        /// <summary>
        /// Encoding for UNIVERSAL is 0 (zero) in the top
        /// 2 bits of tag byte.<br/>
        /// Type can have tags 1-30 defined in ASN.1 standard.
        /// </summary>
        public static Asn1Class UNIVERSAL = new Asn1Class(0);

        /// <summary>
        /// Encoding for APPLICATION is 0x40 in the top
        /// 2 bits of tag byte.<br/>
        /// Type can have tags 1-30 defined by application.
        /// </summary>
        public static Asn1Class APPLICATION = new Asn1Class(1);

        /// <summary>
        /// Encoding for CONTEXT_SPECIFIC is 0x80 in the top
        /// 2 bits of tag byte.<br/>
        /// Type can have tags 0-30 defined by the scope of a component.
        /// </summary>
        public static Asn1Class CONTEXT_SPECIFIC = new Asn1Class(2);

        /// <summary>
        /// Encoding for PRIVATE is 0xc0 in the top
        /// 2 bits of tag byte.<br/>
        /// Type can have tags 0-30 defined by enclosing structure.
        /// </summary>
        public static Asn1Class PRIVATE = new Asn1Class(3);

        /// <summary>
        /// Converts an integer to a class identifier. If the
        /// integer is not a valid identifier, null is returned.
        /// </summary>
        /// <param name="intValue">Integer representation of a supported class.</param>
        /// <returns>Class identifier matching the intValue parameter. If not such class 
        /// exists, null is returned.</returns>
        public static Asn1Class get(int intValue) {
            // Maps the two-bit class field. Any value outside 0 to 3 gives null, and getHeader
            // would then fail when it reads intValue.
            if (intValue == 0)
                return UNIVERSAL;
            else if (intValue == 1)
                return APPLICATION;
            else if (intValue == 2)
                return CONTEXT_SPECIFIC;
            else if (intValue == 3)
                return PRIVATE;
            else
                return null;
        }

        /// <summary>
        /// Integer value of this class.
        /// </summary>
        public int intValue;

        /// <summary>
        /// Constructor with parameter.
        /// </summary>
        /// <param name="a">Integer value to identifcate class</param>
        private Asn1Class(int a) {
            // getHeader shifts this value left by 6. For example, PRIVATE (3) becomes 0xC0 and
            // CONTEXT_SPECIFIC (2) becomes 0x80.
            intValue = a;
        }
    }
}
