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
                return false;
            }
        }

        public static void SetCurrentUICultureFromOfficeRegistry(this Thread thread, OfficeApplication baseOfficeApplication)
        {
            thread.CurrentUICulture = GetUICultureFromRegistry(baseOfficeApplication);
        }

        public static CultureInfo GetUICultureFromRegistry(OfficeApplication baseOfficeApplication)
        {
            string text = string.Format("{0}.application\\shell\\open\\command", baseOfficeApplication);
            RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(text, writable: false);
            if (registryKey == null)
            {
                throw new RegistryKeyNotFoundException(text);
            }
            RegistryKey registryKey2 = registryKey.OpenSubKey("ddeexec", writable: false);
            if (registryKey2 == null)
            {
                throw new RegistryKeyNotFoundException(Path.Combine(text, "ddeexec"));
            }
            string pattern = "(?<=-Embedding)(.*?)(?=Office\\\\|Office[0-9]+\\\\)";
            string text2 = Regex.Match(registryKey2.GetValue(string.Empty).ToString(), pattern).Value + "\\common\\languageresources";
            RegistryKey registryKey3 = Registry.CurrentUser.OpenSubKey(text2, writable: false);
            if (registryKey3 == null)
            {
                throw new RegistryKeyNotFoundException(text2);
            }
            string[] valueNames = registryKey3.GetValueNames();
            if (valueNames.Contains("UILanguageTag"))
            {
                return new CultureInfo(registryKey3.GetValue("UILanguageTag", string.Empty).ToString());
            }
            if (valueNames.Contains("UILanguage"))
            {
                int.TryParse(registryKey3.GetValue("UILanguage", 0).ToString(), out int culture);
                return new CultureInfo(culture);
            }
            return null;
        }
    }
}
