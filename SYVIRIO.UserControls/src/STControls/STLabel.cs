/*
 * Label that switches between preset icon styles and exposes its text to UI Automation as a
 * read-only value. Every Apply*Style method goes through SetImage, which places an SVG image left
 * of the text at a square size and lets the layout control size the label. The size is 16 by
 * default and 24 for the error and warning styles. WndProc offers window messages to
 * AutomationProvider first, and GetPatternProvider and GetPropertyValue answer for the Value
 * pattern and a fixed set of properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace SYVIRIO.UserControls.STControls;

[ToolboxItem(true)]
public sealed class STLabel : LabelControl, IValueProvider, IRawElementProviderSimple {
    public const string LabelPrefix = "lbl";

    public void ApplyAffirmationStyle() {
        // Only swaps the image at 16 pixels; colors and border set by an earlier style are left as
        // they are.
        SetImage(SvgImages.CheckGreen);
    }

    public void ApplyDefaultStyle() {
        // Color.Empty clears the override, so the skin's colors apply again.
        Appearance.ForeColor = Color.Empty;
        Appearance.BackColor = Color.Empty;
        BorderStyle = BorderStyles.Default;
        SetImage(null);
    }

    public void ApplyDefaultStyle(SvgImage image) {
        // Resets first and then sets the image, so the result is the default look with this image
        // at 16 pixels.
        ApplyDefaultStyle();
        SetImage(image);
    }

    public void ApplyErrorStyle() {
        SetImage(SvgImages.AlertCritical, 24);
    }

    public void ApplyWarningStyle() {
        SetImage(SvgImages.AlertWarning, 24);
    }

    public void SetImage(SvgImage? image) => SetImage(image, 16);

    /// <summary>
    /// squareDimension sets both width and height, so 24 gives a 24x24 image. Passing null removes
    /// the image but keeps the alignment and size settings.
    /// </summary>
    public void SetImage(SvgImage? image, int squareDimension) {
        ImageAlignToText = ImageAlignToText.LeftCenter;
        ImageOptions.SvgImageSize = new Size(squareDimension, squareDimension);
        ImageOptions.SvgImage = image;
        AutoSizeInLayoutControl = true;
    }

    protected override void OnEnabledChanged(EventArgs e) {
        // In design mode the base handler is skipped, so EnabledChanged is not raised in the
        // designer.
        if (!ControlExtensions.IsActuallyDesignMode()) {
            this.InvokeIfRequired(base.OnEnabledChanged, e);
        }
    }

    protected override void WndProc(ref Message msg) {
        // The label's normal message processing runs only when the automation handler returns
        // false.
        if (!AutomationProvider.AutomationProviderWndProc(this, ref msg)) {
            base.WndProc(ref msg);
        }
    }

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IRawElementProviderSimple: to be compatible with WinFormsAutomation element patterns
    public object? GetPatternProvider(int patternId) {
        // Only the Value pattern is offered; any other pattern id returns null.
        if (patternId == ValuePatternIdentifiers.Pattern.Id) {
            return this;
        }

        return null;
    }

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IRawElementProviderSimple: to be compatible with WinFormsAutomation element properties.
    public object? GetPropertyValue(int propertyId) {
        // Unlisted properties return null, so UI Automation takes them from the host provider.
        if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id) {
            return nameof(STLabel);
        }

        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id) {
            return ControlType.Text;
        }

        if (propertyId == AutomationElementIdentifiers.LocalizedControlTypeProperty.Id) {
            return ControlType.Text.LocalizedControlType;
        }

        // The control's Name serves as the AutomationId.
        if (propertyId == AutomationElementIdentifiers.AutomationIdProperty.Id) {
            return Name;
        }

        if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id) {
            return Enabled;
        }

        if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id) {
            return Bounds;
        }

        if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id) {
            return true;
        }

        if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id) {
            return true;
        }

        if (propertyId == AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id) {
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

    public void SetValue(string value) => Text = value;

    /// <summary>
    /// Explicit implementation, so Value can be read only through the IValueProvider interface.
    /// </summary>
    string IValueProvider.Value => Text;
}
