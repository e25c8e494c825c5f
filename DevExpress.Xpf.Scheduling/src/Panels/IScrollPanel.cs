/*
 * Horizontal and vertical ScrollInfo in private and public pairs, plus a request to invalidate the
 * scroll viewer.
 */
using System;
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IScrollPanel {
		ScrollInfo PrivateHScrollInfo { get; }
		ScrollInfo PrivateVScrollInfo { get; }
		ScrollInfo HScrollInfo { get; }
		ScrollInfo VScrollInfo { get; }
		event EventHandler RequireInvalidateScrollViewer;
		void InvalidateScrollViewer();
	}
}
