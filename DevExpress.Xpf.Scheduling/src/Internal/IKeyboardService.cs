/*
 * Answers whether a given key is currently held down.
 */
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.Internal {
	interface IKeyboardService {
		   bool IsKeyDown(Key key);
	}
}
