/*
 * The seven mouse and drag-and-drop event kinds in scheduler input.
 */
namespace DevExpress.Xpf.Scheduling.Input {
	enum SchedulerMouseEventType {
		MouseMove,
		MouseDown,
		MouseUp,
		DragEnter,
		DragDrop,
		DragOver,
		DragLeave
	}
}
