using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Contains methods used to create daily recurrence patterns and apply them to the <see cref="IRecurrenceInfo"/> object.
	/// </summary>
	public class RecurrenceDailyExtension : RecurrenceHourlyExtension {
		/// <summary>
		/// The markup extensions share one base, and this value picks the RecurrenceType their info
		/// is created with.
		/// </summary>
		protected override XtraScheduler.RecurrenceType InfoType {
			get { return XtraScheduler.RecurrenceType.Daily; }
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day of recurring event.
		/// </summary>
		public int ByMonthDay {
			get { return Info.DayNumber; }
			set {
				// The compatibility check runs before any change, so a conflicting combination is
				// caught before Info is touched.
				CheckPropertiesCompatibility("ByMonthDay");
				// Values outside 1..31 are ignored silently. Type, DayNumber and the set-property
				// record all stay as they were.
				if ((value > 0) && (value <= 31)) {
					// A day-of-month rule cannot be expressed as Daily, so the pattern switches to
					// Monthly. WeekOfMonth is cleared so the day number alone picks the date.
					Info.Type = XtraScheduler.RecurrenceType.Monthly;
					Info.WeekOfMonth = XtraScheduler.WeekOfMonth.None;
					Info.DayNumber = value;
					SettedProperties.Add("ByMonthDay");
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the days of week, on which daily recurring occurs.
		/// </summary>
		public XtraScheduler.WeekDays ByDay {
			get { return Info.WeekDays; }
			set {
				CheckPropertiesCompatibility("ByDay");
				// A days-of-week rule switches the pattern to Weekly.
				Info.Type = XtraScheduler.RecurrenceType.Weekly;
				Info.WeekDays = value;
				SettedProperties.Add("ByDay");
			}
		}
		protected override void FillConflictedProperties() {
			base.FillConflictedProperties();
			// Interval, ByMonthDay and ByDay form one conflict group for daily markup, so only one
			// of them may be combined on a daily pattern.
			List<string> daily = new List<string>() { "Interval", "ByMonthDay", "ByDay" };
			ConflictedProperties.Add(daily);
		}
	}
}
