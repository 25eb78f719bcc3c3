using System.Collections.Generic;
using System.Text;

namespace AltaZa.Util
{
    public static class StringExtension
    {
        /// <summary>
        /// Splits at each separator not escaped by the escape character; the escape character
        /// escapes the one character after it. Escapes stay in the parts and empty parts are kept.
        /// </summary>
        public static string[] SplitIgnoringEscapedSeparator(this string text, char escape, char separator)
        {
            var parts = new List<string>();
            var part = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == separator)
                {
                    parts.Add(part.ToString());
                    part.Clear();
                    continue;
                }
                part.Append(text[i]);
                if (text[i] == escape && i + 1 < text.Length)
                {
                    part.Append(text[++i]);
                }
            }
            parts.Add(part.ToString());
            return parts.ToArray();
        }
    }
}
