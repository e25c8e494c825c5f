// Stand-in for the scheduler's WPF image helper (DevExpress, outside code that no registry serves), written from
// 014's callers: images kept in a data source as bytes (PNG when written here).
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DevExpress.XtraScheduler.Native {
	public static class WpfSchedulerImageHelper {
		public static ImageSource CreateImageFromBytes(byte[] bytes) {
			if(bytes == null || bytes.Length == 0) return null;
			BitmapImage image = new BitmapImage();
			image.BeginInit();
			image.CacheOption = BitmapCacheOption.OnLoad;
			image.StreamSource = new MemoryStream(bytes);
			image.EndInit();
			image.Freeze();
			return image;
		}
		public static byte[] GetImageBytes(ImageSource image) {
			if(!(image is BitmapSource bitmap)) return null;
			PngBitmapEncoder encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(bitmap));
			using(MemoryStream stream = new MemoryStream()) {
				encoder.Save(stream);
				return stream.ToArray();
			}
		}
	}
}
