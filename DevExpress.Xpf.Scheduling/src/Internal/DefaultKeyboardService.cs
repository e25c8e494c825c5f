/*
 * Answers key-state queries from the WPF keyboard.
 */
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.Internal {
	class DefaultKeyboardService : IKeyboardService {
		public bool IsKeyDown(Key key) {
			return Keyboard.IsKeyDown(key);
		}
	}
}
