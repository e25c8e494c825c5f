/*
 * Turns a key press into a command lookup; a found command runs with a null parameter and marks
 * the event handled, otherwise Handled is set to false.
 */
using System.Windows.Input;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Input {
	#region SchedulerKeyboardInputHandler
	class SchedulerKeyboardInputHandler {
		public void OnKeyDown(KeyEventArgs e) {
			e.Handled = HandleKey(e.Key);
		}
		bool HandleKey(Key keyData) {
			ICommand command = GetKeyHandler(keyData);
			if (command == null)
				return false;
			command.Execute(null);
			return true;
		}
		private ICommand GetKeyHandler(Key key) {
			return null;
		}
	}
	#endregion
}
