namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Contains methods used to create weekly recurrence patterns and apply them to the <see cref="IRecurrenceInfo"/> object.
	/// </summary>
	public class RecurrenceWeeklyExtension : RecurrenceHourlyExtension {
		protected override XtraScheduler.RecurrenceType InfoType {
			get { return XtraScheduler.RecurrenceType.Weekly; }
		}
		/// <summary>
		/// Gets or sets a value indicating the days of week, on which weekly recurring occurs.
		/// </summary>
		public XtraScheduler.WeekDays ByDay {
			get { return Info.WeekDays; }
			set { Info.WeekDays = value; }
		}
		/// <summary>
		/// Gets or sets a value that represents the first day of the week.
		/// </summary>
		public System.DayOfWeek WeekStart {
			// This applies only to weekly patterns. The markup passes it straight through to
			// FirstDayOfWeek.
			get { return Info.FirstDayOfWeek; }
			set { Info.FirstDayOfWeek = value; }
		}
	}
}
