// Stand-in for DevExpress.Mvvm's current-window service (DevExpress.Mvvm.UI; outside code that no registry serves),
// written from 014's callers: a view model closes the window that shows it.
using System.Windows;

namespace DevExpress.Mvvm.UI {
	public class CurrentWindowService : ICurrentWindowService {
		readonly Window window;
		public CurrentWindowService(Window window) { this.window = window; }
		public void Close() { window.Close(); }
	}
}
