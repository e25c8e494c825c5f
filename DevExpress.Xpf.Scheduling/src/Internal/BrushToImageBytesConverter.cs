/*
 * Renders a brush into PNG bytes of the given size. The brush fills a rectangle that is drawn into
 * a visual, rasterized at 96 DPI in premultiplied BGRA, then encoded as a single PNG frame.
 */
using System;
using System.IO;
using System.Security;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
namespace DevExpress.Xpf.Scheduling.Internal
{
	[SecuritySafeCritical]
	internal static class BrushToImageBytesConverter
	{
		public static byte[] Convert(Brush brush, Size imageSize)
		{
			GeometryDrawing drawing = new GeometryDrawing(brush, null, new RectangleGeometry(new Rect(0, 0, imageSize.Width, imageSize.Height)));
			DrawingVisual drawingVisual = new DrawingVisual();
			using (DrawingContext drawingContext = drawingVisual.RenderOpen()) {
				drawingContext.PushTransform(new TranslateTransform(-drawing.Bounds.X, -drawing.Bounds.Y));
				drawingContext.DrawDrawing(drawing);
			}
			// The size is cast to int, so fractions are truncated: a 10.7 by 4.2 size gives a 10
			// by 4 pixel bitmap.
			var rtb = new RenderTargetBitmap((int)imageSize.Width, (int)imageSize.Height, 96, 96, PixelFormats.Pbgra32);
			rtb.Render(drawingVisual);
			var frame = BitmapFrame.Create(rtb);
			var encoder = new PngBitmapEncoder();
			encoder.Frames.Add(frame);
			using (MemoryStream stream = new MemoryStream()) {
				encoder.Save(stream);
				return stream.ToArray();
			}
		}
	}
}
