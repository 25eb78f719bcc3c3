/*
 * Converts raw vCard value strings into typed values: unescaped text, semicolon and comma
 * structured lists, dates, UTC offsets, base64 binary, geographic points, phone numbers and URIs.
 * Parse failures in the date, offset, binary, geo and URI converters are raised as VCardException,
 * wrapping the framework exception where one is thrown.
 */
using System;
using System.Globalization;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using AltaZa.Util;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard {
    internal static class VCardVer3ValueParser {
        public static string ToTextValue(string text) {
            return Unescaped(text);
        }
        /// <summary>
        /// Empty fields are kept as empty strings here, unlike the comma-aware parser below, which
        /// drops empty items.
        /// </summary>
        public static StringCollection ToSemicolonDelimitedStructuredTextValue(string text) {
            var result = new StringCollection();

            var splitted = text.SplitIgnoringEscapedSeparator('\\', ';');
            foreach (var split in splitted) {
                result.Add(Unescaped(split));
            }

            return result;
        }
        public static StringCollection ToCommaDelimitedStructuredTextValue(string text) {
            // Returns only the first semicolon field; text after the first unescaped semicolon is
            // discarded.
            return VCardVer3ValueParser.ToSemicolonAndCommaDelimitedStructuredTextValue(text)[0];
        }
        /// <summary>
        /// Each semicolon field yields one collection even when all its comma items are empty, so
        /// field positions are kept: a,b;;c gives [a, b], [] and [c].
        /// </summary>
        public static StringCollection[] ToSemicolonAndCommaDelimitedStructuredTextValue(string text) {
            var result = new System.Collections.Generic.List<StringCollection>();

            var fields = text.SplitIgnoringEscapedSeparator('\\', ';');
            foreach (var field in fields) {
                var part = new StringCollection();

                var items = field.SplitIgnoringEscapedSeparator('\\', ',');
                foreach (var item in items) {
                    if (!String.IsNullOrEmpty(item)) {
                        part.Add(Unescaped(item));
                    }
                }
                result.Add(part);
            }

            return result.ToArray();
        }
        /// <summary>
        /// Each lookbehind requires the backslash to follow the start or a non-backslash plus an
        /// even number of backslashes, meaning the backslash is not itself escaped. Both \n and \N
        /// become Environment.NewLine. Double backslashes collapse last, so backslashes produced
        /// here are not read again as escapes. For example, a\,b becomes a,b, while a\\,b is
        /// skipped by the comma rule and ends as a\,b.
        /// </summary>
        private static string Unescaped(string toUnescape) {
            string res = toUnescape;
            res = Regex.Replace(res, @"(?<=([^\\]|^)(\\\\)*)\\,", ",", RegexOptions.IgnoreCase);
            res = Regex.Replace(res, @"(?<=([^\\]|^)(\\\\)*)\\;", ";", RegexOptions.IgnoreCase);
            res = Regex.Replace(res, @"(?<=([^\\]|^)(\\\\)*)\\n", Environment.NewLine, RegexOptions.IgnoreCase);
            return res.Replace(@"\\", @"\");
        }
        public static TimeAvailabilityIndicationDateTime ToDateTimeValue(string dateTime) {
            DateTime d;
            // Parsing uses the current culture. A colon in the input marks that a time of day was
            // present, so a date-only value gives timeAvailable false. With a trailing Z, TryParse
            // returns local time, and ToUniversalTime converts it back to UTC.
            if (!DateTime.TryParse(dateTime, out d)) throw new VCardException("Failed to parse profile type value (DateTime)");

            var timeAvailable = dateTime.Contains(':');
            bool isUtc = dateTime.Contains('Z');
            if (isUtc) d = d.ToUniversalTime();

            return new TimeAvailabilityIndicationDateTime(d, timeAvailable);
        }
        public static TimeSpan ToUtcOffsetValue(string utcOffset) {
            // The plus sign is removed because TimeSpan.TryParse does not accept it, while a
            // leading minus is kept: +05:00 gives five hours and -05:00 gives minus five hours.
            var trimmedUtcOffset = utcOffset.Replace("+", "");

            TimeSpan result;
            if (!TimeSpan.TryParse(trimmedUtcOffset, out result)) throw new VCardException("Failed to parse profile type value (UtcOffset)");

            return result;
        }
        public static byte[] ToBinaryValue(string binary) {
            try {
                return Convert.FromBase64String(binary);
            } catch (FormatException e) {
                throw new VCardException("Failed to parse profile type value (Binary)", e);
            }
        }
        /// <summary>
        /// Expects exactly "latitude;longitude"; numbers have a dot as decimal mark, whatever the culture.
        /// </summary>
        public static GeoCoordinate ToGeoValue(string geoCoordinate) {
            double latitude, longitude;
            var array = geoCoordinate.Split(new[] { ';' });
            if (array.Length != 2) throw new VCardException("Failed to parse profile type value (GeoCoordinate)");
            if (!Double.TryParse(array[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude )) throw new VCardException("Failed to parse profile type value (GeoCoordinate)");
            if (!Double.TryParse(array[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude)) throw new VCardException("Failed to parse profile type value (GeoCoordinate)");

            return new GeoCoordinate(latitude, longitude);
        }
        public static string ToPhoneNumberValue(string phoneNumber) {
            return phoneNumber;
        }
        /// <summary>
        /// RelativeOrAbsolute lets relative references without a scheme, such as a bare file name,
        /// through.
        /// </summary>
        public static Uri ToUriValue(string uri) {
            try {
                return new Uri(uri, UriKind.RelativeOrAbsolute);
            } catch (ArgumentNullException e) {
                throw new VCardException("Failed to parse profile type value (Uri)", e);
            } catch (UriFormatException e) {
                throw new VCardException("Failed to parse profile type value (Uri)", e);
            }
        }
    }
}
