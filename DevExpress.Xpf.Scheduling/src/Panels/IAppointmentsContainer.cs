/*
 * Exposes a settable viewport extent, as a double, for contained appointments.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	interface IAppointmentsContainer {
		double AppointmentsViewport { get; set; }
	}
}
