using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

using DevExpress.Mvvm.Native;

using DevExpress.Utils;
using DevExpress.Utils.Localization;
using DevExpress.Utils.Localization.Internal;

using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Contains methods used to create an <see cref="IRecurrenceInfo"/> object for the minutely recurring appointment.
	/// </summary>
	/// <seealso cref="RecurrenceHourlyExtension"/>
	public class MinutelyRecurrenceBuilder : RecurrenceBuilderBase {
		/// <summary>
		/// Builders are created only inside the assembly. Each one wraps a single IRecurrenceInfo
		/// that it changes in place.
		/// </summary>
		internal MinutelyRecurrenceBuilder(IRecurrenceInfo info)
			: base(info) {
		}
		/// <summary>
		/// Gets or sets an integer representing the time interval that must pass before the recurring appointment occurs again.
		/// </summary>
		/// <param name="interval">A positive integer corresponding to the interval.</param>
		/// <returns>A <see cref="MinutelyRecurrenceBuilder"/> object, with applied interval value</returns>
		public MinutelyRecurrenceBuilder Interval(int interval) {
			// This sets the repeat step. For example, an interval of 15 on a minutely pattern
			// repeats every 15 minutes. The value is not checked.
			Info.Periodicity = interval;
			return this;
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the minute of appointment occurrence.
		/// </summary>
		/// <param name="minute">A positive integer corresponding to the minute</param>
		/// <returns>A <see cref="MinutelyRecurrenceBuilder"/> object, with applied minute value</returns>
		public MinutelyRecurrenceBuilder ByMinute(int minute) {
			// Only the minute of Start changes. A value outside 0..59 makes the DateTime
			// constructor throw.
			SetStartMinute(minute);
			// The new builder wraps the same Info, so the earlier builder sees this change as
			// well.
			return new MinutelyRecurrenceBuilder(Info);
		}
	}
	/// <summary>
	/// Contains methods used to create an <see cref="IRecurrenceInfo"/> object for the hourly recurring appointment.
	/// </summary>
	/// <seealso cref="RecurrenceHourlyExtension"/>
	public class HourlyRecurrenceBuilder : RecurrenceBuilderBase {
		internal HourlyRecurrenceBuilder(IRecurrenceInfo info)
			: base(info) {
		}
		/// <summary>
		/// Gets or sets an integer representing the time interval that must pass before the recurring appointment occurs again.
		/// </summary>
		/// <param name="interval">A positive integer corresponding to the interval.</param>
		/// <returns>An <see cref="HourlyRecurrenceBuilder"/> object, with applied interval value</returns>
		public HourlyRecurrenceBuilder Interval(int interval) {
			Info.Periodicity = interval;
			return this;
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the minute of appointment occurrence.
		/// </summary>
		/// <param name="minute">A positive integer corresponding to the minute</param>
		/// <returns>An <see cref="HourlyRecurrenceBuilder"/> object, with applied minute value</returns>
		public HourlyRecurrenceBuilder ByMinute(int minute) {
			SetStartMinute(minute);
			return new HourlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the hour of appointment occurrence.
		/// </summary>
		/// <param name="hour">A positive integer corresponding to the hour.</param>
		/// <returns>A <see cref="HourlyRecurrenceBuilder"/> object, with applied hour value</returns>
		public HourlyRecurrenceBuilder ByHour(int hour) {
			// Only the hour of Start changes. A value outside 0..23 makes the DateTime constructor
			// throw.
			SetStartHour(hour);
			return new HourlyRecurrenceBuilder(Info);
		}
	}
	/// <summary>
	/// Contains methods used to create an <see cref="XtraScheduler.IRecurrenceInfo"/> object for the daily recurring appointment.
	/// </summary>
	/// <seealso cref="RecurrenceHourlyExtension"/>
	public class DailyRecurrenceBuilder : RecurrenceBuilderBase {
		internal DailyRecurrenceBuilder(IRecurrenceInfo info)
			: base(info) {
		}
		/// <summary>
		/// Gets or sets an integer representing the time interval that must pass before the recurring appointment occurs again.
		/// </summary>
		/// <param name="interval">A positive integer corresponding to the interval.</param>
		/// <returns>A <see cref="DailyRecurrenceBuilderLimited"/> object, with applied interval value</returns>
		public DailyRecurrenceBuilderLimited Interval(int interval) {
			// After an interval is set, the daily chain moves to the limited builder. That builder
			// cannot set ByDay or ByMonthDay, which would change the type.
			Info.Periodicity = interval;
			return new DailyRecurrenceBuilderLimited(Info);
		}		
		/// <summary>
		/// Gets or sets an integer corresponding to the minute of appointment occurrence.
		/// </summary>
		/// <param name="minute">A positive integer corresponding to the minute</param>
		/// <returns>A <see cref="DailyRecurrenceBuilder"/> object, with applied minute value</returns>
		public DailyRecurrenceBuilder ByMinute(int minute) {
			SetStartMinute(minute);
			return new DailyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the hour of appointment occurrence.
		/// </summary>
		/// <param name="hour">A positive integer corresponding to the hour.</param>
		/// <returns>A <see cref="DailyRecurrenceBuilder"/> object, with applied hour value</returns>
		public DailyRecurrenceBuilder ByHour(int hour) {
			SetStartHour(hour);
			return new DailyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the month day on which the recurring appointment occurs.
		/// </summary>
		/// <param name="monthDay">A positive integer corresponding to the month day, on which daily recurring
		/// appointment occurs.</param>
		/// <returns>A <see cref="DailyRecurrenceBuilderLimited"/> object, with applied day value</returns>
		public DailyRecurrenceBuilderLimited ByMonthDay(int monthDay) {
			// A day-of-month rule cannot stay Daily, so Type switches to Monthly. WeekOfMonth is
			// cleared so the day number picks the date.
			Info.Type = RecurrenceType.Monthly;
			Info.WeekOfMonth = WeekOfMonth.None;
			Info.DayNumber = monthDay;
			return new DailyRecurrenceBuilderLimited(Info);
		}
		/// <summary>
		/// Gets or sets a value indicating the days of week, on which daily recurring appointment occurs.
		/// </summary>
		/// <param name="weekDays">A value indicating the one or more days of week.
		/// Multiple days of week should be speficied by 'or' (|) bitwise operator.</param>
		/// <returns>A <see cref="DailyRecurrenceBuilderLimited"/> object, with applied day value</returns>
		public DailyRecurrenceBuilderLimited ByDay(WeekDays weekDays) {
			// Weekday selection is stored as a Weekly pattern. Any periodicity set earlier stays
			// and now counts in weeks.
			Info.Type = RecurrenceType.Weekly;
			Info.WeekDays = weekDays;
			return new DailyRecurrenceBuilderLimited(Info);
		}
	}
	/// <summary>
	/// Contains methods used to create a limited <see cref="XtraScheduler.IRecurrenceInfo"/> object for the daily recurring appointment.
	/// </summary>
	/// <seealso cref="RecurrenceHourlyExtension"/>
	public class DailyRecurrenceBuilderLimited : RecurrenceBuilderBase {
		/// <summary>
		/// This builder offers only time-of-day setters, so the type chosen earlier in the chain
		/// cannot be changed.
		/// </summary>
		internal DailyRecurrenceBuilderLimited(IRecurrenceInfo info)
			: base(info) {
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the minute of appointment occurrence.
		/// </summary>
		/// <param name="minute">A positive integer corresponding to the minute</param>
		/// <returns>A <see cref="DailyRecurrenceBuilderLimited"/> object, with applied minute value</returns>
		public DailyRecurrenceBuilderLimited ByMinute(int minute) {
			SetStartMinute(minute);
			return new DailyRecurrenceBuilderLimited(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the hour of appointment occurrence.
		/// </summary>
		/// <param name="hour">A positive integer corresponding to the hour.</param>
		/// <returns>A <see cref="DailyRecurrenceBuilderLimited"/> object, with applied hour value</returns>
		public DailyRecurrenceBuilderLimited ByHour(int hour) {
			SetStartHour(hour);
			return new DailyRecurrenceBuilderLimited(Info);
		}
	}
	/// <summary>
	/// Contains methods used to create an <see cref="XtraScheduler.IRecurrenceInfo"/> object for the weekly recurring appointment.
	/// </summary>
	/// <seealso cref="RecurrenceHourlyExtension"/>
	public class WeeklyRecurrenceBuilder : RecurrenceBuilderBase {
		internal WeeklyRecurrenceBuilder(IRecurrenceInfo info)
			: base(info) {
		}
		/// <summary>
		/// Gets or sets an integer representing the time interval that must pass before the recurring appointment occurs again.
		/// </summary>
		/// <param name="interval">A positive integer corresponding to the interval.</param>
		/// <returns>A <see cref="WeeklyRecurrenceBuilder"/> object, with applied interval value</returns>
		public WeeklyRecurrenceBuilder Interval(int interval) {
			Info.Periodicity = interval;
			return new WeeklyRecurrenceBuilder(Info);
		}		
		/// <summary>
		/// Gets or sets an integer corresponding to the minute of appointment occurrence.
		/// </summary>
		/// <param name="minute">A positive integer corresponding to the minute</param>
		/// <returns>A <see cref="WeeklyRecurrenceBuilder"/> object, with applied minute value</returns>
		public WeeklyRecurrenceBuilder ByMinute(int minute) {
			SetStartMinute(minute);
			return new WeeklyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the hour of appointment occurrence.
		/// </summary>
		/// <param name="hour">A positive integer corresponding to the hour.</param>
		/// <returns>A <see cref="WeeklyRecurrenceBuilder"/> object, with applied hour value</returns>
		public WeeklyRecurrenceBuilder ByHour(int hour) {
			SetStartHour(hour);
			return new WeeklyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets a value indicating the days of week, on which the weekly recurring occurs.
		/// </summary>
		/// <param name="weekDays">A value indicating the one or more days of week.
		/// Multiple days of week should be speficied by 'or' (|) bitwise operator.</param>
		/// <returns>A <see cref="WeeklyRecurrenceBuilder"/> object, with applied day value</returns>
		public WeeklyRecurrenceBuilder ByDay(WeekDays weekDays) {
			// Flags replace the current mask and are not merged into it. For example, Monday |
			// Wednesday gives two days a week.
			Info.WeekDays = weekDays;
			return new WeeklyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer representing the first day of week.
		/// </summary>
		/// <param name="dayOfWeek">A <see cref="System.DayOfWeek"/> value which defines the first day of week.</param>
		/// <returns>A <see cref="WeeklyRecurrenceBuilder"/> object, with applied value</returns>
		public WeeklyRecurrenceBuilder WeekStart(DayOfWeek dayOfWeek) {
			Info.FirstDayOfWeek = dayOfWeek;
			return new WeeklyRecurrenceBuilder(Info);
		}
	}
	/// <summary>
	/// Contains methods used to create an <see cref="IRecurrenceInfo"/> object for the monthly recurring appointment.
	/// </summary>
	/// <seealso cref="RecurrenceHourlyExtension"/>
	public class MonthlyRecurrenceBuilder : RecurrenceBuilderBase {
		internal MonthlyRecurrenceBuilder(IRecurrenceInfo info)
			: base(info) {
		}	
		/// <summary>
		/// Gets or sets an integer representing the time interval that must pass before the recurring appointment occurs again.
		/// </summary>
		/// <param name="interval">A positive integer corresponding to the interval.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilderLimited"/> object, with applied interval value</returns>
		public MonthlyRecurrenceBuilderLimited Interval(int interval) {
			// After an interval is set, the chain moves to the limited builder, which has no
			// ByMonth. ByMonth would overwrite Periodicity with 12.
			Info.Periodicity = interval;
			return new MonthlyRecurrenceBuilderLimited(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the minute of appointment occurrence.
		/// </summary>
		/// <param name="minute">A positive integer corresponding to the minute</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object, with applied minute value</returns>
		public MonthlyRecurrenceBuilder ByMinute(int minute) {
			SetStartMinute(minute);
			return new MonthlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the hour of appointment occurrence.
		/// </summary>
		/// <param name="hour">A positive integer corresponding to the hour.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object, with applied hour value</returns>
		public MonthlyRecurrenceBuilder ByHour(int hour) {
			SetStartHour(hour);
			return new MonthlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day of appointment occurrence.
		/// </summary>
		/// <param name="dayOfMonth">A positive integer corresponding to the day of month.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object, with applied day value</returns>
		public MonthlyRecurrenceBuilder ByDay(int dayOfMonth) {
			// Clearing WeekOfMonth makes the day-of-month rule active. The day is not
			// range-checked here.
			Info.WeekOfMonth = WeekOfMonth.None;
			Info.DayNumber = dayOfMonth;
			return new MonthlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day of appointment occurrence.
		/// </summary>
		/// <param name="weekDay">A value corresponding to the day of month.</param>
		/// <param name="dayNumber">A value corresponding to the day of month.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object, with applied day value</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MonthlyRecurrenceBuilder ByDay(WeekDays weekDay, WeekOfMonth dayNumber) { 
			Info.WeekDays = weekDay;
			Info.WeekOfMonth = dayNumber;
			return new MonthlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the specified day occurrence.
		/// </summary>
		/// <param name="dayOfWeek">A <see cref="System.DayOfWeek"/> value which defines the single day of week.</param>
		/// <param name="dayNumber">An integer which specifies the number of occurrence for the specified day of week.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object, with applied day value</returns>
		public MonthlyRecurrenceBuilder ByDay(DayOfWeek dayOfWeek, int dayNumber = 1) {
			// This throws for any value outside 1..5 before Info is touched, so a rejected call
			// leaves the pattern unchanged.
			CoerceDayNumber(dayNumber);
			Info.WeekDays = dayOfWeek.ToWeekDays();
			// The ordinal is cast straight to WeekOfMonth. For example, 2 with Tuesday means the
			// second Tuesday.
			Info.WeekOfMonth = ((WeekOfMonth)(dayNumber));
			return new MonthlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the month of appointment occurrence.
		/// </summary>
		/// <param name="month">A positive integer corresponding to the month.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilderLimited"/> object, with applied month value</returns>
		public MonthlyRecurrenceBuilderLimited ByMonth(int month) {
			// The pattern is pinned to Start's day of the month, and WeekOfMonth is cleared so
			// that day takes effect.
			Info.WeekOfMonth = XtraScheduler.WeekOfMonth.None;
			Info.DayNumber = Info.Start.Day;
			// This keeps year, day and time and replaces only the month. A day missing from the
			// target month makes the DateTime constructor throw; for example day 30 with month 2.
			DateTime start = new DateTime(Info.Start.Year, month, Info.Start.Day, Info.Start.Hour, 
				Info.Start.Minute, Info.Start.Second, Info.Start.Millisecond);
			// If the month is already past this year, the first occurrence moves to next year so
			// Start never goes earlier. For example, Start in October with ByMonth(3) gives March
			// of the next year.
			if (Info.Start.Month > month)
				start = start.AddYears(1);
			Info.Start = start;
			// Monthly with a periodicity of 12 repeats once a year in the chosen month. This
			// replaces any interval set earlier.
			Info.Periodicity = 12;
			return new MonthlyRecurrenceBuilderLimited(Info);
		}
	}
	/// <summary>
	/// Contains methods used to create a limited <see cref="IRecurrenceInfo"/> object for the monthly recurring appointment.
	/// </summary>
	/// <seealso cref="RecurrenceHourlyExtension"/>
	public class MonthlyRecurrenceBuilderLimited : RecurrenceBuilderBase {
		internal MonthlyRecurrenceBuilderLimited(IRecurrenceInfo info)
			: base(info) {
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the minute of appointment occurrence.
		/// </summary>
		/// <param name="minute">A positive integer corresponding to the minute</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object, with applied minute value</returns>
		public MonthlyRecurrenceBuilder ByMinute(int minute) {
			// These steps return the full monthly builder, so the chain can go back to methods
			// that the limited builder hides.
			SetStartMinute(minute);
			return new MonthlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the hour of appointment occurrence.
		/// </summary>
		/// <param name="hour">A positive integer corresponding to the hour.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object, with applied hour value</returns>
		public MonthlyRecurrenceBuilder ByHour(int hour) {
			SetStartHour(hour);
			return new MonthlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day of appointment occurrence.
		/// </summary>
		/// <param name="dayOfMonth">A positive integer corresponding to the day of month.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object, with applied day value</returns>
		public MonthlyRecurrenceBuilder ByDay(int dayOfMonth) {
			Info.WeekOfMonth = WeekOfMonth.None;
			Info.DayNumber = dayOfMonth;
			return new MonthlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day of appointment occurrence.
		/// </summary>
		/// <param name="weekDay">A value corresponding to the day of month.</param>
		/// <param name="dayNumber">A value corresponding to the day of month.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object, with applied day value</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MonthlyRecurrenceBuilder ByDay(WeekDays weekDay, WeekOfMonth dayNumber) {
			Info.WeekDays = weekDay;
			Info.WeekOfMonth = dayNumber;
			return new MonthlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the specified day occurrence.
		/// </summary>
		/// <param name="dayOfWeek">A <see cref="System.DayOfWeek"/> value which defines the single day of week.</param>
		/// <param name="dayNumber">An integer which specifies the number of occurrence for the specified day of week.</param>
		/// <returns>A <see cref="MonthlyRecurrenceBuilder"/> object, with applied day value</returns>
		public MonthlyRecurrenceBuilder ByDay(DayOfWeek dayOfWeek, int dayNumber = 1) {
			CoerceDayNumber(dayNumber);
			Info.WeekDays = dayOfWeek.ToWeekDays();
			Info.WeekOfMonth = ((WeekOfMonth)dayNumber);
			return new MonthlyRecurrenceBuilder(Info);
		}
	}
	/// <summary>
	/// Contains methods used to create an <see cref="IRecurrenceInfo"/> object for the yearly recurring appointment.
	/// </summary>
	/// <seealso cref="RecurrenceHourlyExtension"/>
	public class YearlyRecurrenceBuilder : RecurrenceBuilderBase {
		internal YearlyRecurrenceBuilder(IRecurrenceInfo info)
			: base(info) {
		}		
		/// <summary>
		/// Gets or sets an integer representing the time interval that must pass before the recurring appointment occurs again.
		/// </summary>
		/// <param name="interval">A positive integer corresponding to the interval.</param>
		/// <returns>A <see cref="YearlyRecurrenceBuilder"/> object, with applied interval value</returns>
		public YearlyRecurrenceBuilder Interval(int interval) {
			Info.Periodicity = interval;
			return new YearlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the minute of appointment occurrence.
		/// </summary>
		/// <param name="minute">A positive integer corresponding to the minute</param>
		/// <returns>A <see cref="YearlyRecurrenceBuilder"/> object, with applied minute value</returns>
		public YearlyRecurrenceBuilder ByMinute(int minute) {
			SetStartMinute(minute);
			return new YearlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the hour of appointment occurrence.
		/// </summary>
		/// <param name="hour">A positive integer corresponding to the hour.</param>
		/// <returns>A <see cref="YearlyRecurrenceBuilder"/> object, with applied hour value</returns>
		public YearlyRecurrenceBuilder ByHour(int hour) {
			SetStartHour(hour);
			return new YearlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day of appointment occurrence.
		/// </summary>
		/// <param name="month">A positive integer corresponding to the month.</param>
		/// <param name="dayOfMonth">A positive integer corresponding to the day of month.</param>
		/// <returns>A <see cref="YearlyRecurrenceBuilder"/> object, with applied date value</returns>
		public YearlyRecurrenceBuilder ByMonthDay(int month, int dayOfMonth) {
			// WeekOfMonth is cleared so the pattern picks the day by number. Neither month nor day
			// is range-checked here.
			Info.WeekOfMonth = WeekOfMonth.None;
			Info.Month = month;
			Info.DayNumber = dayOfMonth;
			return new YearlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the day of appointment occurrence.
		/// </summary>
		/// <param name="month">A value corresponding to the month.</param>
		/// <param name="weekDay">A value corresponding to the day of month.</param>
		/// <param name="dayNumber">A value corresponding to the day of month.</param>
		/// <returns>A <see cref="YearlyRecurrenceBuilder"/> object, with applied day value</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public YearlyRecurrenceBuilder ByMonthDay(int month, WeekDays weekDay, WeekOfMonth dayNumber) {
			Info.Month = month;
			Info.WeekDays = weekDay;
			Info.WeekOfMonth = dayNumber;
			return new YearlyRecurrenceBuilder(Info);
		}
		/// <summary>
		/// Gets or sets an integer corresponding to the specified day occurrence.
		/// </summary>
		/// <param name="month">A positive integer corresponding to the month.</param>
		/// <param name="dayNumber">An integer which specifies the number of occurrence for the specified day of week.</param>
		/// <param name="dayOfWeek">A <see cref="System.DayOfWeek"/> value which defines the single day of week.</param>
		/// <returns>A <see cref="YearlyRecurrenceBuilder"/> object, with applied day value</returns>
		public YearlyRecurrenceBuilder ByMonthDay(int month, DayOfWeek dayOfWeek, int dayNumber = 1) {
			CoerceDayNumber(dayNumber);
			Info.Month = month;
			Info.WeekDays = dayOfWeek.ToWeekDays();
			// For example, month 11, Thursday, 4 gives the fourth Thursday of November. The
			// ordinal is checked to be 1..5 first.
			Info.WeekOfMonth = ((WeekOfMonth)dayNumber);
			return new YearlyRecurrenceBuilder(Info);
		}
	}
	/// <summary>
	/// Every builder in one chain shares the same Info instance. Info is changed in place and never
	/// copied, so reusing a builder after chaining further sees the later changes.
	/// </summary>
	public abstract class RecurrenceBuilderBase {
		protected IRecurrenceInfo Info { get; private set; }
		protected RecurrenceBuilderBase(IRecurrenceInfo info) {
			Info = info;
		}
		/// <summary>
		/// Start is rebuilt from its parts, so its Kind is not passed to the new DateTime and comes
		/// out Unspecified.
		/// </summary>
		protected void SetStartMinute(int minute) {
			Info.Start = new DateTime(Info.Start.Year, Info.Start.Month, Info.Start.Day,
				Info.Start.Hour, minute, Info.Start.Second, Info.Start.Millisecond);
		}
		protected void SetStartHour(int hour) {
			Info.Start = new DateTime(Info.Start.Year, Info.Start.Month, Info.Start.Day,
				hour, Info.Start.Minute, Info.Start.Second, Info.Start.Millisecond);
		}
		/// <summary>
		/// This only validates and does not clamp, despite its name. It throws for any value
		/// outside 1..5.
		/// </summary>
		protected void CoerceDayNumber(int dayNumber) {
			if (dayNumber < 1 || dayNumber > 5)
				throw new ArgumentOutOfRangeException("Day number shoul be in the range from 1 to 5.");			
		}
		/// <summary>
		/// Completes building recurrence object.
		/// </summary>
		/// <returns>An <see cref="IRecurrenceInfo"/> object, fully supporting recurrence pattern
		/// which was defined using chaining methods.</returns>
		/// <example><para>In the following code, an appointment will have recurrence for each business day
		/// (assuming the work day is from 9:00 till 12:00) at 10:05.
		/// <code>
		///appointment.Start = new DateTime(2013, 4, 14, 10, 0, 0);
		///appointment.End = new DateTime(2013, 4, 14, 11, 0, 0);
		///appointment.RecurrenceInfo =
		///	RecurrenceBuilder.Daily(appointment.Start).ByDay(
		///		XtraScheduler.WeekDays.WorkDays).ByMinute(5).Build();
		/// </code></para>
		/// </example>
		public IRecurrenceInfo Build() {
			// This returns the same object the chain changed. Calling any builder from that chain
			// afterwards still changes the returned info.
			return Info;
		}
	}
}
