/*
 * Extends the WinForms date picker so it acts as its own UI Automation provider and exposes the
 * Value pattern, letting screen readers get its text. WndProc answers the client-object
 * WM_GETOBJECT request with this provider. The automation framework then calls GetPatternProvider,
 * GetPropertyValue and the IValueProvider members on it. Changes from SetValue and from the
 * control's own ValueChanged both reach RaiseAutomationEvents, which reports an old and a new
 * value. _oldValue carries the previous value between those calls.
 */
using System;
using System.ComponentModel;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Windows.Forms;
using System.Globalization;
   
namespace SYVIRIO.UserControls
{
    //DateTimePicker2
    //This class wraps the DateTimePicker control and exposes UI Automation so that screen readers such as Narrator can read the control.

    public class DateTimePicker2 : DateTimePicker, System.Windows.Automation.Provider.IRawElementProviderSimple, IValueProvider
    {
        /// <summary>
        /// Value before the latest change; it is reported as the old value in property-changed
        /// events and reset after each ValueChanged.
        /// </summary>
        private DateTime _oldValue;

        #region IRawElementProviderSimple

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public IRawElementProviderSimple HostRawElementProvider
        {
            get
            {
                // Once a window exists, the host provider built from its handle supplies the
                // default window properties; before that the control itself is returned.
                if (IsHandleCreated)
                    return AutomationInteropProvider.HostProviderFromHandle(Handle);
                return this;
            }
        }

        public ProviderOptions ProviderOptions
        {
            get
            {
                // ServerSideProvider marks this as the control's own provider, and UseComThreading
                // asks UI Automation to follow COM threading rules when calling it.
                return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
            }
        }

        public object GetPatternProvider(int patternId)
        {
            // Only the Value pattern is supported; every other pattern ID gets null.
            if (patternId == ValuePatternIdentifiers.Pattern.Id)
                return this;
            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            // Any property not matched below returns null, meaning this provider does not supply
            // it.
            if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
                return "dateTimePicker";
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
                return ControlType.Edit.Id;
            else if (propertyId == AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id)
                return true;
            else if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
                return Enabled;
            return null;
        }
        #endregion

        #region IValueProvider Members

        public bool IsReadOnly
        {
            // Disabled controls are reported as read-only, matching the check in SetValue.
            get { return !Enabled; }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        string IValueProvider.Value
        {
            get
            {
                // Long and Short formats are read as the date only, and every other format as the time only.
                if (Format == DateTimePickerFormat.Long || Format == DateTimePickerFormat.Short)
                    return Value.ToShortDateString();
                return DateTime.ToShortTimeString();
            }
        }

        public void SetValue(string value)
        {
            // Parse uses the current culture and throws on text it cannot read. In that case
            // _oldValue is already overwritten while Value is left unchanged. Writes are rejected
            // while disabled, as IsReadOnly reports disabled as read-only.
            if (!Enabled)
                throw new ElementNotEnabledException();
            _oldValue = Value;
            Value = System.DateTime.Parse(value, DateTimeFormatInfo.CurrentInfo);
            RaiseAutomationEvents(Value);
        }

        #endregion

        /// <summary>
        /// DateTime and Time both read and write the same Value, full date and time included, and
        /// differ only in name.
        /// </summary>
        public DateTime DateTime
        {
            get { return Value; }
            set { Value = value; }
        }

        public DateTime Time
        {
            get { return Value; }
            set { Value = value; }
        }

        protected override void WndProc(ref Message m)
        {
            // WM_GETOBJECT && OBJID_CLIENT
            const int WM_GETOBJECT = 0x003D;
            const int OBJID_CLIENT = -4;

            // Only the client-object request is answered with this provider; other object IDs and
            // all other messages go to the base handling.
            if ((m.Msg == WM_GETOBJECT) && (m.LParam.ToInt32() == OBJID_CLIENT))
            {
                m.Result =
                    AutomationInteropProvider.ReturnRawElementProvider(
                        Handle, m.WParam, m.LParam, this);
                return;
            }
            base.WndProc(ref m);
        }

        private void RaiseAutomationEvents(DateTime newValue)
        {
            // Without a window handle there is no element to raise the event on, so nothing is
            // reported.
            if (!IsHandleCreated)
                return;

            // When no automation client is listening, the event and its two formatted strings are
            // skipped.
            if (AutomationInteropProvider.ClientsAreListening)
            {
                // Both values use the current culture's general 'G' pattern, which is the short
                // date followed by the long time.
                var args = new AutomationPropertyChangedEventArgs(ValuePatternIdentifiers.ValueProperty,
                    _oldValue.ToString("G", DateTimeFormatInfo.CurrentInfo), newValue.ToString("G", DateTimeFormatInfo.CurrentInfo));
                AutomationInteropProvider.RaiseAutomationPropertyChangedEvent(this, args);
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            // Raising before _oldValue is updated lets the event carry the previous value; the
            // assignment after it makes the current value the baseline for the next change.
            RaiseAutomationEvents(Value);
            _oldValue = Value;
        }
    }
}
