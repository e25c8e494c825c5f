/*
 * Reports whether the left or right mouse button is pressed, using the given mouse event
 * arguments.
 */
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.Internal {
	class DefaultMouseButtonStateService : IMouseButtonStateService {
		public bool IsLeftButtonPressed(MouseEventArgs args) {
			return args.LeftButton == MouseButtonState.Pressed;
		}
		public bool IsRightButtonPressed(MouseEventArgs args) {
			return args.RightButton == MouseButtonState.Pressed;
		}
	}
}
