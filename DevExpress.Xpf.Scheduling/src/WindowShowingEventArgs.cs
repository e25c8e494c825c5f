/*
 * Base for cancelable routed events raised before the scheduler shows a dialog. InitializeWindow
 * builds the default window and view model through the two abstract factories and binds them. It
 * also tags the window with the scheduler and matches its flow direction. Handlers may swap in
 * their own Window, and the setter closes the window it replaces.
 */
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
namespace DevExpress.Xpf.Scheduling {
	public abstract class WindowShowingEventArgs<T> : CancelRoutedEventArgs where T : BindableBase {
		readonly SchedulerControl scheduler;
		Window window;
		T viewModel;
		protected abstract Window CreateDefaultWindow();
		protected abstract T CreateDefaultViewModel();
		protected WindowShowingEventArgs(RoutedEvent routedEvent, SchedulerControl scheduler) : base(routedEvent) {
			this.scheduler = scheduler;
		}
		public Window Window {
			get { return window; }
			// Assigning the current window again does nothing. Otherwise the old window is
			// detached and closed before the new one is stored.
			set {
				if(window == value)
					return;
				ClearWindow(window);
				window = value;
			}
		}
		public T ViewModel {
			get { return viewModel; }
		}
		internal SchedulerControl Scheduler { get { return scheduler; } }
		internal OptionsWindows OptionsWindows { get { return scheduler.OptionsWindows; } }
		internal WindowsBehavior WindowsBehavior { get { return scheduler.WindowsBehavior; } }
		/// <summary>
		/// Assigns the field directly, so the setter's closing of a previous window does not run.
		/// DataContext is set only after both factories have returned.
		/// </summary>
		internal void InitializeWindow(bool setWindowOwner = true) {
			window = CreateDefaultWindow();
			viewModel = CreateDefaultViewModel();
			window.DataContext = viewModel;
			SchedulerControl.SetScheduler(window, Scheduler);
			window.FlowDirection = Scheduler.FlowDirection;
			if(setWindowOwner) {
				var owner = WindowOwner;
				// Only a visible owner is used. Otherwise the window has no owner, yet it still
				// requests centering on its owner.
				window.Owner = owner != null && owner.IsVisible ? owner : null;
				window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}
		}
		internal void ClearWindow(Window window) {
			if(window == null)
				return;
			// DataContext is cleared before Close, and any exception from either step is ignored.
			try {
				window.DataContext = null;
				window.Close();
			} catch { }
		}
		internal virtual Window WindowOwner { get { return Window.GetWindow(scheduler); } }
	}
}
