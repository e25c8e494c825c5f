// Stand-in for the .NET Framework's UIAutomationTypes assembly, which Mono does not ship: the UI
// Automation identifiers that 044's controls name, so that they load under Mono. Only a program run
// on Mono takes it from its folder; on Windows the framework's own assembly is used.
using System;

namespace System.Windows.Automation
{
    public enum WindowVisualState { Normal, Maximized, Minimized }
    public enum WindowInteractionState { Running, Closing, ReadyForUserInteraction, BlockedByModalWindow, NotResponding }

    /// <summary>An identifier of a property, event, pattern or control type: a number and a name.</summary>
    public class AutomationIdentifier : IComparable
    {
        internal AutomationIdentifier(int id, string programmaticName)
        {
            Id = id;
            ProgrammaticName = programmaticName;
        }

        public int Id { get; }
        public string ProgrammaticName { get; }
        public int CompareTo(object obj) => Id - ((AutomationIdentifier)obj).Id;
        public override bool Equals(object obj) => obj is AutomationIdentifier other && other.Id == Id;
        public override int GetHashCode() => Id;
    }

    public class AutomationProperty : AutomationIdentifier
    {
        internal AutomationProperty(int id, string programmaticName) : base(id, programmaticName) { }
    }

    public class AutomationEvent : AutomationIdentifier
    {
        internal AutomationEvent(int id, string programmaticName) : base(id, programmaticName) { }
    }

    public class AutomationPattern : AutomationIdentifier
    {
        internal AutomationPattern(int id, string programmaticName) : base(id, programmaticName) { }
    }

    public class ControlType : AutomationIdentifier
    {
        /// <summary>
        /// LocalizedControlType is just the lower-cased name, so RadioButton and DataItem give
        /// "radiobutton" and "dataitem". The framework gives localized text with spaces instead,
        /// such as "radio button" and "data item" in English.
        /// </summary>
        private ControlType(int id, string name) : base(id, "ControlType." + name) { LocalizedControlType = name.ToLowerInvariant(); }

        public static readonly ControlType Edit = new ControlType(50004, "Edit");
        public static readonly ControlType Hyperlink = new ControlType(50005, "Hyperlink");
        public static readonly ControlType RadioButton = new ControlType(50013, "RadioButton");
        public static readonly ControlType Text = new ControlType(50020, "Text");
        public static readonly ControlType DataItem = new ControlType(50029, "DataItem");
        public static readonly ControlType Window = new ControlType(50032, "Window");

        public string LocalizedControlType { get; }
    }

    public static class AutomationElementIdentifiers
    {
        public static readonly AutomationProperty BoundingRectangleProperty = new AutomationProperty(30001, "AutomationElementIdentifiers.BoundingRectangleProperty");
        public static readonly AutomationProperty ControlTypeProperty = new AutomationProperty(30003, "AutomationElementIdentifiers.ControlTypeProperty");
        public static readonly AutomationProperty LocalizedControlTypeProperty = new AutomationProperty(30004, "AutomationElementIdentifiers.LocalizedControlTypeProperty");
        public static readonly AutomationProperty NameProperty = new AutomationProperty(30005, "AutomationElementIdentifiers.NameProperty");
        public static readonly AutomationProperty IsKeyboardFocusableProperty = new AutomationProperty(30009, "AutomationElementIdentifiers.IsKeyboardFocusableProperty");
        public static readonly AutomationProperty AutomationIdProperty = new AutomationProperty(30011, "AutomationElementIdentifiers.AutomationIdProperty");
        public static readonly AutomationProperty ClassNameProperty = new AutomationProperty(30012, "AutomationElementIdentifiers.ClassNameProperty");
        public static readonly AutomationProperty IsControlElementProperty = new AutomationProperty(30016, "AutomationElementIdentifiers.IsControlElementProperty");
        public static readonly AutomationProperty IsContentElementProperty = new AutomationProperty(30017, "AutomationElementIdentifiers.IsContentElementProperty");
        public static readonly AutomationProperty LabeledByProperty = new AutomationProperty(30018, "AutomationElementIdentifiers.LabeledByProperty");
        public static readonly AutomationProperty IsPasswordProperty = new AutomationProperty(30019, "AutomationElementIdentifiers.IsPasswordProperty");
        public static readonly AutomationProperty IsEnabledProperty = new AutomationProperty(30010, "AutomationElementIdentifiers.IsEnabledProperty");
        public static readonly AutomationProperty IsInvokePatternAvailableProperty = new AutomationProperty(30031, "AutomationElementIdentifiers.IsInvokePatternAvailableProperty");
        public static readonly AutomationProperty IsValuePatternAvailableProperty = new AutomationProperty(30043, "AutomationElementIdentifiers.IsValuePatternAvailableProperty");
    }

    public static class InvokePatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10000, "InvokePatternIdentifiers.Pattern");
        public static readonly AutomationEvent InvokedEvent = new AutomationEvent(20009, "InvokePatternIdentifiers.InvokedEvent");
    }

    public static class ValuePatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10002, "ValuePatternIdentifiers.Pattern");
        public static readonly AutomationProperty ValueProperty = new AutomationProperty(30045, "ValuePatternIdentifiers.ValueProperty");
    }

    public static class SelectionItemPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10010, "SelectionItemPatternIdentifiers.Pattern");
        public static readonly AutomationProperty IsSelectedProperty = new AutomationProperty(30079, "SelectionItemPatternIdentifiers.IsSelectedProperty");
        public static readonly AutomationEvent ElementAddedToSelectionEvent = new AutomationEvent(20010, "SelectionItemPatternIdentifiers.ElementAddedToSelectionEvent");
        public static readonly AutomationEvent ElementRemovedFromSelectionEvent = new AutomationEvent(20011, "SelectionItemPatternIdentifiers.ElementRemovedFromSelectionEvent");
    }

    public static class WindowPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10009, "WindowPatternIdentifiers.Pattern");
        public static readonly AutomationEvent WindowOpenedEvent = new AutomationEvent(20016, "WindowPatternIdentifiers.WindowOpenedEvent");
    }

    /// <summary>Thrown when a client acts on a control that is not enabled.</summary>
    public class ElementNotEnabledException : InvalidOperationException
    {
    }

    public class AutomationEventArgs : EventArgs
    {
        public AutomationEventArgs(AutomationEvent eventId) { EventId = eventId; }
        public AutomationEvent EventId { get; }
    }

    public sealed class AutomationPropertyChangedEventArgs : AutomationEventArgs
    {
        /// <summary>
        /// EventId is null here, while the framework's constructor sets it to the property-changed
        /// event identifier of AutomationElementIdentifiers.
        /// </summary>
        public AutomationPropertyChangedEventArgs(AutomationProperty property, object oldValue, object newValue) : base(null)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public AutomationProperty Property { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }
}
