/*
 * Checks whether a registry key exists from its full path. The first segment is mapped to a hive
 * and the rest is opened read-only.
 */
using Microsoft.Win32;

namespace Launcher.src.utils
{
    public static class RegistryUtil
    {
        /// <summary>
        /// Whether a key such as "HKEY_LOCAL_MACHINE\SOFTWARE\Game" exists.
        /// </summary>
        public static bool HasKey(string fullKeyPath)
        {
            // The path must contain a backslash; without one IndexOf gives -1 and Substring
            // throws.
            int split = fullKeyPath.IndexOf('\\');
            RegistryKey root;
            switch (fullKeyPath.Substring(0, split))
            {
                case "HKEY_CURRENT_USER":
                    root = Registry.CurrentUser;
                    break;
                case "HKEY_CLASSES_ROOT":
                    root = Registry.ClassesRoot;
                    break;
                case "HKEY_USERS":
                    root = Registry.Users;
                    break;
                // Any other hive name, such as "HKLM" or a misspelling, falls back to
                // LocalMachine.
                default:
                    root = Registry.LocalMachine;
                    break;
            }
            // OpenSubKey returns null for a missing key; using disposes a key that was found.
            using (RegistryKey key = root.OpenSubKey(fullKeyPath.Substring(split + 1)))
            {
                return key != null;
            }
        }
    }
}
