/*
 * A dialog for adding or editing a scheduled automation task of the recommended-products type,
 * with an optional smart filter and a schedule taken from the embedded schedule configuration
 * control. When shown, it fills the name box, the filter list, the schedule control and then the
 * owner label, in that order. Add runs an ownership prompt, validation, a no-change check and,
 * when editing, an overwrite check, then schedules and saves the task. While Add is running,
 * _applyChangesInProgress blocks closing, and one cancellation source serves Cancel, validation
 * and saving.
 */
namespace SYVIRIO.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Branding;
    using Controllers;
    using Controllers.AutomationScheduler;
    using Controllers.Scheduler;
    using Controllers.Settings;
    using Controllers.SmartFilter;
    using Controllers.Wmi;
    using UserControls;
    using UserControls.Dialogs;
    using UserControls.STControls;
    using Properties;

    public sealed partial class AutomationSchedulerRecommendedProducts : STForm
    {
        #region Private Variables

        /// <summary>
        /// Cancelled by the Cancel button; its token goes to validation, the overwrite check and
        /// the save, and it is disposed in Dispose.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly bool _isInEditMode;
        /// <summary>
        /// Null when adding; set only by the edit constructor, together with _isInEditMode.
        /// </summary>
        private readonly ScheduledTask _originalTask;
        private readonly ISccmConnection _sccmConnection;
        private readonly SettingsData _settingsData;
        private readonly IList<SmartFilterGroup> _smartFilters;

        /// <summary>
        /// True while the Add handler runs; OnFormClosing refuses to close while it is set, so
        /// every Close inside that handler clears it first.
        /// </summary>
        private bool _applyChangesInProgress;
        private SmartFilterGroup _customFilter;
        /// <summary>
        /// Set only after a schedule and save both succeed; passed to the schedule control when the
        /// form is shown.
        /// </summary>
        private RunAsCredentials _lastCredentials;
        /// <summary>
        /// Built in PopulateTaskInformation from the original or new task, and passed to the
        /// ownership prompt on Add.
        /// </summary>
        private TaskOwner _oldTaskOwner;
        /// <summary>
        /// Written by ValidateTaskAsync and read by the Add handler right after validation.
        /// </summary>
        private bool _scheduleChanged;
        private bool _useCustomFilter;

        #endregion
        #region Constructors

        internal AutomationSchedulerRecommendedProducts(SettingsData settingsData, ISccmConnection sccmConnection,
            IList<SmartFilterGroup> smartFilters)
        {
            _smartFilters = smartFilters;
            _cancellationTokenSource = new CancellationTokenSource();
            _settingsData = settingsData;
            _sccmConnection = sccmConnection;
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the add constructor so the shared fields and InitializeComponent are set up
        /// before the task being edited is stored.
        /// </summary>
        internal AutomationSchedulerRecommendedProducts(SettingsData settingsData, ISccmConnection sccmConnection,
            IList<SmartFilterGroup> smartFilters, ScheduledTask originalTask)
            : this(settingsData, sccmConnection, smartFilters)
        {
            _originalTask = originalTask;
            _isInEditMode = true;
        }

        #endregion
        #region Form Event Handlers

        /// <summary>
        /// The filter list is filled before PopulateTaskInformation sets the checkbox, so the combo
        /// already holds its selection when it is enabled. The finally block stops the busy
        /// indicator even if a population step throws.
        /// </summary>
        protected override async Task OnShownAsync()
        {
            try
            {
                PopulateDescription();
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
            SetIcon(Icons.AssetScan);

            if (_isInEditMode)
            {
                btnAdd.Text = Resources.EditTask;
            }
            else
            {
                btnAdd.Text = Resources.AddTask;
            }
        }

        /// <summary>
        /// When the base form reports Canceled, the busy indicator is left as it is.
        /// </summary>
        protected override void ToggleUIWhileLoading(bool enabled)
        {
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
            if (!string.IsNullOrWhiteSpace(_originalTask?.UserDescription))
            {
                txtName.Text = _originalTask.UserDescription;
            }
        }

        /// <summary>
        /// Example: editing with nothing changed makes ValidateTaskAsync return true with
        /// _scheduleChanged false; the user is then asked whether to leave, and the form closes
        /// only if they agree. Every early return still passes through the finally block, which
        /// stops the busy indicator and clears the flag.
        /// </summary>
        private async void BtnAddClickAsync(object sender, EventArgs e)
        {
            var scheduleSuccessful = false;

            try
            {
                ToggleUIWhileLoading(false);
                _applyChangesInProgress = true;

                if (!ScheduledTaskDialogs.AgreeToTakeOwnership(this, _oldTaskOwner))
                {
                    return;
                }

                var errors = new StringBuilder();
                if (!await ValidateTaskAsync(errors).ConfigureAwait(true))
                {
                    var sError = errors.ToString().Trim();
                    Logging.WriteLog(sError);
                    TaskDialog.ShowOkError(this, sError);
                    _applyChangesInProgress = false;
                    return;
                }

                // Depends on ValidateTaskAsync, which has just set _scheduleChanged by comparing
                // the form with the original task.
                if (!_scheduleChanged)
                {
                    if (ScheduledTaskDialogs.PromptNoChangeMadeLeaveForm(this))
                    {
                        _applyChangesInProgress = false;
                        Close();
                    }

                    return;
                }

                var task = GetScheduledTaskFromForm();
                var optionalArguments = scheduleConfiguration.GetOptionalArgumentsFromUserControl();

                // Only when editing: declining the overwrite closes the form without saving
                // anything.
                if (_originalTask != null)
                {
                    if (!await ScheduledTaskDialogs.VerifyOverwriteExistingTaskAsync(this, task, _cancellationTokenSource.Token).ConfigureAwait(true))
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

                // Close runs after the flag is cleared, so OnFormClosing does not cancel it.
                if (scheduleSuccessful)
                {
                    Close();
                }
            }
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            _cancellationTokenSource.Cancel();
            Close();
        }

        private void ChkUseFilterCheckedChanged(object sender, EventArgs e)
        {
            // The checkbox drives both the custom-filter flag and whether the filter combo item is
            // enabled.
            _useCustomFilter = lcCmbFilters.Enabled = chkUseFilter.Checked;
        }

        /// <summary>
        /// Builds a task from the current form; called both during validation and again before
        /// scheduling. The filter name is used only when the checkbox is checked, and an empty
        /// selection yields an empty string.
        /// </summary>
        private ScheduledTask GetScheduledTaskFromForm()
        {
            _customFilter = (SmartFilterGroup)cmbFilters.SelectedItem;

            var task = new ScheduledTask
            {
                Filter = _useCustomFilter ? _customFilter?.Name ?? string.Empty : string.Empty,
                CatalogDownload = true,
                Enabled = true,
                UseRecommendedProductsFilter = true,
                UserDescription = txtName.Text.Trim()
            };

            scheduleConfiguration.UpdateTaskConfigurationFromUserControl(task);
            task.OwningConsoleMachineName = PropertiesController.FullyQualifiedMachineName;
            task.OwningUserName = PropertiesController.FullCurrentUserName;

            // A new task gets a fresh name; an edited task keeps its name and revision, so it
            // replaces the existing one.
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

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (_applyChangesInProgress)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Lists only filters in the NoFilter category or marked as initial filters, sorted by
        /// name.
        /// </summary>
        private void PopulateScheduleFilterComboBox()
        {
            SmartFilterGroup[] validScheduleFilters = _smartFilters
                 .Where(filter => filter.FilterCategory == FilterCategory.NoFilter || filter.IsInitialFilter).OrderBy(item => item.Name).ToArray();

            cmbFilters.Fill(validScheduleFilters);

            SmartFilterGroup initialFilter = null;

            // The task's filter is matched by name ignoring case, so a stored "office" selects a
            // filter named "Office". The search covers all smart filters, not only the listed
            // ones.
            if (_originalTask != null)
            {
                initialFilter = _smartFilters.FirstOrDefault(filter => string.Equals(filter.Name, _originalTask.Filter, StringComparison.OrdinalIgnoreCase));
            }

            if (initialFilter != null)
            {
                cmbFilters.SelectedItem = initialFilter;
                return;
            }

            // Falls back to the first initial filter when adding or when no filter matches the
            // stored name.
            SmartFilterGroup defaultFilter = _smartFilters.FirstOrDefault(filter => filter.IsInitialFilter);

            if (defaultFilter != null)
            {
                cmbFilters.SelectedItem = defaultFilter;
            }
        }

        private void PopulateTaskInformation()
        {
            var task = ScheduledTaskController.GetOriginalOrCreateNewTask(_originalTask, _settingsData.RunDisconnected, true);
            _oldTaskOwner = new TaskOwner(task.OwningUserName, task.OwningConsoleMachineName);

            // Shows the current machine when adding or when the original task records no owning
            // user; otherwise shows the recorded user and machine.
            if (_originalTask == null || string.IsNullOrEmpty(_oldTaskOwner.User))
            {
                TaskOwner cacheTaskOwner = TaskOwner.FromCurrentUserAndMachine();
                lblTaskInformation.Text = string.Format(CultureInfo.CurrentCulture,
                    Resources.TaskWillBeScheduled_1, cacheTaskOwner.Machine);
            }
            else
            {
                lblTaskInformation.Text = string.Format(CultureInfo.CurrentCulture,
                    Resources.TaskInformation_2, _oldTaskOwner.User, _oldTaskOwner.Machine);
            }

            scheduleConfiguration.PopulateTaskConfiguration(task, _oldTaskOwner);
            // The checkbox starts checked only if the original task has a filter. Setting it
            // raises CheckedChanged, which also syncs _useCustomFilter.
            lcCmbFilters.Enabled = chkUseFilter.Checked = !string.IsNullOrEmpty(_originalTask?.Filter);
        }

        /// <summary>
        /// Returns false if either scheduling or saving fails. The credentials are remembered only
        /// after both succeed.
        /// </summary>
        private async Task<bool> TryScheduleTaskAsync(ScheduledTask task, OptionalArguments optionalArguments)
        {
            var automationTaskScheduler = new AutomationTaskScheduler(_sccmConnection, scheduleConfiguration.RunAsCredentials);

            if (!automationTaskScheduler.TryScheduleTask(task, optionalArguments, TaskType.RecommendedProducts))
            {
                return false;
            }

            if (!await AutomationTaskScheduler.TrySaveTaskAsync(task, _cancellationTokenSource.Token).ConfigureAwait(true))
            {
                return false;
            }

            _lastCredentials = scheduleConfiguration.RunAsCredentials;
            return true;
        }

        private async Task<bool> ValidateTaskAsync(StringBuilder errors)
        {
            bool usingLocalSourceFolder = _settingsData.UseLocalSourceFolder;
            var task = GetScheduledTaskFromForm();
            scheduleConfiguration.UpdateTaskConfigurationFromUserControl(task);
            // Any task counts as changed when adding. When editing, it counts as changed only if
            // the form's task is not equivalent to the original.
            _scheduleChanged = _originalTask == null || !task.IsEquivalent(_originalTask);

            // Nothing changed means nothing to validate, so validation passes at once.
            if (!_scheduleChanged)
            {
                return true;
            }

            var scheduleConfigurationErrors = new StringBuilder();

            if (!await scheduleConfiguration.ValidateTaskConfigurationAsync(usingLocalSourceFolder,
                    scheduleConfigurationErrors, _cancellationTokenSource.Token).ConfigureAwait(true))
            {
                errors.Append(scheduleConfigurationErrors);
            }

            // Errors from the schedule control stop validation before a test task is scheduled.
            if (errors.Length != 0)
            {
                return false;
            }

            // The result depends on the builder being empty, so any text added during test
            // scheduling also fails validation.
            if (!ScheduledTaskController.ScheduleTestTask(scheduleConfiguration.RunAsCredentials, errors))
            {
                errors.AppendLine(Resources.FailedToScheduleTask);
            }

            return errors.Length == 0;
        }

        #endregion
        #region Dispose

        /// <summary>
        /// The cancellation source is disposed only on an explicit dispose that has a components
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                _cancellationTokenSource?.Dispose();
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
