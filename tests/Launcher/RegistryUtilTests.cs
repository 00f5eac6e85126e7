/*
 * Checks RegistryUtil.HasKey against a real key created under HKEY_CURRENT_USER, passing the path
 * with its hive prefix. A GUID suffix keeps the name unique, and the finally block deletes the key
 * tree even when an assertion fails.
 */
using System;
using Launcher.src.utils;
using Microsoft.Win32;
using Xunit;

namespace Tests.Launcher
{
    public class RegistryUtilTests
    {
        [Fact]
        public void HasKeyTellsAnExistingKeyFromAMissingOne()
        {
            var name = "Software\\LauncherTests" + Guid.NewGuid().ToString("N");
            Registry.CurrentUser.CreateSubKey(name).Dispose();
            try
            {
                Assert.True(RegistryUtil.HasKey("HKEY_CURRENT_USER\\" + name));
                Assert.False(RegistryUtil.HasKey("HKEY_CURRENT_USER\\" + name + "\\missing"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(name);
            }
        }
    }
}
