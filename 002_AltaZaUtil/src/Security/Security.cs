/*
 * Tells whether the current Windows identity is in the role of the built-in Administrators group,
 * which is looked up by its well-known SID.
 */
using System.Security.Principal;

namespace AltaZa.Util.Security
{
    /// <summary>
    /// Highly detailed guide: http://msdn.microsoft.com/en-us/library/windows/desktop/ee706671%28v=vs.85%29.aspx
    /// </summary>
    public static class Security
    {
        public static bool IsInAdministratorMode()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            var sidAdmin = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
            // Checking the role by SID avoids depending on the group's localized name.
            return principal.IsInRole(sidAdmin);
        }
    }
}
