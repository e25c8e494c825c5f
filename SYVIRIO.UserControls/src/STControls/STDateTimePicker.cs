/*
 * A DevExpress date editor that also serves itself to UI Automation as an editable Value element.
 * Value and MinDate read and write the editor's DateTime and Properties.MinValue. Edits made in
 * the UI (OnEditValueChanged) and automation writes (SetValue) both raise a ValueProperty change
 * event, and both share _oldValue as the previously reported value. WndProc first offers each
 * message to AutomationProvider.AutomationProviderWndProc, and the base sees the message only when
 * that call returns false.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SYVIRIO.UserControls.STControls {
    [ToolboxItem(true)]
    public sealed class STDateTimePicker : DateEdit, IRawElementProviderSimple, IValueProvider {
        /// <summary>
        /// Last reported value. It starts as default(DateTime), so the first event gives
        /// DateTime.MinValue in "G" format as the old value.
        /// </summary>
        private DateTime _oldValue;
        public STDateTimePicker() {
            // With GrowOnly, auto-sizing may enlarge the control but never shrinks it below its
            // set size.
            SetAutoSizeMode(AutoSizeMode.GrowOnly);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime MinDate {
            get {
                return base.Properties.MinValue;
            }
            set {
                base.Properties.MinValue = value;
            }
        }

        /// <summary>
        /// Hides any inherited Value. Reads and writes go to DateTime, so both names share one
        /// stored value.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DateTime Value {
            get {
                return DateTime;
            }
            set {
                DateTime = value;
            }
        }

        protected override void OnEditValueChanged() {
            // Reports the value stored at the previous change as old value, then stores the new
            // one for the next change.
            base.OnEditValueChanged();
            RaiseAutomationEvents(DateTime);
            _oldValue = DateTime;
        }

        /// <summary>
        /// Without the fallback to the base, ordinary window messages would never be processed.
        /// </summary>
        protected override void WndProc(ref Message msg) {
            if (!AutomationProvider.AutomationProviderWndProc(this, ref msg)) {
                base.WndProc(ref msg);
            }
        }

        /// <summary>
        /// Only the Value pattern is supported. Any other pattern id returns null.
        /// </summary>
        public object GetPatternProvider(int patternId) {
            if (patternId == ValuePatternIdentifiers.Pattern.Id) {
                return this;
            }

            return null;
        }

        /// <summary>
        /// Properties not listed here return null, which in UI Automation means the host provider
        /// answers for them.
        /// </summary>
        public object GetPropertyValue(int propertyId) {
            if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id) {
                return "dateTimePicker";
            }
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id) {
                return ControlType.Edit.Id;
            }
            if (propertyId == AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id) {
                return true;
            }
            if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id) {
                return Enabled;
            }
            return null;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IRawElementProviderSimple HostRawElementProvider {
            // Until the handle exists there is no window to host the provider, so the control
            // returns itself.
            get {
                if (IsHandleCreated) {
                    return AutomationInteropProvider.HostProviderFromHandle(Handle);
                }

                return this;
            }
        }

        public ProviderOptions ProviderOptions {
            get {
                return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
            }
        }

        /// <summary>
        /// Read-only follows Enabled, not the editor's own read-only setting.
        /// </summary>
        public bool IsReadOnly {
            get {
                return !Enabled;
            }
        }

        public void SetValue(string value) {
            // Automation writes are rejected while disabled because IsReadOnly reports disabled as
            // read-only.
            if (!Enabled) {
                throw new ElementNotEnabledException();
            }
            _oldValue = DateTime;
            // Parsed with the current culture; text that does not parse throws FormatException and
            // leaves the value unchanged.
            DateTime = DateTime.Parse(value, DateTimeFormatInfo.CurrentInfo);
            RaiseAutomationEvents(DateTime);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        string IValueProvider.Value {
            get {
                // Uses the editor's display formatting, so automation clients read the same text
                // the user sees.
                return Properties.GetDisplayText(DateTime);
            }
        }

        private void RaiseAutomationEvents(DateTime newValue) {
            // No events before the handle exists, since there is no automation host for the
            // control yet.
            if (!IsHandleCreated) {
                return;
            }

            // When no automation client is listening, no strings are formatted and no event is
            // raised.
            if (AutomationInteropProvider.ClientsAreListening) {
                AutomationPropertyChangedEventArgs e = new AutomationPropertyChangedEventArgs(ValuePatternIdentifiers.ValueProperty, ToGeneralDateString(_oldValue), ToGeneralDateString(newValue));
                AutomationInteropProvider.RaiseAutomationPropertyChangedEvent(this, e);
            }
        }

        private static string ToGeneralDateString(DateTime value) {
            // "G" gives the culture's short date plus long time, so old and new values are
            // compared in the same format.
            return value.ToString("G", DateTimeFormatInfo.CurrentInfo);
        }
    }
}
