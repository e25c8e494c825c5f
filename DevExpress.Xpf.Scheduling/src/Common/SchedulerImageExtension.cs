/*
 * Markup extension that turns one of five scheduler appointment images into a PNG ImageSource. The
 * Image value is mapped to a resource base name and given a .png suffix. DXImageConverter parses
 * that name into image info, and its URI is loaded through ImageSourceHelper. The static overload
 * gives code the same image without going through XAML.
 */
using System.Xaml;
using System.Windows.Markup;
using System.Windows.Media;
using System.Globalization;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerImageExtension : DXImageExtensionBase {
		internal static string GetImageName(SchedulerImageType image) {
			switch(image) {
				case SchedulerImageType.AppointmentReminder: return "AppointmentReminder";
				case SchedulerImageType.ChangedOccurrence: return "AppointmentChangedOccurrence";
				case SchedulerImageType.Occurrence: return "AppointmentOccurrence";
				case SchedulerImageType.AppointmentLeftArrow: return "AppointmentStartContinueArrow";
				case SchedulerImageType.AppointmentRightArrow: return "AppointmentEndContinueArrow";
			}
			// Values outside the five enum members reach this null, which leaves the path as just
			// ".png".
			return null;
		}
		public enum SchedulerImageType { AppointmentReminder, Occurrence, ChangedOccurrence, AppointmentLeftArrow, AppointmentRightArrow }
		public SchedulerImageType Image { get; set; }
		public SchedulerImageExtension() { }
		protected override ImageSource GetImageSource() {
			return GetImageSource(Image);
		}
		public static ImageSource GetImageSource(SchedulerImageType image) {
			var path = GetImageName(image) + ".png";
			var converter = new DXImageConverter();
			var imageInfo = (DXImageInfo)converter.ConvertFrom(null, CultureInfo.InvariantCulture, path);
			return ImageSourceHelper.GetImageSource(imageInfo.MakeUri());
		}
	}
}
