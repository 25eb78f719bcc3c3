/*
 * Writes one vCard 3.0 card to a text writer. After checking that the writer encodes UTF-8, it
 * writes the BEGIN and VERSION lines, then each queued content line in order, then END. Every line
 * ends in CRLF whatever the platform newline is. Content lines are added to ContentLines
 * beforehand and each renders its own text; this class only adds the line breaks. The protected
 * steps are virtual so a subclass can change one part of the layout.
 */
using System;
using System.IO;
using System.Text;
using AltaZa.Util;
using AltaZa.Util.Collections;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard
{
    internal class VCardVer3Builder
    {
        private static readonly String NewLine = "\r\n";

        public VCardVer3Builder()
        {
            ContentLines = new VCardVer3ContentLineBuilderCollection();
        }

        public void WriteTo(TextWriter textWriter)
        {
            ValidateTextWriter(textWriter);

            WriteHeader(textWriter);
            WriteContent(textWriter);
            WriteTrailer(textWriter);
        }

        protected virtual void ValidateTextWriter(TextWriter textWriter)
        {
            // The as-cast also accepts subclasses of UTF8Encoding; any other encoding is refused
            // before anything is written.
            if (textWriter.Encoding as UTF8Encoding == null)
            {
                throw new ArgumentException("Only UTF8 Encoding is allowed");
            }
        }

        protected virtual void WriteHeader(TextWriter textWriter)
        {
            WriteLine("BEGIN:VCARD", textWriter);
            WriteLine("VERSION:3.0", textWriter);
        }

        protected virtual void WriteContent(TextWriter textWriter)
        {
            foreach (VCardVer3ContentLineBuilder contentLine in ContentLines)
            {
                contentLine.WriteTo(textWriter);
                // The builder's own output carries no line end, so the CRLF is added here after
                // each one; with no content lines the card holds only the header and trailer.
                WriteLine(textWriter);
            }
        }

        protected virtual void WriteTrailer(TextWriter textWriter)
        {
            WriteLine("END:VCARD", textWriter);
        }

        private static void WriteLine(TextWriter textWriter)
        {
            textWriter.Write(NewLine);
        }
        private static void WriteLine(String value, TextWriter textWriter)
        {
            textWriter.Write(value);
            textWriter.Write(NewLine);
        }

        public VCardVer3ContentLineBuilderCollection ContentLines { get; private set; }
    }
}
