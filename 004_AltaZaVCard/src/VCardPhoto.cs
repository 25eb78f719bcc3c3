/*
 * Holds a contact photo either as inline bytes or as a URL: the byte constructor sets no URL, and
 * the URL constructor sets an empty byte array. IsInBinaryFormat tells the two forms apart by
 * whether any bytes are held. Equality and hashing follow whichever form is in use, and Type also
 * takes part in equality.
 */
using System;
using System.Linq;

namespace AltaZa.VCard
{
    public class VCardPhoto
    {
        public VCardPhoto(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("Buffer");
            }

            // The array is cloned so later changes the caller makes to its own buffer do not alter
            // the photo.
            Bytes = (Byte[])bytes.Clone();
            Url = null;
            Type = String.Empty;
        }

        public VCardPhoto(Uri url)
        {
            if (url == null) 
            { 
                throw new ArgumentNullException("Url"); 
            }

            Bytes = new Byte[0];
            Url = url;
            Type = String.Empty;
        }

        public Byte[] Bytes { get; private set; }
        public Uri Url { get; private set; }
        public String Type { get; set; }

        public bool IsInBinaryFormat
        {
            get { return Bytes.Length > 0; }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var that = (VCardPhoto) obj;
            if (IsInBinaryFormat != that.IsInBinaryFormat)
            {
                return false;
            }

            return IsInBinaryFormat
                       ? Bytes.SequenceEqual(that.Bytes) && Type == that.Type
                       : Url.Equals(that.Url) && Type == that.Type;
        }

        public override int GetHashCode()
        {
            // Bytes fold as hash*31+b starting from 17, so {1, 2} gives (17*31+1)*31+2 = 16370.
            // Type is left out, which still gives equal photos equal hashes.
            return IsInBinaryFormat
                       ? Bytes.Aggregate(17, (hash, b) => hash * 31 + b)
                       : Url.GetHashCode();
        }
    }
}
