namespace MELRERO.Deployment.Scheduling
{
	/// <summary>
	/// Specifies the account used to execute a job.
	/// </summary>
	public enum ScheduleRunAccount
	{
		/// <summary>
		/// Job will be executed as the LocalSystem account.
		/// </summary>
		LocalSystem,
		/// <summary>
		/// Job will be executed as the LocalService account.
		/// </summary>
		LocalService,
		/// <summary>
		/// Job will be executed as the NetworkService account.
		/// </summary>
		NetworkService,
		/// <summary>
		/// Job will be executed using thee specified credentials.
		/// </summary>
		SpecifiedUser
	}
}
