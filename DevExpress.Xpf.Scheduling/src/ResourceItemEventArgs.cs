/*
 * Routed event arguments for ResourceTreeControl's init-new-resource event, carrying the resource
 * item given at construction as a read-only property.
 */
namespace DevExpress.Xpf.Scheduling {
	using System.Windows;
	using DevExpress.Xpf.Scheduling.Internal;
	#region ResourceItemEventArgs
	public class ResourceItemEventArgs : RoutedEventArgs {
		public ResourceItemEventArgs(ResourceItem resourceItem) : base(ResourceTreeControl.InitNewResourceEvent) {
			this.ResourceItem = resourceItem;
		}
		public ResourceItem ResourceItem { get; private set; }
	}
	#endregion
}
