/*
 * Asks handlers for the work time of a resource over a date range, either as one WorkTime range or
 * as a sequence in WorkTimes.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling {
	public class CustomWorkTimeEventArgs : EventArgs {
		readonly ResourceItem resource;
		readonly DateTimeRange interval;
		readonly IList<TimeSpanRange> workTimes;
		public CustomWorkTimeEventArgs(DateTimeRange interval, ResourceItem resource) {
			// The resource must not be null. The interval is stored as given.
			Guard.ArgumentNotNull(resource, "resource");
			this.interval = interval;
			this.resource = resource;
			this.workTimes = new List<TimeSpanRange>();
		}
		public DateTimeRange Interval { get { return interval; } }
		public ResourceItem Resource { get { return resource; } }
		/// <summary>
		/// The constructor assigns neither WorkTime nor WorkTimes, so both keep their default
		/// values until a handler sets them.
		/// </summary>
		public TimeSpanRange WorkTime { get; set; }
		public IEnumerable<TimeSpanRange> WorkTimes { get; set; }
	}
}
