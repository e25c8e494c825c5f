using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Controllers.AutomationScheduler;

namespace SYVIRIO.Controllers.Scheduler
{
    /// <summary>
    /// Represents a scheduled software update task.
    /// </summary>
    public sealed class ScheduledTask
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public ScheduledTask()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="existing">object to copy data from</param>
        public ScheduledTask(ScheduledTask existing)
        {
            // Details and Schedule are copied into new instances so edits to the copy do not reach
            // the source; the remaining members are strings, bools, enums or a nullable Guid, so
            // assigning them is enough.
            Argument.NotNull(existing, "existing");

            AddAllSelectedToSoftwareUpdateGroup = existing.AddAllSelectedToSoftwareUpdateGroup;
            CatalogDownload = existing.CatalogDownload;
            UserDescription = existing.UserDescription;
            Details = (existing.Details == null) ? null : new ScheduledTaskDetails(existing.Details);
            Cve = existing.Cve;
            CveSourcePath = existing.CveSourcePath;
            Enabled = existing.Enabled;
            Filter = existing.Filter;
            // MarkedForDeletion is not copied, so a copy always starts unmarked.
            OwningConsoleMachineName = existing.OwningConsoleMachineName;
            OwningUserName = existing.OwningUserName;
            Publish = existing.Publish;
            PublishMetadataOnly = existing.PublishMetadataOnly;
            PublishRevisions = existing.PublishRevisions;
            Revision = existing.Revision;
            RunAsUseProxy = existing.RunAsUseProxy;
            RunAsUser = existing.RunAsUser;
            RunAsProxyUser = existing.RunAsProxyUser;
            RunAsSameCredentialsForProxy = existing.RunAsSameCredentialsForProxy;
            RunDisconnected = existing.RunDisconnected;
            // A null schedule stays null; any later read of ScheduleDescription on that copy
            // throws.
            Schedule = (existing.Schedule == null) ? null : new Schedule(existing.Schedule);
            SoftwareUpdateGroup = existing.SoftwareUpdateGroup;
            Synchronize = existing.Synchronize;
            TaskName = existing.TaskName;
            TaskType = existing.TaskType;
            UpdateApplications = existing.UpdateApplications;
            UseRecommendedProductsFilter = existing.UseRecommendedProductsFilter;
            UseIntune = existing.UseIntune;
            UseSccm = existing.UseSccm;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determine if this task has the same settings as another task (not the same task name or revision).
        /// </summary>
        /// <param name="other">task to compare to</param>
        /// <returns>true if the tasks are equivalent</returns>
        public bool IsEquivalent(ScheduledTask other)
        {
            // Owner, revision, catalog download, details, proxy flags and deletion mark are left
            // out of the comparison, so tasks that differ only in those count as equivalent.
            // TaskName is compared even though the summary says otherwise.
            Argument.NotNull(other, "other");

            return
                Cve == other.Cve &&
                string.Equals(CveSourcePath, other.CveSourcePath, StringComparison.Ordinal) &&
                Enabled == other.Enabled &&
                String.Equals(Filter, other.Filter, StringComparison.Ordinal) &&
                Publish == other.Publish &&
                PublishMetadataOnly == other.PublishMetadataOnly &&
                PublishRevisions == other.PublishRevisions &&
                RunDisconnected == other.RunDisconnected &&
                AddAllSelectedToSoftwareUpdateGroup == other.AddAllSelectedToSoftwareUpdateGroup &&
                UpdateApplications == other.UpdateApplications &&
                String.Equals(ScheduleDescription, other.ScheduleDescription, StringComparison.Ordinal) &&
                String.Equals(SoftwareUpdateGroupName, other.SoftwareUpdateGroupName, StringComparison.Ordinal) &&
                Synchronize == other.Synchronize &&
                String.Equals(TaskName, other.TaskName, StringComparison.Ordinal) &&
                String.Equals(UserDescription, other.UserDescription, StringComparison.Ordinal) &&
                String.Equals(RunAsProxyUser, other.RunAsProxyUser, StringComparison.Ordinal) &&
                String.Equals(RunAsUser, other.RunAsUser, StringComparison.Ordinal) &&
                (TaskType == other.TaskType) &&
                UseRecommendedProductsFilter == other.UseRecommendedProductsFilter &&
                UseSccm == other.UseSccm &&
                UseIntune == other.UseIntune;
        }

        /// <summary>
        /// Initializes a task from its XML representation.
        /// </summary>
        /// <param name="xmlString">XML serialized representation</param>
        /// <returns>task</returns>
        internal static ScheduledTask FromXml(string xmlString)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ScheduledTask));
            ScheduledTask task;

            using (StringReader r = new StringReader(xmlString))
            {
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                // A null resolver stops the reader from fetching external entities or DTDs while
                // the XML is parsed.
                xmlSettings.XmlResolver = null;

                using (XmlReader xmlReader = XmlReader.Create(r, xmlSettings))
                {
                    // Malformed XML or a different root element makes Deserialize throw
                    // InvalidOperationException; ignored members such as Revision and IsLocal are
                    // left at their defaults.
                    task = (ScheduledTask)serializer.Deserialize(xmlReader);
                }
            }

            return task;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether to add all detected updates to the selected software update group.
        /// </summary>
        public bool AddAllSelectedToSoftwareUpdateGroup { get; set; }

        /// <summary>
        /// Gets or sets whether to download catalogs.
        /// </summary>
        public bool CatalogDownload { get; set; }

        /// <summary>
        /// Gets or sets the user description.
        /// </summary>
        public string UserDescription { get; set; }

        /// <summary>
        /// Gets or sets whether to download CVE definitions.
        /// </summary>
        public bool Cve { get; set; }

        /// <summary>
        /// Gets or sets the path to the CVE files.
        /// </summary>
        public string CveSourcePath { get; set; }

        /// <summary>
        /// Gets the details for the task.
        /// </summary>
        public ScheduledTaskDetails Details { get; set; }

        /// <summary>
        /// Gets or sets whether this task is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets a filter of requested products to update.
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// Gets whether this task belongs to the local console.
        /// </summary>
        [XmlIgnore()]
        public bool IsLocal
        {
            // The comparison ignores case because machine names are case-insensitive; a null owner
            // never matches.
            get { return String.Equals(OwningConsoleMachineName, PropertiesController.FullyQualifiedMachineName, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Gets or sets whether this task is marked for deletion when saved.
        /// </summary>
        public bool MarkedForDeletion { get; set; }

        /// <summary>
        /// Gets or sets the fully qualified machine name of the console that owns this task.
        /// </summary>
        public string OwningConsoleMachineName { get; set; }

        /// <summary>
        /// Gets or sets the name of the user that owns this task.
        /// </summary>
        public string OwningUserName { get; set; }

        /// <summary>
        /// Gets or sets whether to publish to the WSUS server.
        /// </summary>
        public bool Publish { get; set; }

        /// <summary>
        /// Gets or sets whether to publish metadata only.
        /// </summary>
        public bool PublishMetadataOnly { get; set; }

        /// <summary>
        /// Gets or sets whether to publish revisions.
        /// </summary>
        public bool PublishRevisions { get; set; }

        /// <summary>
        /// Gets or sets the revision identifier.
        /// </summary>
        [XmlIgnore()]
        public Guid? Revision { get; set; }

        /// <summary>
        /// Gets or sets the credentials to use when connecting to the proxy.
        /// </summary>
        public string RunAsProxyUser { get; set; }

        public bool RunAsSameCredentialsForProxy { get; set; }

        /// <summary>
        /// Gets or sets whether to use a proxy.
        /// </summary>
        public bool RunAsUseProxy{ get; set; }

        /// <summary>
        /// Gets or sets the credentials to use when connecting to Microsoft Update.
        /// </summary>
        public string RunAsUser { get; set; }

        /// <summary>
        /// Gets or sets whether to run disconnected from Microsoft Update and use local backup files.
        /// </summary>
        public bool RunDisconnected { get; set; }

        /// <summary>
        /// Gets or sets the schedule for this task.
        /// </summary>
        public Schedule Schedule { get; set; }

        /// <summary>
        /// Gets the schedule description.
        /// </summary>
        public string ScheduleDescription
        {
            // ScheduleDescription has a getter only, so XmlSerializer does not write it, and
            // reading it throws when Schedule is null.
            get { return Schedule.IntervalSummary; }
        }

        /// <summary>
        /// Gets or sets the software update group name.
        /// </summary>
        public string SoftwareUpdateGroup { get; set; }

        /// <summary>
        /// Gets the software update group name without the category prefix.
        /// </summary>
        public string SoftwareUpdateGroupName
        {
            get
            {
                if (String.IsNullOrEmpty(SoftwareUpdateGroup))
                    return String.Empty;

                // The value is expected in "category,name" form; only the first comma splits, so
                // "Cat,My,Group" yields "My,Group".
                int commaPos = SoftwareUpdateGroup.IndexOf(',');

                // No comma, or a comma in the first position with an empty category, both yield an
                // empty name rather than the whole string.
                if (commaPos <= 0)
                    return String.Empty;

                return SoftwareUpdateGroup.Substring(commaPos + 1);
            }
        }

        /// <summary>
        /// Gets or sets whether to synchronize from Microsoft Update.
        /// </summary>
        public bool Synchronize { get; set; }

        /// <summary>
        /// Gets or sets the task name.
        /// </summary>
        public string TaskName { get; set; }

        /// <summary>
        /// Gets or sets the task type.
        /// </summary>
        public TaskType TaskType { get; set; }

        /// <summary>
        /// Gets or sets whether to apply updates to the local registered applications.
        /// </summary>
        public bool UpdateApplications { get; set; }

        /// <summary>
        /// Gets or sets whether to use the recommended products filter.
        /// </summary>
        public bool UseRecommendedProductsFilter { get; set; }

        /// <summary>
        /// Gets or sets whether to add updates to Intune.
        /// </summary>
        public bool UseIntune { get; set; }

        /// <summary>
        /// Gets or sets whether to add updates to SCCM.
        /// </summary>
        public bool UseSccm { get; set; }

        #endregion
    }
}
