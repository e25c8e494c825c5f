/*
 * A Grid that finds IScrollPanel children among its visuals and hands all scrolling work to a
 * ScrollPanelAggregatorManager. As visual children are added or removed, any that implement
 * IScrollPanel are registered with or removed from the manager. Every measure pass calls Refresh
 * on the manager before the grid measures its children. Every member of IScrollPanel,
 * IScrollPanelAggregator and IItemsPerPixelScrollPanel forwards directly to the manager. The class
 * also defines four attached flags: IsScrollPanel and InvertScroll default to false, while
 * AllowHScroll and AllowVScroll default to true.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
namespace DevExpress.Xpf.Scheduling.Panels {
	public class ScrollPanelAggregator : System.Windows.Controls.Grid, IScrollPanelAggregator, IItemsPerPixelScrollPanel {
		public static readonly DependencyProperty IsScrollPanelProperty;
		public static readonly DependencyProperty InvertScrollProperty;
		public static readonly DependencyProperty AllowHScrollProperty;
		public static readonly DependencyProperty AllowVScrollProperty;
		static ScrollPanelAggregator() {
			// Attached registration lets these flags be set on any DependencyObject, such as a
			// child panel, not only on this grid.
			DependencyPropertyRegistrator<ScrollPanelAggregator>.New()
				.RegisterAttached(x => GetIsScrollPanel(x), out IsScrollPanelProperty, false)
				.RegisterAttached(x => GetInvertScroll(x), out InvertScrollProperty, false)
				.RegisterAttached(x => GetAllowHScroll(x), out AllowHScrollProperty, true)
				.RegisterAttached(x => GetAllowVScroll(x), out AllowVScrollProperty, true);
		}
		public static bool GetIsScrollPanel(DependencyObject obj) {
			return (bool)obj.GetValue(IsScrollPanelProperty);
		}
		public static void SetIsScrollPanel(DependencyObject obj, bool value) {
			obj.SetValue(IsScrollPanelProperty, value);
		}
		public static bool GetInvertScroll(DependencyObject obj) {
			return (bool)obj.GetValue(InvertScrollProperty);
		}
		public static void SetInvertScroll(DependencyObject obj, bool value) {
			obj.SetValue(InvertScrollProperty, value);
		}
		public static bool GetAllowHScroll(DependencyObject obj) {
			return (bool)obj.GetValue(AllowHScrollProperty);
		}
		public static void SetAllowHScroll(DependencyObject obj, bool value) {
			obj.SetValue(AllowHScrollProperty, value);
		}
		public static bool GetAllowVScroll(DependencyObject obj) {
			return (bool)obj.GetValue(AllowVScrollProperty);
		}
		public static void SetAllowVScroll(DependencyObject obj, bool value) {
			obj.SetValue(AllowVScrollProperty, value);
		}
		/// <summary>
		/// Created once in the constructor and never replaced, so every forwarded member and event
		/// subscription reaches this one instance.
		/// </summary>
		ScrollPanelAggregatorManager aggregator;
		public ScrollPanelAggregator() {
			aggregator = new ScrollPanelAggregatorManager(false);
		}
		#region IItemsPerPixelScrollPanel implementation
		double IItemsPerPixelScrollPanel.GetItemsOffsetFromPxOffset(double px) {
			// The manager is cast to the interface so the call reaches its interface
			// implementation; the pixel value passes through unchanged.
			return ((IItemsPerPixelScrollPanel)aggregator).GetItemsOffsetFromPxOffset(px);
		}
		#endregion
		/// <summary>
		/// Removal is handled before addition, so a child swap that reports both visuals still
		/// leaves the manager with the new panel. Visuals that don't implement IScrollPanel are
		/// ignored.
		/// </summary>
		protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved) {
			base.OnVisualChildrenChanged(visualAdded, visualRemoved);
			IScrollPanel visualRemovedScrollPanel = visualRemoved as IScrollPanel;
			if (visualRemovedScrollPanel != null) {
				aggregator.RemoveScrollPanel(visualRemovedScrollPanel);
			}
			IScrollPanel visualAddedScrollPanel = visualAdded as IScrollPanel;
			if (visualAddedScrollPanel != null) {
				aggregator.AddScrollPanel(visualAddedScrollPanel);
			}
		}
		protected override Size MeasureOverride(Size availableSize) {
			// Refresh runs before the base Grid measures its children, so the manager's state
			// reflects the current set of panels for this pass.
			aggregator.Refresh();
			return base.MeasureOverride(availableSize);
		}
		#region IScrollPanel implementation
		ScrollInfo IScrollPanel.PrivateHScrollInfo { get { return ((IScrollPanel)aggregator).PrivateHScrollInfo; } }
		ScrollInfo IScrollPanel.PrivateVScrollInfo { get { return ((IScrollPanel)aggregator).PrivateVScrollInfo; } }
		ScrollInfo IScrollPanel.HScrollInfo { get { return ((IScrollPanel)aggregator).HScrollInfo; } }
		ScrollInfo IScrollPanel.VScrollInfo { get { return ((IScrollPanel)aggregator).VScrollInfo; } }
		event EventHandler IScrollPanel.RequireInvalidateScrollViewer {
			// Handlers attach straight to the manager's event, so removing a handler must also go
			// through this grid or the manager.
			add { ((IScrollPanel)aggregator).RequireInvalidateScrollViewer += value; }
			remove { ((IScrollPanel)aggregator).RequireInvalidateScrollViewer -= value; }
		}
		void IScrollPanel.InvalidateScrollViewer() { ((IScrollPanel)aggregator).InvalidateScrollViewer(); }
		#endregion
		/// <summary>
		/// The single panel and the full list both come from the manager, and they track children
		/// only as OnVisualChildrenChanged has reported them.
		/// </summary>
		IScrollPanel IScrollPanelAggregator.ScrollPanel { get { return ((IScrollPanelAggregator)aggregator).ScrollPanel; } }
		IEnumerable<IScrollPanel> IScrollPanelAggregator.ScrollPanels { get { return ((IScrollPanelAggregator)aggregator).ScrollPanels; } }
	}
}
