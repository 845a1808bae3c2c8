/*
 * Runs three demonstrations in turn and prints each result to the console. First, both bools go
 * through MsoTriState and back. Second, it asks OfficeLanguageHelper for a UI culture for each
 * OfficeApplication value. Third, it registers an in-memory UI Automation tree for a Word window
 * and prints the rectangle RibbonPopUpViewPositioner returns for the Settings button. Program also
 * acts as the ILogWrapper given to the positioner, so anything the positioner logs is written to
 * the console too.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Automation;
using caltevia.Common.Core.Logging;
using caltevia.Common.Office;
using caltevia.Common.Office.Extensions;
using caltevia.Common.Office.Helper;
using Microsoft.Office.Core;

namespace caltevia.Common.Office.Example
{
    internal class Program : ILogWrapper
    {
        private static void Main()
        {
            // Each line shows the bool, the MsoTriState made from it and the bool read back from
            // that state, so a broken round trip shows as a mismatch.
            foreach (bool value in new[] { true, false })
            {
                MsoTriState msoTriState = value.GetMsoTriState();
                Console.WriteLine("{0} -> {1} -> {2}", value, msoTriState, msoTriState.GetBoolValue());
            }

            // Enum.GetValues visits every OfficeApplication member; a missing registry key for one
            // application is caught here, so the loop still goes on to the next one.
            foreach (OfficeApplication application in Enum.GetValues(typeof(OfficeApplication)))
            {
                try
                {
                    CultureInfo culture = OfficeLanguageHelper.GetUICultureFromRegistry(application);
                    Console.WriteLine("{0}: UI culture {1}", application, culture);
                }
                catch (OfficeLanguageHelper.RegistryKeyNotFoundException exception)
                {
                    Console.WriteLine("{0}: no registry key {1}", application, exception.RegistryPath);
                }
            }

            // Office's main window as UI Automation would show it.
            IntPtr mainWindowHandle = new IntPtr(0x10010);
            // AddWindow stores the tree under this handle, and the positioner below is built with
            // the same handle. A handle that was never added makes FromHandle throw, which the
            // tests show ends in a logged error and Rect.Empty. The tree has the same shape as the
            // one in the positioner tests but no TabItem element.
            AutomationElement.AddWindow(mainWindowHandle, new AutomationElement("Document1 - Word", ControlType.Custom, new Rect(0, 0, 1280, 800),
                new AutomationElement("Popover Host", ControlType.Custom, new Rect(0, 0, 1280, 160),
                    new AutomationElement("Caltevia", ControlType.Custom, new Rect(0, 60, 1280, 100),
                        new AutomationElement("Tools", ControlType.Group, new Rect(200, 60, 180, 96),
                            new AutomationElement("Settings", ControlType.Custom, new Rect(210, 64, 48, 70)))))));
            // The last argument is false, which is the case the tests check for a ribbon that is
            // not minimized; with true, the tests expect the tab item's rectangle, and this tree
            // has none.
            Rect position = new RibbonPopUpViewPositioner(mainWindowHandle, new Program()).GetPositionBelowRibbonButton("Caltevia", "Tools", "Settings", false);
            Console.WriteLine("Below ribbon button Settings: {0}", position);
        }

        /// <summary>
        /// The positioner reports caught exceptions here and then still returns a value, so errors
        /// appear on the console before the position line.
        /// </summary>
        public void Error(Exception exception, string message)
        {
            Console.WriteLine("Error: {0} {1}", message, exception);
        }
    }
}
