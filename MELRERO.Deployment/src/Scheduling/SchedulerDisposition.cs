namespace MELRERO.Deployment.Scheduling
{
    /// <summary>
    /// Describes the various dispositions for the scheduler
    /// 
    /// Naming convention here is that the enumeration values must match exactly
    /// equivalent enumerations within patch engines
    /// </summary>
    public enum SchedulerDisposition
    {
        /// <summary>
        /// Only None is numbered; the rest follow as 1, 2 and 3, so inserting a member shifts every
        /// later value.
        /// </summary>
        None = 0,
        LeaveRunning,
        StopScheduler,
        RemoveScheduler
    }
}
