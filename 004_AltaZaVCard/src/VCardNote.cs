/*
 * Holds one note's text and language tag, both starting as empty strings, with value equality: two
 * notes are equal when both strings match, and the hash combines both strings.
 */
namespace AltaZa.VCard
{
    public class VCardNote
    {
        public VCardNote()
        {
            Language = string.Empty;
            Note = string.Empty;
        }

        public string Language { get; set; }
        public string Note { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType()) return false;
            var rhs = (VCardNote)obj;
            return (Language == rhs.Language) && (Note == rhs.Note);
        }

        public override int GetHashCode()
        {
            return Note.GetHashCode() ^ Language.GetHashCode();
        }
    }
}
