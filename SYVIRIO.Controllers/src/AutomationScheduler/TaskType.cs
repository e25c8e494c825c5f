namespace SYVIRIO.Controllers.AutomationScheduler
{
    /// <summary>
    /// The type of task to schedule.
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// None is the default for unset tasks.
        /// </summary>
        None,
        Cve,
        RecommendedProducts,
        Custom,
        UpdateImportedApplications,
        RefreshComplete,

        /// <summary>
        /// The names the automation dialogs use.
        /// </summary>
        Automation = Custom,
        CVE = Cve,
        UpdateApplications = UpdateImportedApplications
    }
}
