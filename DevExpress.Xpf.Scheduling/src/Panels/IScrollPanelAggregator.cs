/*
 * Scroll panel exposing one main panel and a sequence of panels.
 */
using System.Collections.Generic;
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IScrollPanelAggregator : IScrollPanel {
		IScrollPanel ScrollPanel { get; }
		IEnumerable<IScrollPanel> ScrollPanels { get; }
	}
}
