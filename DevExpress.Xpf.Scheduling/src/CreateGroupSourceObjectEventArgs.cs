/*
 * Routed event arguments for ResourceTreeControl's create-group-source-object event, with a
 * settable SourceObject that handlers can fill.
 */
namespace DevExpress.Xpf.Scheduling {
	using System.Windows;
	using DevExpress.Xpf.Scheduling.Internal;
	public class CreateGroupSourceObjectEventArgs : RoutedEventArgs {
		public object SourceObject { get; set; }
		public CreateGroupSourceObjectEventArgs() : base(ResourceTreeControl.CreateGroupSourceObjectEvent) {
		}
	}
}
