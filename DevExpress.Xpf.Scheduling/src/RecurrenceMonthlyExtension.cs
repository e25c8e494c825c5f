using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Contains methods used to create monthly recurrence patterns and apply them to the <see cref="IRecurrenceInfo"/> object.
	/// </summary>
	public class RecurrenceMonthlyExtension : RecurrenceHourlyExtension {
		protected override XtraScheduler.RecurrenceType InfoType {
			get { return XtraScheduler.RecurrenceType.Monthly; }
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day occurrence of recurring event.
		/// </summary>
		public XtraScheduler.WeekOfMonth WeekOfMonth {
			get { return Info.WeekOfMonth; }
			set { Info.WeekOfMonth = value; }
		}
		/// <summary>
		/// Gets or sets a value that determines the days of week, which can be occupied by the recurring event.
		/// </summary>
		public XtraScheduler.WeekDays ByDay {
			get { return Info.WeekDays; }
			set { Info.WeekDays = value; }
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day of recurring event.
		/// </summary>
		public int ByMonthDay {
			get { return Info.DayNumber; }
			set {
				// WeekOfMonth is cleared first so that the day number, and not a week-of-month
				// rule, selects the date. No range check is done here.
				Info.WeekOfMonth = XtraScheduler.WeekOfMonth.None;
				Info.DayNumber = value;
			}
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the month of recurring event.
		/// </summary>
		public int ByMonth {
			// The getter reads the month from Start, not from Info.Month.
			get { return Info.Start.Month; }
			set {
				CheckPropertiesCompatibility("ByMonth");
				if ((value > 0) && (value <= 12)) {
					// The month is moved inside Start, keeping year, day and time. A day that the
					// new month lacks becomes the last day of that month; for example day 31
					// with month 4 becomes day 30.
					int day = Math.Min(Info.Start.Day, DateTime.DaysInMonth(Info.Start.Year, value));
					Info.Start = new DateTime(Info.Start.Year,
						value, day, Info.Start.Hour, Info.Start.Minute, Info.Start.Second, Info.Start.Millisecond);
					// A periodicity of 12 on a monthly pattern repeats once a year in the chosen
					// month.
					Info.Periodicity = 12;
					SettedProperties.Add("ByMonth");
				}
			}
		}
		protected override void FillConflictedProperties() {
			base.FillConflictedProperties();
			// Interval and ByMonth conflict because ByMonth overwrites Periodicity with 12.
			List<string> monthly = new List<string>() { "Interval", "ByMonth" };
			ConflictedProperties.Add(monthly);
		}
	}
}
