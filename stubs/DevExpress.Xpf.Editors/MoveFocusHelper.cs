// Stand-in for DevExpress.Xpf.Editors' focus helper (DevExpress WPF, outside code that no registry serves),
// written from 014's callers.
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors {
	public static class MoveFocusHelper {
		/// <summary>Moves keyboard focus from element to the next control in tab order, or the previous one when reverse.</summary>
		public static bool MoveFocus(FrameworkElement element, bool reverse) {
			return element != null && element.MoveFocus(new TraversalRequest(reverse ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next));
		}
	}
}
