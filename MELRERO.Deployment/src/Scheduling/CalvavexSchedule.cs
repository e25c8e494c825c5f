using System;
using System.Collections.Generic;
using MELRERO.Core;
using MELRERO.Deployment.Properties;

namespace MELRERO.Deployment.Scheduling
{
	/// <summary>
	///   Represents a schedule for jobs.
	/// </summary>
	[Serializable]
	public sealed class CalvavexSchedule
	{
		/// <summary>
		///   Underlying value for <see cref="DaysToRun" />.
		/// </summary>
		private readonly DayOfWeek[] _daysToRun;

		/// <summary>
		///   Underlying value for <see cref="IntervalDays" />.
		/// </summary>
		private readonly int _intervalDays;

		/// <summary>
		///   Underlying value for <see cref="MonthlyWeek" />.
		/// </summary>
		private readonly ScheduleWeekOfMonth _monthlyWeek;

		/// <summary>
		///   Underlying value for <see cref="RecurrenceInterval" />.
		/// </summary>
		private readonly TimeSpan _recurrenceInterval;

		/// <summary>
		///   Underlying value for <see cref="RunOnceAt" />.
		/// </summary>
		private readonly DateTime _runOnceAt;

		/// <summary>
		///   Underlying value for <see cref="RunRecurringAt" />.
		/// </summary>
		private readonly TimeSpan _runRecurringAt;

		/// <summary>
		///   Underlying value for <see cref="RunType" />.
		/// </summary>
		private readonly ScheduleRunType _runType;

		/// <summary>
		///   Initializes a new instance of the <see cref="CalvavexSchedule" /> class.
		///   The run should occur as soon as possible.
		/// </summary>
		/// <param name="immediateOrNextBoot">The run type to use</param>
		private CalvavexSchedule(ScheduleRunType immediateOrNextBoot)
		{
			// Immediate and next-boot runs carry no time, so RunOnceAt stays default(DateTime).
			_runType = immediateOrNextBoot;
			// This is an empty array, never null, so DaysToRun can always be enumerated and
			// converts to a day mask of 0.
			_daysToRun = Array.Empty<DayOfWeek>();
			_recurrenceInterval = TimeSpan.Zero;
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="CalvavexSchedule" /> class.
		///   The run should occur 1 time at the scheduled time.
		/// </summary>
		/// <param name="localOrUtc">The run type to use.</param>
		/// <param name="runOnceAt">The times at which to run.</param>
		private CalvavexSchedule(ScheduleRunType localOrUtc, DateTime runOnceAt)
		{
			// The caller chooses the Local or Utc run type. runOnceAt is stored unchanged, with no
			// conversion between the two.
			_runType = localOrUtc;
			_runOnceAt = runOnceAt;
			_daysToRun = Array.Empty<DayOfWeek>();
			_recurrenceInterval = TimeSpan.Zero;
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="CalvavexSchedule" /> class.
		///   The run should occur once monthly by day-week.
		/// </summary>
		/// <param name="timeOfDay">The time of day relative to midnight.</param>
		/// <param name="daysToRun">The days during which to run.</param>
		/// <param name="monthlyWeek">The week in which to run.</param>
		private CalvavexSchedule(TimeSpan timeOfDay, DayOfWeek[] daysToRun,
			ScheduleWeekOfMonth monthlyWeek)
		{
			// This overload leaves IntervalDays at 0 and RunOnceAt at default(DateTime).
			_runType = ScheduleRunType.RecurringMonthlyByDayWeek;
			_recurrenceInterval = TimeSpan.Zero;

			_runRecurringAt = timeOfDay;
			// The caller's array is stored by reference and exposed through DaysToRun, so later
			// changes to that array show through here.
			_daysToRun = daysToRun;
			_monthlyWeek = monthlyWeek;
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="CalvavexSchedule" /> class.
		///   The run should occur once monthly by day-week.
		/// </summary>
		/// <param name="timeOfDay">The time of day relative to midnight.</param>
		/// <param name="daysToRun">The days during which to run.</param>
		/// <param name="monthlyWeek">The week in which to run.</param>
		/// <param name="intervalDays">The number of days to add to the day-week.</param>
		private CalvavexSchedule(TimeSpan timeOfDay, DayOfWeek[] daysToRun,
			ScheduleWeekOfMonth monthlyWeek, int intervalDays)
		{
			_runType = ScheduleRunType.RecurringMonthlyByDayWeek;
			_recurrenceInterval = TimeSpan.Zero;

			_runRecurringAt = timeOfDay;
			_daysToRun = daysToRun;
			_monthlyWeek = monthlyWeek;
			// The plus-days value is passed unchanged to STSchedule.Interval during conversion.
			_intervalDays = intervalDays;
		}

		/// <summary>
		///   Run at regular intervals.
		/// </summary>
		/// <param name="howOften">How often to run.</param>
		/// <param name="timeOfDay">The time of day to run during.</param>
		/// <param name="daysAllowed">The days during which to allow running.</param>
		private CalvavexSchedule(TimeSpan howOften, TimeSpan timeOfDay, DayOfWeek[] daysAllowed)
		{
			// RecurrenceInterval is non-zero only for this run type; every other constructor sets
			// it to zero.
			_runType = ScheduleRunType.RecurringNotMonthly;
			_recurrenceInterval = howOften;
			_runRecurringAt = timeOfDay;
			_daysToRun = daysAllowed;
		}

		/// <summary>
		///   Run at regular intervals.
		/// </summary>
		/// <param name="fromFirstMidnight">How long after the first day of the month to run.</param>
		private CalvavexSchedule(TimeSpan fromFirstMidnight)
		{
			_runType = ScheduleRunType.RecurringMonthlyByDate;
			// The offset holds both day and time. For example, 14.03:00:00 means 14 days and 3
			// hours after the reference midnight.
			_runRecurringAt = fromFirstMidnight;
			_recurrenceInterval = TimeSpan.Zero;
			// By-date schedules allow all seven weekdays, so the converted day mask is bits 0 to
			// 6, which is 127.
			_daysToRun = (DayOfWeek[])Enum.GetValues(typeof(DayOfWeek));
		}

		/// <summary>
		///   Gets a collection of <see cref="DayOfWeek" /> values to run during.
		/// </summary>
		public ICollection<DayOfWeek> DaysToRun => _daysToRun;

		/// <summary>
		///   Gets the interval of days to run if a
		///   <see cref="ScheduleRunType.RecurringMonthlyByDayWeek" />.
		/// </summary>
		public int IntervalDays => _intervalDays;

		/// <summary>
		///   Gets the <see cref="ScheduleWeekOfMonth" /> to use when running on
		///   <see cref="ScheduleRunType.RecurringMonthlyByDayWeek" />.
		/// </summary>
		public ScheduleWeekOfMonth MonthlyWeek => _monthlyWeek;

		/// <summary>
		///   Gets the time interval between runs.
		///   Must be provided for <see cref="ScheduleRunType.RecurringNotMonthly" />.
		/// </summary>
		public TimeSpan RecurrenceInterval => _recurrenceInterval;

		/// <summary>
		///   Gets the date/time when to run if <see cref="RunType" /> is
		///   <see cref="ScheduleRunType.OnceAtScheduledTimeLocal" /> or
		///   <see cref="ScheduleRunType.OnceAtScheduledTimeUtc" />.
		/// </summary>
		public DateTime RunOnceAt => _runOnceAt;

		/// <summary>
		///   Gets the time relative to midnight timer when to run if
		///   <see cref="RunType" /> is <see cref="ScheduleRunType.RecurringNotMonthly" />.
		/// </summary>
		public TimeSpan RunRecurringAt => _runRecurringAt;

		/// <summary>
		///   Gets the type of schedule for this instance.
		/// </summary>
		public ScheduleRunType RunType => _runType;

		/// <summary>
		///   Creates an instance when <see cref="RunType" /> is
		///   <see cref="ScheduleRunType.RecurringMonthlyByDate" />.
		/// </summary>
		/// <param name="fromFirstMidnight">The time of the day from midnight on the first of the month to run the jobs.</param>
		public static CalvavexSchedule CreateRecurringMonthlyByDate(TimeSpan fromFirstMidnight)
		{
			// The bound is inclusive: exactly 31 days passes, and 31 days plus one tick throws.
			if (fromFirstMidnight > TimeSpan.FromDays(31))
				throw new ArgumentOutOfRangeException(
					nameof(fromFirstMidnight),
					fromFirstMidnight,
					Resources.CannotBeLongerThanMonth);

			return new CalvavexSchedule(fromFirstMidnight);
		}

		/// <summary>
		///   Creates an instance when <see cref="RunType" /> is
		///   <see cref="ScheduleRunType.RecurringMonthlyByDayWeek" />
		/// </summary>
		/// <param name="timeOfDay">The time of the day from midnight to run the jobs.</param>
		/// <param name="daysToRun">The days to run the jobs.</param>
		/// <param name="monthlyWeek">The week in the month in which to run the jobs.</param>
		public static CalvavexSchedule CreateRecurringMonthlyByDayWeek(TimeSpan timeOfDay,
			DayOfWeek[] daysToRun, ScheduleWeekOfMonth monthlyWeek)
		{
			// At least one weekday is required. Null and empty arrays both throw with the same
			// message.
			Argument.NotNullOrEmpty(daysToRun, nameof(daysToRun),
				Resources.MustBeAtLeastOneDayOfWeek);
			// The bound is inclusive, so 1.00:00:00 is accepted as a time of day.
			if (timeOfDay > TimeSpan.FromDays(1))
				throw new ArgumentOutOfRangeException(nameof(timeOfDay), timeOfDay,
					Resources.InvalidTimeOfDay);

			return new CalvavexSchedule(timeOfDay, daysToRun, monthlyWeek);
		}

		/// <summary>
		///   Creates an instance when <see cref="RunType" /> is
		///   <see cref="ScheduleRunType.RecurringMonthlyByDayWeek" />
		/// </summary>
		/// <param name="timeOfDay">The time of the day from midnight to run the jobs.</param>
		/// <param name="daysToRun">The days to run the jobs.</param>
		/// <param name="monthlyWeek">The week in the month in which to run the jobs.</param>
		/// <param name="plusXDays">The plus x Days.</param>
		public static CalvavexSchedule CreateRecurringMonthlyByDayWeekPlusXDays(TimeSpan timeOfDay,
			DayOfWeek[] daysToRun, ScheduleWeekOfMonth monthlyWeek, int plusXDays)
		{
			// These are the same checks as the overload without plus-days. The plus-days count
			// itself is not checked.
			Argument.NotNullOrEmpty(daysToRun, nameof(daysToRun),
				Resources.MustBeAtLeastOneDayOfWeek);
			if (timeOfDay > TimeSpan.FromDays(1))
				throw new ArgumentOutOfRangeException(nameof(timeOfDay), timeOfDay,
					Resources.InvalidTimeOfDay);

			return new CalvavexSchedule(timeOfDay, daysToRun, monthlyWeek, plusXDays);
		}

		/// <summary>
		///   Creates an instance when <see cref="RunType" /> is
		///   <see cref="ScheduleRunType.RecurringNotMonthly" />
		/// </summary>
		/// <param name="recurrenceInterval">The amount of time to pass before running the jobs again.</param>
		/// <param name="timeOfDay">The time of day in relation to Midnight to run the jobs.</param>
		/// <param name="daysToRun">The days on which to allow the jobs to run.</param>
		public static CalvavexSchedule CreateRecurringNotMonthly(TimeSpan recurrenceInterval,
			TimeSpan timeOfDay, DayOfWeek[] daysToRun)
		{
			// recurrenceInterval is not range-checked here. STSchedule chooses minutes, days or
			// weeks from its size.
			Argument.NotNullOrEmpty(daysToRun, nameof(daysToRun),
				Resources.MustBeAtLeastOneDayOfWeek);
			if (timeOfDay > TimeSpan.FromDays(1))
				throw new ArgumentOutOfRangeException(nameof(timeOfDay), timeOfDay,
					Resources.InvalidTimeOfDay);

			return new CalvavexSchedule(recurrenceInterval, timeOfDay, daysToRun);
		}
		/// <summary>
		///   Creates an instance when <see cref="RunType" /> is
		///   <see cref="ScheduleRunType.OnceAtNextBoot" />.
		/// </summary>
		public static CalvavexSchedule CreateRunAtNextBoot() => new CalvavexSchedule(ScheduleRunType.OnceAtNextBoot);
	
		/// <summary>
		///   Creates an instance when <see cref="RunType" /> is
		///   <see cref="ScheduleRunType.OnceImmediately" />.
		/// </summary>
		public static CalvavexSchedule CreateRunImmediate() => new CalvavexSchedule(ScheduleRunType.OnceImmediately);
	
		/// <summary>
		///   Creates an instance when <see cref="RunType" /> is
		///   <see cref="ScheduleRunType.OnceAtScheduledTimeLocal" />.
		/// </summary>
		/// <param name="runOnceAt">The date/time offset in local time zone when the schedule should run.</param>
		public static CalvavexSchedule CreateRunOnceAtLocal(DateTime runOnceAt)
		{
			// Only the DateTime.MinValue and DateTime.MaxValue extremes are rejected. The value's
			// Kind is not inspected.
			if (runOnceAt == DateTime.MinValue || runOnceAt == DateTime.MaxValue)
				throw new ArgumentOutOfRangeException(nameof(runOnceAt),
					runOnceAt,
					Resources.InvalidDateTime);

			return new CalvavexSchedule(ScheduleRunType.OnceAtScheduledTimeLocal, runOnceAt);
		}

		/// <summary>
		///   Creates an instance when <see cref="RunType" /> is
		///   <see cref="ScheduleRunType.OnceAtScheduledTimeUtc" />.
		/// </summary>
		public static CalvavexSchedule CreateRunOnceAtUtc(DateTime runOnceAt)
		{
			// Only the two extremes are rejected, as in the local variant. The value's Kind is not
			// inspected.
			if (runOnceAt == DateTime.MinValue || runOnceAt == DateTime.MaxValue)
				throw new ArgumentOutOfRangeException(nameof(runOnceAt),
					runOnceAt,
					Resources.InvalidDateTime);

			return new CalvavexSchedule(ScheduleRunType.OnceAtScheduledTimeUtc, runOnceAt);
		}
	}
}
