/*
 * Resize steps: none, mouse move, continue, commit or cancel.
 */
using DevExpress.Xpf.Scheduling.Input;
namespace DevExpress.Xpf.Scheduling.Internal {
	enum ResizeAppointmentState {
		None,
		MouseMove,
		Continue,
		Commit,
		Cancel
	}
}
