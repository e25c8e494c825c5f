// Stand-in for DevExpress.Xpf.Core's themed window and theme selection (outside code that no registry serves),
// written from 041's callers: the window is a plain WPF Window; one system-colour look, whatever theme is named.
using System.Windows;

namespace DevExpress.Xpf.Core {
	public class DXWindow : Window { }

	/// <summary>A named theme.</summary>
	public sealed class Theme {
		public static readonly Theme Office2019Colorful = new Theme("Office2019Colorful");
		Theme(string name) { Name = name; }
		public string Name { get; }
	}

	/// <summary>Holds the theme name that the application chose; the stand-in draws every theme the same.</summary>
	public static class ApplicationThemeHelper {
		public static string ApplicationThemeName { get; set; }
		/// <summary>True when themes show their vector (SVG) images.</summary>
		public static bool UseDefaultSvgImages { get; set; }
	}
}
