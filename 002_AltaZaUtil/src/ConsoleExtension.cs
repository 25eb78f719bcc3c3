/*
 * Writes one line of text in the given foreground and background colours, then puts back the
 * colours that were active before.
 */
using System;

namespace AltaZa.Util
{
    public static class ConsoleExtension
    {
        public static void WriteLine(string value, ConsoleColor foreColor, ConsoleColor backColor)
        {
            // Saved first so the colours can be restored once the line has been written.
            var originalForeColor = Console.ForegroundColor;
            var originalBackColor = Console.BackgroundColor;
            Console.ForegroundColor = foreColor;
            Console.BackgroundColor = backColor;
            Console.WriteLine(value);
            Console.ForegroundColor = originalForeColor;
            Console.BackgroundColor = originalBackColor;
        }
    }
}
