/*
 * Loads scheduler SVG icons from the shared image assembly through pack URIs under its SvgImages
 * folder. The static GetImageSource adds a Scheduling/ prefix and renders the image with
 * WpfSvgRenderer, while XAML use builds the URI from Path.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerSvgImageExtension : DevExpress.Xpf.Core.SvgImageSourceExtension {
		public static ImageSource GetImageSource(string name) {
			// For example, "Occurrence.svg" resolves to SvgImages/Scheduling/Occurrence.svg in
			// that assembly.
			return DevExpress.Xpf.Core.Native.WpfSvgRenderer.CreateImageSource(new System.Uri(MakeUri(string.Format("Scheduling/{0}", name))), null, default(Size?), null, null, default(bool?), true);
		}
		static string MakeUri(string path) {
			return string.Format("pack://application:,,,/{0};component/SvgImages/{1}", 
				"DevExpress.Images.v20.1", path);
		}
		public string Path { get; set; }
		protected override Uri CreateSvgUri(IServiceProvider provider) {
			return new Uri(MakeUri(Path));
		}
	}
}
