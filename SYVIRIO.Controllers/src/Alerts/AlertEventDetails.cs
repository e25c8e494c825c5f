namespace SYVIRIO.Controllers.Alerts
{
    using System;

    using Controllers.AutomationScheduler;

    /// <summary>
    /// Serializable payload of additional details about events.
    /// </summary>
    public sealed class AlertEventDetails
    {
        #region Private fields

        // The description of this alert event.
        private string _alertDescription;

        // The list of published CVE identifiers (if applicable).
        private string _cveIds;

        // The name of any automation task (if applicable).
        private string _taskName;

        // The type of the automation task (if applicable).
        private TaskType _taskType;

        #endregion

        #region Constructors

        public AlertEventDetails()
        {
        }

        /// <summary>
        /// Plain events pass empty strings and TaskType.None here. Only publication events fill in
        /// the task and CVE values.
        /// </summary>
        public AlertEventDetails(string alertDescription, string taskName, TaskType taskType, string cveIds)
        {
            _alertDescription = alertDescription;
            _taskName = taskName;
            _taskType = taskType;
            _cveIds = cveIds;
        }

        #endregion

        #region Public properties

        public string AlertDescription
        {
            get { return _alertDescription; }
            set { _alertDescription = value; }
        }

        /// <summary>
        /// The CVE identifiers are held as one string exactly as given by the caller and are not
        /// split or checked.
        /// </summary>
        public string CveIds
        {
            get { return _cveIds; }
            set { _cveIds = value; }
        }

        public string TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }

        public TaskType TaskType
        {
            get { return _taskType; }
            set { _taskType = value; }
        }

        #endregion
    }
}
