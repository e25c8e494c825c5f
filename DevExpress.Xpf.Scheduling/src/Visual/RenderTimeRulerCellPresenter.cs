/*
 * Creates the TimeRulerCellPresenter element for a render chrome and copies this presenter's
 * RecognizesAccessKey setting to it.
 */
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class RenderTimeRulerCellPresenter : RenderChromePresenterBase {
		protected override FrameworkElement CreateFrameworkElement(Xpf.Core.Native.FrameworkRenderElementContext context) {
			return new TimeRulerCellPresenter() { RecognizesAccessKey = RecognizesAccessKey };
		}
	}
}
