/*
 * Base for panels that own two ScrollInfo objects and expose them by logical axis. When the
 * panel's orientation differs from its logical orientation, the horizontal and vertical infos swap
 * roles. Offset changes reach OnHOffsetChanged or OnVOffsetChanged according to each info's
 * current logical role. Callers can also ask the panel to re-run layout and notify a scroll
 * viewer.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling.Panels {
	public abstract class ScrollPanelBase : RotatablePanelBase, IScrollPanel {
		protected readonly ScrollInfo hScrollInfoCore;
		protected readonly ScrollInfo vScrollInfoCore;
		protected ScrollPanelBase() {
			this.hScrollInfoCore = new ScrollInfo();
			this.vScrollInfoCore = new ScrollInfo();
			ResubscribeScrollInfo();
		}
		/// <summary>
		/// Logical mapping: when the orientations match, HScrollInfo is hScrollInfoCore; otherwise
		/// it is vScrollInfoCore. VScrollInfo is always the other one.
		/// </summary>
		protected internal ScrollInfo HScrollInfo { get { return OrientationEqualsLogicalOrientation ? hScrollInfoCore : vScrollInfoCore; } }
		protected internal ScrollInfo VScrollInfo { get { return OrientationEqualsLogicalOrientation ? vScrollInfoCore : hScrollInfoCore; } }
		protected override void OnOrientationChanged(System.Windows.Controls.Orientation oldValue, System.Windows.Controls.Orientation newValue) {
			base.OnOrientationChanged(oldValue, newValue);
			// The mapping has just changed, so the handlers must be re-bound to the infos' new
			// roles.
			ResubscribeScrollInfo();
		}
		private void OnHOffsetChangedHandler(object sender, ValueChangedEventArgs<double> e) {
			OnHOffsetChanged(e.OldValue, e.NewValue);
		}
		private void OnVOffsetChangedHandler(object sender, ValueChangedEventArgs<double> e) {
			OnVOffsetChanged(e.OldValue, e.NewValue);
		}
		protected virtual void OnHOffsetChanged(double oldValue, double newValue) {
		}
		protected virtual void OnVOffsetChanged(double oldValue, double newValue) {
		}
		protected virtual void InvalidateScrollInfo() {
			HScrollInfo.Update();
			VScrollInfo.Update();
		}
		void ResubscribeScrollInfo() {
			// Removing first keeps each handler attached exactly once, whatever the previous
			// mapping was.
			UnsubscribeScrollInfo();
			this.HScrollInfo.OffsetChanged += new ValueChangedEventHandler<double>(OnHOffsetChangedHandler);
			this.VScrollInfo.OffsetChanged += new ValueChangedEventHandler<double>(OnVOffsetChangedHandler);
		}
		void UnsubscribeScrollInfo() {
			// Both handlers are removed from both infos because either info may have held either
			// handler before the orientation change.
			this.hScrollInfoCore.OffsetChanged -= new ValueChangedEventHandler<double>(OnHOffsetChangedHandler);
			this.hScrollInfoCore.OffsetChanged -= new ValueChangedEventHandler<double>(OnVOffsetChangedHandler);
			this.vScrollInfoCore.OffsetChanged -= new ValueChangedEventHandler<double>(OnHOffsetChangedHandler);
			this.vScrollInfoCore.OffsetChanged -= new ValueChangedEventHandler<double>(OnVOffsetChangedHandler);
		}
		/// <summary>
		/// Physical infos, independent of orientation.
		/// </summary>
		ScrollInfo IScrollPanel.PrivateHScrollInfo { get { return this.hScrollInfoCore; } }
		ScrollInfo IScrollPanel.PrivateVScrollInfo { get { return this.vScrollInfoCore; } }
		ScrollInfo IScrollPanel.HScrollInfo { get { return HScrollInfo; } }
		ScrollInfo IScrollPanel.VScrollInfo { get { return VScrollInfo; } }
		private event System.EventHandler requireInvalidateScrollViewer;
		event System.EventHandler IScrollPanel.RequireInvalidateScrollViewer {
			add { requireInvalidateScrollViewer += value; }
			remove { requireInvalidateScrollViewer -= value; }
		}
		void IScrollPanel.InvalidateScrollViewer() {
			InvalidateScrollViewer();
		}
		/// <summary>
		/// Re-runs layout, then raises RequireInvalidateScrollViewer for any subscribed scroll
		/// viewer.
		/// </summary>
		protected virtual void InvalidateScrollViewer() {
			InvalidateMeasure();
			InvalidateArrange();
			if (requireInvalidateScrollViewer != null)
				requireInvalidateScrollViewer(this, EventArgs.Empty);
		}
	}
}
