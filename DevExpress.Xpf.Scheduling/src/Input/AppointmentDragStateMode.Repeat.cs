/*
 * Phases of an appointment drag: none, initialize, do, cancel.
 */
namespace DevExpress.Xpf.Scheduling.Input {
	enum AppointmentDragStateMode {
		None,
		Initialize,
		Do,
		Cancel
	}
}
