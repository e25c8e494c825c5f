// Stand-in for DevExpress.Mvvm's AsyncCommand (outside code that no registry serves), written from 041's callers:
// a command that starts an asynchronous method and can't run again until that run has ended.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DevExpress.Mvvm {
	public class AsyncCommand : ICommand {
		readonly Func<Task> execute;
		public AsyncCommand(Func<Task> execute) { this.execute = execute; }
		public bool IsExecuting { get; private set; }
		public event EventHandler CanExecuteChanged {
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}
		public bool CanExecute(object parameter) { return !IsExecuting; }
		public async void Execute(object parameter) {
			if(IsExecuting) return;
			IsExecuting = true;
			CommandManager.InvalidateRequerySuggested();
			try {
				await execute();
			}
			catch(Exception) {
				// The run has failed and ends here; the method that failed has reported it.
			}
			finally {
				IsExecuting = false;
				CommandManager.InvalidateRequerySuggested();
			}
		}
	}
}
