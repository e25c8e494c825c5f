/*
 * Reads left and right button pressed state from mouse event args.
 */
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.Internal {
	interface IMouseButtonStateService {
		bool IsLeftButtonPressed(MouseEventArgs args);
		bool IsRightButtonPressed(MouseEventArgs args);
	}
}
