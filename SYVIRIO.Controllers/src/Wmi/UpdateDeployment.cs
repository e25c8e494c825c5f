namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A deployment of updates to a collection, as the calendar shows it.
    /// </summary>
    public sealed class UpdateDeployment
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string CollectionName { get; set; }

        /// <summary>
        /// The site's schedule token string, or null when the deployment has none.
        /// </summary>
        public string Schedule { get; set; }

        /// <summary>
        /// The last run time in DMTF form (automatic deployment rules only).
        /// </summary>
        public string LastRunTime { get; set; }

        public bool IsAutoDeployment { get; set; }

        public bool Enabled { get; set; }
    }
}
