// Stand-in for the scheduler model's label and status contracts and work-time collection (DevExpress.XtraScheduler,
// outside code that no registry serves), written from 014's callers.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraScheduler {
	public interface IAppointmentStatus : IDisposable {
		object Id { get; }
		AppointmentStatusType Type { get; }
	}
	public interface IAppointmentLabel : IDisposable {
		object Id { get; }
	}
	public class TimeOfDayIntervalCollection : Collection<TimeOfDayInterval> { }
}

namespace DevExpress.XtraScheduler.Native {
	/// <summary>Draws a status as an image for printing; the printing side keeps the images it made.</summary>
	public interface IStatusBrushAdapter {
		System.Drawing.Image CreateImage(System.Drawing.Rectangle bounds, IAppointmentStatus status);
		void ClearCache();
	}
}
