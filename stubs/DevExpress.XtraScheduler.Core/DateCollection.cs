// Stand-in for the scheduler model's date list and read-only interval view (DevExpress.XtraScheduler, outside code
// that no registry serves), written from 014's date navigator: the days that hold appointments.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler {
	/// <summary>A list of dates.</summary>
	public class DateCollection : List<DateTime> { }
}
namespace DevExpress.XtraScheduler.Native {
	/// <summary>The bounds of an interval, read through.</summary>
	public class TimeIntervalWrapper {
		readonly TimeInterval interval;
		public TimeIntervalWrapper(TimeInterval interval) { this.interval = interval ?? TimeInterval.Empty; }
		public DateTime Start { get { return interval.Start; } }
		public DateTime End { get { return interval.End; } }
	}
}
