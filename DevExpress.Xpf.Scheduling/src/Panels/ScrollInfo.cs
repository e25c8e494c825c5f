/*
 * Holds the scroll state of one axis (extent, viewport, offset) and tells listeners when the
 * offset changes or when Update is called.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Panels {
	public class ScrollInfo {
		public event ValueChangedEventHandler<double> OffsetChanged;
		public event EventHandler Updated;
		private double offset;
		public double Extent { get; set; }
		public double Viewport { get; set; }
		public double Offset {
			get { return offset; }
			set {
				// Near-equal values are ignored, so OffsetChanged fires only on real changes; the
				// value is not clamped to MinOffset..MaxOffset.
				if (offset.AreClose(value))
					return;
				double oldValue = this.offset;
				this.offset = value;
				OnOffsetChanged(oldValue, value);
			}
		}
		public double MinOffset { get { return 0; } }
		/// <summary>
		/// Example: Extent 10 and Viewport 4 give 6; Viewport 12 gives 0 rather than -2.
		/// </summary>
		public double MaxOffset { get { return Math.Max(MinOffset, Extent - Viewport); } }
		public void Update() {
			if (Updated != null)
				Updated(this, EventArgs.Empty);
		}
		private void OnOffsetChanged(double oldValue, double newValue) {
			if (OffsetChanged != null)
				OffsetChanged(this, new ValueChangedEventArgs<double>(oldValue, newValue));
		}
	}
}
