/*
 * A panel of item containers that carries the settings of IItemsContainerPanel under an
 * ItemContainer prefix. Each of the eleven members has a counterpart, and
 * ItemContainerItemActualSize stays read-only as ItemActualSize is, alongside the style and
 * template members inherited from IItemsContainersPanelBase.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsContainersPanel : IItemsContainersPanelBase, IItemsScrollPanel, IScrollPanel {
		System.Windows.Controls.Orientation ItemContainerOrientation { get; set; }
		double ItemContainerItemMinSize { get; set; }
		bool ItemContainerAllowDifferentItemSize { get; set; }
		bool ItemContainerAutoSize { get; set; }
		double ItemContainerAutoSizeMaxViewport { get; set; }
		double ItemContainerScrollOffset { get; set; }
		double ItemContainerItemActualSize { get; }
		int ItemContainerItemsCountInGroup { get; set; }
		bool ItemContainerShowGroupSeparators { get; set; }
		double ItemContainerGroupSeparatorSize { get; set; }
		System.Windows.DataTemplate ItemContainerGroupSeparatorTemplate { get; set; }
	}
}
