namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
    /// <summary>
    /// Values are not consecutive; 2 and 4 are skipped.
    /// </summary>
    public enum TaskLogOnType
    {
        None = 0,
        Password = 1,
        InteractiveToken = 3,
        /// <summary>
        /// Used for the System or LocalSystem account
        /// </summary>
        ServiceAccount = 5,
        
    }
}
