/*
 * Hands a resource, a date range and that resource's work-time ranges to a validation handler. The
 * list of ranges is shared with the caller, and WorkTime offers a single-range view of it.
 */
using System.Collections.Generic;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Reporting {
	public class WorkTimeValidationEventArgs {
		List<TimeSpanRange> timeSpanRanges;
		DateTimeRange dateTimeRange;
		ResourceItem resource;
		public DateTimeRange DateTimeRange { get { return dateTimeRange; } }
		public ResourceItem Resource { get { return resource; } }
		/// <summary>
		/// The getter returns the first range, or TimeSpanRange.Zero when the list is empty. The
		/// setter replaces every range with the one value: a list of two ranges becomes a list of
		/// one.
		/// </summary>
		public TimeSpanRange WorkTime {
			get {
				if (timeSpanRanges.Count > 0)
					return timeSpanRanges[0];
				else
					return TimeSpanRange.Zero;
			}
			set {
				timeSpanRanges.Clear();
				timeSpanRanges.Add(value);
			}
		}
		public List<TimeSpanRange> WorkTimes { get { return timeSpanRanges; } }
		public WorkTimeValidationEventArgs(List<TimeSpanRange> workTimes, DateTimeRange timeInterval, ResourceItem resource) {
			this.timeSpanRanges = workTimes;
			this.dateTimeRange = timeInterval;
			this.resource = resource;
		}
	}
}
