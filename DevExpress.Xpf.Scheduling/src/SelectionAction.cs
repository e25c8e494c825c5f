/*
 * Eight cell-selection moves: four arrows, page up/down, home, end.
 */
namespace DevExpress.Xpf.Scheduling {
	enum SelectionAction {
		Left,
		Right,
		Up,
		Down,
		PageUp,
		PageDown,
		Home,
		End
	}
}
