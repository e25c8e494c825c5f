/*
 * Routed event arguments for ResourceTreeControl's create-resource-source-object event;
 * SourceObject starts null and is a settable slot that handlers can fill.
 */
namespace DevExpress.Xpf.Scheduling {
	using System.Windows;
	using DevExpress.Xpf.Scheduling.Internal;
	#region CreateResourceSourceObjectEventArgs
	public class CreateResourceSourceObjectEventArgs : RoutedEventArgs {
		public object SourceObject { get; set; }
		public CreateResourceSourceObjectEventArgs() : base(ResourceTreeControl.CreateResourceSourceObjectEvent) {
		}
	}
	#endregion
}
