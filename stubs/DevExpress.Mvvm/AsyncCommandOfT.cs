// Stand-in for DevExpress.Mvvm's AsyncCommand<T> (outside code that no registry serves), written from 045's callers:
// a command that starts an asynchronous method with its parameter and can't run again until that run has ended.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DevExpress.Mvvm {
	public class AsyncCommand<T> : ICommand {
		readonly Func<T, Task> execute;
		readonly Func<T, bool> canExecute;
		public AsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null) {
			this.execute = execute;
			this.canExecute = canExecute;
		}
		public bool IsExecuting { get; private set; }
		public event EventHandler CanExecuteChanged {
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}
		public bool CanExecute(object parameter) { return !IsExecuting && (canExecute == null || canExecute((T)parameter)); }
		public async void Execute(object parameter) {
			if(!CanExecute(parameter)) return;
			IsExecuting = true;
			CommandManager.InvalidateRequerySuggested();
			try {
				await execute((T)parameter);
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
