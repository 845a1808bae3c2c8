/*
 * Tests RibbonPopUpViewPositioner on an in-memory UI Automation tree shaped like a Word ribbon.
 * The tree has a Home tab item and a Home panel that holds the Clipboard group with two buttons.
 * The class is its own ILogWrapper and collects logged exceptions in a list, so tests can check
 * what was reported. Expected results are the fixed rectangles in the static fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using caltevia.Common.Core.Logging;
using caltevia.Common.Office.Helper;
using Xunit;

namespace caltevia.Common.Office.Tests
{
    public class RibbonPopUpViewPositionerTests : ILogWrapper
    {
        private static readonly IntPtr WindowHandle = new IntPtr(4711);

        private static readonly Rect TabItemRectangle = new Rect(10, 30, 50, 20);

        private static readonly Rect GroupRectangle = new Rect(100, 60, 200, 90);

        private static readonly Rect InsideButtonRectangle = new Rect(110, 70, 40, 40);

        private readonly List<Exception> errors = new List<Exception>();

        private readonly RibbonPopUpViewPositioner positioner;

        public RibbonPopUpViewPositionerTests()
        {
            // This runs in the constructor, so each test instance adds the same handle again;
            // AddWindow overwrites an existing entry instead of throwing on the duplicate.
            AutomationElement.AddWindow(WindowHandle, new AutomationElement("Document1 - Word", ControlType.Custom, new Rect(0, 0, 1200, 800),
                new AutomationElement("Popover Host", ControlType.Custom, new Rect(0, 0, 1200, 160),
                    new AutomationElement("Home", ControlType.TabItem, TabItemRectangle),
                    new AutomationElement("Home", ControlType.Custom, new Rect(0, 55, 1200, 100),
                        new AutomationElement("Clipboard", ControlType.Group, GroupRectangle,
                            new AutomationElement("Paste", ControlType.Custom, InsideButtonRectangle),
                            new AutomationElement("Format Painter", ControlType.Custom, new Rect(280, 70, 40, 40)))))));
            positioner = new RibbonPopUpViewPositioner(WindowHandle, this);
        }

        void ILogWrapper.Error(Exception exception, string message)
        {
            errors.Add(exception);
        }

        [Fact]
        public void ButtonInsideItsGroupGivesItsRectangle()
        {
            Assert.Equal(InsideButtonRectangle, positioner.GetPositionBelowRibbonButton("Home", "Clipboard", "Paste", false));
            Assert.Empty(errors);
        }

        [Fact]
        public void ButtonOutsideItsGroupOrMinimizedRibbonGiveTheEnclosingRectangle()
        {
            // Clipboard spans x 100 to 300 (100 + 200) and y 60 to 150. Paste (x 110 to 150, y 70
            // to 110) lies fully inside it, but Format Painter spans x 280 to 320 and sticks out
            // past 300. So for Format Painter the group rectangle comes back instead of the
            // button's.
            Assert.Equal(GroupRectangle, positioner.GetPositionBelowRibbonButton("Home", "Clipboard", "Format Painter", false));
            // With true, which the test name ties to a minimized ribbon, the result is the tab
            // item rectangle even for Paste, which lies inside its group.
            Assert.Equal(TabItemRectangle, positioner.GetPositionBelowRibbonButton("Home", "Clipboard", "Paste", true));
        }

        [Fact]
        public void HandleWithNoWindowGivesEmptyRectangleAndLogsOnce()
        {
            // Handle 4712 was never added, so the stub's FromHandle throws ArgumentException; the
            // positioner logs it exactly once and returns Rect.Empty.
            Assert.Equal(Rect.Empty, new RibbonPopUpViewPositioner(new IntPtr(4712), this).GetPositionBelowRibbonButton("Home", "Clipboard", "Paste", false));
            Assert.IsType<ArgumentException>(Assert.Single(errors));
        }
    }
}
