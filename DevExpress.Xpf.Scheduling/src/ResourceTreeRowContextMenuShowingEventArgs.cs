/*
 * Cancelable routed event arguments for ResourceTreeControl's row-context-menu-showing event. They
 * carry the popup menu passed at construction, read-only, so handlers can inspect it.
 */
namespace DevExpress.Xpf.Scheduling {
	using System.Windows;
	using DevExpress.Xpf.Bars;
	using DevExpress.Xpf.Core;
	using DevExpress.Xpf.Scheduling.Internal;
	#region ResourceTreeRowContextMenuShowingEventArgs
	public class ResourceTreeRowContextMenuShowingEventArgs : CancelRoutedEventArgs {
		public ResourceTreeRowContextMenuShowingEventArgs(BarPopupBase menu) : base(ResourceTreeControl.RowContextMenuShowingEvent) {
			Menu = menu;
		}
		public BarPopupBase Menu { get; private set; }
	}
	#endregion
}
