/*
 * Stages of dragging appointments, from mouse move through drop, completion, clearing.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	enum DragAppointmentsState {
		None,
		MouseMove,
		ShowDrag,
		HideDrag,
		Cancel,
		Drop,
		Complete,
		ContextMenu,
		Clear
	}
}
