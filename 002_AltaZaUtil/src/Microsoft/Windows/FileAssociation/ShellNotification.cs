/*
 * Raises the shell's association-changed event so the shell reloads file associations.
 */
using System;
using System.Runtime.InteropServices;

namespace AltaZa.Util.Microsoft.Windows.FileAssociation
{
    /// <summary>
    /// Tells the Windows shell that file associations changed.
    /// </summary>
    public static class ShellNotification
    {
        private const int SHCNE_ASSOCCHANGED = 0x08000000;
        private const uint SHCNF_IDLIST = 0x0000;

        [DllImport("shell32.dll")]
        private static extern void SHChangeNotify(int wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        public static void NotifyOfChange()
        {
            // The event names no item, so both item pointers are zero and the flag only says how
            // they would be read.
            SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
