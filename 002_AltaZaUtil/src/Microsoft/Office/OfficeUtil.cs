/*
 * Finds the installed major version of an Office component. The component's executable name is
 * looked up under the App Paths registry key, first for the current user and then for the machine.
 * The file found there is then asked for its version.
 */
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace AltaZa.Util.Microsoft.Office
{
    public static class OfficeUtil
    {
        public static OfficeVersion GetInstalledVersion(OfficeComponent officeComponent)
        {
            // The component must carry ExecutableFilenameAttribute, whose name becomes the App
            // Paths subkey.
            var execFilename = officeComponent.GetAttributeOfType<ExecutableFilenameAttribute>().ExeFilename;
            var fullPath = string.Empty;

            if (TryGetDefaultRegistryKeyValue(Registry.CurrentUser,
                                       @"Software\Microsoft\Windows\CurrentVersion\App Paths",
                                       execFilename, ref fullPath))
            {
                // A path that is found in the registry but whose file cannot be read yields major
                // version 0, cast to OfficeVersion.
                return (OfficeVersion)GetMajorVersion(fullPath);
            }

            if (TryGetDefaultRegistryKeyValue(
                Registry.LocalMachine,
                @"Software\Microsoft\Windows\CurrentVersion\App Paths",
                execFilename, ref fullPath))
            {
                return (OfficeVersion)GetMajorVersion(fullPath);
            }

            return OfficeVersion.NotFound;
        }

        private static bool TryGetDefaultRegistryKeyValue(RegistryKey baseKey, string subkey, string fileName, ref string exePath)
        {
            using (baseKey)
            using (var key = baseKey.OpenSubKey(string.Format("{0}\\{1}", subkey, fileName), false))
            {
                if (key != null)
                {
                    // An empty name reads the key's default value, which is taken as the
                    // executable's full path.
                    var value = key.GetValue(string.Empty);
                    if (value != null)
                    {
                        exePath = value.ToString();
                        return true;
                    }
                }
            }

            return false;
        }

        private static int GetMajorVersion(string path)
        {
            try
            {
                if (File.Exists(path))
                    return FileVersionInfo.GetVersionInfo(path).FileMajorPart;
            }
            catch { } // ignore any exception

            // Reached when the file is missing or reading its version info threw.
            return 0;
        }
    }
}
