namespace MELRERO.Deployment.Scheduling
{
	/// <summary>
	///   Identifies a schedule type.
	/// </summary>
	public enum STScheduleRunType
	{
		/// <summary>
		///   Run once when the schedule is created.
		/// </summary>
		OnceImmediately,

		/// <summary>
		///   Run once at the next boot of the target machine.
		/// </summary>
		OnceAtNextBoot,

		/// <summary>
		///   Run once at the scheduled time in UTC.
		/// </summary>
		OnceAtScheduledTimeUtc,

		/// <summary>
		///   Run once at the scheduled time in local time.
		/// </summary>
		OnceAtScheduledTimeLocal,

		/// <summary>
		///   Run every N seconds.
		/// </summary>
		RecurringEveryNSeconds,

		/// <summary>
		///   Run every N minutes.
		/// </summary>
		RecurringEveryNMinutes,

		/// <summary>
		///   Run every N hours.
		/// </summary>
		RecurringEveryNHours,

		/// <summary>
		///   Run every N days.
		/// </summary>
		RecurringEveryNDays,

		/// <summary>
		///   Run every N weeks.
		/// </summary>
		RecurringEveryNWeeks,

		/// <summary>
		///   Run once per month on a particular date and time offset from Midnight.
		/// </summary>
		RecurringMonthlyByDate,

		/// <summary>
		///   Run once per month on a day of week / week of month combination.
		/// </summary>
		RecurringMonthlyByDayWeek		
	}
}
