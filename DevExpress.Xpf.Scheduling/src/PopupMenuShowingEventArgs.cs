/*
 * Cancelable routed event data raised before a context menu shows. It gives handlers the menu and
 * its ContextMenuType, so they can adjust the menu or cancel it.
 */
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
namespace DevExpress.Xpf.Scheduling {
	public class PopupMenuShowingEventArgs : CancelRoutedEventArgs {
		readonly BarPopupBase menu;
		readonly ContextMenuType menuType;
		public PopupMenuShowingEventArgs(BarPopupBase menu, ContextMenuType menuType)
			: base(SchedulerControl.PopupMenuShowingEvent) {
			this.menu = menu;
			this.menuType = menuType;
		}
		public BarPopupBase Menu { get { return menu; } }
		public ContextMenuType MenuType { get { return menuType; } }
	}
}
