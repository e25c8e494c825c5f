/*
 * Date header used in the timeline, adding grid placement properties and a different rule for
 * today. It takes today's date in the same way as the date header, from the scheduler's client
 * time or the local date.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public class TimelineDateHeaderViewModel : DateHeaderViewModel {
		public TimelineDateHeaderViewModel(SchedulerControl scheduler, DateTimeRange interval, ResourceItem resource, IEnumerable<string> displayTexts)
			: base(interval, resource, displayTexts, scheduler != null ? scheduler.GetClientTime().Date : System.DateTime.Today) {
		}
		/// <summary>
		/// Placement is stored as doubles, unlike the integer columns of appointments.
		/// </summary>
		internal double Row { get; set; }
		internal double Column { get; set; }
		internal double RowSpan { get; set; }
		internal double ColumnSpan { get; set; }
		internal double ColumnsCount { get; set; }
		protected override bool CalcIsToday(System.DateTime today) {
			// Checks whether the header interval contains today's date rather than fitting within
			// one day, so a multi-day timeline header that spans today is still flagged.
			return Interval.Contains(today, false);
		}
	}
}
