/*
 * Turns contact values into the right-hand-side text of vCard 3.0 content lines. Every text form
 * funnels into one routine, which escapes each item and joins items with commas and components
 * with semicolons. Dates, times, offsets, binary data, coordinates and URIs each have their own
 * formatter.
 */
using System;
using System.Globalization;
using System.Collections.Specialized;
using System.Linq;
using AltaZa.Util;
using AltaZa.Util.Collections;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard
{
    /// <summary>
	/// Building the values (right hand sides) for the content lines of a VCard
	/// </summary>
    internal static class VCardVer3ValueBuilder
    {
        public static String FromTextValue(String text)
        {
            // A single text becomes one component with one item, so it is escaped but gains no
            // separators.
            return FromSemicolonAndCommaDelimitedStructuredTextValue(new[] { (new StringCollection { text }) });
        }

        public static String FromSemicolonDelimitedStructuredTextValue(StringCollection text)
        {
            // Each string becomes its own component: a and b give a;b, whereas
            // FromCommaDelimitedStructuredTextValue would give a,b.
            return FromSemicolonAndCommaDelimitedStructuredTextValue(text.ToArray().Select(c => new StringCollection { c }).ToArray());
        }

        public static String FromCommaDelimitedStructuredTextValue(StringCollection text)
        {
            return FromSemicolonAndCommaDelimitedStructuredTextValue(new[] { text });
        }

        public static String FromSemicolonAndCommaDelimitedStructuredTextValue(params StringCollection[] text)
        {
            return ConvertValue2StringRepresentation(text);
        }

        private static string ConvertValue2StringRepresentation(StringCollection[] text)
        {
            var  stringRepresentation = new System.Text.StringBuilder();
            // Components are joined with semicolons and the items within one with commas:
            // {[x],[y],[p,q]} gives x;y;p,q. An empty component still keeps its semicolon, as in
            // x;;y.
            for (int i = 0; i < text.Length; i++)
            {
                if (i != 0)
                {
                    stringRepresentation.Append(';');
                }
                for (int ii = 0; ii < text[i].Count; ii++)
                {
                    if (ii != 0)
                    {
                        stringRepresentation.Append(',');    
                    }

                    stringRepresentation.Append(Escaped(text[i][ii]));
                }
            }
            return stringRepresentation.ToString();
        }


        private const String VCardNewLine = "\\n";
        
        private static String Escaped(String toEscape)
        {
            // Backslash is escaped first so the backslashes added for commas and semicolons are
            // not doubled. CRLF is replaced before a lone CR or LF so it becomes one \n, not two.
            // For example, a;b becomes a\;b.
            return toEscape
                .Replace("\\", @"\\")
                .Replace(",", @"\,")
                .Replace(";", @"\;")
                .Replace("\r\n", VCardNewLine)
                .Replace(Environment.NewLine, VCardNewLine)
                .Replace("\n", VCardNewLine)
                .Replace("\r", VCardNewLine);
        }
        
        public static String FromDateValue(DateTime date)
        {
            return date.ToString("yyyy-MM-dd");
        }
        
        public static String FromTimeValue(DateTime time)
        {
            // The K specifier writes Z for a UTC DateTime, the local offset for a local one and
            // nothing for an unspecified one.
            return time.ToString("HH:mm:ssK");
        }
        
        public static String FromDateTimeValue(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-ddTHH:mm:ssK");
        }

        public static String FromUtcOffsetValue(TimeSpan utcOffset)
        {
            // The sign comes from the whole span, and only the hours and minutes are written, so
            // -5 h 30 min gives -05:30 and any seconds are dropped.
            return String.Format("{0}{1:00}:{2:00}", utcOffset >= TimeSpan.Zero ? "+" : "-", Math.Abs(utcOffset.Hours), Math.Abs(utcOffset.Minutes));
        }

        public static String FromBinaryValue(Byte[] binary)
        {
            // Plain Base64 with no line breaks; bytes 1, 2, 3 give AQID.
            return Convert.ToBase64String(binary);
        }

        /// <summary>
        /// Latitude and longitude are joined by a bare semicolon, not escaped, since it separates
        /// the two parts of the value.
        /// </summary>
        public static String FromGeoValue(GeoCoordinate geoCoordinate)
        {
            // The invariant culture writes a dot as decimal mark, as the reader expects.
            return geoCoordinate.Latitude.ToString(CultureInfo.InvariantCulture) + ";" + geoCoordinate.Longitude.ToString(CultureInfo.InvariantCulture);
        }

        public static String FromPhoneNumberValue(String phoneNumber)
        {
            return phoneNumber;
        }

        public static String FromUriValue(Uri uri)
        {
            return uri.ToString();
        }
    }
}
