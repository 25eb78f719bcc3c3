/*
 * Adds the text of each NOTE line to the contact's notes in order; NOTE may repeat, each line adds
 * its text and ORs in the Note bit again, and empty text throws.
 */
namespace AltaZa.VCard
{
    internal class VCardVer3Translator_Note : VCardVer3Translator
    {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed)
        {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
            ValidateIsEmptyValue(fromContentLine.TypeParameterValue);
            ValidateIsEmptyType(fromContentLine.ProfileTypeType);

            string note = VCardVer3ValueParser.ToTextValue(fromContentLine.ProfileTypeValue);
            Validate(note);

            toContact.Notes.Add(note);

            parsed |= VCardVer3ProfileTypeName.Note;
        }

        private static void Validate(string note)
        {
            // Null and empty text both count as missing.
            if (string.IsNullOrEmpty(note))
                throw new VCardException("Missing profile type value for NOTE");
        }
    }
}
