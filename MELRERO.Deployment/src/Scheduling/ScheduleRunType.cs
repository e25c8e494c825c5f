namespace MELRERO.Deployment.Scheduling
{
	/// <summary>
	///   Identifies a schedule type.
	/// </summary>
	public enum ScheduleRunType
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
		///   Run based on an interval that occurs more than once monthly.
		/// </summary>
		RecurringNotMonthly,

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
