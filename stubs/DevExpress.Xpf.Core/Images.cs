// Stand-in for DevExpress's WPF image markup and helpers (DevExpress.Xpf.Core; outside code that no registry serves),
// written from 014's callers: a markup extension base that hands out an image, the name-to-URI converter of the
// image library, bitmap loading through WPF, and the SVG renderer as a plain stand-in that renders nothing (the
// image library with its SVG files is not here, and a renderer is not rebuilt).
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Core {
	/// <summary>A markup extension whose value is the image that GetImageSource gives.</summary>
	public abstract class DXImageExtensionBase : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) { return GetImageSource(); }
		protected abstract ImageSource GetImageSource();
	}
	/// <summary>A markup extension whose value is the SVG image at the URI that CreateSvgUri gives.</summary>
	public abstract class SvgImageSourceExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return WpfSvgRenderer.CreateImageSource(CreateSvgUri(serviceProvider), null, null, null, null, null, true);
		}
		protected abstract Uri CreateSvgUri(IServiceProvider provider);
	}
}
namespace DevExpress.Xpf.Core.Native {
	/// <summary>An image of the image library, named by its file name (Name.png).</summary>
	public class DXImageInfo {
		public DXImageInfo(string name) { Name = name; }
		public string Name { get; }
		public Uri MakeUri() {
			return new Uri(string.Format("pack://application:,,,/DevExpress.Images;component/Images/{0}", Name));
		}
	}
	/// <summary>Turns an image file name into its DXImageInfo.</summary>
	public class DXImageConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return sourceType == typeof(string); }
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			string name = value as string;
			if(string.IsNullOrEmpty(name)) throw new NotSupportedException();
			return new DXImageInfo(name);
		}
	}
	public static class ImageSourceHelper {
		/// <summary>The bitmap at the URI; null where its resource is not present.</summary>
		public static ImageSource GetImageSource(Uri uri) {
			try {
				BitmapImage image = new BitmapImage(uri);
				image.Freeze();
				return image;
			} catch(IOException) {
				return null;
			}
		}
	}
	/// <summary>Plain stand-in of the SVG renderer: it renders no image.</summary>
	public static class WpfSvgRenderer {
		public static ImageSource CreateImageSource(Uri uri, object palette, Size? size, object state, object owner, bool? usePalette, bool cache) {
			return null;
		}
	}
}
