// Stand-in for Windows' UI Automation (System.Windows.Automation), which Mono has not.
// It holds the element trees of windows in memory, put there by whoever plays the application,
// and searches them as the library asks.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Automation
{
    /// <summary>
    /// UI Automation's real TreeScope is a flags enum with more members, where Children is 2 and
    /// Descendants is 4; this stub has only two members with other values, and FindFirst checks
    /// only for Descendants, so any other value searches children alone.
    /// </summary>
    public enum TreeScope
    {
        Children,
        Descendants
    }

    public class AutomationProperty
    {
    }

    public class ControlType
    {
        public static readonly ControlType TabItem = new ControlType();
        public static readonly ControlType Custom = new ControlType();
        public static readonly ControlType Group = new ControlType();
        public static readonly ControlType ToolBar = new ControlType();
    }

    public abstract class Condition
    {
        internal abstract bool Matches(AutomationElement element);
    }

    public class PropertyCondition : Condition
    {
        private readonly AutomationProperty property;

        private readonly object value;

        public PropertyCondition(AutomationProperty property, object value)
        {
            this.property = property;
            this.value = value;
        }

        internal override bool Matches(AutomationElement element)
        {
            return Equals(element.GetCurrentPropertyValue(property), value);
        }
    }

    public class AndCondition : Condition
    {
        private readonly Condition[] conditions;

        public AndCondition(params Condition[] conditions)
        {
            this.conditions = conditions;
        }

        internal override bool Matches(AutomationElement element)
        {
            return conditions.All(condition => condition.Matches(element));
        }
    }

    public class OrCondition : Condition
    {
        private readonly Condition[] conditions;

        public OrCondition(params Condition[] conditions)
        {
            this.conditions = conditions;
        }

        internal override bool Matches(AutomationElement element)
        {
            return conditions.Any(condition => condition.Matches(element));
        }
    }

    public class AutomationElement
    {
        public static readonly AutomationProperty NameProperty = new AutomationProperty();

        public static readonly AutomationProperty ControlTypeProperty = new AutomationProperty();

        public static readonly AutomationProperty BoundingRectangleProperty = new AutomationProperty();

        private static readonly Dictionary<IntPtr, AutomationElement> windows = new Dictionary<IntPtr, AutomationElement>();

        private readonly Dictionary<AutomationProperty, object> properties;

        private readonly AutomationElement[] children;

        public AutomationElement(string name, ControlType controlType, Rect boundingRectangle, params AutomationElement[] children)
        {
            properties = new Dictionary<AutomationProperty, object>
            {
                { NameProperty, name },
                { ControlTypeProperty, controlType },
                { BoundingRectangleProperty, boundingRectangle }
            };
            this.children = children;
        }

        public AutomationElementInformation Current => new AutomationElementInformation((Rect)GetCurrentPropertyValue(BoundingRectangleProperty));

        public static void AddWindow(IntPtr handle, AutomationElement window)
        {
            windows[handle] = window;
        }

        public static AutomationElement FromHandle(IntPtr handle)
        {
            if (!windows.TryGetValue(handle, out AutomationElement window))
            {
                throw new ArgumentException("No window has the handle " + handle + ".", nameof(handle));
            }
            return window;
        }

        public object GetCurrentPropertyValue(AutomationProperty property)
        {
            // A property not set by the constructor throws KeyNotFoundException in this stub,
            // unlike UI Automation, which returns a default value for a property the element does
            // not support.
            return properties[property];
        }

        public AutomationElement FindFirst(TreeScope scope, Condition condition)
        {
            foreach (AutomationElement child in children)
            {
                AutomationElement found = condition.Matches(child) ? child : (scope == TreeScope.Descendants ? child.FindFirst(scope, condition) : null);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public struct AutomationElementInformation
        {
            public AutomationElementInformation(Rect boundingRectangle)
            {
                BoundingRectangle = boundingRectangle;
            }

            public Rect BoundingRectangle { get; }
        }
    }
}
