using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Utils.Svg;

namespace SYVIRIO.Views.Converters
{
    /// <summary>
    /// The product's SVG images as WPF image sources, at the image's size. No SVG renderer is at hand, so the source is
    /// a transparent bitmap of that size.
    /// </summary>
    internal static class SvgImageExtensions
    {
        internal static ImageSource CreateImageSource(this SvgImage image)
        {
            int width = Math.Max(1, (int)image.Width);
            int height = Math.Max(1, (int)image.Height);
            BitmapSource source = BitmapSource.Create(width, height, 96, 96, PixelFormats.Pbgra32, null, new byte[width * height * 4], width * 4);
            source.Freeze();
            return source;
        }
    }
}
