/*
 * Collects the settings for a scheduled task: a schedule from the schedule picker, run-as
 * credentials from the run-as settings control, a software update group choice and four option
 * checkboxes. PopulateAsync hands the SCCM connection to the group selector and picks the
 * credentials to start from. PopulateTaskConfiguration copies an existing task's values into the
 * child controls, and UpdateTaskConfigurationFromUserControl copies them back out. All state lives
 * in those child controls, so each read reflects what the user has set at that moment.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.XtraEditors;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.TaskSchedulerWrapper;
using SYVIRIO.Controllers.Wmi;
using DaysOfWeek = SYVIRIO.Controllers.Scheduler.DaysOfWeek;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    internal sealed partial class ScheduleConfiguration : STUserControl
    {
        public ScheduleConfiguration()
        {
            InitializeComponent();
        }

        internal bool AllSelectedFromSoftwareUpdateGroup => softwareUpdateGroupSelector.IsAllChecked;

        internal RunAsCredentials RunAsCredentials => runAsSettings.RunAsCredentials();

        internal void ShowOptions(bool shouldShow) => DevExpressExtensions.SetVisibility(lgOptions, shouldShow);

        internal Schedule CreateSchedule() => schedulePicker.CreateSchedule();

        /// <summary>
        /// MetadataOnly counts only when the box is both checked and enabled, so a checked but
        /// disabled box yields false.
        /// </summary>
        internal OptionalArguments GetOptionalArgumentsFromUserControl() => new OptionalArguments()
        {
            ApplyRevisions = chkApplyRevisions.Checked,
            MetadataOnly = chkPublishMetadataOnly.Checked && chkPublishMetadataOnly.Enabled,
            RunDisconnected = chkRunDisconnected.Checked,
            Synchronize = chkSynchronize.Checked
        };

        internal string GetSelectedSoftwareUpdateGroup()
        {
            // Yields an empty string unless "all" or "new" is checked and a group is selected.
            // With the designer default (the "do not" option checked), this returns an empty
            // string.
            return !(softwareUpdateGroupSelector.IsAllChecked || softwareUpdateGroupSelector.IsNewChecked) ||
                   softwareUpdateGroupSelector.SelectedGroup == null ? string.Empty : softwareUpdateGroupSelector.SelectedGroup.IdAndName;
        }

        internal Task PopulateAsync(RunAsCredentials lastCredentials, ScheduledTask originalTask, ISccmConnection sccmConnection)
        {
            softwareUpdateGroupSelector.PassRequiredParameters(sccmConnection);
            schedulePicker.Size = schedulePicker.MinimumSize;
            PopulateRunDisconnectedToolTip();

            // With no last credentials, defaults come from the original task. With both, the last
            // credentials are kept only if the user and proxy names match the task's, ignoring
            // case; a missing proxy credential compares as an empty name.
            if (lastCredentials == null)
                lastCredentials = GetDefaultRunAsCredentials(originalTask);
            else if (originalTask != null)
            {
                // the last credentials used match the orginal credentials, re-use them
                if (!string.Equals(originalTask.RunAsUser, lastCredentials.RunAsCredential.UserName, StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(originalTask.RunAsProxyUser, lastCredentials.RunAsProxyCredential?.UserName ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                {
                    lastCredentials = GetDefaultRunAsCredentials(originalTask);
                }
            }
            else
            {
                // A new task that has previous credentials returns here. It enables the recurring
                // schedule option, and no original user or proxy names are passed.
                schedulePicker.SetSchedulerOptions(SchedulerPickerOptions.RunRecurring);
                // Returns early so that no original user or proxy names reach the run-as control;
                // the later path passes the task's names, which are null only when both arguments
                // were null.
                return runAsSettings.InitializeAsync(lastCredentials, null, null, schedulePicker);
            }

            schedulePicker.SetSchedulerOptions(SchedulerPickerOptions.RunRecurring);
            return runAsSettings.InitializeAsync(lastCredentials, originalTask?.RunAsUser, originalTask?.RunAsProxyUser, schedulePicker);
        }

        internal void PopulateTaskConfiguration(ScheduledTask task, TaskOwner oldTaskOwner)
        {
            chkSynchronize.Checked = task.Synchronize;
            chkApplyRevisions.Checked = task.PublishRevisions;
            chkPublishMetadataOnly.Checked = task.PublishMetadataOnly;
            schedulePicker.SetSchedule(task.Schedule);
            // The group selector can be used only when the task publishes.
            softwareUpdateGroupSelector.Enabled = task.Publish;
            // With an empty group name, the selector's radio options stay as they were.
            if (!string.IsNullOrEmpty(task.SoftwareUpdateGroupName))
            {
                if (task.AddAllSelectedToSoftwareUpdateGroup)
                    softwareUpdateGroupSelector.IsAllChecked = true;
                else softwareUpdateGroupSelector.IsNewChecked = true;

                softwareUpdateGroupSelector.SetSelectedGroup(task.SoftwareUpdateGroupName);
            }
            // The task's RunDisconnected value is applied only when the old owner is set;
            // otherwise the checkbox keeps its current state.
            chkRunDisconnected.Checked = oldTaskOwner.IsSet ? task.RunDisconnected : chkRunDisconnected.Checked;
        }

        internal void UpdateTaskConfigurationFromUserControl(ScheduledTask scheduledTask)
        {
            var options = GetOptionalArgumentsFromUserControl();
            scheduledTask.PublishRevisions = options.ApplyRevisions;
            scheduledTask.PublishMetadataOnly = options.MetadataOnly;
            scheduledTask.RunDisconnected = options.RunDisconnected;
            scheduledTask.Synchronize = options.Synchronize;
            // A new Schedule is built from the picker on every call.
            scheduledTask.Schedule = CreateSchedule();
            scheduledTask.SoftwareUpdateGroup = GetSelectedSoftwareUpdateGroup();
            scheduledTask.AddAllSelectedToSoftwareUpdateGroup = AllSelectedFromSoftwareUpdateGroup;

            var runAsCredentials = RunAsCredentials;
            // When no credentials are available, the run-as fields keep their old values, although
            // the fields above have already been overwritten.
            if (runAsCredentials == null)
                return;
            // A null credential is stored as an empty user name.
            scheduledTask.RunAsUser = runAsCredentials.RunAsCredential == null ? string.Empty : runAsCredentials.RunAsCredential.UserName;
            scheduledTask.RunAsProxyUser = runAsCredentials.RunAsProxyCredential == null ? string.Empty : runAsCredentials.RunAsProxyCredential.UserName;
            scheduledTask.RunAsUseProxy = runAsCredentials.UseProxy;
            scheduledTask.RunAsSameCredentialsForProxy = runAsCredentials.UseRunAsForProxy;
        }

        internal async Task<bool> ValidateTaskConfigurationAsync(bool useLocalSource, StringBuilder errors, CancellationToken cancellationToken)
        {
            var schedule = CreateSchedule();

            // Errors are appended to the caller's builder, so a builder that already holds text
            // makes this method return false even if every check passes.
            if (schedule.IntervalType == IntervalType.DailyOnSpecifiedDays && schedule.DaysOfWeek == DaysOfWeek.None)
                errors.AppendLine(Resources.DayOfWeekRequired);

            if (chkRunDisconnected.Checked && !useLocalSource)
                errors.AppendLine(Resources.ScheduleOfflineRequiresLocalSource);

            // Resumes on the captured context, normally the UI thread.
            await runAsSettings.VerifySettingsAsync(errors, cancellationToken).ConfigureAwait(true);
            return errors.Length == 0;
        }

        private static RunAsCredentials GetDefaultRunAsCredentials(ScheduledTask originalTask)
        {
            // Starts from empty credentials with both flags false, and copies only the two proxy
            // flags from the original task, never its user names.
            var credentials = new RunAsCredentials(null, false, null, false);
            if (originalTask == null)
                return credentials;

            credentials.UseProxy = originalTask.RunAsUseProxy;
            credentials.UseRunAsForProxy = originalTask.RunAsSameCredentialsForProxy;

            return credentials;
        }

        private void PopulateRunDisconnectedToolTip()
        {
            ttRunDisconnected.SetToolTip(chkRunDisconnected, Resources.RunOfflineTip);
        }
    }
}
