/*
 * Lets the user create, or edit when given an existing ScheduledTask, a task that imports from a
 * cve source folder, with optional product and smart-filter settings plus the schedule held by the
 * embedded ScheduleConfiguration control. OnShownAsync fills the controls from the original task,
 * if any. BtnAddClickAsync then validates the input, builds a ScheduledTask from the controls,
 * schedules it through AutomationTaskScheduler and saves it. _applyChangesInProgress blocks
 * closing while that work runs. One CancellationTokenSource is shared by every awaited call;
 * Cancel signals it and Dispose releases it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.AutomationScheduler;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    internal sealed partial class AutomationSchedulerCve : STForm
    {
        /// <summary>
        /// Signalled by BtnCancelClick and passed to the overwrite check, the schedule validation
        /// and the save, so those awaited calls can observe a cancel.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly bool _isInEditMode;
        /// <summary>
        /// Set only by the edit constructor; null means a new task is being created, which several
        /// methods use to choose between defaults and the original values.
        /// </summary>
        private readonly ScheduledTask _originalTask;
        private readonly ISccmConnection _sccmConnection;
        private readonly SettingsData _settingsData;
        private readonly ISmartFiltersController _smartFiltersController;
        /// <summary>
        /// While true, OnFormClosing refuses every close, so the form cannot disappear in the
        /// middle of scheduling.
        /// </summary>
        private bool _applyChangesInProgress;
        private SmartFilterGroup _customFilter;
        /// <summary>
        /// Handed to scheduleConfiguration.PopulateAsync, and assigned only after both the schedule
        /// and the save have succeeded.
        /// </summary>
        private RunAsCredentials _lastCredentials;
        /// <summary>
        /// Filled in PopulateTaskInformation and read by the take-ownership prompt, so the form
        /// must have been shown before Add can run correctly.
        /// </summary>
        private TaskOwner _oldTaskOwner;
        /// <summary>
        /// Written by ValidateTaskAsync and read straight afterwards in BtnAddClickAsync, so
        /// validation must run first.
        /// </summary>
        private bool _scheduleChanged;
        /// <summary>
        /// Kept equal to chkUseCustomFilter.Checked by its CheckedChanged handler and read when the
        /// task's Filter is built.
        /// </summary>
        private bool _useCustomFilter;
        internal AutomationSchedulerCve(SettingsData settingsData,
            ISccmConnection sccmConnection,
            ISmartFiltersController smartFiltersController)
        {
            _cancellationTokenSource = new CancellationTokenSource();

            _settingsData = settingsData;
            _sccmConnection = sccmConnection;
            _smartFiltersController = smartFiltersController;

            InitializeComponent();
        }

        /// <summary>
        /// Chains to the first constructor, so the token source and the controls exist before edit
        /// mode is recorded.
        /// </summary>
        internal AutomationSchedulerCve(SettingsData settingsData,
            ISccmConnection sccmConnection,
            ISmartFiltersController smartFiltersController,
            ScheduledTask originalTask)
            : this(settingsData, sccmConnection, smartFiltersController)
        {
            _originalTask = originalTask;
            _isInEditMode = true;
        }

        /// <summary>
        /// Population runs in this order and awaits the schedule control before the task
        /// information is filled. The finally block stops the busy indicator even if one of these
        /// steps throws.
        /// </summary>
        protected override async Task OnShownAsync()
        {
            try
            {
                PopulateDescription();
                PopulateSourceFolder();
                PopulateScheduleFilterComboBox();
                await scheduleConfiguration.PopulateAsync(_lastCredentials, _originalTask, _sccmConnection).ConfigureAwait(true);
                PopulateTaskInformation();
            }
            finally
            {
                ToggleUIWhileLoading(true);
            }
        }

        protected override void SetResources()
        {
            SetIcon(Icons.Import);

            if (_isInEditMode)
            {
                btnAdd.Text = Resources.EditTask;
            }
            else
            {
                btnAdd.Text = Resources.AddTask;
            }
        }

        protected override void ToggleUIWhileLoading(bool enabled)
        {
            // After a cancel the busy indicator is left untouched.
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

        /// <summary>
        /// The flag is raised before the first dialog appears, so the form cannot be closed while
        /// prompts or awaits are pending. Every early return still passes through finally, which
        /// clears the flag and restores the UI.
        /// </summary>
        private async void BtnAddClickAsync(object sender, EventArgs e)
        {
            var scheduleSuccessful = false;

            try
            {
                ToggleUIWhileLoading(false);
                _applyChangesInProgress = true;

                if (!ScheduledTaskDialogs.AgreeToTakeOwnership(this, _oldTaskOwner))
                    return;

                var errors = new StringBuilder();
                // Besides collecting errors, this call also sets _scheduleChanged, which the next
                // check reads.
                if (!await ValidateTaskAsync(errors).ConfigureAwait(true))
                {
                    string detailedError = errors.ToString()
                        .Trim();
                    Logging.WriteLog(detailedError);
                    TaskDialog.ShowOkError(this, detailedError);
                    _applyChangesInProgress = false;
                    return;
                }

                // This branch is reached only when editing and the form's values match the
                // original task. The user is asked whether to leave without saving.
                if (!_scheduleChanged)
                {
                    if (ScheduledTaskDialogs.PromptNoChangeMadeLeaveForm(this))
                    {
                        _applyChangesInProgress = false;
                        Close();
                    }

                    return;
                }

                // The task is rebuilt here from the current control values rather than reused from
                // validation.
                var task = GetScheduledTaskFromForm();
                OptionalArguments optionalArguments = scheduleConfiguration.GetOptionalArgumentsFromUserControl();
                // When editing, a declined overwrite closes the form without scheduling anything.
                if (_originalTask != null)
                {
                    if (!await ScheduledTaskDialogs.VerifyOverwriteExistingTaskAsync(this, task,
                        _cancellationTokenSource.Token).ConfigureAwait(true))
                    {
                        _applyChangesInProgress = false;
                        Close();
                        return;
                    }
                }

                if (!await TryScheduleTaskAsync(task, optionalArguments).ConfigureAwait(true))
                {
                    TaskDialog.ShowOkError(Resources.FailedToScheduleTask);
                    _applyChangesInProgress = false;
                    return;
                }

                scheduleSuccessful = true;
            }
            finally
            {
                ToggleUIWhileLoading(true);
                _applyChangesInProgress = false;

                // Close is called here, after the flag has been cleared, because OnFormClosing
                // would otherwise cancel it.
                if (scheduleSuccessful)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// A local path is stored in its UNC form. For example, C:\Data parses as a file URI with
        /// IsUnc false and is passed to ConvertToUnc, while \\host\share is already UNC and is kept
        /// as typed.
        /// </summary>
        private void BtnBrowseClick(object sender, EventArgs e)
        {
            using (var folderBrowser = new FolderBrowserDialog())
            {
                folderBrowser.ShowNewFolderButton = true;
                folderBrowser.Description = Resources.SelectCveSourceFolder;
                // Dismissing the dialog leaves the current text unchanged.
                if (folderBrowser.ShowDialog(Parent) != DialogResult.OK)
                {
                    return;
                }

                string rawPath = folderBrowser.SelectedPath.Trim();
                if (!Uri.TryCreate(rawPath, UriKind.Absolute, out Uri uri))
                {
                    TaskDialog.ShowOkError(Resources.ErrorCouldNotCreateUri);
                    return;
                }

                txtCveSourceFolder.Text = !uri.IsUnc ? FileAndFolderUtilities.ConvertToUnc(rawPath) : rawPath;
            }
        }

        /// <summary>
        /// If Add is running, OnFormClosing refuses this Close, but the token still signals
        /// cancellation to Add's awaited calls.
        /// </summary>
        private void BtnCancelClick(object sender, EventArgs e)
        {
            _cancellationTokenSource.Cancel();
            Close();
        }

        private void CheckUseCustomFilterChanged(object sender, EventArgs e)
        {
            // The chained assignment enables the combo box's layout item and updates the flag from
            // the same checkbox value.
            _useCustomFilter = lciCmbFilter.Enabled = chkUseCustomFilter.Checked;
        }

        /// <summary>
        /// Filter is the selected group's name only when the custom-filter box is checked and an
        /// item is selected; otherwise it is empty.
        /// </summary>
        private ScheduledTask GetScheduledTaskFromForm()
        {
            _customFilter = (SmartFilterGroup)cmbFilters.SelectedItem;

            var scheduledTask = new ScheduledTask
            {
                CatalogDownload = true,
                Cve = true,
                CveSourcePath = txtCveSourceFolder.Text,
                Enabled = true,
                Filter = _useCustomFilter ? _customFilter?.Name ?? string.Empty : string.Empty,
                UserDescription = txtName.Text.Trim(),
                UseRecommendedProductsFilter = chkUseRecommendedProducts.Checked
            };

            // The schedule control adds its settings to the task. Owner fields are then always set
            // to the current machine and user, even when editing.
            scheduleConfiguration.UpdateTaskConfigurationFromUserControl(scheduledTask);
            scheduledTask.OwningConsoleMachineName = PropertiesController.FullyQualifiedMachineName;
            scheduledTask.OwningUserName = PropertiesController.FullCurrentUserName;

            // An edit keeps the original name and revision, so the saved task replaces the
            // existing one rather than creating a second task.
            if (_originalTask == null)
            {
                scheduledTask.TaskName = SYVIRIO.Controllers.Scheduler.TaskScheduler.NewTaskName();
            }
            else
            {
                scheduledTask.TaskName = _originalTask?.TaskName;
                scheduledTask.Revision = _originalTask?.Revision;
            }

            return scheduledTask;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (_applyChangesInProgress)
            {
                e.Cancel = true;
            }
        }

        private void PopulateDescription()
        {
            if (!string.IsNullOrWhiteSpace(_originalTask?.UserDescription))
            {
                txtName.Text = _originalTask.UserDescription;
            }
        }

        /// <summary>
        /// The list holds SUM-category groups and initial filters, sorted by name. An edited task's
        /// filter is selected by name when it is found; otherwise the first initial filter is
        /// selected, if one exists.
        /// </summary>
        private void PopulateScheduleFilterComboBox()
        {
            var filters = _smartFiltersController.SmartFilters.Where(filter => filter.FilterCategory == FilterCategory.SUMCategory
                                                                               || filter.IsInitialFilter)
                .OrderBy(group => group.Name, LogicalStringComparer.Default)
                .ToArray();
            cmbFilters.Fill(filters);
            SmartFilterGroup existingSmartFilter = null;
            if (_originalTask != null)
            {
                // Custom filter
                existingSmartFilter = _smartFiltersController.FindFilterByName(_originalTask.Filter);
            }

            if (existingSmartFilter != null)
            {
                cmbFilters.SelectedItem = existingSmartFilter;
            }
            else
            {
                var defaultFilter = _smartFiltersController.SmartFilters.FirstOrDefault(filter => filter.IsInitialFilter);
                if (defaultFilter != null)
                {
                    cmbFilters.SelectedItem = defaultFilter;
                }
            }
        }

        private void PopulateSourceFolder()
        {
            if (!string.IsNullOrWhiteSpace(_originalTask?.CveSourcePath))
            {
                txtCveSourceFolder.Text = _originalTask.CveSourcePath;
            }
        }

        private void PopulateTaskInformation()
        {
            // Owner details come from the original task, or from a freshly created task when the
            // form is adding a new one.
            var task = ScheduledTaskController.GetOriginalOrCreateNewTask(_originalTask, _settingsData.RunDisconnected, true);
            _oldTaskOwner = new TaskOwner(task.OwningUserName, task.OwningConsoleMachineName);
            // New tasks, and tasks with no recorded owning user, show the current machine;
            // otherwise the original owner's machine is shown.
            if (_originalTask == null || string.IsNullOrEmpty(_oldTaskOwner.User))
            {
                var taskOwner = TaskOwner.FromCurrentUserAndMachine();
                lblTaskInformation.Text = string.Format(CultureInfo.CurrentCulture,
                    Resources.TaskWillBeScheduled_1,
                    taskOwner.Machine);
            }
            else
            {
                lblTaskInformation.Text = string.Format(CultureInfo.CurrentCulture,
                    Resources.TaskWillBeScheduled_1,
                    _oldTaskOwner.Machine);
            }

            chkUseRecommendedProducts.Checked = _originalTask?.UseRecommendedProductsFilter ?? false;

            // Setting Checked raises CheckedChanged whenever the value changes, which keeps
            // _useCustomFilter in step with the checkbox.
            lciCmbFilter.Enabled = chkUseCustomFilter.Checked = !string.IsNullOrEmpty(_originalTask?.Filter);
            scheduleConfiguration.PopulateTaskConfiguration(task, _oldTaskOwner);
        }

        /// <summary>
        /// Scheduling comes first and the database save second. On a save failure this method shows
        /// its own error, and the caller then also shows its generic error.
        /// </summary>
        private async Task<bool> TryScheduleTaskAsync(ScheduledTask task, OptionalArguments optionalArguments)
        {
            var sccmTaskScheduler = new AutomationTaskScheduler(_sccmConnection, scheduleConfiguration.RunAsCredentials);
            if (!sccmTaskScheduler.TryScheduleTask(task, optionalArguments, TaskType.CVE))
            {
                return false;
            }

            if (!await AutomationTaskScheduler.TrySaveTaskAsync(task, _cancellationTokenSource.Token).ConfigureAwait(true))
            {
                TaskDialog.ShowOkError(Resources.DatabaseErrorSavingTask);
                return false;
            }

            _lastCredentials = scheduleConfiguration.RunAsCredentials;
            return true;
        }

        /// <summary>
        /// An empty path adds an error, and an unparsable path returns at once. A non-UNC path
        /// still has its attributes checked, so both errors can appear together. File.GetAttributes
        /// throws for a missing path, and that message is collected in the catch block. The caller
        /// passes a fresh builder, so the final length check reflects only this method's errors.
        /// </summary>
        private bool ValidateCveSourceFolder(StringBuilder errors)
        {
            try
            {
                string path = txtCveSourceFolder.Text.Trim();
                if (string.IsNullOrEmpty(path))
                {
                    errors.AppendLine(Resources.ErrorNoCveSourceFolder);
                }
                else
                {
                    if (!Uri.TryCreate(path, UriKind.Absolute, out Uri uri))
                    {
                        errors.AppendLine(Resources.ErrorCouldNotCreateUri);
                        return false;
                    }

                    if (!uri.IsUnc)
                    {
                        errors.AppendLine(Resources.ErrorCveSourceFolderMustBeUnc);
                    }

                    var attributes = File.GetAttributes(path);
                    if (!attributes.HasFlag(FileAttributes.Directory))
                    {
                        errors.AppendLine(Resources.ErrorCveSourceFolderMustBeDirectory);
                    }

                    Logging.WriteLog(path);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                errors.AppendLine(ex.Message);
            }

            return errors.Length == 0;
        }

        /// <summary>
        /// Folder and schedule errors are collected together so the user sees both at once. The
        /// test task is scheduled only when neither check found a problem.
        /// </summary>
        private async Task<bool> ValidateTaskAsync(StringBuilder errors)
        {
            bool useLocalSourceFolder = _settingsData.UseLocalSourceFolder;
            ScheduledTask task = GetScheduledTaskFromForm();
            scheduleConfiguration.UpdateTaskConfigurationFromUserControl(task);
            // A new task always counts as changed; an edit counts as changed only if it differs
            // from the original.
            _scheduleChanged = _originalTask == null || !task.IsEquivalent(_originalTask);
            if (!_scheduleChanged)
            {
                // skip the rest of validation, since it's not needed
                return true;
            }

            var cveSourceFolderErrors = new StringBuilder();
            if (!ValidateCveSourceFolder(cveSourceFolderErrors))
            {
                errors.Append(cveSourceFolderErrors);
            }

            var scheduleConfigurationErrors = new StringBuilder();
            if (!await scheduleConfiguration
                .ValidateTaskConfigurationAsync(useLocalSourceFolder, scheduleConfigurationErrors, _cancellationTokenSource.Token).ConfigureAwait(true))
            {
                errors.Append(scheduleConfigurationErrors);
            }

            if (errors.Length > 0)
            {
                // don't continue if there are errors
                return false;
            }

            if (!ScheduledTaskController.ScheduleTestTask(scheduleConfiguration.RunAsCredentials, errors))
            {
                errors.AppendLine(Resources.FailedToScheduleTask);
            }

            return errors.Length == 0;
        }
    }
}
