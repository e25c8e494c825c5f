/*
 * Exposes a panel's vertical scroll info, desired size, children and per-child minimum size, with
 * a Measured event and measure invalidation.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface ITimelineGroupsPanel {
		ScrollInfo VScrollInfo { get; }
		Size DesiredSize { get; }
		IEnumerable<FrameworkElement> ChildrenCore { get; }
		double GetDesiredItemMinSize(FrameworkElement child);
		void InvalidateMeasure();
		event EventHandler Measured;
	}
}
