/*
 * Gathers a task name and schedule settings, then schedules and saves a task that updates
 * applications, either as a new task or as a replacement for an existing one. When the form is
 * shown, OnShownAsync fills in the fields. The Add handler then runs these steps in order:
 * ownership consent, validation, a no-change check, an overwrite check, and finally scheduling
 * plus saving. ValidateTaskAsync sets _scheduleChanged, and the Add handler reads it afterward, so
 * validation must always run first. The overwrite check, validation and save all share one
 * cancellation token, which the Cancel button cancels.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.AutomationScheduler;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Branding;
using SYVIRIO.UserControls.Dialogs;

namespace SYVIRIO.Forms
{
    internal sealed partial class AutomationSchedulerUpdateApplications : SYVIRIO.UserControls.STControls.STForm
    {
        /// <summary>
        /// Set only by the edit constructor; SetResources uses it to choose between the edit and
        /// add captions for the Add button.
        /// </summary>
        private readonly bool _isInEditMode;
        private readonly ScheduledTask _originalTask;
        /// <summary>
        /// Canceled by the Cancel button and disposed in Dispose; it is passed to the overwrite
        /// check, the schedule validation and the save.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly ISccmConnection _sccmConnection;
        private readonly SettingsData _settingsData;
        /// <summary>
        /// Null until a schedule and save both succeed; it is the value passed to the schedule
        /// control's PopulateAsync when the form is shown.
        /// </summary>
        private RunAsCredentials _lastCredentials;
        /// <summary>
        /// Stays null until PopulateTaskInformation runs in OnShownAsync; the ownership prompt in
        /// the Add handler receives whatever it holds.
        /// </summary>
        private TaskOwner _oldTaskOwner;
        /// <summary>
        /// Written by ValidateTaskAsync; the Add handler reads it only after validation has passed.
        /// </summary>
        private bool _scheduleChanged;

        internal AutomationSchedulerUpdateApplications(SettingsData settingsData, ISccmConnection sccmConnection)
        {
            _settingsData = settingsData;
            _sccmConnection = sccmConnection;
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the base constructor so InitializeComponent runs before the edit-mode fields
        /// are set.
        /// </summary>
        internal AutomationSchedulerUpdateApplications(SettingsData settingsData, ISccmConnection sccmConnection, ScheduledTask originalTask)
            : this(settingsData, sccmConnection)
        {
            _originalTask = originalTask;
            _isInEditMode = true;
        }

        /// <summary>
        /// PopulateAsync must finish before PopulateTaskInformation, because that method pushes the
        /// task configuration and owner into the same control. The finally block stops the busy
        /// indicator even if population throws.
        /// </summary>
        protected override async Task OnShownAsync()
        {
            try
            {
                PopulateDescription();
                await scheduleConfiguration.PopulateAsync(_lastCredentials, _originalTask, _sccmConnection).ConfigureAwait(true);
                scheduleConfiguration.ShowOptions(false);
                PopulateTaskInformation();
                PopulateImportDescription();
            }
            finally
            {
                ToggleUIWhileLoading(true);
            }
        }

        protected override void SetResources()
        {
            SetIcon(Icons.ApplicationManagement);

            lblIntuneCopyright.Text = Branded.MicrosoftIntuneCopyright;

            if (_isInEditMode)
                btnAdd.Text = Properties.Resources.EditTask;
            else
                btnAdd.Text = Properties.Resources.AddTask;
        }

        protected override void ToggleUIWhileLoading(bool enabled)
        {
            // Once the form is canceled, the busy indicator is left untouched whichever direction
            // is requested.
            if (Canceled)
            {
                return;
            }

            if (enabled)
            {
                StopBusyIndicator();
            }
            else
            {
                StartBusyIndicator();
            }
        }

        private void PopulateDescription()
        {
            // A new task, or an original whose description is blank, leaves the name box at its
            // designer default.
            if (!string.IsNullOrWhiteSpace(_originalTask?.UserDescription))
            {
                txtName.Text = _originalTask.UserDescription;
            }
        }

        /// <summary>
        /// Early returns leave the form open when ownership is refused, validation fails or
        /// scheduling fails. The form closes when the user accepts a no-change prompt or declines
        /// the overwrite. The finally block closes it only after success.
        /// </summary>
        private async void BtnAddClickAsync(object sender, EventArgs e)
        {
            bool scheduleSuccessful = false;

            try
            {
                ToggleUIWhileLoading(false);

                if (!ScheduledTaskDialogs.AgreeToTakeOwnership(this, _oldTaskOwner))
                {
                    return;
                }

                StringBuilder errors = new StringBuilder();
                if (!await ValidateTaskAsync(errors).ConfigureAwait(true))
                {
                    string errorMessage = errors.ToString().Trim();

                    Logging.WriteLog(errorMessage);
                    TaskDialog.ShowOkError(this, errorMessage);

                    return;
                }

                // False only in edit mode, when the rebuilt task is equivalent to the original; in
                // that case validation has already returned true without checking credentials.
                if (!_scheduleChanged)
                {
                    if (ScheduledTaskDialogs.PromptNoChangeMadeLeaveForm(this))
                    {
                        Close();
                    }

                    return;
                }

                // The task is rebuilt from the current form state here rather than reusing the
                // copy built during validation.
                ScheduledTask task = GetScheduledTaskFromForm();
                scheduleConfiguration.UpdateTaskConfigurationFromUserControl(task);

                OptionalArguments optionalArguments = new OptionalArguments();

                if (_originalTask != null)
                {
                    if (!await ScheduledTaskDialogs.VerifyOverwriteExistingTaskAsync(this, task, _cancellationTokenSource.Token).ConfigureAwait(true))
                    {
                        Close();
                        return;
                    }
                }

                // If the save step fails, the user sees the database error from
                // TryScheduleTaskAsync and then this general failure message.
                if (!await TryScheduleTaskAsync(task, optionalArguments).ConfigureAwait(true))
                {
                    TaskDialog.ShowOkError(Properties.Resources.FailedToScheduleTask);
                    return;
                }

                scheduleSuccessful = true;
            }
            finally
            {
                ToggleUIWhileLoading(true);

                if (scheduleSuccessful)
                {
                    Close();
                }
            }
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            // Cancels any awaited validation, overwrite check or save before the form closes.
            _cancellationTokenSource.Cancel();
            Close();
        }

        /// <summary>
        /// The flags are fixed for an update-applications task. UseSccm depends only on the
        /// configured source folder: an empty folder gives false, while any path gives true. In
        /// edit mode the TaskName and Revision are copied from the original so the saved task
        /// replaces it.
        /// </summary>
        private ScheduledTask GetScheduledTaskFromForm()
        {
            ScheduledTask task = new ScheduledTask
            {
                CatalogDownload = true,
                Filter = string.Empty,
                Enabled = true,
                Publish = false,
                UpdateApplications = true,
                UserDescription = txtName.Text.Trim(),
                UseRecommendedProductsFilter = false,
                UseSccm = !string.IsNullOrEmpty(_settingsData.ApplicationSourceFolder),
                UseIntune = _settingsData.IntuneIsConfigured,
                OwningConsoleMachineName = PropertiesController.FullyQualifiedMachineName,
                OwningUserName = PropertiesController.FullCurrentUserName,
            };

            if (_originalTask == null)
            {
                task.TaskName = Controllers.Scheduler.TaskScheduler.NewTaskName();
            }
            else
            {
                task.TaskName = _originalTask?.TaskName;
                task.Revision = _originalTask?.Revision;
            }

            return task;
        }

        private void PopulateImportDescription()
        {
            lblIntuneImportingEnabled.Text = _settingsData.IntuneIsConfigured ? Properties.Resources.Enabled : Properties.Resources.NotEnabled;
            lblSourceFolder.Text = !string.IsNullOrEmpty(_settingsData.ApplicationSourceFolder) ? _settingsData.ApplicationSourceFolder : Properties.Resources.NotConfigured;
        }

        private void PopulateTaskInformation()
        {
            // For a new task the owner comes from a freshly created task. The label shows the
            // current machine when the task is new or the original has no owner user; otherwise it
            // shows the original owner's machine.
            ScheduledTask existingTask = ScheduledTaskController.GetOriginalOrCreateNewTask(_originalTask, _settingsData.RunDisconnected, false);
            
            _oldTaskOwner = new TaskOwner(existingTask.OwningUserName, existingTask.OwningConsoleMachineName);

            if (_originalTask == null || string.IsNullOrEmpty(_oldTaskOwner.User))
            {
                TaskOwner currentOwner = TaskOwner.FromCurrentUserAndMachine();
                lblTaskInformation.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TaskWillBeScheduled_1, currentOwner.Machine);
            }
            else
            {
                lblTaskInformation.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TaskWillBeScheduled_1, _oldTaskOwner.Machine);
            }

            scheduleConfiguration.PopulateTaskConfiguration(existingTask, _oldTaskOwner);
        }

        private async Task<bool> TryScheduleTaskAsync(ScheduledTask task, OptionalArguments optionalArguments)
        {
            // The task is scheduled with the credentials currently in the control and saved only
            // if scheduling succeeds. Those credentials are remembered only after both steps pass.
            AutomationTaskScheduler taskScheduler = new AutomationTaskScheduler(_sccmConnection, scheduleConfiguration.RunAsCredentials);
            if (!taskScheduler.TryScheduleTask(task, optionalArguments, TaskType.UpdateApplications))
            {
                return false;
            }

            if (!await AutomationTaskScheduler.TrySaveTaskAsync(task, _cancellationTokenSource.Token).ConfigureAwait(true))
            {
                TaskDialog.ShowOkError(Properties.Resources.DatabaseErrorSavingTask);
                return false;
            }

            _lastCredentials = scheduleConfiguration.RunAsCredentials;

            return true;
        }

        private async Task<bool> ValidateTaskAsync(StringBuilder errors)
        {
            // This flag comes from UseLocalSourceFolder, not from the source folder path that
            // GetScheduledTaskFromForm uses for UseSccm.
            bool isSccm = _settingsData.UseLocalSourceFolder;

            // A missing source folder fails at once, so no schedule checks or test task run.
            if (string.IsNullOrEmpty(_settingsData.ApplicationSourceFolder))
            {
                errors.AppendLine(Properties.Resources.ApplicationSourceFolderNotConfigured);
                return false;
            }

            ScheduledTask task = GetScheduledTaskFromForm();
            scheduleConfiguration.UpdateTaskConfigurationFromUserControl(task);
            // A new task always counts as changed; an edited task counts as changed only when it
            // is not equivalent to the original.
            _scheduleChanged = _originalTask == null || !task.IsEquivalent(_originalTask);

            if (!_scheduleChanged)
            {
                return true;
            }

            StringBuilder scheduleConfigurationErrors = new StringBuilder();
            if (!await scheduleConfiguration.ValidateTaskConfigurationAsync(isSccm, scheduleConfigurationErrors, _cancellationTokenSource.Token).ConfigureAwait(true))
            {
                errors.Append(scheduleConfigurationErrors);
            }

            // The test task may append its own messages to errors before the generic failure text
            // is added.
            if (!ScheduledTaskController.ScheduleTestTask(scheduleConfiguration.RunAsCredentials, errors))
            {
                errors.AppendLine(Properties.Resources.FailedToScheduleTask);
            }

            // Errors from the control and from the test task are collected together, so the user
            // sees all of them in one dialog.
            return errors.Length == 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                _cancellationTokenSource?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
