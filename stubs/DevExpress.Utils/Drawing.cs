// Stand-in for DevExpress.Utils.Drawing, DevExpress.Skins and DevExpress.LookAndFeel (DevExpress WinForms):
// a plain system-colour skin and a drawing cache over System.Drawing.Graphics.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Svg;

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

    /// <summary>Draws through a Graphics and caches nothing.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }

        public void DrawString(string text, Font font, Color foreColor, RectangleF bounds, StringFormat format)
        {
            using (var brush = new SolidBrush(foreColor)) Graphics.DrawString(text, font, brush, bounds, format);
        }

        /// <summary>
        /// The palette is ignored here, and the blank bitmap that SvgImage.Render gives is drawn as
        /// it is, whereas DevExpress draws the SVG itself and colours it with the palette.
        /// </summary>
        public void DrawSvgImage(SvgImage image, Rectangle bounds, SvgPalette palette)
        {
            using (Image bitmap = image.Render(bounds.Size)) Graphics.DrawImage(bitmap, bounds);
        }

        /// <summary>
        /// Dispose does nothing here because this cache keeps no pens, brushes or fonts, whereas
        /// DevExpress's GraphicsCache releases the ones it has cached.
        /// </summary>
        public void Dispose() { }
    }

    public class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
    }

    /// <summary>Paints a one-pixel border around a client rectangle.</summary>
    public class BorderPainter
    {
        public virtual Rectangle CalcBoundsByClientRectangle(ObjectInfoArgs e)
        {
            Rectangle r = e.Bounds;
            return new Rectangle(r.X - 1, r.Y - 1, r.Width + 2, r.Height + 2);
        }
    }

    public static class SvgPaletteHelper
    {
        /// <summary>
        /// Both arguments are ignored and a new empty palette comes back, whereas DevExpress builds
        /// the palette from the skin of the look and feel and from the element state.
        /// </summary>
        public static SvgPalette GetSvgPalette(UserLookAndFeel lookAndFeel, ObjectState state) => new SvgPalette();
    }
}

namespace DevExpress.Skins
{
    /// <summary>Names of the colours a skin holds.</summary>
    public static class CommonColors
    {
        public const string WindowText = "WindowText";
        public const string Window = "Window";
        public const string ReadOnly = "ReadOnly";
        public const string DisabledText = "DisabledText";
        public const string ControlText = "ControlText";
        public const string Critical = "Critical";
        public const string Warning = "Warning";
        public const string Information = "Information";
        public const string Question = "Question";

        public static Color GetCriticalColor(UserLookAndFeel lookAndFeel) => CommonSkins.GetSkin(lookAndFeel).Colors[Critical];
        public static Color GetWarningColor(UserLookAndFeel lookAndFeel) => CommonSkins.GetSkin(lookAndFeel).Colors[Warning];
        public static Color GetInformationColor(UserLookAndFeel lookAndFeel) => CommonSkins.GetSkin(lookAndFeel).Colors[Information];
    }

    /// <summary>A skin's colour table: names to colours, empty for an unknown name.</summary>
    public class SkinColors
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);
        public Color this[string name]
        {
            get => _colors.TryGetValue(name, out Color color) ? color : Color.Empty;
            set => _colors[name] = value;
        }
        public Color GetColor(string name) => this[name];
    }

    public class SkinColor
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
    }

    public class SkinElement
    {
        public SkinColor Color { get; } = new SkinColor();
    }

    public class Skin
    {
        private readonly Dictionary<string, SkinElement> _elements = new Dictionary<string, SkinElement>();
        public SkinColors Colors { get; } = new SkinColors();
        public Skin CommonSkin => this;
        public SkinElement this[string name]
        {
            get
            {
                if (!_elements.TryGetValue(name, out SkinElement element))
                {
                    element = new SkinElement();
                    element.Color.BackColor = SystemColors.Control;
                    element.Color.ForeColor = SystemColors.ControlText;
                    _elements[name] = element;
                }
                return element;
            }
        }
    }

    /// <summary>One skin built of the system colours, whatever the look and feel.</summary>
    public static class CommonSkins
    {
        public const string SkinButton = "Button";
        public const string SkinInformationColor = CommonColors.Information;
        public const string SkinWarningColor = CommonColors.Warning;
        public const string SkinQuestionColor = CommonColors.Question;
        public const string SkinCriticalColor = CommonColors.Critical;

        private static readonly Skin _skin = CreateSkin();

        /// <summary>
        /// Every look and feel, null included, gets the same system-colour skin here, whereas
        /// DevExpress returns the skin that the look and feel names.
        /// </summary>
        public static Skin GetSkin(UserLookAndFeel lookAndFeel) => _skin;

        private static Skin CreateSkin()
        {
            var skin = new Skin();
            skin.Colors[CommonColors.WindowText] = SystemColors.WindowText;
            skin.Colors[CommonColors.Window] = SystemColors.Window;
            skin.Colors[CommonColors.ReadOnly] = SystemColors.Control;
            skin.Colors[CommonColors.DisabledText] = SystemColors.GrayText;
            skin.Colors[CommonColors.ControlText] = SystemColors.ControlText;
            skin.Colors["Menu"] = SystemColors.Menu;
            skin.Colors[CommonColors.Critical] = Color.Red;
            skin.Colors[CommonColors.Warning] = Color.DarkOrange;
            skin.Colors[CommonColors.Information] = Color.Green;
            skin.Colors[CommonColors.Question] = Color.Blue;
            return skin;
        }
    }

    /// <summary>
    /// These are fixed colours here, whereas DevExpress takes them from the active skin.
    /// </summary>
    public static class DXSkinColors
    {
        public static class FillColors
        {
            public static Color Danger => Color.FromArgb(255, 220, 220);
        }

        public static class ForeColors
        {
            public static Color Critical => Color.Red;
        }
    }

    public static class SkinManager
    {
        public static bool AllowWindowGhosting { get; set; }
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>The skin name a control or the application uses; StyleChanged when it changes.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public event EventHandler StyleChanged;
        public string SkinName { get; private set; } = "DevExpress Style";
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public UserLookAndFeel ActiveLookAndFeel => UseDefaultLookAndFeel && this != Default ? Default : this;

        public void SetSkinStyle(string skinName)
        {
            SkinName = skinName;
            UseDefaultLookAndFeel = false;
            OnStyleChanged();
        }

        public void OnStyleChanged() => StyleChanged?.Invoke(this, EventArgs.Empty);
    }

    public static class LookAndFeelHelper
    {
        public static void ForceDefaultLookAndFeelChanged() => UserLookAndFeel.Default.OnStyleChanged();
    }
}
