/*
 * Routed event data that lets handlers override whether pasting from the clipboard is allowed,
 * starting from the value the scheduler passes in.
 */
using System.Windows;
namespace DevExpress.Xpf.Scheduling {
	public class CustomAllowPastingFromClipboardEventArgs : RoutedEventArgs {
		public bool Allow { get; set; }
		internal CustomAllowPastingFromClipboardEventArgs(bool allow)
			: base(SchedulerControl.CustomAllowPastingFromClipboardEvent) {
			this.Allow = allow;
		}
	}
}
