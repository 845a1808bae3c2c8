/*
 * Works out the Office user-interface culture from the registry and can apply it to a thread. The
 * lookup reads the application's shell open command key under HKEY_CLASSES_ROOT and its ddeexec
 * default value. A regex cuts a path fragment from that value, which is extended to a language
 * resources key under HKEY_CURRENT_USER. The thread extensions assign the resulting culture, and
 * the Try variant turns every failure into false. A missing key raises
 * RegistryKeyNotFoundException carrying the path that failed to open.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;

namespace caltevia.Common.Office.Helper
{
    public static partial class OfficeLanguageHelper
    {
        public partial class RegistryKeyNotFoundException : Exception
        {
            public RegistryKeyNotFoundException(string registryPath)
                : base("Registry key not found: " + registryPath)
            {
                RegistryPath = registryPath;
            }

            public string RegistryPath { get; private set; }
        }

        public static bool TrySetCurrentUICultureFromOfficeRegistry(this Thread thread, OfficeApplication baseOfficeApplication)
        {
            try
            {
                thread.SetCurrentUICultureFromOfficeRegistry(baseOfficeApplication);
                return true;
            }
            catch
            {
                // Every exception is swallowed here, including missing keys and culture names that
                // CultureInfo rejects.
                return false;
            }
        }

        public static void SetCurrentUICultureFromOfficeRegistry(this Thread thread, OfficeApplication baseOfficeApplication)
        {
            thread.CurrentUICulture = GetUICultureFromRegistry(baseOfficeApplication);
        }

        public static CultureInfo GetUICultureFromRegistry(OfficeApplication baseOfficeApplication)
        {
            // The key name is the formatted baseOfficeApplication value followed by
            // ".application".
            string commandKeyPath = string.Format("{0}.application\\shell\\open\\command", baseOfficeApplication);
            RegistryKey commandKey = Registry.ClassesRoot.OpenSubKey(commandKeyPath, writable: false);
            if (commandKey == null)
            {
                throw new RegistryKeyNotFoundException(commandKeyPath);
            }
            RegistryKey ddeexecKey = commandKey.OpenSubKey("ddeexec", writable: false);
            if (ddeexecKey == null)
            {
                throw new RegistryKeyNotFoundException(Path.Combine(commandKeyPath, "ddeexec"));
            }
            // The lookbehind and lookahead keep both markers out of the match, so Value is only
            // the text after "-Embedding" and before the first "Office\" or "Office" plus digits
            // plus a backslash. With no match, Value is empty and the path becomes just
            // "\common\languageresources".
            string pattern = "(?<=-Embedding)(.*?)(?=Office\\\\|Office[0-9]+\\\\)";
            string languageResourcesKeyPath = Regex.Match(ddeexecKey.GetValue(string.Empty).ToString(), pattern).Value + "\\common\\languageresources";
            RegistryKey languageResourcesKey = Registry.CurrentUser.OpenSubKey(languageResourcesKeyPath, writable: false);
            if (languageResourcesKey == null)
            {
                throw new RegistryKeyNotFoundException(languageResourcesKeyPath);
            }
            string[] valueNames = languageResourcesKey.GetValueNames();
            // The tag form is checked first, so it wins when both values exist.
            if (valueNames.Contains("UILanguageTag"))
            {
                return new CultureInfo(languageResourcesKey.GetValue("UILanguageTag", string.Empty).ToString());
            }
            if (valueNames.Contains("UILanguage"))
            {
                // A value that does not parse leaves lcid at 0.
                int.TryParse(languageResourcesKey.GetValue("UILanguage", 0).ToString(), out int lcid);
                return new CultureInfo(lcid);
            }
            // null means the key holds neither language value.
            return null;
        }
    }
}
