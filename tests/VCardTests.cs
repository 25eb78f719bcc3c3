/*
 * Checks the vCard 3.0 reader and writer against one shared text holding two cards whose lines
 * cover the supported properties, and against malformed and wrong-version inputs. The Read helper
 * wraps text in a StringReader, runs VCardVer3Reader and materializes all contacts, so each fact
 * parses afresh. The round-trip facts write a parsed contact with VCardVer3Writer into a UTF-8
 * buffer, decode it and parse it again, then compare the results value by value.
 */
using System;
using System.IO;
using System.Linq;
using AltaZa.VCard;
using Xunit;

namespace Security.Tests
{
    public class VCardTests
    {
        /// <summary>
        /// The lines are separated by CRLF. The first card uses a structured N with comma-separated
        /// additional names, inline and URI photos, typed addresses, phones and email, an escaped
        /// comma plus a folded continuation line in NOTE, and an unknown X- property. The second
        /// card holds only the required lines.
        /// </summary>
        private const string Cards =
            "BEGIN:VCARD\r\nVERSION:3.0\r\nNAME:Jane\r\nFN:Jane Doe\r\nN:Doe;Jane;Ann,Marie;Dr.;PhD\r\nNICKNAME:JD,Janie\r\n" +
            "PHOTO;ENCODING=B;TYPE=JPEG:AQID\r\nPHOTO;VALUE=URI:http://example.com/jane.jpg\r\nBDAY:1980-04-05\r\n" +
            "ADR;TYPE=HOME,PREF:;;12 Main St;Springfield;IL;62701;USA\r\nLABEL;TYPE=WORK:1 Work Rd\\nSpringfield\r\n" +
            "TEL;TYPE=WORK,VOICE:+1-555-0100\r\nTEL;TYPE=CELL:+1-555-0199\r\nEMAIL;TYPE=INTERNET,PREF:jane@example.com\r\n" +
            "MAILER:Mail 1.0\r\nTZ:-05:00\r\nGEO:39.78;-89.65\r\nTITLE:Engineer\r\nROLE:Lead\r\nORG:Acme;Research\r\n" +
            "CATEGORIES:Friends,Work\r\nNOTE:Met at the conference\\, 2019\r\n lasting\r\nPRODID:-//Test//EN\r\nREV:2020-01-02T03:04:05Z\r\n" +
            "UID:jane-1\r\nURL;TYPE=WORK:http://example.com/\r\nX-GENDER:Female\r\nX-UNKNOWN:ignored\r\nEND:VCARD\r\n" +
            "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:John Roe\r\nN:Roe;John;;;\r\nEND:VCARD\r\n";

        /// <summary>
        /// ToArray forces the whole enumeration, so errors raised while parsing surface inside the
        /// callers' Assert.Throws.
        /// </summary>
        private static VCardContact[] Read(string text)
        {
            return new VCardVer3Reader(new StringReader(text)).Read().ToArray();
        }

        [Fact]
        public void ReadTranslatesEveryKindOfLine()
        {
            var contacts = Read(Cards);
            Assert.Equal(2, contacts.Length);
            var jane = contacts[0];
            Assert.Equal("Jane", jane.DisplayName);
            Assert.Equal("Jane Doe", jane.FormattedName);
            Assert.Equal("Doe", jane.FamilyName);
            Assert.Equal("Jane", jane.GivenName);
            // Commas inside an N component separate multiple values, so "Ann,Marie" gives two
            // additional names.
            Assert.Equal(new[] { "Ann", "Marie" }, jane.AdditionalNames.Cast<string>());
            Assert.Equal("PhD", jane.HonorificSuffixes[0]);
            Assert.Equal(new[] { "JD", "Janie" }, jane.Nicknames.Cast<string>());
            Assert.Equal(2, jane.Photos.Count);
            // Only the date part is compared, so the time and offset of BirthDate do not affect
            // the check.
            Assert.Equal(new DateTime(1980, 4, 5), jane.BirthDate.DateTime.Date);
            Assert.Equal("12 Main St", jane.DeliveryAddresses[0].StreetAddresses[0]);
            // PREF in the TYPE list sets IsPreferred.
            Assert.True(jane.DeliveryAddresses[0].IsPreferred);
            Assert.Equal(2, jane.Phones.Count);
            // TYPE=WORK,VOICE sets both flags and leaves IsCellular false.
            Assert.True(jane.Phones[0].IsWork && jane.Phones[0].IsVoice && !jane.Phones[0].IsCellular);
            Assert.Equal("+1-555-0199", jane.Phones[1].FullNumber);
            Assert.True(jane.Phones[1].IsCellular);
            VCardPhone preferred;
            // No TEL line carries PREF, so there is no preferred phone to return.
            Assert.False(jane.Phones.TryGetPreferredPhone(out preferred));
            Assert.Equal("jane@example.com", jane.EmailAddresses[0].EmailAddress);
            Assert.Equal("Mail 1.0", jane.Mailer);
            Assert.Equal(39.78, jane.GeoCoordinate.Latitude);
            Assert.Equal(new[] { "Acme", "Research" }, jane.Organization.Cast<string>());
            Assert.Equal(new[] { "Friends", "Work" }, jane.Categories.Cast<string>());
            // The escaped comma is unescaped, and the folded line is joined after dropping its
            // leading space, which gives "2019lasting" with no gap.
            Assert.Equal("Met at the conference, 2019lasting", jane.Notes[0].Note);
            Assert.Equal("-//Test//EN", jane.ProductId);
            Assert.Equal("jane-1", jane.UniqueId);
            Assert.Equal(new Uri("http://example.com/"), jane.Websites[0].Website);
            // X-GENDER is mapped to the enum, while X-UNKNOWN is skipped without an error.
            Assert.Equal(VCardGender.Female, jane.Gender);
            Assert.Equal("John Roe", contacts[1].FormattedName);
        }

        [Fact]
        public void WrittenContactReadsBackEqual()
        {
            var contact = Read(Cards)[0];
            var buffer = new MemoryStream();
            // UTF8Encoding(false) writes no byte order mark, so the decoded text starts directly
            // with BEGIN; disposing the writer flushes it into the buffer before ToArray.
            using (var writer = new StreamWriter(buffer, new System.Text.UTF8Encoding(false)))
                new VCardVer3Writer(writer).Write(contact);
            // Single also asserts that exactly one card was written.
            var back = Read(System.Text.Encoding.UTF8.GetString(buffer.ToArray())).Single();

            Assert.Equal(contact.FormattedName, back.FormattedName);
            Assert.Equal(contact.AdditionalNames.Cast<string>(), back.AdditionalNames.Cast<string>());
            Assert.Equal(contact.Phones, back.Phones);
            Assert.Equal(contact.EmailAddresses, back.EmailAddresses);
            Assert.Equal(contact.DeliveryAddresses, back.DeliveryAddresses);
            Assert.Equal(contact.DeliveryLabels, back.DeliveryLabels);
            Assert.Equal(contact.Photos, back.Photos);
            // Photos must compare equal and hash equally by value, so the four photos from both
            // contacts collapse to two in the set.
            Assert.Equal(2, new System.Collections.Generic.HashSet<VCardPhoto>(contact.Photos.Concat(back.Photos)).Count);
            Assert.Equal(contact.Websites, back.Websites);
            Assert.Equal(contact.Notes, back.Notes);
            Assert.Equal(contact.BirthDate.DateTime, back.BirthDate.DateTime);
            Assert.Equal(contact.RevisionDate.DateTime, back.RevisionDate.DateTime);
            Assert.Equal(contact.TimeZone.UtcOffset, back.TimeZone.UtcOffset);
            Assert.Equal(contact.Gender, back.Gender);
        }

        [Fact]
        public void GeoKeepsDotDecimalMarkInAnyCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German formatting uses a comma as decimal mark, so the expected dot shows that
            // parsing and writing of GEO do not follow the thread culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var contact = Read(Cards)[0];
                Assert.Equal(39.78, contact.GeoCoordinate.Latitude);
                var buffer = new MemoryStream();
                using (var writer = new StreamWriter(buffer, new System.Text.UTF8Encoding(false)))
                    new VCardVer3Writer(writer).Write(contact);
                Assert.Contains("GEO:39.78;-89.65", System.Text.Encoding.UTF8.GetString(buffer.ToArray()));
            }
            finally
            {
                // The original culture is restored so later tests on the same thread are
                // unaffected.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// The cases are: a missing END, VERSION before BEGIN, N given twice, an unknown ENCODING,
        /// and a missing N; each must raise VCardException.
        /// </summary>
        [Theory]
        [InlineData("BEGIN:VCARD\r\nVERSION:3.0\r\nFN:A\r\nN:A;;;;\r\n")]
        [InlineData("VERSION:3.0\r\nBEGIN:VCARD\r\nFN:A\r\nN:A;;;;\r\nEND:VCARD\r\n")]
        [InlineData("BEGIN:VCARD\r\nVERSION:3.0\r\nFN:A\r\nN:A;;;;\r\nN:B;;;;\r\nEND:VCARD\r\n")]
        [InlineData("BEGIN:VCARD\r\nVERSION:3.0\r\nFN;ENCODING=X:A\r\nN:A;;;;\r\nEND:VCARD\r\n")]
        [InlineData("BEGIN:VCARD\r\nVERSION:3.0\r\nFN:A\r\nEND:VCARD\r\n")]
        public void MalformedCardThrows(string text)
        {
            Assert.Throws<VCardException>(() => Read(text));
        }

        [Fact]
        public void OtherVersionIsNotSupported()
        {
            // Only version 3.0 is read; 2.1 raises its own exception type instead of a general
            // parse error.
            Assert.Throws<VCardVersionNotSupportedException>(() => Read("BEGIN:VCARD\r\nVERSION:2.1\r\nEND:VCARD\r\n"));
        }
    }
}
