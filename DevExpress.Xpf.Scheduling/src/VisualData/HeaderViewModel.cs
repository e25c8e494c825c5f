/*
 * Base for header view models: holds a fixed interval and resource, set only in the constructor,
 * and implements ISelectableInterval with a selection flag that is always false.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class HeaderViewModel : NotifyPropertyChangedBase, IIntervalResource, ISelectableInterval {
		protected HeaderViewModel(DateTimeRange interval, ResourceItem resource) {
			this.interval = interval;
			this.resource = resource;
		}
		#region Fields
		DateTimeRange interval;
		ResourceItem resource;
		#endregion
		#region Properties
		public DateTimeRange Interval { get { return interval; } }
		public ResourceItem Resource { get { return resource; } }
		#endregion
		#region ISelectableInterval implementation
		/// <summary>
		/// Headers never report themselves as selected, whatever the selection is.
		/// </summary>
		bool ISelectableInterval.IsSelected { get { return false; } }
		#endregion
	}
}
