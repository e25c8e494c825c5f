/*
 * Read-only hyperlink editor styled as a borderless label that can be activated by mouse, the
 * Space key or a UI Automation Invoke call. It replaces the default repository item with
 * STRepositoryItemHyperLinkEdit, whose internal hooks let PerformLinkClick raise the open-link
 * event directly with the current text. Invoke checks the enabled state reported to automation,
 * raises the Invoked event, then queues the click on the control's thread with BeginInvoke.
 * GetPatternProvider and GetPropertyValue expose the Value and Invoke patterns and a fixed set of
 * properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MELRERO.Core;

namespace SYVIRIO.UserControls.STControls;

[ToolboxItem(true)]
public sealed class STLinkLabel : HyperLinkEdit, IValueProvider, IInvokeProvider, IRawElementProviderSimple
{
    public STLinkLabel()
    {
        AutoSizeInLayoutControl = true;
        BackColor = Color.Transparent;
        BorderStyle = BorderStyles.NoBorder;
        Properties.BorderStyle = BorderStyles.NoBorder;
        Properties.ReadOnly = true;
        // DisableTextEditor stops the user typing into the link, so its text changes only through
        // code.
        Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
    }

    /// <summary>
    /// Stores the derived item in fProperties; PerformLinkClick casts Properties to this type, so
    /// the two must stay in step. If binding the owner fails, the item is disposed before the
    /// exception propagates.
    /// </summary>
    protected override void CreateRepositoryItem()
    {
        var repositoryitem = new STRepositoryItemHyperLinkEdit();

        try
        {
            fProperties = repositoryitem;
            repositoryitem.SetOwnerEditInternal(this);
        }
        catch (Exception)
        {
            repositoryitem.Dispose();
            throw;
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        Argument.NotNull(e, nameof(e));

        // Space raises Click and still passes the key to the base handler, so KeyDown subscribers
        // also see it.
        if (e.KeyCode == Keys.Space)
        {
            OnClick(e);
        }

        base.OnKeyDown(e);
    }

    protected override void WndProc(ref Message msg)
    {
        if (!AutomationProvider.AutomationProviderWndProc(this, ref msg))
        {
            base.WndProc(ref msg);
        }
    }

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IInvokeProvider: to be compatible with WinFormsAutomation element patterns
    public void Invoke()
    {
        // Reads the enabled state through the automation property, which returns Enabled, and
        // throws the UI Automation exception for disabled elements.
        if (!(bool)((IRawElementProviderSimple)this).GetPropertyValue(AutomationElementIdentifiers.IsEnabledProperty.Id)!)
        {
            throw new ElementNotEnabledException();
        }

        // The Invoked event is raised before the click runs, because BeginInvoke returns at once
        // and the click happens later on the control's thread.
        RaiseAutomationEvent();
        Action action = PerformLinkClick;
        BeginInvoke(action);
    }

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IRawElementProviderSimple: to be compatible with WinFormsAutomation element patterns
    public object? GetPatternProvider(int patternId)
    {
        // Both supported patterns are implemented by this object.
        if (patternId == ValuePatternIdentifiers.Pattern.Id)
        {
            return this;
        }

        if (patternId == InvokePatternIdentifiers.Pattern.Id)
        {
            return this;
        }

        return null;
    }

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IRawElementProviderSimple: to be compatible with WinFormsAutomation element properties.
    public object? GetPropertyValue(int propertyId)
    {
        // Unlike STLabel, this reports Text as the Name and the link as keyboard-focusable;
        // unlisted properties return null.
        if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
        {
            return nameof(STLinkLabel);
        }

        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            return ControlType.Hyperlink;
        }

        if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
        {
            return Enabled;
        }

        if (propertyId == AutomationElementIdentifiers.AutomationIdProperty.Id)
        {
            return Name;
        }

        if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
        {
            return Bounds;
        }

        if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
        {
            return true;
        }

        if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
        {
            return Text;
        }

        if (propertyId == AutomationElementIdentifiers.LocalizedControlTypeProperty.Id)
        {
            return ControlType.Hyperlink.LocalizedControlType;
        }

        if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
        {
            return true;
        }

        if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
        {
            return true;
        }

        if (propertyId == AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id)
        {
            return true;
        }

        if (propertyId == AutomationElementIdentifiers.IsInvokePatternAvailableProperty.Id)
        {
            return true;
        }

        return null;
    }

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IRawElementProviderSimple: to be compatible with WinFormsAutomation element patterns
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IRawElementProviderSimple? HostRawElementProvider => IsHandleCreated ? AutomationInteropProvider.HostProviderFromHandle(Handle) : this;

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IRawElementProviderSimple: to be compatible with WinFormsAutomation element patterns
    public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IValueProvider: text is read-only to be compatible with WinFormsAutomation element patterns
    public bool IsReadOnly => true;

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IValueProvider: to be compatible with WinFormsAutomation element patterns
    public void SetValue(string value) => Text = value;

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IValueProvider: to be compatible with WinFormsAutomation element patterns
    public string Value => Text;

    private void PerformLinkClick()
    {
        // CanSelect is false when the control is hidden, disabled or not selectable, so a queued
        // click is dropped if that state changed after Invoke.
        if (CanSelect)
        {
            ((STRepositoryItemHyperLinkEdit)Properties).RaiseOpenLinkInternal(new OpenLinkEventArgs(Text));
        }
    }

    private void RaiseAutomationEvent()
    {
        // Skipped before a handle exists, and raised only when an automation client is listening.
        if (IsHandleCreated == false)
        {
            return;
        }

        if (AutomationInteropProvider.ClientsAreListening)
        {
            var eventArgs = new AutomationEventArgs(InvokePatternIdentifiers.InvokedEvent);
            AutomationInteropProvider.RaiseAutomationEvent(InvokePatternIdentifiers.InvokedEvent, this, eventArgs);
        }
    }
}
