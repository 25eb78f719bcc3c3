/*
 * Base for translators that copy one parsed vCard 3.0 content line into a VCardContact. Translate
 * receives the line, the target contact and a flags value passed by ref, which subclasses use to
 * record property names already handled. The static helpers throw VCardException when a parameter
 * the property does not allow is present.
 */
using System.Collections.Specialized;

namespace AltaZa.VCard
{
    abstract class VCardVer3Translator
    { 
        public abstract void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed);
        
        protected static void ValidateIsEmptyLanguage(string language)
        {
            if (!string.IsNullOrEmpty(language))
                throw new VCardException("Disallowed parameter type language");
        }

        protected static void ValidateIsEmptyEncoding(VCardVer3ParameterTypeEncoding encoding)
        {
            if (encoding != VCardVer3ParameterTypeEncoding.None)
                throw new VCardException("Disallowed parameter type encoding");
        }

        protected static void ValidateIsEmptyValue(VCardVer3ParameterTypeValue value)
        {
            if (value != VCardVer3ParameterTypeValue.None)
                throw new VCardException("Disallowed parameter type value");
        }

        protected static void ValidateIsEmptyType(StringCollection types)
        {
            if (types.Count > 0)
                throw new VCardException("Disallowed parameter type type");
        }
    }
}
