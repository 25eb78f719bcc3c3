/*
 * Turns one content line object into vCard text. WriteTo checks the input, then appends the name,
 * the optional LANGUAGE, ENCODING, VALUE and TYPE parameters, and the value into one string in
 * that fixed order. It then splits the string into chunks of at most 75 characters and writes them
 * joined by a line break plus a space. ContentLine must be set before WriteTo is called. No line
 * break follows the last chunk, so the caller separates consecutive lines.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AltaZa.Util;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard {
    internal class VCardVer3ContentLineBuilder {
        public VCardVer3ContentLine ContentLine {
            get;
            set;
        }
        public void WriteTo(System.IO.TextWriter textWriter) {
            ValidateInput(textWriter);

            var sb = new StringBuilder();

            AppendProfileTypeName(sb);
            AppendTypeParameterLanguage(sb);
            AppendTypeParameterEncoding(sb);
            AppendTypeParameterValue(sb);
            AppendProfileTypeType(sb);
            AppendProfileTypeValue(sb);

            var strings = Folded(sb.ToString());

            WriteFoldingDelimitedLines(strings, textWriter);
        }
        /// <summary>
        /// A missing name or a null value is rejected before anything is built, so on failure the
        /// writer receives no partial output.
        /// </summary>
        protected virtual void ValidateInput(System.IO.TextWriter textWriter) {
            if (textWriter == null) throw new System.ArgumentNullException("TextWriter is null");
            if (this.ContentLine.ProfileTypeName == VCardVer3ProfileTypeName.None) throw new System.ArgumentException("ProfileTypeName is not specified");
            if (this.ContentLine.ProfileTypeValue == null) throw new System.ArgumentNullException("ProfileTypeValue is null");
        }
        protected virtual void AppendProfileTypeName(StringBuilder builder) {
            // Writes the Name from the enum member's VCardVer3EncodedProfileTypeName attribute,
            // uppercased, not the enum member's own name.
            builder.Append(this.ContentLine.ProfileTypeName.GetAttributeOfType<VCardVer3EncodedProfileTypeName>().Name.ToUpper());
        }
        protected virtual void AppendTypeParameterLanguage(StringBuilder builder) {
            if (!string.IsNullOrEmpty(this.ContentLine.TypeParameterLanguage)) {
                builder.Append(";LANGUAGE="     );
                builder.Append(this.ContentLine.TypeParameterLanguage   .ToUpper());
            }
        }
        /// <summary>
        /// The enum member name is written uppercased; for example, member B gives ;ENCODING=B.
        /// </summary>
        protected virtual void AppendTypeParameterEncoding(StringBuilder builder) {
            if (this.ContentLine.TypeParameterEncoding != VCardVer3ParameterTypeEncoding.None) {
                builder.Append(";ENCODING=" );
                builder.Append(this.ContentLine.TypeParameterEncoding.ToString().ToUpper());
            }
        }
        protected virtual void AppendTypeParameterValue(StringBuilder builder) {
            if (this.ContentLine.TypeParameterValue != VCardVer3ParameterTypeValue.None) {
                builder.Append(";VALUE="    );
                builder.Append(this.ContentLine.TypeParameterValue   .ToString().ToUpper());
            }
        }
        protected virtual void AppendProfileTypeType(StringBuilder builder) {
            // A null or empty TYPE list writes no parameter at all rather than an empty TYPE=.
            if ((this.ContentLine.ProfileTypeType == null) || this.ContentLine.ProfileTypeType.Count == 0) return;
            builder.Append(";TYPE="   );
            builder.Append(this.ContentLine.ProfileTypeType.ToString().ToUpper());
        }
        protected virtual void AppendProfileTypeValue(StringBuilder builder) {
            builder.Append(':'        );
            builder.Append(this.ContentLine.ProfileTypeValue);
        }
        /// <summary>
        /// Singleline lets . match line breaks too, so embedded newlines stay inside chunks and
        /// count toward the 75. For example, a 160-character line gives chunks of 75, 75 and 10
        /// characters. Lengths are counted in UTF-16 characters, not bytes.
        /// </summary>
        private static string[] Folded(string toFold) {
            return Regex.Matches(toFold, @".{1,75}", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).ToArray();
        }
        private static void WriteFoldingDelimitedLines(string[] strings, System.IO.TextWriter textWriter) {
            textWriter.Write(string.Join("\r\n ", strings));
        }
    }
}
