/*
 * A scroll panel holding item containers. It sets their item style, content template and template
 * selector, and whether they may scroll vertically and horizontally.
 */
using System.Windows;
using System.Windows.Controls;
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsContainersPanelBase : IItemsScrollPanel, IScrollPanel {
		Style ItemContainerItemStyle { get; set; }
		DataTemplate ItemContainerItemContentTemplate { get; set; }
		DataTemplateSelector ItemContainerItemContentTemplateSelector { get; set; }
		bool ItemContainerAllowVScroll { get; set; }
		bool ItemContainerAllowHScroll { get; set; }
	}
}
