/*
 * A scrollable grid of items. It sets orientation, minimum item size, auto sizing, scroll offset,
 * and row and column counts. It also controls deferred rendering and its range, and an optional
 * opacity animation.
 */
using System.Windows.Media.Animation;
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsContainerGridPanel : IItemsScrollPanel, IScrollPanel {
		bool AllowScroll { get; set; }
		System.Windows.Controls.Orientation Orientation { get; set; }
		double ItemMinSize { get; set; }
		bool AutoSize { get; set; }
		double ScrollOffset { get; set; }
		double RowsCount { get; set; }
		double ColumnsCount { get; set; }
		bool DeferredRendering { get; set; }
		int DeferredRenderingRange { get; set; }
		bool IsOpacityAnimationEnabled { get; set; }
		DoubleAnimation OpacityAnimation { get; set; }
	}
}
