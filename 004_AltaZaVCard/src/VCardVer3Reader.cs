/*
 * Reads vCard 3.0 contacts from text. A content-line parser, built once in the constructor, hands
 * over lines one at a time; each line goes through TranslatorMap to a translator that fills the
 * current contact and ORs its bit into the parsed mask. When the End bit appears, the mandatory
 * entries are checked, the contact is yielded, and a new contact and empty mask start. Any
 * VCardException from parsing or translating is rethrown with the line range the parser last
 * processed. Read is lazy and every enumeration pulls from the same parser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AltaZa.VCard
{
    public class VCardVer3Reader
    {
        /// <summary>
        /// One translator per profile type name, static and shared by every reader, so per-contact
        /// state travels only through the contact and mask arguments. Begin, Version and End are
        /// built with ConstValue and a fixed text, some others with DynamicValue and a name string,
        /// the rest with their own classes.
        /// </summary>
        private static readonly Dictionary<VCardVer3ProfileTypeName, VCardVer3Translator> TranslatorMap
            = new Dictionary<VCardVer3ProfileTypeName, VCardVer3Translator>
            {
                { VCardVer3ProfileTypeName.Begin, VCardVer3Translator_Generic.ConstValue(VCardVer3ProfileTypeName.Begin, "VCARD") },
                { VCardVer3ProfileTypeName.Version, VCardVer3Translator_Generic.ConstValue(VCardVer3ProfileTypeName.Version, "3.0") },
                { VCardVer3ProfileTypeName.Name, VCardVer3Translator_Generic.DynamicValue(VCardVer3ProfileTypeName.Name, "DisplayName") },
                { VCardVer3ProfileTypeName.Fn, VCardVer3Translator_Generic.DynamicValue(VCardVer3ProfileTypeName.Fn, "FormattedName") },
                { VCardVer3ProfileTypeName.N, new VCardVer3Translator_N() },
                { VCardVer3ProfileTypeName.Nickname, new VCardVer3Translator_Nickname() },
                { VCardVer3ProfileTypeName.Photo, new VCardVer3Translator_Photo() },
                { VCardVer3ProfileTypeName.BDay, new VCardVer3Translator_Bday() },
                { VCardVer3ProfileTypeName.Adr, new VCardVer3Translator_Adr() },
                { VCardVer3ProfileTypeName.Label, new VCardVer3Translator_Label() },
                { VCardVer3ProfileTypeName.Tel, new VCardVer3Translator_Tel() },
                { VCardVer3ProfileTypeName.Email, new VCardVer3Translator_Email() },
                { VCardVer3ProfileTypeName.Mailer, VCardVer3Translator_Generic.DynamicValue(VCardVer3ProfileTypeName.Mailer, "Mailer") },
                { VCardVer3ProfileTypeName.Tz, new VCardVer3Translator_Tz() },
                { VCardVer3ProfileTypeName.Geo, new VCardVer3Translator_Geo() },
                { VCardVer3ProfileTypeName.Title, VCardVer3Translator_Generic.DynamicValue(VCardVer3ProfileTypeName.Title, "Title") },
                { VCardVer3ProfileTypeName.Role, VCardVer3Translator_Generic.DynamicValue(VCardVer3ProfileTypeName.Role, "Role") },
                { VCardVer3ProfileTypeName.Org, new VCardVer3Translator_Org() },
                { VCardVer3ProfileTypeName.Categories, new VCardVer3Translator_Categories() },
                { VCardVer3ProfileTypeName.Note, new VCardVer3Translator_Note() },
                { VCardVer3ProfileTypeName.ProdId, VCardVer3Translator_Generic.DynamicValue(VCardVer3ProfileTypeName.ProdId, "ProductId") },
                { VCardVer3ProfileTypeName.Rev, new VCardVer3Translator_Rev() },
                { VCardVer3ProfileTypeName.Uid, VCardVer3Translator_Generic.DynamicValue(VCardVer3ProfileTypeName.Uid, "UniqueId") },
                { VCardVer3ProfileTypeName.Url, new VCardVer3Translator_Url() },
                { VCardVer3ProfileTypeName.XGender, new VCardVer3Translator_XGender() },
                { VCardVer3ProfileTypeName.End, VCardVer3Translator_Generic.ConstValue(VCardVer3ProfileTypeName.End, "VCARD") },
            };

        public VCardVer3Reader(TextReader reader)
        {
            ContentLineParser = new VCardVer3ContentLineParser(reader);
        }

        private VCardVer3ContentLineParser ContentLineParser { get; set; }

        /// <summary>
        /// An iterator: lines are read, and exceptions thrown, only while the caller enumerates,
        /// not when Read is called.
        /// </summary>
        public IEnumerable<VCardContact> Read()
        {
            VCardContact contact;
            VCardVer3ProfileTypeName parsed;

            // The contact and mask must start fresh before the first line, since translators add
            // to the contact and check the mask for repeats.
            Reset(out contact, out parsed);

            while (true)
            {
                VCardVer3ContentLine contentLine;

                // Stops at end of input; the line out-value is used only when this returns false.
                if (IsYieldBreak(out contentLine, parsed))
                    break;

                if (IsYieldReturn(contentLine, contact, ref parsed))
                {
                    yield return contact;

                    // A new contact object is created rather than cleared, so the one just yielded
                    // keeps its data after the caller moves on.
                    Reset(out contact, out parsed);
                }
            }
        }

        /// <summary>
        /// Returns true at end of input. If the mask is not None at that point, a contact was
        /// started but never ended, and ValidateNoEntry throws; an empty input, or one ending right
        /// after END, just stops.
        /// </summary>
        private bool IsYieldBreak(out VCardVer3ContentLine contentLine, VCardVer3ProfileTypeName parsed)
        {
            try
            {
                if (!ContentLineParser.ParseContentLine(out contentLine))
                {
                    ValidateNoEntry(parsed);

                    return true;
                }

                return false;
            }
            catch (VCardException exception)
            {
                throw WrapException(exception);
            }
        }

        /// <summary>
        /// Returns true once the contact's End line has been handled and its mandatory entries
        /// pass. The ordering check runs after Translate, so the first mapped line's bit is already
        /// set: a contact starting with VERSION gives mask 0x2 without the Begin bit and throws.
        /// </summary>
        private bool IsYieldReturn(VCardVer3ContentLine contentLine, VCardContact contact,
            ref VCardVer3ProfileTypeName parsed)
        {
            try
            {
                if (!TranslatorMap.ContainsKey(contentLine.ProfileTypeName))
                    return false; // Ignore any content lines that do not fall directly under the vCard specification.

                TranslatorMap[contentLine.ProfileTypeName].Translate(contentLine, contact, ref parsed);

                ValidateEntryOrdering(parsed);

                if (IsSingleContactRecordComplete(parsed))
                {
                    ValidateMandatoryEntryPresent(parsed);

                    return true;
                }

                return false;
            }
            catch (VCardException exception)
            {
                throw WrapException(exception);
            }
        }

        private static void Reset(out VCardContact contact, out VCardVer3ProfileTypeName parsed)
        {
            contact = new VCardContact();

            parsed = VCardVer3ProfileTypeName.None;
        }

        /// <summary>
        /// Example: mask 0x0200001F (Begin, Version, Name, Fn, N, End) ANDed with End is non-zero,
        /// so the record is complete.
        /// </summary>
        private static bool IsSingleContactRecordComplete(VCardVer3ProfileTypeName parsed)
        {
            return (parsed & VCardVer3ProfileTypeName.End) != 0;
        }

        private VCardException WrapException(VCardException innerException)
        {
            var builder = new StringBuilder();

            builder.Append(innerException.Message);
            builder.Append(". Exception generated upon parsing ");

            if (ContentLineParser.ProcessedLines.First == ContentLineParser.ProcessedLines.Last)
            {
                builder.Append("line ");
                builder.Append(ContentLineParser.ProcessedLines.First);
            }
            else
            {
                builder.Append("lines ");
                builder.Append(ContentLineParser.ProcessedLines.First);
                builder.Append('-');
                builder.Append(ContentLineParser.ProcessedLines.Last);
            }

            return new VCardException(builder.ToString(), innerException);
        }

        private static void ValidateNoEntry(VCardVer3ProfileTypeName parsed)
        {
            if (parsed != VCardVer3ProfileTypeName.None)
                throw new VCardException("Missing mandatory profile type name END");
        }

        private static void ValidateEntryOrdering(VCardVer3ProfileTypeName parsed)
        {
            // Every mask is non-negative, so parsed > None just means some bit is set; once any is
            // set, Begin must be among them.
            if (parsed > VCardVer3ProfileTypeName.None && (parsed & VCardVer3ProfileTypeName.Begin) == 0)
                throw new VCardException("Mandatory profile type value BEGIN must occur on the first line");
        }

        /// <summary>
        /// Runs only after End; VERSION, FN and N are checked in that order, so only the first
        /// missing one is reported.
        /// </summary>
        private static void ValidateMandatoryEntryPresent(VCardVer3ProfileTypeName parsed)
        {
            if ((parsed & VCardVer3ProfileTypeName.Version) == 0)
                throw new VCardException("Missing mandatory profile type name VERSION");

            if ((parsed & VCardVer3ProfileTypeName.Fn) == 0)
                throw new VCardException("Missing mandatory profile type name FN");

            if ((parsed & VCardVer3ProfileTypeName.N) == 0)
                throw new VCardException("Missing mandatory profile type name N");
        }
    }
}
