/*
 * Tests OfficeLanguageHelper against real registry keys. The helpers write a ddeexec command under
 * HKEY_CLASSES_ROOT and language values under a test key in HKEY_CURRENT_USER. Each test reads
 * them back through GetUICultureFromRegistry or the thread extension, and Dispose deletes both
 * trees. xUnit creates a new instance for each test and disposes it afterwards, so no test sees
 * keys written by another.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using caltevia.Common.Office.Helper;
using Microsoft.Win32;
using Xunit;

namespace caltevia.Common.Office.Tests
{
    public class OfficeLanguageHelperTests : IDisposable
    {
        private const string LanguageResourcesPath = "Software\\Caltevia Tests\\16.0\\common\\languageresources";

        /// <summary>
        /// Writes the unnamed default value of the ddeexec key and creates the whole key chain
        /// under &lt;application&gt;.application if it is missing. Once this key exists,
        /// MissingKeyIsNamed expects LanguageResourcesPath to be reported as the missing key, so
        /// the helper finds that path by way of this value.
        /// </summary>
        private static void WriteDdeExec(OfficeApplication application)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(application + ".application\\shell\\open\\command\\ddeexec"))
            {
                key.SetValue(string.Empty, "/n -EmbeddingSoftware\\Caltevia Tests\\16.0Office16\\WINWORD.EXE");
            }
        }

        /// <summary>
        /// Every call writes into the same key. The registry type follows the object's type, so a
        /// string is stored as REG_SZ and an int as REG_DWORD.
        /// </summary>
        private static void WriteLanguageResources(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LanguageResourcesPath))
            {
                key.SetValue(name, value);
            }
        }

        public void Dispose()
        {
            foreach (OfficeApplication application in Enum.GetValues(typeof(OfficeApplication)))
            {
                // Because throwOnMissingSubKey is false, cleanup also works for applications that
                // a test never wrote.
                Registry.ClassesRoot.DeleteSubKeyTree(application + ".application", throwOnMissingSubKey: false);
            }
            Registry.CurrentUser.DeleteSubKeyTree("Software\\Caltevia Tests", throwOnMissingSubKey: false);
        }

        [Fact]
        public void UILanguageTagIsPutOnTheThread()
        {
            WriteDdeExec(OfficeApplication.Word);
            WriteLanguageResources("UILanguageTag", "de-DE");
            // The thread is never started; it only holds a CurrentUICulture for the extension to
            // set.
            Thread thread = new Thread(() => { });

            Assert.True(thread.TrySetCurrentUICultureFromOfficeRegistry(OfficeApplication.Word));
            Assert.Equal(new CultureInfo("de-DE"), thread.CurrentUICulture);
        }

        [Fact]
        public void UILanguageIsReadAsLcid()
        {
            WriteDdeExec(OfficeApplication.Excel);
            // The value is passed as an int, so it is stored as a REG_DWORD LCID; 1036 is the LCID
            // of fr-FR, which the assertion expects.
            WriteLanguageResources("UILanguage", 1036);

            Assert.Equal(new CultureInfo("fr-FR"), OfficeLanguageHelper.GetUICultureFromRegistry(OfficeApplication.Excel));
        }

        [Fact]
        public void MissingKeyIsNamed()
        {
            // Adds the missing keys one at a time: first the command key, then its ddeexec subkey,
            // then the language-resources key. Each exception must name the key where the lookup
            // stopped.
            OfficeLanguageHelper.RegistryKeyNotFoundException exception = Assert.Throws<OfficeLanguageHelper.RegistryKeyNotFoundException>(() => OfficeLanguageHelper.GetUICultureFromRegistry(OfficeApplication.PowerPoint));
            Assert.Equal("PowerPoint.application\\shell\\open\\command", exception.RegistryPath);

            Registry.ClassesRoot.CreateSubKey("PowerPoint.application\\shell\\open\\command").Dispose();
            exception = Assert.Throws<OfficeLanguageHelper.RegistryKeyNotFoundException>(() => OfficeLanguageHelper.GetUICultureFromRegistry(OfficeApplication.PowerPoint));
            Assert.Equal(Path.Combine("PowerPoint.application\\shell\\open\\command", "ddeexec"), exception.RegistryPath);

            WriteDdeExec(OfficeApplication.PowerPoint);
            exception = Assert.Throws<OfficeLanguageHelper.RegistryKeyNotFoundException>(() => OfficeLanguageHelper.GetUICultureFromRegistry(OfficeApplication.PowerPoint));
            Assert.Equal(LanguageResourcesPath, exception.RegistryPath);
            // When that same key is missing, the thread extension returns false instead of
            // throwing.
            Assert.False(new Thread(() => { }).TrySetCurrentUICultureFromOfficeRegistry(OfficeApplication.PowerPoint));
        }
    }
}
