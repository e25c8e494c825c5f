using System;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// A templated control that scrolls as one panel: it keeps one ScrollInfo per axis and tells its scroll viewer
	/// when the scroll state must be read again.
	/// </summary>
	public abstract class ControlIScrollPanel : Control, IScrollPanel {
		readonly ScrollInfo hScrollInfo = new ScrollInfo();
		readonly ScrollInfo vScrollInfo = new ScrollInfo();
		protected ScrollInfo HScrollInfo { get { return hScrollInfo; } }
		protected ScrollInfo VScrollInfo { get { return vScrollInfo; } }
		ScrollInfo IScrollPanel.PrivateHScrollInfo { get { return hScrollInfo; } }
		ScrollInfo IScrollPanel.PrivateVScrollInfo { get { return vScrollInfo; } }
		ScrollInfo IScrollPanel.HScrollInfo { get { return hScrollInfo; } }
		ScrollInfo IScrollPanel.VScrollInfo { get { return vScrollInfo; } }
		public event EventHandler RequireInvalidateScrollViewer;
		public void InvalidateScrollViewer() {
			InvalidateMeasure();
			InvalidateArrange();
			RequireInvalidateScrollViewer?.Invoke(this, EventArgs.Empty);
		}
	}
}
