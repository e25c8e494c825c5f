// Stand-in for DevExpress.Utils (DevExpress WinForms, outside code that no registry serves):
// only the types and members that this project's lines call, holding their values plainly.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom, Far = Bottom }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum Locations { Default, Left, Top, Right, Bottom }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused, DoubleClick }
    public enum SvgImageColorizationMode { Default, None, CommonPalette, Full }
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindowsLogo }

    /// <summary>Text layout options of an appearance.</summary>
    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public Trimming Trimming { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    /// <summary>Which appearance values are in use.</summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseImage { get; set; }
        public bool UseImageAlign { get; set; }
    }

    /// <summary>Colours and font of one element; Changed lets an owner control follow them.</summary>
    public class AppearanceObject
    {
        private Color _backColor, _foreColor;
        private Font _font;
        private float _fontSizeDelta;
        private FontStyle _fontStyleDelta;

        public event EventHandler Changed;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color BackColor { get => _backColor; set { _backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get => _foreColor; set { _foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Color BorderColor { get; set; }
        public Font Font { get => _font; set { _font = value; Options.UseFont = value != null; OnChanged(); } }
        public float FontSizeDelta { get => _fontSizeDelta; set { _fontSizeDelta = value; OnChanged(); } }
        public FontStyle FontStyleDelta { get => _fontStyleDelta; set { _fontStyleDelta = value; OnChanged(); } }
        public Image Image { get; set; }
        public ContentAlignment ImageAlign { get; set; }

        /// <summary>The font to draw with: the set font, or the given one, changed by the deltas.</summary>
        public Font GetFont(Font baseFont)
        {
            Font font = _font ?? baseFont ?? Control.DefaultFont;
            if (_fontSizeDelta == 0 && _fontStyleDelta == FontStyle.Regular)
            {
                return font;
            }
            return new Font(font.FontFamily, Math.Max(1f, font.Size + _fontSizeDelta), font.Style | _fontStyleDelta);
        }

        /// <summary>Applies the values in use to a control.</summary>
        public void ApplyTo(Control control)
        {
            // DevExpress paints its editors itself; a Windows Forms text box takes no see-through colour, so it keeps its own.
            if ((!_backColor.IsEmpty || Options.UseBackColor) && !(_backColor.A < 255 && control is TextBoxBase)) control.BackColor = _backColor;
            if (!_foreColor.IsEmpty || Options.UseForeColor) control.ForeColor = _foreColor;
            if (_font != null || _fontSizeDelta != 0 || _fontStyleDelta != FontStyle.Regular) control.Font = GetFont(control.Parent?.Font);
        }

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Appearance of a control that follows its values.</summary>
    public class AppearanceObjectEx : AppearanceObject { }

    public class AppearanceDefault : AppearanceObject { }

    public class HyperlinkClickEventArgs : EventArgs
    {
        public string Link { get; set; }
        public string Text { get; set; }
        public MouseEventArgs MouseArgs { get; set; }
    }

    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    /// <summary>Shows tool tips through the WinForms ToolTip.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip _toolTip = new ToolTip();

        public ToolTipController() { }
        public ToolTipController(IContainer container) : this() { container?.Add(this); }

        public static ToolTipController DefaultController { get; } = new ToolTipController();
        public bool AllowHtmlText { get; set; }
        public int AutoPopDelay { get => _toolTip.AutoPopDelay; set => _toolTip.AutoPopDelay = value; }
        public int InitialDelay { get => _toolTip.InitialDelay; set => _toolTip.InitialDelay = value; }
        public bool KeepWhileHovered { get; set; }
        public ToolTipIconType IconType { get; set; }
        public event HyperlinkClickEventHandler HyperlinkClick;

        public void SetToolTip(Control control, string text) => _toolTip.SetToolTip(control, text);
        public string GetToolTip(Control control) => _toolTip.GetToolTip(control);
        public void SetTitle(Control control, string title) => _toolTip.ToolTipTitle = title;
        public void SetToolTipIconType(Control control, ToolTipIconType type) => IconType = type;
        public void SetAllowHtmlText(Control control, DefaultBoolean allow) { }
        public void HideHint() => _toolTip.RemoveAll();

        protected internal void RaiseHyperlinkClick(HyperlinkClickEventArgs e) => HyperlinkClick?.Invoke(this, e);

        protected override void Dispose(bool disposing)
        {
            if (disposing) _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The component that designers drop on a form to give its controls tool tips.</summary>
    public class DefaultToolTipController : Component
    {
        public DefaultToolTipController() { }
        public DefaultToolTipController(IContainer container) : this() { container?.Add(this); }
        public ToolTipController DefaultController => ToolTipController.DefaultController;
        public void SetToolTip(Control control, string text) => DefaultController.SetToolTip(control, text);
        public void SetTitle(Control control, string title) => DefaultController.SetTitle(control, title);
        public void SetAllowHtmlText(Control control, DefaultBoolean allow) { }
        public void SetToolTipIconType(Control control, ToolTipIconType type) { }
    }
}

namespace DevExpress.Utils
{
    public enum CryptoServiceProvider { Default, Managed }

    /// <summary>Compares images by their bytes; the hash provider is a setting only.</summary>
    public static class ImagesComparer
    {
        public static CryptoServiceProvider CryptoServiceProvider { get; set; }
    }
}

namespace DevExpress.Utils.DirectXPaint
{
    public static class DirectXProvider
    {
        public static int DeviceLimit { get; set; }
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>An SVG image: its text is kept, and it draws as a blank square of its size.</summary>
    public class SvgImage
    {
        public SvgImage() { }
        public SvgImage(System.IO.Stream stream)
        {
            using (var reader = new System.IO.StreamReader(stream)) Text = reader.ReadToEnd();
        }
        public string Text { get; }
        public double Width { get; set; } = 16;
        public double Height { get; set; } = 16;
        public static SvgImage FromStream(System.IO.Stream stream) => new SvgImage(stream);

        /// <summary>A bitmap of the given size (SVG drawing is the outside library's work).</summary>
        public Image Render(Size size) => new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
    }

    public class SvgPalette { }
}

namespace DevExpress.Utils.Serializing
{
    public enum XtraSerializationVisibility { Hidden, Visible, Content, Collection, Reference, SimpleCollection, NameCollection }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XtraSerializablePropertyAttribute : Attribute
    {
        public XtraSerializablePropertyAttribute() { }
        public XtraSerializablePropertyAttribute(XtraSerializationVisibility visibility) { Visibility = visibility; }
        public XtraSerializationVisibility Visibility { get; }
    }
}
