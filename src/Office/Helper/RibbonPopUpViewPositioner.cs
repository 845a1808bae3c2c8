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

        public RibbonPopUpViewPositioner(IntPtr appMainWindowHandle, ILogWrapper logWrapper)
        {
            this.appMainWindowHandle = appMainWindowHandle;
            this.logWrapper = logWrapper;
        }

        public Rect GetPositionBelowRibbonButton(string parentRibbonTabName, string parentRibbonBoxName, string ribbonButtonname, bool ribbonMinimized)
        {
            try
            {
                AutomationElement automationElement = AutomationElement.FromHandle(appMainWindowHandle);
                AutomationElement automationElement2;
                if (ribbonMinimized)
                {
                    automationElement2 = FindRibbonButtonBelowRibbonButton(automationElement, parentRibbonTabName, parentRibbonBoxName, ribbonButtonname);
                }
                else
                {
                    AutomationElement automationElement3 = FindRibbonTabButtonBelowRibbonButton(automationElement, parentRibbonTabName);
                    if (automationElement3 == null)
                    {
                        automationElement2 = FindRibbonButtonBelowRibbonButton(automationElement, parentRibbonTabName, parentRibbonBoxName, ribbonButtonname);
                    }
                    else
                    {
                        automationElement2 = FindRibbonButton(automationElement3, parentRibbonBoxName, ribbonButtonname);
                    }
                }
                using (new ThreadDpiAwarenessEqualizer().TemporaryEqualizeWithWindowContext(appMainWindowHandle))
                {
                    return (automationElement2 == null) ? Rect.Empty : ((Rect)automationElement2.GetCurrentPropertyValue(AutomationElement.BoundingRectangleProperty));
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
            AutomationElement automationElement = FindPopOverElement(office);
            Condition condition = new AndCondition(new PropertyCondition(AutomationElement.NameProperty, tabName), new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.TabItem));
            AutomationElement automationElement2 = automationElement.FindFirst(TreeScope.Descendants, condition);
            if (automationElement2 == null)
            {
                automationElement2 = FindRibbonButton(automationElement, ribbonBoxName, ribbonButtonName);
            }
            return automationElement2;
        }

        private AutomationElement FindPopOverElement(AutomationElement office)
        {
            Condition condition = new PropertyCondition(AutomationElement.NameProperty, "Popover Host");
            return office.FindFirst(TreeScope.Children, condition);
        }

        private AutomationElement FindRibbonTabButtonBelowRibbonButton(AutomationElement office, string tabName)
        {
            AutomationElement automationElement = FindPopOverElement(office);
            Condition condition = new AndCondition(new PropertyCondition(AutomationElement.NameProperty, tabName), new OrCondition(new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Custom), new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Group)));
            return automationElement.FindFirst(TreeScope.Descendants, condition);
        }

        private AutomationElement FindRibbonButton(AutomationElement ribbonTabAutomation, string ribbonBoxName, string ribbonButtonName)
        {
            AndCondition andCondition = new AndCondition(new PropertyCondition(AutomationElement.NameProperty, ribbonBoxName), new OrCondition(new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Group), new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.ToolBar)));
            AutomationElement automationElement = ribbonTabAutomation.FindFirst(TreeScope.Descendants, andCondition);
            AutomationElement automationElement2 = automationElement.FindFirst(TreeScope.Descendants, new PropertyCondition(AutomationElement.NameProperty, ribbonButtonName));
            if (automationElement2 != null)
            {
                AutomationElement.AutomationElementInformation current = automationElement.Current;
                Rect boundingRectangle = current.BoundingRectangle;
                if (boundingRectangle.Contains(automationElement2.Current.BoundingRectangle))
                {
                    return automationElement2;
                }
            }
            return automationElement;
        }
    }
}
