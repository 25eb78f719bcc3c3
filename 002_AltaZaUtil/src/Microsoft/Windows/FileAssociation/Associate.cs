using System.Reflection;
using Microsoft.Win32;

namespace AltaZa.Util.Microsoft.Windows.FileAssociation
{
    /// <summary>
    /// A registry key of a file association, under the root the user selects.
    /// </summary>
    public class Associate
    {
        public Associate(User user, string keyName)
        {
            User = user;
            KeyName = keyName;
        }

        /// <summary>
        /// Opens the registry root named by the RegistryTopLevelKey attribute of User.
        /// </summary>
        protected RegistryKey GetBaseRegistryKey()
        {
            var member = typeof(User).GetField(User.ToString());
            var topLevelKey = member.GetCustomAttribute<RegistryTopLevelKey>();
            return topLevelKey.Name == "HKEY_LOCAL_MACHINE" ? Registry.LocalMachine : Registry.CurrentUser;
        }

        public User User { get; private set; }

        public string KeyName { get; private set; }
    }
}
