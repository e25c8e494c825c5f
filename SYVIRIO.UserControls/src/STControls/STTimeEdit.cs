/*
 * Exposes a DevExpress time editor to UI Automation as an Edit control that offers the Value
 * pattern. Outside design mode, window messages go first to
 * AutomationProvider.AutomationProviderWndProc and reach the base editor only when that call
 * returns false. Each edit-value change raises a Value property-changed event carrying the old and
 * new times in the current culture's short time format. After that, _oldValue records the new
 * time, or DateTime.MinValue when EditValue is null, for use in the next event.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.ComponentModel;
using Message = System.Windows.Forms.Message;
using DevExpress.XtraEditors;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace SYVIRIO.UserControls.STControls
{
	[ToolboxItem(true)]
	public sealed class STTimeEdit : TimeEdit, IRawElementProviderSimple, IValueProvider
	{
		/// <summary>
		/// Time last reported to automation clients; it starts as DateTime.MinValue, the default
		/// for DateTime.
		/// </summary>
		private DateTime _oldValue;

		public STTimeEdit()
		{
			SetAutoSizeMode(System.Windows.Forms.AutoSizeMode.GrowOnly);
		}

		/// <summary>
		/// True for any time, midnight included; only a null EditValue counts as unchecked.
		/// </summary>
		public bool Checked => EditValue != null;

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();
			RaiseAutomationEvents(EditValue == null ? DateTime.MinValue : Time);
			_oldValue = EditValue == null ? DateTime.MinValue : Time;
		}

		protected override void WndProc(ref Message msg)
		{
			if (this.IsActuallyDesignMode())
			{
				base.WndProc(ref msg);
				return;
			}

			if (!AutomationProvider.AutomationProviderWndProc(this, ref msg))
			{
				base.WndProc(ref msg);
			}
		}

		#region UI Automation

		public object GetPatternProvider(int patternId)
		{
			return patternId == ValuePatternIdentifiers.Pattern.Id ? this : null;
		}

		public object GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
			{
				return "timeEdit";
			}

			if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
			{
				return ControlType.Edit.Id;
			}

			if (propertyId == AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id)
			{
				return true;
			}

			if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
			{
				return Enabled;
			}

			return null;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IRawElementProviderSimple HostRawElementProvider => IsHandleCreated ? AutomationInteropProvider.HostProviderFromHandle(Handle) : this;

		public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

		/// <summary>
		/// Read-only follows Enabled, yet SetValueInternal sets Enabled to true before it writes,
		/// so SetValue works on a disabled editor.
		/// </summary>
		public bool IsReadOnly => !Enabled;

		/// <summary>
		/// Invoke runs the change on the control's thread and blocks the calling automation thread
		/// until it ends.
		/// </summary>
		public void SetValue(string value)
		{
			Invoke(new MethodInvoker(() => SetValueInternal(value)));
		}

		/// <summary>
		/// Reports the time of day as TimeSpan text such as 14:30:00, not in the short pattern used
		/// in events.
		/// </summary>
		public string Value => Time.TimeOfDay.ToString();

		private void RaiseAutomationEvents(DateTime newValue)
		{
			if (!IsHandleCreated)
			{
				return;
			}

			if (AutomationInteropProvider.ClientsAreListening)
			{
				AutomationPropertyChangedEventArgs valueEventArgs = new AutomationPropertyChangedEventArgs(ValuePatternIdentifiers.ValueProperty, _oldValue.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, System.Globalization.CultureInfo.CurrentCulture), newValue.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, System.Globalization.CultureInfo.CurrentCulture));
				AutomationInteropProvider.RaiseAutomationPropertyChangedEvent(this, valueEventArgs);
			}
		}

		/// <summary>
		/// Records the current time as the old value, then parses the text with the current
		/// culture's formats, where unparsable text throws FormatException, and raises the Value
		/// event itself.
		/// </summary>
		private void SetValueInternal(string value)
		{
			Enabled = true;
			_oldValue = Time;
			Time = DateTime.Parse(value, System.Globalization.DateTimeFormatInfo.CurrentInfo);
			RaiseAutomationEvents(Time);
		}

		#endregion UI Automation
	}
}
