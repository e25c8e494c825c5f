/*
 * A scroll panel fed by an item list and styled through an item style, content template or
 * selector. It has a method to invalidate its measure.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsScrollPanel : IScrollPanel {
		IList ItemsSource { get; set; }
		Style ItemStyle { get; set; }
		DataTemplate ItemContentTemplate { get; set; }
		DataTemplateSelector ItemContentTemplateSelector { get; set; }
		void InvalidateMeasureInternal();
	}
}
