/*
 * A panel of item containers that carries the settings of IItemsContainerGridPanel under an
 * ItemContainer prefix. Each of the eleven grid members has a counterpart here, next to the item
 * style, template and scroll switches from IItemsContainersPanelBase.
 */
using System.Windows.Media.Animation;
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsContainerGridsPanel : IItemsContainersPanelBase, IItemsScrollPanel, IScrollPanel {
		bool ItemContainerAllowScroll { get; set; }
		System.Windows.Controls.Orientation ItemContainerOrientation { get; set; }
		double ItemContainerItemMinSize { get; set; }
		bool ItemContainerAutoSize { get; set; }
		double ItemContainerScrollOffset { get; set; }
		double ItemContainerRowsCount { get; set; }
		double ItemContainerColumnsCount { get; set; }
		bool ItemContainerDeferredRendering { get; set; }
		int ItemContainerDeferredRenderingRange { get; set; }
		bool ItemContainerIsOpacityAnimationEnabled { get; set; }
		DoubleAnimation ItemContainerOpacityAnimation { get; set; }
	}
}
