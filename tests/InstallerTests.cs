/*
 * Checks CustomInstaller's private test of whether a Visual Studio version is supported. It writes
 * registry keys under HKEY_LOCAL_MACHINE for the made-up version 99.0 and calls the method by
 * reflection after each change. No key and a Shell edition key give false; a Community or PRO key
 * gives true. Writing there needs rights to HKLM, and the finally block removes what was written.
 */
using System.Reflection;
using Infralution.Controls.VirtualTree.Installer;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class InstallerTests
    {
        private const string VersionKey = @"SOFTWARE\Microsoft\VisualStudio\99.0";

        [Fact]
        public void AVersionIsSupportedWhenItsSetupKeyHasAnEditionSubkeyInAnyCase()
        {
            // the first key on the way to the version's that is not there yet: all the test writes
            string written = VersionKey;
            // When all three parents already exist, written stays the version key itself, so only
            // that key is removed.
            foreach (string key in new[] { "SOFTWARE", @"SOFTWARE\Microsoft", @"SOFTWARE\Microsoft\VisualStudio" })
            {
                using (RegistryKey existing = Registry.LocalMachine.OpenSubKey(key))
                {
                    if (existing == null)
                    {
                        written = key;
                        break;
                    }
                }
            }
            try
            {
                Assert.False(Supported());
                Registry.LocalMachine.CreateSubKey(VersionKey + @"\Setup\VS\Shell").Close();
                Assert.False(Supported());
                Registry.LocalMachine.CreateSubKey(VersionKey + @"\Setup\VS\Community").Close();
                Assert.True(Supported());
                // PRO is added only after Community is gone, so the last true comes from the
                // upper-case key alone.
                Registry.LocalMachine.DeleteSubKey(VersionKey + @"\Setup\VS\Community");
                Registry.LocalMachine.CreateSubKey(VersionKey + @"\Setup\VS\PRO").Close();
                Assert.True(Supported());
            }
            finally
            {
                // Passing false keeps the delete quiet if the key was never created.
                Registry.LocalMachine.DeleteSubKeyTree(written, false);
            }
        }

        private static bool Supported()
        {
            using (CustomInstaller installer = new CustomInstaller())
            {
                return (bool)typeof(CustomInstaller).GetMethod("SupportedVisualStudioEdition", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(installer, new object[] { "99.0" });
            }
        }
    }
}
