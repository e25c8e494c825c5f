using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Contains methods used to create yearly recurrence patterns and apply them to the <see cref="XtraScheduler.IRecurrenceInfo"/> object.
	/// </summary>
	public class RecurrenceYearlyExtension : RecurrenceHourlyExtension {
		protected override RecurrenceType InfoType {
			get { return RecurrenceType.Yearly; }
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day occurrence of recurring event.
		/// </summary>
		public XtraScheduler.WeekOfMonth WeekOfMonth {
			get { return Info.WeekOfMonth; }
			set { Info.WeekOfMonth = value; }
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the month of recurring event.
		/// </summary>
		public int ByMonth {
			get { return Info.Month; }
			set {
				// Values outside 1..12 are ignored silently.
				if ((value > 0) && (value <= 12))
					Info.Month = value;
			}
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day of recurring event.
		/// </summary>
		public int ByMonthDay {
			get { return Info.DayNumber; }
			set {
				// Values outside 1..31 are ignored silently. A valid day clears WeekOfMonth so
				// that the day number takes effect.
				if ((value > 0) && (value <= 31)) {
					Info.WeekOfMonth = XtraScheduler.WeekOfMonth.None;
					Info.DayNumber = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that determines the days of week, which can be occupied by the recurring event.
		/// </summary>
		public XtraScheduler.WeekDays ByDay {
			get { return Info.WeekDays; }
			set { Info.WeekDays = value; }
		}
	}
}
