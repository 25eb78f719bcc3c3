using System;
using ObneNex.p7.util;
using ObneNex.p7.lang;

namespace ObneNex.p7.asn1 {

    /// <summary>
    /// Class hierarchy for ASN.1 types<br/>
    /// Each ASN.1 type can be seen as a derived class of this one.<br/>
    /// This enables nesting capabilities, for example for an ASN.1
    /// SEQUENCE OF INTEGER, the Asn1Sequence class derives from
    /// Asn1Element and is composed upon zero or more Asn1Integer
    /// which also derive from Asn1Element.<br/>
    /// Asn1Element is thus well suited for implementing custom
    /// structures (abstract syntax).<br/>
    /// For present implementation, only the tags from 1 to 30 can
    /// be used. Other specified values require the second part of
    /// X.690 to be implemented, concerning use of long-form tags.
    /// </summary>
    public abstract class Asn1Element {

        /// <summary>
        /// Depth of this element in a tree hierarchy
        /// </summary>
        public int depth_ = -1;
        /// <summary>
        /// Parent of this current element. If this is the root
        /// element, this value is null.
        /// </summary>
        public Asn1Element parent_ = null;
        /// <summary>
        /// This element's ID.
        /// </summary>
        public int id_ = 0;
        /// <summary>
        /// Relative position in the tree.
        /// </summary>
        public int relPos_ = -1;

        /// <summary>
		/// This function encodes this element, following the DER rules.
		/// Every class extending Asn1Element should implement this method.
		/// </summary>
		/// <returns>A byte array encoding this element</returns>
		public abstract byte[] encode();

		/// <summary>
        /// Gets the type class for this ASN.1 element.
		/// </summary>
		/// <returns>A type class</returns>
		public abstract Asn1Class getClassID();

		/// <summary>
		/// Gets the tag for this element.
        /// For built-in ASN.1 types, get the type tag.
        /// For element like sequences, return the tag
        /// corresponding to the element.
		/// </summary>
        /// <returns>This element's tag, in range 0-30, 31 if its number is larger than 30</returns>
		public abstract int getTag();

        /// <summary>
        /// Gets an object to operate for this ASN.1 element's value.
		/// </summary>
        /// <returns>Some object wrapping this element's value.</returns>
		public abstract object getValue();

        /// <summary>
        /// Determines whether this element is an open encapsulation tag.
        /// </summary>
        /// <returns>True if this element is an open encapsulation tag.</returns>
        public abstract bool isOpenEncapsulatingTag();

        /// <summary>
        /// Determines whether this element is primitive(true) or not(false).
        /// </summary>
        /// <returns>True if this element is primitive.</returns>
        public abstract bool isPrimitive();

        /// <summary>
        /// Gets a string representation of this element.
        /// </summary>
        /// <returns>String representation of this element.</returns>
        public abstract string toString();

		/// <summary>
		/// Protected constructor.
		/// </summary>
		protected Asn1Element() {
			// Do nothing
		}

        /// <summary>
        /// This function returns an identifier octet for this class object.
        /// </summary>
        /// <returns>An ASN.1 tag octet for this type.</returns>    
        public byte getHeader() {
            // Builds class | constructed | tag. For example, CONTEXT_SPECIFIC (2), constructed,
            // tag 0 gives 0x80 | 0x20 | 0 = 0xA0. A tag above 31 would corrupt the upper bits.
            int header = 0;
            header |= getClassID().intValue << 6;
            header |= isPrimitive() ? 0 : 32;
            header |= getTag();
            return (byte)header;
        }

        /// <summary>
        /// Gets this elment's absolute position(path) in its element structure.
        /// </summary>
        /// <returns>An array of integers where each integer represent the relative position of the elment in its parent
        /// element.</returns>
        /// <example>
        /// If an element stands at the level where given node path is [1. 0]
        /// 
        /// Node 0
        ///     Node 0
        ///     Node 1
        ///         Node 0 &lt;- Starting from root the absolute path 1.0
        ///         Node 1
        ///     Node 3
        /// </example>
        public int[] getPath() {
            // A relPos_ of -1 means the element has not been placed in a tree.
            if (relPos_ == -1) {
                return null;
            }
            else {
                List<int> accPath = new ArrayList<int>();
                Asn1Element node = this;
                // Climbs through the parents, putting each position at the front. If any ancestor
                // has relPos_ -1, the whole path is null.
                while (true) {
                    if (node == null) {
                        break;
                    }
                    else if (node.relPos_ != -1) {
                        accPath.add(0, node.relPos_);
                        node = node.parent_;
                    }
                    else {
                        return null;
                    }
                }
                return accPath.toArray();
            }
        }

        /// <summary>
        /// Gets the path of this element as a String.
        /// </summary>
        /// <returns>The absolute path of the element with level.DELIMITER</returns>
        public string getPathAsString() {
            int[] path = getPath();
            if (path == null) {
                return null;
            }
            else {
                // Numbers are joined with the same delimiter that matchPath uses, so both strings
                // line up.
                string strPath = string.Empty;
                for (int i = 0; i < path.Length; i++) {
                    if (i != 0) {
                        strPath += cc.aao(1183817579);
                    }
                    strPath += path[i];
                }
                return strPath;
            }
        }

        /// <summary>
        /// This function returns whether the given pattern is the same with the element path.
        /// Actually the strPath is replaced with * and ** operators in addition to normal pattern matching proc's.
        /// </summary>
        /// <param name="pattern">The path that has a * or ** operator included as string.</param>
        /// <returns>The matching is ok or not</returns>
        public bool matchPath(string pattern) {

            // Translate the path expression
            int[] cPath = parsePath(pattern);
            // A -2 or -3 from parsePath becomes a wildcard fragment. Non-negative numbers are
            // matched literally.
            string[] strPath = new string[cPath.Length];
            for (int i = 0; i < cPath.Length; i++) {
                if (cPath[i] >= 0) {
                    strPath[i] = Convert.ToString(cPath[i]);
                }
                else if (cPath[i] == -2) {
                    strPath[i] = cc.aao(1183754785);
                }
                else if (cPath[i] == -3) {
                    strPath[i] = cc.aao(1183754812);
                }
            }

            // Concetenete them
            string expression = string.Empty;
            // Parts are joined with the path delimiter, then wrapped before being matched against
            // getPathAsString.
            foreach(string ins in strPath)
            {
                if (expression.Length != 0) {
                    expression += cc.aao(1183817579);
                }
                expression += ins;
            }

            // After injection, pattern is found to be in appropriate form
            // for matching path of the element. Now matching algorithm is
            // applied in Pattern.match
            return Pattern.matches(cc.aao(1183754757) + expression + cc.aao(1183754781), getPathAsString());
        }

        /// <summary>
        /// Translates a path given in string to a set of integers.
        /// Integers are taken as they are but * and ** operator used to
        /// included those characters
        /// </summary>
        /// <param name="path">String for path</param>
        /// <returns>Set of integer where integers represent direct match and
        /// -2 and -3 values replace '*' and '**' respectively.</returns>
        private int[] parsePath(string path) {
            List<int> parts = new ArrayList<int>();
            // Tokens are split on '/' and trimmed. An empty token, as from a leading or doubled
            // slash, reaches Integer.parseInt as an empty string.
            string[] tokens = path.Split(new char[] { '/' });
            for (int i = 0; i < tokens.Length; i++) {
                string token = tokens[i];
                string strippedStr = token.Trim();
                if (strippedStr.Equals(cc.aao(1183754773))) {
                    parts.add(-2);
                }
                else if (strippedStr.Equals(cc.aao(1183755245))) {
                    parts.add(-3);
                }
                else {
                    parts.add(Integer.parseInt(strippedStr));
                }
            }
            return parts.toArray();
        }

        /// <summary>
        /// Returns the string representation of this element.</summary>
        public override string ToString() {
            // Forwards the .NET override to toString, so string conversion and debuggers show the
            // same text.
            return toString();
        }
	}
}
