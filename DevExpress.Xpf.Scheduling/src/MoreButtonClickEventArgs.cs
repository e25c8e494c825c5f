/*
 * Sent for the more button of a time range and resource. Handled starts false and is left for
 * handlers to set.
 */
using System;
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling {
	public class MoreButtonClickEventArgs : EventArgs {
		DateTimeRange interval;
		ResourceItem resource;
		public MoreButtonClickEventArgs(DateTimeRange interval, ResourceItem resource) {
			this.interval = interval;
			this.resource = resource;
		}
		public DateTimeRange Interval { get { return interval; } }
		public ResourceItem Resource { get { return resource; } }
		public bool Handled { get; set; }
	}
}
