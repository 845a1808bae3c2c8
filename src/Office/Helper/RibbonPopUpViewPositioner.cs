/*
 * Finds where a ribbon button sits on screen in an Office main window through UI Automation, so a
 * popup can be placed below it. The search runs in the main window's child named "Popover Host".
 * Only in the expanded ribbon, and only when a Custom or Group element named after the tab exists
 * there, is the box and button search limited to that tab. Otherwise it looks for a TabItem with
 * the tab's name and falls back to a box and button search across the whole popover. The bounding
 * rectangle is read inside a TemporaryEqualizeWithWindowContext scope for the window handle. Any
 * exception is logged and yields Rect.Empty.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using caltevia.Common.Core.Logging;
using caltevia.Common.Dpi;

namespace caltevia.Common.Office.Helper
{
    public class RibbonPopUpViewPositioner
    {
        private readonly ILogWrapper logWrapper;

        private readonly IntPtr appMainWindowHandle;

        /// <summary>
        /// appMainWindowHandle must be the Office main window handle, because every search starts
        /// from the automation element built from it.
        /// </summary>
        public RibbonPopUpViewPositioner(IntPtr appMainWindowHandle, ILogWrapper logWrapper)
        {
            this.appMainWindowHandle = appMainWindowHandle;
            this.logWrapper = logWrapper;
        }

        public Rect GetPositionBelowRibbonButton(string parentRibbonTabName, string parentRibbonBoxName, string ribbonButtonName, bool ribbonMinimized)
        {
            try
            {
                AutomationElement office = AutomationElement.FromHandle(appMainWindowHandle);
                AutomationElement ribbonElement;
                if (ribbonMinimized)
                {
                    ribbonElement = FindRibbonButtonBelowRibbonButton(office, parentRibbonTabName, parentRibbonBoxName, ribbonButtonName);
                }
                else
                {
                    AutomationElement ribbonTab = FindRibbonTabButtonBelowRibbonButton(office, parentRibbonTabName);
                    // A missing tab element in the expanded ribbon falls back to the same popover
                    // search used for the minimized ribbon.
                    if (ribbonTab == null)
                    {
                        ribbonElement = FindRibbonButtonBelowRibbonButton(office, parentRibbonTabName, parentRibbonBoxName, ribbonButtonName);
                    }
                    else
                    {
                        ribbonElement = FindRibbonButton(ribbonTab, parentRibbonBoxName, ribbonButtonName);
                    }
                }
                using (new ThreadDpiAwarenessEqualizer().TemporaryEqualizeWithWindowContext(appMainWindowHandle))
                {
                    // Rect.Empty is returned when no element was found, the same value the catch
                    // block uses for failures.
                    return ribbonElement == null ? Rect.Empty : (Rect)ribbonElement.GetCurrentPropertyValue(AutomationElement.BoundingRectangleProperty);
                }
            }
            catch (Exception exception)
            {
                logWrapper.Error(exception, "");
                return Rect.Empty;
            }
        }

        private AutomationElement FindRibbonButtonBelowRibbonButton(AutomationElement office, string tabName, string ribbonBoxName, string ribbonButtonName)
        {
            // When no "Popover Host" child exists, popOver is null and the FindFirst call below
            // throws; the caller's catch turns that into Rect.Empty.
            AutomationElement popOver = FindPopOverElement(office);
            Condition condition = new AndCondition(new PropertyCondition(AutomationElement.NameProperty, tabName), new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.TabItem));
            AutomationElement ribbonElement = popOver.FindFirst(TreeScope.Descendants, condition);
            // A matching TabItem is returned as it is, so its rectangle is used instead of the
            // button's.
            if (ribbonElement == null)
            {
                ribbonElement = FindRibbonButton(popOver, ribbonBoxName, ribbonButtonName);
            }
            return ribbonElement;
        }

        private AutomationElement FindPopOverElement(AutomationElement office)
        {
            Condition condition = new PropertyCondition(AutomationElement.NameProperty, "Popover Host");
            // Only direct children of the main window are searched, not deeper descendants.
            return office.FindFirst(TreeScope.Children, condition);
        }

        private AutomationElement FindRibbonTabButtonBelowRibbonButton(AutomationElement office, string tabName)
        {
            AutomationElement popOver = FindPopOverElement(office);
            Condition condition = new AndCondition(new PropertyCondition(AutomationElement.NameProperty, tabName), new OrCondition(new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Custom), new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Group)));
            return popOver.FindFirst(TreeScope.Descendants, condition);
        }

        private AutomationElement FindRibbonButton(AutomationElement ribbonTabAutomation, string ribbonBoxName, string ribbonButtonName)
        {
            AndCondition condition = new AndCondition(new PropertyCondition(AutomationElement.NameProperty, ribbonBoxName), new OrCondition(new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Group), new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.ToolBar)));
            // When no box matches, ribbonBox is null and the next call throws into the caller's
            // catch.
            AutomationElement ribbonBox = ribbonTabAutomation.FindFirst(TreeScope.Descendants, condition);
            AutomationElement ribbonButton = ribbonBox.FindFirst(TreeScope.Descendants, new PropertyCondition(AutomationElement.NameProperty, ribbonButtonName));
            if (ribbonButton != null)
            {
                // The button counts only if its bounds lie fully inside the box's bounds. Example:
                // with a box at (0,0,200,90), a button at (50,10,30,30) is returned, but a button
                // at (190,10,30,30) extends past the box edge, so the box is returned.
                if (ribbonBox.Current.BoundingRectangle.Contains(ribbonButton.Current.BoundingRectangle))
                {
                    return ribbonButton;
                }
            }
            return ribbonBox;
        }
    }
}
