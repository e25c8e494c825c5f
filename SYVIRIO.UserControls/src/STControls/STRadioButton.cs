using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Message = System.Windows.Forms.Message;
using AccessibleRole = System.Windows.Forms.AccessibleRole;

namespace SYVIRIO.UserControls.STControls
{
	/// <summary>
	/// Radio-style editor that also acts as its own UI Automation provider, exposing the
	/// SelectionItem pattern and raising selection events to screen readers.
	/// </summary>
	[ToolboxItem(true)]
	public sealed class STRadioButton : CheckEdit, IRawElementProviderSimple, ISelectionItemProvider
	{
		private readonly bool _designMode;

		public STRadioButton()
		{
			Properties.CheckStyle = CheckStyles.Style4;
			// Any non-default group index makes the editor act as a radio item. The shared value 1
			// holds only until OnLoaded replaces it per parent.
			Properties.RadioGroupIndex = 1;
			AccessibleRole = AccessibleRole.RadioButton;
			BackColor = System.Drawing.Color.Transparent;
			BorderStyle = BorderStyles.NoBorder;
			CausesValidation = false;
			Properties.BorderStyle = BorderStyles.NoBorder;
			Properties.AutoWidth = true;
			Properties.AutoHeight = true;
			// Cached once here, so OnLoaded does not query design mode again.
			_designMode = this.IsActuallyDesignMode();
		}

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();

			// Automation events need a window handle. Before it exists, value changes are not
			// announced.
			if (IsHandleCreated)
			{
				this.InvokeIfRequired(RaiseAutomationEvents);
			}
		}

		protected override void WndProc(ref Message m)
		{
			// When the automation helper handles the message it returns true and base processing
			// is skipped. All other messages go through normal handling.
			if (!AutomationProvider.AutomationProviderWndProc(this, ref m))
			{
				base.WndProc(ref m);
			}
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();

			// Set again after base.OnLoaded so Style4 is the glyph in effect once loaded.
			Properties.CheckStyle = CheckStyles.Style4;

			if (!_designMode)
			{
				// Buttons with the same parent get the same group index, so checking one unchecks
				// its siblings. Buttons under different parents stay independent. An index that the
				// owner set in place of the shared 1 (groups within one parent) is kept.
				if (Properties.RadioGroupIndex == 1)
				{
					Properties.RadioGroupIndex = Parent.GetHashCode();
				}
			}
		}

		#region UI Automation

		public object GetPatternProvider(int patternId)
		{
			// Only the SelectionItem pattern is offered. Any other pattern id gets null.
			return patternId == SelectionItemPatternIdentifiers.Pattern.Id ? this : null;
		}

		public object GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
			{
				return "STRadioButton";
			}
			if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
			{
				return ControlType.RadioButton.Id;
			}
			if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
			{
				return Enabled;
			}
			if (propertyId == AutomationElementIdentifiers.LocalizedControlTypeProperty.Id)
			{
				return "radio button";
			}
			if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
			{
				// Non-Content UI Elements lack information that is relevant to the logical structure of an application and are typically used in support of visual styling. Content UI Elements represent logical content and are often informational or interactive.
				// Reference: https://docs.microsoft.com/it-it/windows/desktop/WinAuto/uiauto-isnoninteractiveappliance
				// Reference: https://docs.microsoft.com/it-it/windows/desktop/api/uiautomationclient/nf-uiautomationclient-iuiautomation-get_contentviewcondition
				return true;
			}

			if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
			{
				// Control UI Elements are intended for direct manipulation by the user. They represent discrete interactive controls and generally have control patterns associated with them. Lastly, they are recognizable by users – if they were to browse an application using a tool like Inspect, Control UI Elements are the pieces that they would observe and interact with.
				// Reference: https://docs.microsoft.com/it-it/windows/desktop/WinAuto/uiauto-isnoninteractiveappliance
				// Reference: https://docs.microsoft.com/it-it/windows/desktop/api/uiautomationclient/nf-uiautomationclient-iuiautomation-get_controlviewcondition
				return true;
			}

			if (propertyId == AutomationElementIdentifiers.LabeledByProperty.Id)
			{
				// Set the label manually to avoid announcing the label twice with Narrator
				return null;
			}

			// Null means the property is not supplied here, so UI Automation uses the host
			// provider's value.
			return null;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IRawElementProviderSimple HostRawElementProvider => IsHandleCreated ? AutomationInteropProvider.HostProviderFromHandle(Handle) : this;

		/// <summary>
		/// UseComThreading makes UI Automation call in under COM threading rules rather than on
		/// arbitrary threads.
		/// </summary>
		public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

		public void AddToSelection()
		{
			Checked = true;
		}

		public bool IsSelected => Checked;

		public void RemoveFromSelection()
		{
			Checked = false;
		}

		public void Select()
		{
			// Checks the control and moves focus to it. Without a handle focus is not moved.
			Checked = true;
			if (IsHandleCreated)
			{
				this.InvokeIfRequired(base.Select);
			}
		}

		public IRawElementProviderSimple SelectionContainer => null;
		// Note: Not supported

		private void RaiseAutomationEvents()
		{
			if (!IsHandleCreated)
			{
				return;
			}

			if (AutomationInteropProvider.ClientsAreListening)
			{
				// The event fires only on a change, so the old state is the inverse of the current
				// one. For example, now checked means old was unchecked.
				bool oldChecked = !IsSelected;

				if (IsSelected)
				{
					if (SelectionItemPatternIdentifiers.ElementAddedToSelectionEvent == null)
					{
						return;
					}

					AutomationEventArgs automationEventArgs = new AutomationEventArgs(SelectionItemPatternIdentifiers.ElementAddedToSelectionEvent);
					AutomationInteropProvider.RaiseAutomationEvent(SelectionItemPatternIdentifiers.ElementAddedToSelectionEvent, this, automationEventArgs);
				}
				else
				{
					if (SelectionItemPatternIdentifiers.ElementRemovedFromSelectionEvent == null)
					{
						return;
					}

					AutomationEventArgs automationEventArgs = new AutomationEventArgs(SelectionItemPatternIdentifiers.ElementRemovedFromSelectionEvent);
					AutomationInteropProvider.RaiseAutomationEvent(SelectionItemPatternIdentifiers.ElementRemovedFromSelectionEvent, this, automationEventArgs);
				}

				// Raised after the added or removed event, carrying the same old and new state.
				AutomationPropertyChangedEventArgs argsP = new AutomationPropertyChangedEventArgs(SelectionItemPatternIdentifiers.IsSelectedProperty, oldChecked, IsSelected);
				AutomationInteropProvider.RaiseAutomationPropertyChangedEvent(this, argsP);
			}
		}

		#endregion UI Automation
	}
}
