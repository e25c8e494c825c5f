/*
 * Holds one scheduled task in the older format and can be round-tripped through XmlSerializer. A
 * task can come from legacy SettingsData, from a copy of another task, or from XML through
 * FromXml. Properties marked XmlIgnore (IsLegacyTask, IsLocal, IsShared, Revision) are not read
 * from or written to XML, so FromXml leaves the settable ones at their defaults. IsEquivalent
 * compares only the fields that define what the task runs and when.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
  public sealed class ScheduledTask
  {
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to create instances in FromXml.
    /// </summary>
    public ScheduledTask()
    {
    }


    /// <summary>
    /// Maps the single legacy task stored in settings. IsLegacyTask is forced true, and
    /// AddAllSelectedToSoftwareUpdateGroup and PublishMetadataOnly are forced false.
    /// UserDescription, Details and MarkedForDeletion keep their defaults.
    /// </summary>
    public ScheduledTask(SettingsData settingsData)
    {
      Argument.NotNull(settingsData, nameof(settingsData));

      AddAllSelectedToSoftwareUpdateGroup = false;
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
      // An empty owner falls back to the current user's full name. For example, owner X gives
      // "<RecurringTaskName>.<X formatted by FormatAccountName>".
      TaskName = $"{Branded.RecurringTaskName}.{MigrationUtilities.FormatAccountName(string.IsNullOrEmpty(settingsData.OwningUserName) ? PropertiesController.FullCurrentUserName : settingsData.OwningUserName)}";
      IsLegacyTask = true;
      PublishMetadataOnly = false;
    }


    /// <summary>
    /// Details and Schedule are deep-copied through their own constructors so edits to the copy do
    /// not reach the original. MarkedForDeletion is not copied and starts false.
    /// </summary>
    public ScheduledTask(ScheduledTask existing)
    {
      Argument.NotNull(existing, nameof(existing));

      AddAllSelectedToSoftwareUpdateGroup = existing.AddAllSelectedToSoftwareUpdateGroup;
      CatalogDownload = existing.CatalogDownload;
      UserDescription = existing.UserDescription;
      Details = existing.Details == null
        ? null
        : new ScheduledTaskDetails(existing.Details);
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
      Schedule = existing.Schedule == null
        ? null
        : new Schedule(existing.Schedule);
      SoftwareUpdateGroup = existing.SoftwareUpdateGroup;
      Synchronize = existing.Synchronize;
      TaskName = existing.TaskName;
    }


    public bool AddAllSelectedToSoftwareUpdateGroup { get; set; }

    public bool CatalogDownload { get; set; }

    public ScheduledTaskDetails Details { get; set; }

    public bool Enabled { get; set; }

    public string Filter { get; set; }

    [XmlIgnore]
    public bool IsLegacyTask { get; set; }

    /// <summary>
    /// Compared case-insensitively against this machine's fully qualified name; a null owner
    /// machine gives false.
    /// </summary>
    [XmlIgnore]
    public bool IsLocal => string.Equals(OwningConsoleMachineName, PropertiesController.FullyQualifiedMachineName, StringComparison.OrdinalIgnoreCase);

    [XmlIgnore]
    public bool IsShared { get; set; }

    public bool MarkedForDeletion { get; set; }

    public string OwningConsoleMachineName { get; set; }


    public string OwningUserName { get; set; }

    public bool Publish { get; set; }

    public bool PublishMetadataOnly { get; set; }

    public bool PublishRevisions { get; set; }

    [XmlIgnore]
    public Guid? Revision { get; set; }

    public string RunAsProxyUser { get; set; }

    public bool RunAsSameCredentialsForProxy { get; set; }

    public bool RunAsUseProxy { get; set; }

    public string RunAsUser { get; set; }

    public bool RunDisconnected { get; set; }

    public Schedule Schedule { get; set; }

    /// <summary>
    /// Throws NullReferenceException when Schedule is null.
    /// </summary>
    public string ScheduleDescription => Schedule.IntervalSummary;

    public string SoftwareUpdateGroup { get; set; }

    /// <summary>
    /// Returns the text after the first comma. "ABC00012,Monthly" gives "Monthly" and "A,B,C" gives
    /// "B,C"; no comma, or a comma at index 0, gives an empty string.
    /// </summary>
    public string SoftwareUpdateGroupName
    {
      get
      {
        if (string.IsNullOrEmpty(SoftwareUpdateGroup))
          return string.Empty;

        var index = SoftwareUpdateGroup.IndexOf(',');

        if (index <= 0)
          return string.Empty;

        return SoftwareUpdateGroup.Substring(index + 1);
      }
    }

    public bool Synchronize { get; set; }

    public string TaskName { get; set; }

    public string UserDescription { get; set; }


    /// <summary>
    /// With XmlResolver set to null, the reader does not fetch external resources while parsing. A
    /// null xmlString makes StringReader throw ArgumentNullException.
    /// </summary>
    internal static ScheduledTask FromXml(string xmlString)
    {
      var serializer = new XmlSerializer(typeof(ScheduledTask));

      using var stringReader = new StringReader(xmlString);

      using var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { XmlResolver = null });

      return (ScheduledTask)serializer.Deserialize(xmlReader);
    }


    /// <summary>
    /// `other` must be non-null, and both tasks need a Schedule because ScheduleDescription is
    /// compared. Schedules match by summary text and update groups by name only. Ownership, run-as
    /// credentials, CatalogDownload, Details, IsShared, Revision and MarkedForDeletion are ignored,
    /// and all string comparisons are ordinal and case-sensitive.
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
}
