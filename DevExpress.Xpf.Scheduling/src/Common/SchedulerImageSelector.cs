/*
 * Picks the SVG or PNG form of a scheduler image. When default SVG images are on, the shared base
 * name plus .svg is loaded; otherwise the PNG extension is used.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;
namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerImageSelector {
		public static ImageSource GetImageSource(SchedulerImageExtension.SchedulerImageType image) {
			if(ApplicationThemeHelper.UseDefaultSvgImages)
				return SchedulerSvgImageExtension.GetImageSource(string.Format("{0}.svg", SchedulerImageExtension.GetImageName(image)));
			return SchedulerImageExtension.GetImageSource(image);
		}
	}
}
