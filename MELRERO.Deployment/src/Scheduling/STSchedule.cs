using System;
using System.Linq;
using MELRERO.Core;
using MELRERO.Deployment.Properties;

namespace MELRERO.Deployment.Scheduling
{
	/// <summary>
	///   This class represents a schedule in the native job scheduler format.
	/// </summary>
	public sealed class STSchedule
	{
		/// <summary>
		///   The day of month to run if <see cref="RunType" /> is
		///   <see cref="STScheduleRunType.RecurringMonthlyByDate" />.
		/// </summary>
		private int _day;

		/// <summary>
		///   Underlying value for <see cref="DaysToRun" />.
		/// </summary>
		private int _daysToRun;

		/// <summary>
		///   Underlying value for <see cref="Duration" />.
		/// </summary>
		private int _duration;

		/// <summary>
		///   Underlying value for <see cref="Interval" />.
		/// </summary>
		private int _interval;

		/// <summary>
		///   Underlying value for <see cref="MonthlyDayOfWeek" />.
		/// </summary>
		private int _monthlyDayOfWeek;

		/// <summary>
		///   Underlying value for <see cref="MonthlyWeek" />.
		/// </summary>
		private STScheduleWeekOfMonth _monthlyWeek;

		/// <summary>
		///   Underlying value for <see cref="RunDateTime" />.
		/// </summary>
		private DateTime _runTime;

		/// <summary>
		///   Underlying value for <see cref="RunType" />.
		/// </summary>
		private STScheduleRunType _runType;

		/// <summary>
		///   Gets or sets the day of month to run if running on a monthly schedule by date.
		/// </summary>
		public int Day
		{
			get => _day;
			set => _day = value;
		}

		/// <summary>
		///   Gets or sets a bitmask representing the days to run a job.
		///   If set to bit 0 (least significant), jobs will run on day 0 (Sunday)
		///   If set to bit 3 (decimal 8), jobs will run on day 3 (Wednesday)
		///   Determines which days to run jobs if running on a monthly schedule.
		/// </summary>
		public int DaysToRun
		{
			get => _daysToRun;
			set => _daysToRun = value;
		}

		/// <summary>
		///   Gets or sets the duration of the run from NOON in minutes.
		///   Currently not in use.
		/// </summary>
		public int Duration
		{
			get => _duration;
			set => _duration = value;
		}

		/// <summary>
		///   Gets or sets the interval of time to run the task.
		///   Output of this value varies depending on the <see cref="RunType" />.
		/// </summary>
		public int Interval
		{
			get => _interval;
			set => _interval = value;
		}

		/// <summary>
		///   Gets or sets the day of week to run if running on a monthly schedule.
		/// </summary>
		public int MonthlyDayOfWeek
		{
			get => _monthlyDayOfWeek;
			set => _monthlyDayOfWeek = value;
		}

		/// <summary>
		///   Gets or sets the <see cref="STScheduleWeekOfMonth" /> to run of month.
		/// </summary>
		public STScheduleWeekOfMonth MonthlyWeek
		{
			get => _monthlyWeek;
			set => _monthlyWeek = value;
		}

		/// <summary>
		///   Gets or sets the <see cref="DateTime" /> at which to run when
		///   <see cref="RunType" /> is <see cref="STScheduleRunType.OnceAtScheduledTimeLocal" />
		///   or <see cref="STScheduleRunType.OnceAtScheduledTimeUtc" />.
		/// </summary>
		public DateTime RunDateTime
		{
			get => _runTime;
			set => _runTime = value;
		}

		/// <summary>
		///   Gets or sets the type of <see cref="RunType" />.
		/// </summary>
		public STScheduleRunType RunType
		{
			get => _runType;
			set => _runType = value;
		}

		/// <summary>
		///   Converts a <see cref="CalvavexSchedule" /> to a <see cref="STSchedule" />.
		/// </summary>
		/// <param name="managedSchedule">The managed schedule.</param>
		public static STSchedule CreateFromManagedSchedule(
			CalvavexSchedule managedSchedule)
		{
			Argument.NotNull(managedSchedule, nameof(managedSchedule));

			var toReturn = new STSchedule();

			// Each weekday sets bit (int)day, so Sunday is bit 0 and Wednesday is bit 3. Sunday
			// plus Wednesday gives 1 | 8 = 9, and an empty collection gives 0.
			var daysToRun = managedSchedule.DaysToRun.Aggregate(0,
				(current, dow) => current | (1 << (int)dow));
			toReturn.DaysToRun = daysToRun;

			switch (managedSchedule.RunType)
			{
				// The once-only types copy RunOnceAt as it is. For immediate and next-boot runs
				// that is default(DateTime).
				case ScheduleRunType.OnceImmediately:
					toReturn.RunType = STScheduleRunType.OnceImmediately;
					toReturn.RunDateTime = managedSchedule.RunOnceAt;
					break;
				case ScheduleRunType.OnceAtNextBoot:
					toReturn.RunType = STScheduleRunType.OnceAtNextBoot;
					toReturn.RunDateTime = managedSchedule.RunOnceAt;
					break;
				case ScheduleRunType.OnceAtScheduledTimeUtc:
					toReturn.RunType = STScheduleRunType.OnceAtScheduledTimeUtc;
					toReturn.RunDateTime = managedSchedule.RunOnceAt;
					break;
				case ScheduleRunType.OnceAtScheduledTimeLocal:
					toReturn.RunType = STScheduleRunType.OnceAtScheduledTimeLocal;
					toReturn.RunDateTime = managedSchedule.RunOnceAt;
					break;
				case ScheduleRunType.RecurringNotMonthly:
					// This uses today's local date plus the time of day, so the result depends on
					// the day the conversion runs.
					toReturn.RunDateTime = DateTime.Today + managedSchedule.RunRecurringAt;
					// Intervals under one day become whole minutes, truncated. For example, 90
					// seconds gives Interval 1, and zero gives 0.
					if (managedSchedule.RecurrenceInterval < TimeSpan.FromDays(1))
					{
						toReturn.RunType = STScheduleRunType.RecurringEveryNMinutes;
						toReturn.Interval = (int)managedSchedule.RecurrenceInterval.TotalMinutes;
					}
					else
					{
						toReturn.RunDateTime = DateTime.Today + managedSchedule.RunRecurringAt;
						// Only whole days count, so 1 day 12 hours gives 1. For example, 14 days
						// gives RecurringEveryNWeeks with Interval 2, and 10 days gives
						// RecurringEveryNDays with Interval 10.
						var intervalDays = managedSchedule.RecurrenceInterval.Days;
						if (intervalDays % 7 == 0)
						{
							toReturn.RunType = STScheduleRunType.RecurringEveryNWeeks;
							toReturn.Interval = intervalDays / 7;
						}
						else
						{
							toReturn.RunType = STScheduleRunType.RecurringEveryNDays;
							toReturn.Interval = intervalDays;
						}
					}

					break;
				case ScheduleRunType.RecurringMonthlyByDate:
					toReturn.RunType = STScheduleRunType.RecurringMonthlyByDate;
					// Day takes the whole-day part of the offset, so 14.03:00:00 gives 14.
					toReturn.Day = managedSchedule.RunRecurringAt.Days;
					var today = DateTime.Today;
					var firstMidnight = new DateTime(today.Year, today.Month, 1);
					// The last day of the previous month plus n days lands on day n of this month.
					// For example, an offset of 14.03:00:00 converted in March gives 14 March at
					// 03:00.
					toReturn.RunDateTime = firstMidnight.AddDays(-1d) +
					                       managedSchedule.RunRecurringAt;
					break;
				case ScheduleRunType.RecurringMonthlyByDayWeek:
					toReturn.RunType = STScheduleRunType.RecurringMonthlyByDayWeek;
					// This receives the whole weekday bitmask computed above, not a single day
					// number.
					toReturn.MonthlyDayOfWeek = toReturn.DaysToRun;
					// The cast maps by underlying number, so both week-of-month enums must keep
					// matching values.
					toReturn.MonthlyWeek = (STScheduleWeekOfMonth)managedSchedule.MonthlyWeek;
					toReturn.Interval = managedSchedule.IntervalDays;
					today = DateTime.Today;
					// Only hours, minutes and seconds are kept, on the first of the current month.
					// Any whole-day part of RunRecurringAt is dropped.
					toReturn.RunDateTime = new DateTime(
						today.Year,
						today.Month,
						1,
						managedSchedule.RunRecurringAt.Hours,
						managedSchedule.RunRecurringAt.Minutes,
						managedSchedule.RunRecurringAt.Seconds
					);
					break;
				default:
					// Any run type not listed above throws, including integers cast to
					// ScheduleRunType outside its defined values.
					throw new ArgumentOutOfRangeException(nameof(managedSchedule), managedSchedule.RunType, Resources.UnsupportedRunType);
			}

			return toReturn;
		}
	}
}
