/*
 * Writes a file extension's registration values under Software\Classes\<extension>, beneath the
 * key from GetBaseRegistryKey, and sends a shell change notification after each write. The first
 * write on an instance prepares the extension key through FreshSubKey, honouring OverrideIfExist.
 * Every later write opens the existing key for writing, so the order of calls matters.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace AltaZa.Util.Microsoft.Windows.FileAssociation
{
    /// <summary>
    /// Attribute carrying a single registry name string.
    /// </summary>
    internal class RegistryTopLevelKey: System.Attribute
    {
        public RegistryTopLevelKey(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class AssociateFileExtension: Associate
    {
        /// <summary>
        /// Shorthand for all users with OverrideIfExist set to false.
        /// </summary>
        public AssociateFileExtension(string extension): this(User.All, extension, false)
        {
        }

        public AssociateFileExtension(User user, string extension, bool overrideIfExist) : base(user, @"Software\Classes\" + extension)
        {
            Extension = extension;
            OverrideIfExist = overrideIfExist;
            IsFirst = true;
        }

        /// <summary>
        /// Stores the programmatic identifier as the extension key's default value, which the empty
        /// value name selects.
        /// </summary>
        public void WriteApplicationName(string programmaticIdentifier)
        {
            // (string.Empty) == Default section
            using (var keyApplication = GetFileExtensionRegistryKey())
                keyApplication.SetValue(string.Empty, programmaticIdentifier);

            ShellNotification.NotifyOfChange();
        }

        public void WriteOpenWithList(params string[] applications)
        {
            WriteOpenWithList(applications.AsEnumerable());
        }

        public void WriteOpenWithList(IEnumerable<string> applications)
        {
            using (var keyApplication = GetFileExtensionRegistryKey())
            using (var subKey = keyApplication.FreshSubKey("OpenWithList", !OverrideIfExist))
            {
                foreach (var application in applications)
                {
                    // Each application name becomes an empty subkey, closed at once since nothing
                    // is written into it.
                    subKey.CreateSubKey(application).Close();
                }
            }

            ShellNotification.NotifyOfChange();
        }

        public void WritePerceivedType(PerceivedType perceivedType)
        {
            using (var keyApplication = GetFileExtensionRegistryKey())
                keyApplication.SetValue("PerceivedType", perceivedType.ToString());

            ShellNotification.NotifyOfChange();
        }

        public void WriteContentType(string contentType)
        {
            using (var keyApplication = GetFileExtensionRegistryKey())
                keyApplication.SetValue("Content Type", contentType);

            ShellNotification.NotifyOfChange();
        }

        private RegistryKey GetFileExtensionRegistryKey()
        {
            RegistryKey retVal;
            // IsFirst flips on the first call, so only the first write of this instance goes
            // through FreshSubKey.
            if (IsFirst)
            {
                IsFirst = false;
                using (var baseKey = GetBaseRegistryKey())
                    retVal = baseKey.FreshSubKey(KeyName, !OverrideIfExist);
            }
            else
            {
                using (var baseKey = GetBaseRegistryKey())
                    retVal = baseKey.OpenSubKey(KeyName, true);
            }
            return retVal;
        }

        public string Extension { get; private set; }
        private bool OverrideIfExist { get; set; }
        private bool IsFirst { get; set; }
    }
}
