/*
 * Checks against the live HKEY_CLASSES_ROOT hive that ProviderInstaller.Commit writes the
 * ProgID-to-CLSID mapping and class name, and that Uninstall and Rollback each delete them.
 */
using System.Collections;
using CaoProv.TEC.TPCL;
using Microsoft.Win32;
using Xunit;

namespace CaoProv.Tests
{
    public class RegistrationTests
    {
        private const string PROG_ID_KEY = @"CaoProv.TEC.TPCL\CLSID";
        private const string CLSID_KEY = @"CLSID\{4f530741-c5e0-4179-8bd8-f6dbb09255ad}";

        /// <summary>
        /// Returns the key's unnamed default value, or null when the key is absent, so removal can
        /// be asserted with Assert.Null.
        /// </summary>
        private static object DefaultValue(string key)
        {
            using (RegistryKey found = Registry.ClassesRoot.OpenSubKey(key))
            {
                return found == null ? null : found.GetValue(string.Empty);
            }
        }

        [Fact]
        public void CommitRegistersAndUninstallOrRollbackRemoves()
        {
            ProviderInstaller installer = new ProviderInstaller();
            try
            {
                installer.Commit(new Hashtable());
                Assert.Equal("{4f530741-c5e0-4179-8bd8-f6dbb09255ad}", DefaultValue(PROG_ID_KEY));
                Assert.Equal("TEC TPCL CAO Provider", DefaultValue(CLSID_KEY));
                installer.Uninstall(new Hashtable());
                Assert.Null(DefaultValue(PROG_ID_KEY));
                Assert.Null(DefaultValue(CLSID_KEY));

                // Registers again so Rollback is tested from the same registered state.
                installer.Commit(new Hashtable());
                installer.Rollback(new Hashtable());
                Assert.Null(DefaultValue(PROG_ID_KEY));
                Assert.Null(DefaultValue(CLSID_KEY));
            }
            finally
            {
                // Runs even after a failed assertion, so the registration is not left behind.
                installer.Uninstall(new Hashtable());
            }
        }
    }
}
