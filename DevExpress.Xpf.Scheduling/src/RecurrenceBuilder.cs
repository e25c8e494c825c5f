using System;

using System.Windows.Markup;

using DevExpress.Utils;

using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.iCalendar;
using DevExpress.XtraScheduler.iCalendar.Components;
using DevExpress.XtraScheduler.iCalendar.Native;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Contains methods used to create <see cref="IRecurrenceInfo"/> implementors
	/// for various types of appointment recurrences.
	/// </summary>
	/// <seealso cref="RecurrenceHourlyExtension"/>
	/// <seealso cref="RecurrenceDailyExtension"/>
	/// <seealso cref="RecurrenceWeeklyExtension"/>
	/// <seealso cref="RecurrenceMonthlyExtension"/>
	/// <seealso cref="RecurrenceYearlyExtension"/>
	public class RecurrenceBuilder {
		/// <summary>
		/// Every builder starts from one of these three overloads, and the overload alone decides
		/// the range. This one leaves the pattern open-ended with NoEndDate, so neither
		/// OccurrenceCount nor End is set.
		/// </summary>
		static IRecurrenceInfo New(RecurrenceType type, DateTime start) {
			return new RecurrenceInfo() { Range = RecurrenceRange.NoEndDate, Type = type, Start = start };
		}

		/// <summary>
		/// Range becomes OccurrenceCount. The count is stored as given and is not checked here, so
		/// a zero or negative count reaches RecurrenceInfo unchanged.
		/// </summary>
		static IRecurrenceInfo New(RecurrenceType type, DateTime start, int occurrenceCount) {
			return new RecurrenceInfo() { Range = RecurrenceRange.OccurrenceCount, Type = type, Start = start, OccurrenceCount = occurrenceCount };
		}

		/// <summary>
		/// Range becomes EndByDate. The end is not compared with start here, so an end before start
		/// is passed on as given.
		/// </summary>
		static IRecurrenceInfo New(RecurrenceType type, DateTime start, DateTime end) {
			return new RecurrenceInfo() { Range = RecurrenceRange.EndByDate, Type = type, Start = start, End = end };
		}

		/// <summary>
		/// The first element is read directly, so an empty collection throws here. Callers reach
		/// this only when BYDAY was present in the rule.
		/// </summary>
		static WeekDays ConvertToWeekDays(VDayOfWeekCollection daysOfWeek) {
			// Seeding with the first day and then OR-ing every day, the first included, gives the
			// same flags as starting from an empty mask. A repeated day has no effect because OR
			// is idempotent.
			WeekDays result = daysOfWeek[0].WeekDay.ToWeekDays();
			foreach (VDayOfWeek day in daysOfWeek)
				result |= day.WeekDay.ToWeekDays();
			return result;
		}

		/// <summary>
		/// A frequency outside the six listed cases falls through and comes back as Minutely.
		/// </summary>
		static RecurrenceType ConvertToRecurrenceType(VRecurrenceFrequency frequency) {
			RecurrenceType result = RecurrenceType.Minutely;
			switch (frequency) {
				case VRecurrenceFrequency.Minutely: result = RecurrenceType.Minutely; break;
				case VRecurrenceFrequency.Hourly: result = RecurrenceType.Hourly; break;
				case VRecurrenceFrequency.Daily: result = RecurrenceType.Daily; break;
				case VRecurrenceFrequency.Weekly: result = RecurrenceType.Weekly; break;
				case VRecurrenceFrequency.Monthly: result = RecurrenceType.Monthly; break;
				case VRecurrenceFrequency.Yearly: result = RecurrenceType.Yearly; break;
			}
			return result;
		}

		/// <summary>
		/// Creates a <see cref="MinutelyRecurrenceBuilder"/> which defines settings of the minutely recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <returns>A <see cref="MinutelyRecurrenceBuilder"/> object</returns>
		public static MinutelyRecurrenceBuilder Minutely(DateTime start) {
			// Each factory wraps a new RecurrenceInfo, so builders made from separate calls never
			// share state.
			return new MinutelyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Minutely, start));
		}

		/// <summary>
		/// Creates a <see cref="MinutelyRecurrenceBuilder"/> which defines settings of the minutely recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="occurrenceCount">A positive integer which determines the number of occurrences of the recurring appointment.</param>
		/// <returns>A <see cref="MinutelyRecurrenceBuilder"/> object</returns>
		public static MinutelyRecurrenceBuilder Minutely(DateTime start, int occurrenceCount) {
			return new MinutelyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Minutely, start, occurrenceCount));
		}

		/// <summary>
		/// Creates a <see cref="MinutelyRecurrenceBuilder"/> which defines settings of the minutely recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="end">A <b>System.DateTime</b> value which determines the last occurrence of the recurring
		/// appointment before which the recurrence pattern terminates.</param>
		/// <returns>A <see cref="MinutelyRecurrenceBuilder"/> object</returns>
		public static MinutelyRecurrenceBuilder Minutely(DateTime start, DateTime end) {
			return new MinutelyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Minutely, start, end));
		}

		/// <summary>
		/// Creates a <see cref="HourlyRecurrenceBuilder"/> which defines settings of the hourly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <returns>A <see cref="HourlyRecurrenceBuilder"/> object</returns>
		public static HourlyRecurrenceBuilder Hourly(DateTime start) {
			return new HourlyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Hourly, start));
		}

		/// <summary>
		/// Creates a <see cref="HourlyRecurrenceBuilder"/> which defines settings of the hourly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="occurrenceCount">A positive integer which determines the number of occurrences of the recurring appointment.</param>
		/// <returns>A <see cref="HourlyRecurrenceBuilder"/> object</returns>
		public static HourlyRecurrenceBuilder Hourly(DateTime start, int occurrenceCount) {
			return new HourlyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Hourly, start, occurrenceCount));
		}

		/// <summary>
		/// Creates a <see cref="HourlyRecurrenceBuilder"/> which defines settings of the hourly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="end">A <b>System.DateTime</b> value which determines the last occurrence of the recurring
		/// appointment before which the recurrence pattern terminates.</param>
		/// <returns>A <see cref="HourlyRecurrenceBuilder"/> object</returns>
		public static HourlyRecurrenceBuilder Hourly(DateTime start, DateTime end) {
			return new HourlyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Hourly, start, end));
		}

		/// <summary>
		/// Creates a <see cref="DailyRecurrenceBuilder"/> which defines settings of the daily recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <returns>A <see cref="DailyRecurrenceBuilder"/> object</returns>
		public static DailyRecurrenceBuilder Daily(DateTime start) {
			return new DailyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Daily, start));
		}

		/// <summary>
		/// Creates a <see cref="DailyRecurrenceBuilder"/> which defines settings of the daily recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="occurrenceCount">A positive integer which determines the number of occurrences of the recurring appointment.</param>
		/// <returns>A <see cref="DailyRecurrenceBuilder"/> object</returns>
		public static DailyRecurrenceBuilder Daily(DateTime start, int occurrenceCount) {
			return new DailyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Daily, start, occurrenceCount));
		}

		/// <summary>
		/// Creates a <see cref="DailyRecurrenceBuilder"/> which defines settings of the daily recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="end">A <b>System.DateTime</b> value which determines the last occurrence of the recurring
		/// appointment before which the recurrence pattern terminates.</param>
		/// <returns>A <see cref="DailyRecurrenceBuilder"/> object</returns>
		public static DailyRecurrenceBuilder Daily(DateTime start, DateTime end) {
			return new DailyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Daily, start, end));
		}

		/// <summary>
		/// Creates a <see cref="WeeklyRecurrenceBuilder"/> which defines settings of the weekly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <returns>A <see cref="WeeklyRecurrenceBuilder"/> object</returns>
		public static WeeklyRecurrenceBuilder Weekly(DateTime start) {
			return new WeeklyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Weekly, start));
		}

		/// <summary>
		/// Creates a <see cref="WeeklyRecurrenceBuilder"/> which defines settings of the weekly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="occurrenceCount">A positive integer which determines the number of occurrences of the recurring appointment.</param>
		/// <returns>A <see cref="WeeklyRecurrenceBuilder"/> object</returns>
		public static WeeklyRecurrenceBuilder Weekly(DateTime start, int occurrenceCount) {
			return new WeeklyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Weekly, start, occurrenceCount));
		}

		/// <summary>
		/// Creates a <see cref="WeeklyRecurrenceBuilder"/> which defines settings of the weekly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="end">A <b>System.DateTime</b> value which determines the last occurrence of the recurring
		/// appointment before which the recurrence pattern terminates.</param>
		/// <returns>A <see cref="WeeklyRecurrenceBuilder"/> object</returns>
		public static WeeklyRecurrenceBuilder Weekly(DateTime start, DateTime end) {
			return new WeeklyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Weekly, start, end));
		}

		/// <summary>
		/// Creates a <see cref="MonthlyRecurrenceBuilder"/> which defines settings of the monthly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object</returns>
		public static MonthlyRecurrenceBuilder Monthly(DateTime start) {
			return new MonthlyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Monthly, start));
		}

		/// <summary>
		/// Creates a <see cref="MonthlyRecurrenceBuilder"/> which defines settings of the monthly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="occurrenceCount">A positive integer which determines the number of occurrences of the recurring appointment.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object</returns>
		public static MonthlyRecurrenceBuilder Monthly(DateTime start, int occurrenceCount) {
			return new MonthlyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Monthly, start, occurrenceCount));
		}

		/// <summary>
		/// Creates a <see cref="MonthlyRecurrenceBuilder"/> which defines settings of the monthly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="end">A <b>System.DateTime</b> value which determines the last occurrence of the recurring
		/// appointment before which the recurrence pattern terminates.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object</returns>
		public static MonthlyRecurrenceBuilder Monthly(DateTime start, DateTime end) {
			return new MonthlyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Monthly, start, end));
		}

		/// <summary>
		/// Creates a <see cref="YearlyRecurrenceBuilder"/> which defines settings of the yearly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <returns>A <see cref="YearlyRecurrenceBuilder"/> object</returns>
		public static YearlyRecurrenceBuilder Yearly(DateTime start) {
			return new YearlyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Yearly, start));
		}

		/// <summary>
		/// Creates a <see cref="YearlyRecurrenceBuilder"/> which defines settings of the yearly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="occurrenceCount">A positive integer which determines the number of occurrences of the recurring appointment.</param>
		/// <returns>A <see cref="YearlyRecurrenceBuilder"/> object</returns>
		public static YearlyRecurrenceBuilder Yearly(DateTime start, int occurrenceCount) {
			return new YearlyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Yearly, start, occurrenceCount));
		}

		/// <summary>
		/// Creates a <see cref="YearlyRecurrenceBuilder"/> which defines settings of the yearly recurring appointment.
		/// </summary>
		/// <param name="start">A <b>System.DateTime</b> value which defines the start date for the recurrence pattern.</param>
		/// <param name="end">A <b>System.DateTime</b> value which determines the last occurrence of the recurring
		/// appointment before which the recurrence pattern terminates.</param>
		/// <returns>A <see cref="YearlyRecurrenceBuilder"/> object</returns>
		public static YearlyRecurrenceBuilder Yearly(DateTime start, DateTime end) {
			return new YearlyRecurrenceBuilder(RecurrenceBuilder.New(RecurrenceType.Yearly, start, end));
		}

		/// <summary>
		/// Creates a <see cref="IRecurrenceInfo"/> object corresponding to the recurring appointment with time pattern defined by a string parameter.
		/// </summary>
		/// <param name="rRuleString">A <b>System.String</b> which defines time pattern for the existing recurring appointment.</param>
		/// <returns>A <see cref="IRecurrenceInfo"/> object</returns>
		public static IRecurrenceInfo FromRFC5545RRule(string rRuleString) {
			// The text is parsed as the value of an RRULE property. If the factory does not
			// produce a RecurrenceRuleProperty, or the property has no parsed value, the method
			// returns null instead of throwing.
			iCalendarBodyItem body = iCalendarObjectFactory.CreateBodyItem("RRULE", null, rRuleString);
			RecurrenceRuleProperty property = body as RecurrenceRuleProperty;
			if (property == null || property.Value == null)
				return null;
			VRecurrenceRule value = property.Value;
			// A fresh RecurrenceInfo is used, and Start is never set from the rule. Any part
			// missing from the rule keeps the RecurrenceInfo default.
			RecurrenceInfo result = new RecurrenceInfo();
			if (value.FrequencyParam != null)
				result.Type = RecurrenceBuilder.ConvertToRecurrenceType(value.FrequencyParam.Value);
			// COUNT is applied before UNTIL. If a rule carries both, Range ends as EndByDate while
			// OccurrenceCount still holds the count.
			if (value.CountParam != null) {
				result.Range = RecurrenceRange.OccurrenceCount;
				result.OccurrenceCount = value.CountParam.Value;
			}
			if (value.UntilParam != null) {
				result.Range = RecurrenceRange.EndByDate;
				result.End = value.UntilParam.Value;
			}
			if (value.IntervalParam != null)
				result.Periodicity = value.IntervalParam.Value;
			// BYDAY lists are merged into a single WeekDays mask, so any ordinal prefixes on the
			// days are not carried over.
			if (value.ByDayParam != null)
				result.WeekDays = RecurrenceBuilder.ConvertToWeekDays(value.ByDayParam.Values);
			// Only the first BYMONTHDAY value is kept, and any further values are dropped.
			if (value.ByMonthDayParam != null)
				result.DayNumber = value.ByMonthDayParam.Values[0];
			// Only the first BYMONTH value is kept.
			if (value.ByMonthParam != null)
				result.Month = value.ByMonthParam.Values[0];
			// BYYEARDAY is written to the same DayNumber as BYMONTHDAY and is applied after it.
			// When both are present, the year-day value wins.
			if (value.ByYearDayParam != null)
				result.DayNumber = value.ByYearDayParam.Values[0];
			if (value.WeekStartParam != null)
				result.FirstDayOfWeek = value.WeekStartParam.Value;
			return result;
		}
	}
}
