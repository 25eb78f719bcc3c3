using Microsoft.Win32;

namespace AltaZa.Util
{
    public static class RegistryKeyExtension
    {
        /// <summary>
        /// Creates the subkey and returns it writable. An existing subkey is kept when keepIfExist
        /// is set, and replaced by an empty one otherwise.
        /// </summary>
        public static RegistryKey FreshSubKey(this RegistryKey key, string name, bool keepIfExist)
        {
            if (!keepIfExist)
            {
                key.DeleteSubKeyTree(name, false);
            }
            return key.CreateSubKey(name, true);
        }
    }
}
