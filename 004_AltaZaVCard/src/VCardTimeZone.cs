/*
 * Holds a time zone either as a UTC offset or as free text. Text decides the form: a null or empty
 * text marks an offset, so a zone built from an empty string behaves as an offset of zero. Equals
 * and GetHashCode look only at the value of the form in use, so an offset zone never equals a text
 * zone.
 */
using System;

namespace AltaZa.VCard
{
    public class VCardTimeZone
    {
        public VCardTimeZone(TimeSpan utcOffset)
        {
            UtcOffset = utcOffset;
            Text = String.Empty;
        }

        public VCardTimeZone(String text)
        {
            Text = text;
            UtcOffset = new TimeSpan();
        }

        public TimeSpan UtcOffset { get; private set; }
        public String Text { get; private set; }

        public bool IsUtcOffset
        {
            get { return String.IsNullOrEmpty(Text); }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var that = (VCardTimeZone) obj;
            if (IsUtcOffset != that.IsUtcOffset)
            {
                return false;
            }

            return IsUtcOffset
                       ? UtcOffset.Equals(that.UtcOffset)
                       : Text == that.Text;
        }

        public override int GetHashCode()
        {
            return IsUtcOffset
                       ? UtcOffset.GetHashCode()
                       : Text.GetHashCode();
        }
    }
}
