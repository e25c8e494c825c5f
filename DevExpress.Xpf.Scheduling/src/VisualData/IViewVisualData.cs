/*
 * Exposes a view's appointment view models and a call to invalidate decorations.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public interface IViewVisualData {
		IEnumerable<AppointmentViewModel> AllAppointments { get; }
		void InvalidateDecorations();
	}
}
