namespace MELRERO.Deployment.Scheduling
{
    /// <summary>
    /// Describes the various dispositions for the scheduler
    /// 
    /// Naming convention here is that the enumeration values must match exactly
    /// equivalent enumerations within patch engines
    /// </summary>
    public enum CalvavexSchedulerDisposition
    {
        /// <summary>
        /// Same numbering as SchedulerDisposition, with later members implied as 1, 2 and 3;
        /// reordering breaks the match with patch engines.
        /// </summary>
        None = 0,
        LeaveRunning,
        StopScheduler,
        RemoveScheduler,
        Execute
    }
}
