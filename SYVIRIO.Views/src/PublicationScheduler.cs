/*
 * Shows a one-time publish dialog, turns the user's choices into a command line for the publisher
 * executable, and then either starts that executable at once or registers a scheduled task to run
 * it. ScheduleBackgroundPublication drives a loop: it shows the dialog, sets up a run-as account
 * when the chosen user differs from the current one, and writes the package ID file once. It then
 * builds the arguments, quoting values through EscapeArgument, and runs or schedules the
 * publisher. If account setup, the batch-logon check or task creation fails, the loop shows the
 * dialog again. The static credentials field carries the last successfully scheduled credentials
 * from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.Views.Properties;

namespace SYVIRIO.Views
{
    /// <summary>
    /// Schedules publications
    /// </summary>
    internal static class PublicationScheduler
    {
        #region Constants and Fields
        
        /// <summary>
        /// Created lazily on the first call and handed to the dialog as its starting credentials;
        /// replaced only after a task is scheduled successfully, not after a run-now start.
        /// </summary>
        private static RunAsCredentials _oneTimeSchedulingCredentials;
        #endregion

        /// <summary>
        /// Returns the new task's schedule id. Returns an empty string when the publisher was
        /// started immediately or only the arguments were copied. Returns null when the settings
        /// file is missing, the dialog is cancelled or the edited update cannot be saved.
        /// </summary>
        internal static string ScheduleBackgroundPublication(Guid publicationId, IReadOnlyCollection<ScheduledItem> selectedPackages, SettingsData settingsData, IReadOnlyCollection<string> syncWarnings, int newCategoryCount,
            PublishOption publishOption, UpdateEditorData editorData, TrialLicenseInfo trialCounts, ISccmConnection sccmConnection)
        {
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            // make sure input file is good first before anything else
            if (!File.Exists(settingsData.ConfigurationOptionsPath))
            {
                TaskDialog.ShowOkError(string.Format(CultureInfo.CurrentCulture, Resources.FailedToLoadSettings_1, Resources.SettingsDescription));
                return null;
            }

            // initialize on first call
            if (_oneTimeSchedulingCredentials == null)
            {
                _oneTimeSchedulingCredentials = new RunAsCredentials(null, false, null, false);
            }

            // Refreshed on every call, so a proxy setting changed since the previous call is
            // honoured even though the credentials object is reused.
            _oneTimeSchedulingCredentials.UseProxy = settingsData.UseProxy;

            // Packages alone decide between optional and full content: one FullContentOnly package
            // is enough to require full content.
            MetadataOption metadataOption = MetadataOption.OptionalContent;
            if (selectedPackages.Any(package => package.FullContentOnly))
            {
                metadataOption = MetadataOption.FullContent;
            }

            if (editorData != null)
            {
                // Editor data overrides the package-derived choice; for example an SccmImport
                // origin yields MetadataOnly even if a package is FullContentOnly.
                switch (editorData.UpdateOrigin)
                {
                    case UpdateOrigin.Manual:
                    case UpdateOrigin.FileImport:
                        metadataOption = MetadataOption.FullContent;
                        break;
                    case UpdateOrigin.SccmImport:
                        metadataOption = MetadataOption.MetadataOnly;
                        break;
                    default:
                        // Other origins keep the package-derived option unless the script or
                        // command line was edited, since edited content has to be republished in
                        // full.
                        if (editorData.IsCustomScriptDirty || editorData.IsCommandLineEdited)
                        {
                            metadataOption = MetadataOption.FullContent;
                        }

                        break;
                }
            }

            var scheduleId = string.Empty;

            // The using declaration disposes the dialog whenever the method returns; the lambda
            // lets the dialog open the settings page for the local source.
            using var onetime = new OnetimePublish(settingsData, selectedPackages, _oneTimeSchedulingCredentials, syncWarnings, metadataOption, trialCounts.PublishedProducts, trialCounts.NewProducts, () => DialogPresenter.ShowSettingsDialog("pgLocalSource", sccmConnection), sccmConnection, settingsData.RunDisconnected);
            string packageFile = null;
            bool retry;
            do
            {
                // Shown again on every retry; packageFile survives across iterations, so
                // cancelling after a failed attempt removes the file written earlier.
                if (onetime.ShowDialog() == DialogResult.Cancel)
                {
                    if (packageFile != null)
                    {
                        // delete the package file if they canceled after it was created
                        File.Delete(packageFile);
                    }

                    return null;
                }

                var schedule = onetime.Schedule;
                var syncronize = onetime.ScheduleSynchronization;
                var credentials = onetime.Credentials;
                var metadataOnly = onetime.MetadataOnly;
                bool publishRevisions = onetime.ScheduleRevisions;
                bool runTaskOffline = onetime.RunTaskOffline;

                // Impersonation is needed when the dialog's run-as user name differs, ignoring
                // case, from the current Windows identity name.
                bool impersonation = !string.Equals(credentials.RunAsCredential.UserName,
                    WindowsIdentity.GetCurrent().Name, StringComparison.OrdinalIgnoreCase);
                if (impersonation)
                {
                    if (!SetupRunAsAccount(credentials))
                    {
                        retry = true;
                        // Inside a do-while, continue jumps to the condition; retry is true, so
                        // the dialog is shown again.
                        continue;
                    }
                }

                // cache package xml file from package views if necessary
                if (packageFile == null)
                {
                    // Runs only on the first pass that gets this far, so retries reuse the same
                    // schedule id and the same .sched file in the user data folder.
                    scheduleId = TaskScheduler.NewTaskName();
                    string packageFileName = string.Format(CultureInfo.CurrentCulture, "{0}.sched", scheduleId);
                    packageFile = Path.Combine(PropertiesController.UserDataFolder, packageFileName);
                    var packageIds = selectedPackages.Select(item => item.Id).ToArray();
                    ScheduledTaskController.SerializePackageIds(packageIds, packageFile);
                }

                // Options that are off contribute empty strings, which leave extra spaces in the
                // task name.
                string taskName = string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {3} {4}",
                    Resources.DownloadLatestCatalogs, Resources.PublishSelectedUpdates,
                    syncronize ? Resources.Synchronize : string.Empty, publishRevisions ? Resources.PublishRevisions : string.Empty, metadataOnly ? Resources.MetadataOnly : string.Empty);
                var arguments = new StringBuilder();
                // Every path-like or server value below is wrapped in quotes and escaped so that
                // it reaches the publisher as a single argument.
                arguments.AppendFormat(CultureInfo.CurrentCulture, " -id {0}", publicationId);
                arguments.AppendFormat(CultureInfo.CurrentCulture, " -sccmserver \"{0}\"", EscapeArgument(sccmConnection.ServerName));
                arguments.AppendFormat(CultureInfo.CurrentCulture, " -packages \"{0}\"", EscapeArgument(packageFile));
                if (runTaskOffline)
                {
                    // only set -offline switch if selected because it can cause other services to not work for online operations
                    arguments.Append(" -offline");
                }

                if (publishOption == PublishOption.Republish)
                {
                    arguments.Append(" -republish");
                }
                else if (editorData != null)
                {
                    // An update from a catalog, catalog import or WSUS download that is published
                    // with content must have its content revised, not just its metadata.
                    bool contentReviseOverridesMetdata = !metadataOnly && (editorData.UpdateOrigin == UpdateOrigin.Catalog || editorData.UpdateOrigin == UpdateOrigin.CatalogImport || editorData.UpdateOrigin == UpdateOrigin.WsusDownload);
                    string revisionType = (editorData.IsCustomScriptDirty || editorData.IsCommandLineEdited || contentReviseOverridesMetdata) ? "ReviseContent" : "Revise";
                    var rightNow = DateTime.Now;
                    // Yields names such as Revise_Y.M.D_H.M.S_<id>.xml with unpadded parts, keyed
                    // to the first selected package's id.
                    string editedUpdateFilename = string.Format(CultureInfo.InvariantCulture,
                        "{0}_{1}.{2}.{3}_{4}.{5}.{6}_{7:D}.xml", revisionType, rightNow.Year, rightNow.Month, rightNow.Day,
                        rightNow.Hour, rightNow.Minute, rightNow.Second, selectedPackages.First().Id);
                    string editedUpdateFile = Path.Combine(PropertiesController.UserDataFolder,
                        editedUpdateFilename);
                    if (!editorData.Serialize(editedUpdateFile))
                    {
                        Logging.WriteLog(Resources.ErrorPublishingEditedUpdate);
                        // A failed save ends the method at once instead of returning to the
                        // dialog.
                        return null;
                    }

                    arguments.Append(
                        string.Format(CultureInfo.CurrentCulture, " -{0} \"{1}\"", revisionType,
                            EscapeArgument(editedUpdateFile)));
                    // Edited scripts or command lines give the update a new identity, which is
                    // logged and passed to the publisher.
                    if (editorData.IsCustomScriptDirty || editorData.IsCommandLineEdited)
                    {
                        Logging.WriteLog(Resources.NewId_1, editorData.NewId);
                        arguments.AppendFormat(CultureInfo.InvariantCulture, " -newUid {0:D}", editorData.NewId);
                    }
                }

                arguments.Append(" -update");          // needed for command line only use of publisher

                if (syncronize)
                {
                    arguments.Append(" -sync");
                }

                // A full synchronization already covers categories, so -syncCategories is added
                // only for new categories without -sync.
                if (newCategoryCount > 0 && !syncronize)
                {
                    // syncronize will take care of sync categories so we shouldn't pass it if synchronizing
                    arguments.Append(" -syncCategories");
                }

                if (publishRevisions)
                {
                    arguments.Append(" -revisions");
                }

                if (metadataOnly)
                {
                    arguments.Append(" -metadataOnly");
                }

                if (impersonation)
                {
                    arguments.Append(" -onBehalfOf ");
                    // Appends the current user's security identifier, so the publisher running as
                    // another account knows who requested it.
                    arguments.Append(WindowsIdentity.GetCurrent().User);
                }

                // The flag is added only when a software update group was chosen; its combined id
                // and name are passed as one quoted value.
                if (onetime.SoftwareUpdateGroupId != 0)
                {
                    arguments.Append(string.Format(CultureInfo.InvariantCulture, " -SUG \"{0}\"",
                        EscapeArgument(Convert.ToString(onetime.SoftwareUpdateGroupIdAndName, CultureInfo.InvariantCulture))));
                }

                // Debug mode copies the arguments to the clipboard and stops without running or
                // scheduling anything.
                if (onetime.DebugOnly)
                {
                    Clipboard.SetText(arguments.ToString(), TextDataFormat.UnicodeText);
                    TaskDialog.ShowOkError(Resources.ArgumentsInClipBoard);
                    return string.Empty;
                }

                // Run-now starts the publisher directly, as the run-as user when impersonating, so
                // no task is created.
                if (schedule.IsRunNow)
                {
                    if (impersonation)
                    {
                        TaskScheduler.StartProcess(PropertiesController.PublisherExecutablePath,
                            arguments.ToString(), credentials.RunAsCredential);
                    }
                    else
                    {
                        TaskScheduler.StartProcess(PropertiesController.PublisherExecutablePath, arguments.ToString());
                    }

                    // clear schedule id because no task was created
                    scheduleId = string.Empty;
                    retry = false;
                }
                else if (!TaskScheduler.HasLogOnAsBatchJobPrivileges(credentials.RunAsCredential))
                {
                    TaskDialog.ShowOkError(Resources.LogOnAsBatchJobRightsRequired);
                    retry = true;
                }
                else if (!TaskScheduler.ScheduleTask(schedule, credentials.RunAsCredential, taskName,
                    arguments.ToString(), scheduleId))
                {
                    TaskDialog.ShowOkError(Resources.FailedToScheduleTask);
                    retry = true;
                }
                else
                {
                    _oneTimeSchedulingCredentials = credentials;
                    retry = false;
                }
            } while (retry);
            // Holds the id set on the first pass, or an empty string after a run-now start.
            return scheduleId;
        }

        /// <summary>
        /// Always logs the setup result message and shows it as an error dialog only when setup did
        /// not succeed.
        /// </summary>
        private static bool SetupRunAsAccount(RunAsCredentials credentials)
        {
            bool success = true;
            var result = AccountSetup.SetupRunAsAccount(credentials);
            Logging.WriteLog(AccountSetup.ResultMessage(result));
            if (result != SetupRunAsResult.Success)
            {
                TaskDialog.ShowOkError(AccountSetup.ResultMessage(result));
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Follows the Windows command-line quoting rules for a value that the caller wraps in
        /// quotes. Backslashes stay literal unless a quote follows them. Before a quote they are
        /// doubled and one more is added to escape the quote. Trailing backslashes are doubled so
        /// the closing quote still ends the argument.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var escaped = new StringBuilder();
            int backslashes = 0;
            foreach (char character in value)
            {
                if (character == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Pending backslashes are written only once a non-backslash arrives; for example
                // a\"b becomes a\\\"b (one backslash doubled plus one, then the quote), while a\b
                // stays a\b.
                escaped.Append('\\', character == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                escaped.Append(character);
            }

            // Trailing backslashes are doubled; for example C:\dir\ becomes C:\dir\\ so the quote
            // added after it is not escaped.
            escaped.Append('\\', backslashes * 2);
            return escaped.ToString();
        }
    }
}
