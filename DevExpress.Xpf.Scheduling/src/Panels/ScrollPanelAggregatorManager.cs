using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// Makes several scroll panels scroll as one: its own ScrollInfo per axis takes the panels' extents and
	/// viewports, and an offset set on it reaches every panel. With aggregateExtents the extent is the largest of
	/// the panels' (panels of different lengths); otherwise the first panel's (panels alike).
	/// </summary>
	public class ScrollPanelAggregatorManager : IScrollPanelAggregator, IItemsPerPixelScrollPanel {
		readonly bool aggregateExtents;
		readonly List<IScrollPanel> panels = new List<IScrollPanel>();
		readonly ScrollInfo hScrollInfo = new ScrollInfo();
		readonly ScrollInfo vScrollInfo = new ScrollInfo();
		bool refreshing;
		public ScrollPanelAggregatorManager(bool aggregateExtents) {
			this.aggregateExtents = aggregateExtents;
			hScrollInfo.OffsetChanged += (s, e) => SetOffsets(x => x.HScrollInfo, e.NewValue);
			vScrollInfo.OffsetChanged += (s, e) => SetOffsets(x => x.VScrollInfo, e.NewValue);
		}
		public void AddScrollPanel(IScrollPanel panel) {
			if(panels.Contains(panel)) return;
			panels.Add(panel);
			panel.HScrollInfo.Updated += OnPanelScrollInfoUpdated;
			panel.VScrollInfo.Updated += OnPanelScrollInfoUpdated;
			panel.RequireInvalidateScrollViewer += OnPanelRequireInvalidateScrollViewer;
			Refresh();
		}
		public void RemoveScrollPanel(IScrollPanel panel) {
			if(!panels.Remove(panel)) return;
			panel.HScrollInfo.Updated -= OnPanelScrollInfoUpdated;
			panel.VScrollInfo.Updated -= OnPanelScrollInfoUpdated;
			panel.RequireInvalidateScrollViewer -= OnPanelRequireInvalidateScrollViewer;
			Refresh();
		}
		/// <summary>Reads the panels' extents and viewports again and puts the common offsets back into them.</summary>
		public void Refresh() {
			if(refreshing) return;
			refreshing = true;
			try {
				Aggregate(hScrollInfo, x => x.HScrollInfo);
				Aggregate(vScrollInfo, x => x.VScrollInfo);
				SetOffsets(x => x.HScrollInfo, hScrollInfo.Offset);
				SetOffsets(x => x.VScrollInfo, vScrollInfo.Offset);
			} finally {
				refreshing = false;
			}
		}
		void Aggregate(ScrollInfo target, Func<IScrollPanel, ScrollInfo> get) {
			if(panels.Count == 0) {
				target.Extent = target.Viewport = 0;
			} else {
				target.Extent = aggregateExtents ? panels.Max(x => get(x).Extent) : get(panels[0]).Extent;
				target.Viewport = aggregateExtents ? panels.Min(x => get(x).Viewport) : get(panels[0]).Viewport;
			}
			target.Offset = Math.Min(Math.Max(target.Offset, target.MinOffset), target.MaxOffset);
			target.Update();
		}
		void SetOffsets(Func<IScrollPanel, ScrollInfo> get, double offset) {
			foreach(IScrollPanel panel in panels.ToList())
				get(panel).Offset = Math.Min(offset, get(panel).MaxOffset);
		}
		void OnPanelScrollInfoUpdated(object sender, EventArgs e) { Refresh(); }
		void OnPanelRequireInvalidateScrollViewer(object sender, EventArgs e) { InvalidateScrollViewer(); }

		public IScrollPanel ScrollPanel {
			get { return aggregateExtents ? panels.OrderByDescending(x => x.VScrollInfo.Extent).FirstOrDefault() : panels.FirstOrDefault(); }
		}
		public IEnumerable<IScrollPanel> ScrollPanels { get { return panels; } }
		ScrollInfo IScrollPanel.PrivateHScrollInfo { get { return hScrollInfo; } }
		ScrollInfo IScrollPanel.PrivateVScrollInfo { get { return vScrollInfo; } }
		ScrollInfo IScrollPanel.HScrollInfo { get { return hScrollInfo; } }
		ScrollInfo IScrollPanel.VScrollInfo { get { return vScrollInfo; } }
		public event EventHandler RequireInvalidateScrollViewer;
		public void InvalidateScrollViewer() {
			Refresh();
			RequireInvalidateScrollViewer?.Invoke(this, EventArgs.Empty);
		}
		/// <summary>The item offset of the panel that leads the scrolling; pixels as they are when it has no items.</summary>
		public double GetItemsOffsetFromPxOffset(double px) {
			IItemsPerPixelScrollPanel panel = ScrollPanel as IItemsPerPixelScrollPanel;
			return panel == null ? px : panel.GetItemsOffsetFromPxOffset(px);
		}
	}
}
