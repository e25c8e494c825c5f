/*
 * Models one scheduled task for the data migration tool and moves it to and from XML. A task is
 * built in one of three ways: from settings data, where it is flagged legacy and named after its
 * owner; by copying another task; or empty through XmlSerializer in FromXml. Read-only derived
 * properties turn the schedule and the update-group string into text, and IsEquivalent compares
 * that text. Properties marked XmlIgnore are not in the XML, so callers set them after
 * deserializing.
 */
using System;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
    #region classes

    public sealed class ScheduledTask
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. FromXml and the controller's
        /// loaders create tasks through it, and every property keeps its default until the XML
        /// fills it.
        /// </summary>
        public ScheduledTask() { }

        /// <summary>
        /// Create a new dialog scheduled Task
        /// </summary>
        /// <param name="settingsData"></param>
        public ScheduledTask(SettingsData settingsData)
        {
            settingsData.NotNull("settingsData");

            CatalogDownload = settingsData.ScheduleCatalogDownload;
            Enabled = settingsData.ScheduleEnabled;
            Filter = settingsData.ScheduledFilter;
            IsShared = settingsData.IsSharedSettingsEnabled;
            OwningConsoleMachineName = settingsData.OwningConsoleMachineName;
            OwningUserName = settingsData.OwningUserName;
            Publish = settingsData.SchedulePublication;
            PublishRevisions = settingsData.RevisionsPeriodicJobOption;
            Revision = settingsData.SharedSettingRevision;
            RunAsProxyUser = settingsData.ScheduledRunAsProxyUser;
            RunAsSameCredentialsForProxy = settingsData.ScheduledRunAsSameCredentialsForProxy;
            RunAsUseProxy = settingsData.ScheduledRunAsUseProxy;
            RunAsUser = settingsData.ScheduledRunAsUser;
            RunDisconnected = settingsData.ScheduleRunDisconnected;
            Schedule = settingsData.Schedule;
            SoftwareUpdateGroup = settingsData.ScheduleSoftwareUpdateGroup;
            Synchronize = settingsData.ScheduleSynchronization;
            // Falls back to the current user's full name when the settings carry no owner. For
            // example, an empty OwningUserName yields RecurringTaskName, a dot, then the formatted
            // current user name.
            var username = string.IsNullOrEmpty(settingsData.OwningUserName) ? PropertiesController.FullCurrentUserName : settingsData.OwningUserName;
            TaskName = Branded.RecurringTaskName + '.' + MigrationUtilities.FormatAccountName(username);
            // Tasks built from settings data are flagged legacy, which makes the controller's
            // DeleteTask remove them through DeleteLegacyTask rather than by name.
            IsLegacyTask = true;
            PublishMetadataOnly = false;
        }

        /// <summary>
        /// Create a copy of an existing Task
        /// </summary>
        /// <param name="existing"></param>
        public ScheduledTask(ScheduledTask existing)
        {
            existing.NotNull("existing");

            CatalogDownload = existing.CatalogDownload;
            UserDescription = existing.UserDescription;
            // Details and Schedule are rebuilt through their own copy constructors, so the copy
            // does not share those objects with the source, and nulls stay null. MarkedForDeletion
            // is not copied, so the copy starts with it false.
            Details = existing.Details == null ? null : new ScheduledTaskDetails(existing.Details);
            Enabled = existing.Enabled;
            Filter = existing.Filter;
            IsLegacyTask = existing.IsLegacyTask;
            IsShared = existing.IsShared;
            OwningConsoleMachineName = existing.OwningConsoleMachineName;
            OwningUserName = existing.OwningUserName;
            Publish = existing.Publish;
            PublishMetadataOnly = existing.PublishMetadataOnly;
            PublishRevisions = existing.PublishRevisions;
            Revision = existing.Revision;
            RunAsProxyUser = existing.RunAsProxyUser;
            RunAsSameCredentialsForProxy = existing.RunAsSameCredentialsForProxy;
            RunAsUseProxy = existing.RunAsUseProxy;
            RunAsUser = existing.RunAsUser;
            RunDisconnected = existing.RunDisconnected;
            Schedule = existing.Schedule == null ? null : new Schedule(existing.Schedule);
            SoftwareUpdateGroup = existing.SoftwareUpdateGroup;
            Synchronize = existing.Synchronize;
            TaskName = existing.TaskName;
        }

        public bool CatalogDownload { get; set; }

        public ScheduledTaskDetails Details { get; set; }

        public bool Enabled { get; set; }

        public string Filter { get; set; }

        //This task was stored at a different location or configuration on the remote machine
        [XmlIgnore]
        public bool IsLegacyTask { get; set; }

        /// <summary>
        /// Compares the owning machine with this machine's fully qualified name, ignoring case.
        /// Unlike LoadDetails, it does not treat an empty owner as the local machine.
        /// </summary>
        [XmlIgnore]
        public bool IsLocal
        {
            get => string.Equals(OwningConsoleMachineName, PropertiesController.FullyQualifiedMachineName, StringComparison.OrdinalIgnoreCase);
            
        }

        [XmlIgnore]
        public bool IsShared { get; set; }

        public bool MarkedForDeletion { get; set; }
        
        public string OwningConsoleMachineName { get; set; }


        public string OwningUserName { get; set; }

        public bool Publish { get; set; }

        public bool PublishMetadataOnly { get; set; }

        public bool PublishRevisions { get; set; }

        /// <summary>
        /// Not written to the XML; shared loading copies it from the storage accessor's Revision
        /// after deserializing.
        /// </summary>
        [XmlIgnore]
        public Guid? Revision { get; set; }

        public string RunAsProxyUser { get; set; }

        public bool RunAsSameCredentialsForProxy { get; set; }

        public bool RunAsUseProxy { get; set; }

        public string RunAsUser { get; set; }

        public bool RunDisconnected { get; set; }

        public Schedule Schedule { get; set; }

        /// <summary>
        /// Read-only, so XmlSerializer skips it. It requires a non-null Schedule, and IsEquivalent
        /// compares schedules through this summary text.
        /// </summary>
        public string ScheduleDescription
        {
            get { return Schedule.IntervalSummary; }
        }

        /// <summary>
        /// Stores both name and ID in the form ID,Name
        /// </summary>
        public string SoftwareUpdateGroup { get; set; }

        public string SoftwareUpdateGroupName
        {
            get
            {
                if (string.IsNullOrEmpty(SoftwareUpdateGroup))
                    return string.Empty;

                // Takes the text after the first comma, so "16,Monthly Patches" gives "Monthly
                // Patches" and any later commas stay in the name. With no comma (index -1) or a
                // leading comma (index 0), the result is an empty string.
                var commaIndex = SoftwareUpdateGroup.IndexOf(',');
                if (commaIndex <= 0)
                    return string.Empty;

                var nameOnly = SoftwareUpdateGroup.Substring(commaIndex + 1);
                return nameOnly;
            }
        }
        
        public bool Synchronize { get; set; }

        public string TaskName { get; set; }

        public string UserDescription { get; set; }

        /// <summary>
        /// Reads a task from an XML string with the XmlResolver turned off, so external DTD or
        /// entity references are not fetched. XmlIgnore properties come back false or null.
        /// </summary>
        internal static ScheduledTask FromXml(string xmlString)
        {
            var serializer = new XmlSerializer(typeof(ScheduledTask));
            using (var reader = new System.IO.StringReader(xmlString))
            using (var xmlReader = System.Xml.XmlReader.Create(reader, new System.Xml.XmlReaderSettings { XmlResolver = null })) {
                return (ScheduledTask)serializer.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// Compares only the user-visible settings. Schedules are compared by summary text, update
        /// groups by their name part, and strings ordinally and case-sensitively. Run-as accounts,
        /// ownership, CatalogDownload, Revision, Details and the XmlIgnore flags are not compared.
        /// The argument must not be null.
        /// </summary>
        internal bool IsEquivalent(ScheduledTask other)
        {
            return Enabled == other.Enabled &&
                   string.Equals(Filter, other.Filter, StringComparison.Ordinal) &&
                   Publish == other.Publish &&
                   PublishMetadataOnly == other.PublishMetadataOnly &&
                   PublishRevisions == other.PublishRevisions &&
                   RunDisconnected == other.RunDisconnected &&
                   string.Equals(ScheduleDescription, other.ScheduleDescription, StringComparison.Ordinal) &&
                   string.Equals(SoftwareUpdateGroupName, other.SoftwareUpdateGroupName, StringComparison.Ordinal) &&
                   Synchronize == other.Synchronize &&
                   string.Equals(TaskName, other.TaskName, StringComparison.Ordinal) &&
                   string.Equals(UserDescription, other.UserDescription, StringComparison.Ordinal);
        }

    }

    #endregion
}
