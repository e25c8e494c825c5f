/*
 * A dialog for creating a new automation task or editing an existing one. It collects a name, an
 * auto-publish flag, a smart filter and the schedule settings held by the embedded
 * scheduleConfiguration control. When shown, it fills those controls from the original task, or
 * from defaults when there is none. On the add/edit click it confirms ownership and validates the
 * form, stopping early if nothing changed. It then builds a ScheduledTask from the controls and
 * replaces any existing task by deleting, scheduling and saving it. A single cancellation token
 * source links the Cancel button to the awaited validation, overwrite-check, delete and save
 * calls.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.AutomationScheduler;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using TaskScheduler = SYVIRIO.Controllers.Scheduler.TaskScheduler;

namespace SYVIRIO.Forms
{
    public sealed partial class AutomationSchedulerCustom : STForm
    {
        #region Members

        /// <summary>
        /// Passed to the validation, overwrite-check, delete and save calls; the Cancel button
        /// cancels it and Dispose disposes it.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Set only by the editing constructor and used only for the button caption;
        /// new-versus-existing logic elsewhere uses IsNewTask instead.
        /// </summary>
        private readonly bool _isInEditMode;
        /// <summary>
        /// The task being edited, or null for a new one. Null means a generated task name, no
        /// overwrite prompt and no delete before rescheduling.
        /// </summary>
        private readonly ScheduledTask _originalTask;
        private readonly ISccmConnection _sccmConnection;
        private readonly SettingsData _settingsData;
        private readonly ISmartFiltersController _smartFiltersController;

        /// <summary>
        /// Handed to the schedule control when populating. It is replaced with the control's
        /// credentials only after a task is fully scheduled and saved.
        /// </summary>
        private RunAsCredentials _lastCredentials;
        /// <summary>
        /// Read from the original or default task in PopulateTaskInformation and passed to the
        /// take-ownership prompt, so OnOkClicked depends on population having run.
        /// </summary>
        private TaskOwner _oldTaskOwner;
        /// <summary>
        /// Written by ValidateTaskAsync and read by OnOkClicked right after validation to decide
        /// whether anything needs saving.
        /// </summary>
        private bool _scheduleChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Edit constructor: keeps the task to edit and the previously used credentials before the
        /// controls are built.
        /// </summary>
        internal AutomationSchedulerCustom(ScheduledTask originalTask, RunAsCredentials lastCredentials,
            ISccmConnection sccmConnection, SettingsData settingsData, ISmartFiltersController smartFiltersController)
        {
            _isInEditMode = true;
            _lastCredentials = lastCredentials;
            _originalTask = originalTask;
            _sccmConnection = sccmConnection;
            _settingsData = settingsData;
            _smartFiltersController = smartFiltersController;

            InitializeComponent();
        }

        /// <summary>
        /// Add constructor: _originalTask and _lastCredentials stay null, so the form creates a new
        /// task.
        /// </summary>
        internal AutomationSchedulerCustom(SettingsData settingsData,
            ISccmConnection sccmConnection, ISmartFiltersController smartFiltersController)
        {
            _settingsData = settingsData;
            _sccmConnection = sccmConnection;
            _smartFiltersController = smartFiltersController;

            InitializeComponent();
        }

        #endregion

        #region Properties

        private bool IsNewTask => _originalTask == null;

        /// <summary>
        /// Lets the caller reuse the credentials of the last successful schedule; it still holds
        /// the constructor's value if nothing was saved.
        /// </summary>
        internal RunAsCredentials LastCredentials => _lastCredentials;

        #endregion

        #region Abstract and Virtuals

        protected override void SetResources()
        {
            SetIcon(Icons.Schedule);
            if (_isInEditMode)
            {
                btnAdd.Text = Forms.Properties.Resources.EditTask;
            }
            else
            {
                btnAdd.Text = Forms.Properties.Resources.AddTask;
            }
        }

        /// <summary>
        /// Population order matters: name and filter list first, then the awaited schedule control,
        /// then owner info and the publish flag. The finally block stops the busy indicator even if
        /// a step throws.
        /// </summary>
        protected override async Task OnShownAsync()
        {
            try
            {
                PopulateDescription();
                PopulateScheduleFilterComboBox();
                await scheduleConfiguration.PopulateAsync(_lastCredentials, _originalTask, _sccmConnection).ConfigureAwait(true);

                // Setting chkAutoPublish here raises OnAutoPublishCheckedChanged when the value
                // changes, which enables or disables cmbFilters.
                PopulateTaskInformation();
            }
            finally
            {
                ToggleUIWhileLoading(true);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing once Canceled is set (Dispose calls SetCanceled); otherwise true stops the
        /// busy indicator and false starts it.
        /// </summary>
        protected override void ToggleUIWhileLoading(bool enabled)
        {
            if (Canceled == false)
            {
                if (enabled == true)
                {
                    StopBusyIndicator();
                }
                else
                {
                    StartBusyIndicator();
                }
            }
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// The filter is the selected group's name, or null when nothing is selected.
        /// CatalogDownload and Enabled are always true. The owner fields are set to the current
        /// machine and user. An existing task keeps its name and revision so the save targets the
        /// same task.
        /// </summary>
        private ScheduledTask GetScheduledTaskFromForm()
        {
            var returnValue = new ScheduledTask
            {
                UserDescription = txtName.Text.Trim(),
                Filter = (cmbFilters.SelectedItem as SmartFilterGroup)?.Name,
                CatalogDownload = true,
                Enabled = true,
                Publish = chkAutoPublish.Checked
            };
            scheduleConfiguration.UpdateTaskConfigurationFromUserControl(returnValue);

            returnValue.OwningConsoleMachineName = PropertiesController.FullyQualifiedMachineName;
            returnValue.OwningUserName = PropertiesController.FullCurrentUserName;

            if (_originalTask == null)
            {
                returnValue.TaskName = TaskScheduler.NewTaskName();
            }
            else
            {
                returnValue.TaskName = _originalTask?.TaskName;
                returnValue.Revision = _originalTask?.Revision;
            }

            return returnValue;
        }

        private void OnAutoPublishCheckedChanged(Object sender, EventArgs e)
        {
            cmbFilters.Enabled = chkAutoPublish.Checked;
        }

        /// <summary>
        /// Cancels any Automation Scheduling and Task Validation, closes the form
        /// </summary>
        private void OnCancelClicked(Object sender, EventArgs eventArgs)
        {
            // Cancelling before Close lets any awaited validation or save call observe the token.
            _cancellationTokenSource.Cancel();
            Close();
        }

        /// <summary>
        /// Validates and Schedules the Task with the Automation Task Scheduler then closes the form if successful
        /// </summary>
        private async void OnOkClicked(Object sender, EventArgs eventArgs)
        {
            // Set only at the very end of the try block, so every early return or exception leaves
            // the form open.
            Boolean scheduleSuccessful = false;

            try
            {
                // The busy indicator started here is stopped in the finally block on every exit
                // path.
                ToggleUIWhileLoading(false);

                // Declining to take ownership returns with the form still open.
                if (ScheduledTaskDialogs.AgreeToTakeOwnership(this, _oldTaskOwner) == false)
                {
                    return;
                }

                var errors = new StringBuilder();
                // Validation also sets _scheduleChanged, so it must run before the check below.
                if ((await ValidateTaskAsync(errors).ConfigureAwait(true)) == false)
                {
                    String errorResult = errors.ToString().Trim();
                    Logging.WriteLog(errorResult);
                    TaskDialog.ShowOkError(this, errorResult);
                    return;
                }

                // An unchanged task is never saved; the form closes only if the user agrees to
                // leave.
                if (_scheduleChanged == false)
                {
                    if (ScheduledTaskDialogs.PromptNoChangeMadeLeaveForm(this))
                    {
                        Close();
                    }
                    return;
                }

                ScheduledTask task = GetScheduledTaskFromForm();
                OptionalArguments optionalArguments = scheduleConfiguration.GetOptionalArgumentsFromUserControl();

                if (IsNewTask == false)
                {
                    // Declining to overwrite an existing task closes the form without saving
                    // anything.
                    if (await ScheduledTaskDialogs.VerifyOverwriteExistingTaskAsync(this, task, _cancellationTokenSource.Token).ConfigureAwait(true) == false)
                    {
                        Close();
                        return;
                    }
                }

                // On failure an error is shown and the form stays open for correction.
                if ((await TryScheduleTaskAsync(task, optionalArguments).ConfigureAwait(true)) == false)
                {
                    TaskDialog.ShowOkError(this, Forms.Properties.Resources.ErrorSavingSchedule);
                    return;
                }

                scheduleSuccessful = true;
            }
            finally
            {
                ToggleUIWhileLoading(true);

                if (scheduleSuccessful)
                { // if the schedule didn't save, let the user try to fix the problem
                    Close();
                }
            }
        }

        private void PopulateDescription()
        {
            // A missing or blank saved description leaves the designer's default text.
            if (string.IsNullOrWhiteSpace(_originalTask?.UserDescription) == false)
            {
                txtName.Text = _originalTask.UserDescription;
            }
        }

        private void PopulateScheduleFilterComboBox()
        {
            // Only the layout item's state is set here; the combo itself follows the checkbox
            // later through OnAutoPublishCheckedChanged.
            lciCmbFilter.Enabled = chkAutoPublish.Checked;
            // Lists every filter outside the Automatic category, plus Automatic filters marked as
            // initial, sorted by name with LogicalStringComparer.
            SmartFilterGroup[] filterGroups = ((from filter in _smartFiltersController.SmartFilters
                                                where filter.FilterCategory != FilterCategory.Automatic || filter.IsInitialFilter
                                                select filter)
                                                .OrderBy(group => group.Name, LogicalStringComparer.Default))
                                                .ToArray();
            cmbFilters.Fill(filterGroups);

            SmartFilterGroup defaultFilterGroup = null;

            if (_originalTask != null)
            {
                // Matched case-insensitively against all smart filters, not just the listed ones,
                // so a saved "servers" selects "Servers".
                defaultFilterGroup = _smartFiltersController.SmartFilters.FirstOrDefault(filter => string.Equals(filter.Name, _originalTask.Filter, StringComparison.OrdinalIgnoreCase));
            }

            if (defaultFilterGroup != null)
            { // selected saved filter
                cmbFilters.SelectedItem = defaultFilterGroup;
            }
            else
            { // select initial filter as default when the saved filter doesn't exist
                // If no initial filter exists either, nothing is selected and validation later
                // reports the filter as required.
                var initialFilter = _smartFiltersController.SmartFilters.FirstOrDefault(filter => filter.IsInitialFilter);

                if (initialFilter != null)
                {
                    cmbFilters.SelectedItem = initialFilter;
                }
            }
        }

        private void PopulateTaskInformation()
        {           
            // The owner is taken from the original task, or from the newly created default task
            // when editing nothing.
            ScheduledTask task = ScheduledTaskController.GetOriginalOrCreateNewTask(_originalTask, _settingsData.RunDisconnected, true);
            _oldTaskOwner = new TaskOwner(task.OwningUserName, task.OwningConsoleMachineName);

            // New tasks and tasks with no recorded owner user show the current machine; otherwise
            // the original owner's machine is shown.
            if (_originalTask == null || String.IsNullOrEmpty(_oldTaskOwner.User))
            {
                TaskOwner currentTaskOwner = TaskOwner.FromCurrentUserAndMachine();
                lblTaskInformation.Text = String.Format(CultureInfo.CurrentCulture, Forms.Properties.Resources.TaskWillBeScheduled_1, currentTaskOwner.Machine);
            }
            else
            {
                lblTaskInformation.Text = String.Format(CultureInfo.CurrentCulture, Forms.Properties.Resources.TaskWillBeScheduled_1, _oldTaskOwner.Machine);
            }

            chkAutoPublish.Checked = task.Publish;

            scheduleConfiguration.PopulateTaskConfiguration(task, _oldTaskOwner);
        }

        /// <summary>
        /// Steps for an existing task: delete the old record, schedule the new task, then save it.
        /// If scheduling fails after the delete, the original task is saved back and that result is
        /// ignored. Returns false on any failure, and _lastCredentials changes only on full
        /// success.
        /// </summary>
        private async Task<Boolean> TryScheduleTaskAsync(ScheduledTask task, OptionalArguments optionalArguments)
        {
            if (IsNewTask == false)
            {
                if ((await AutomationTaskScheduler.TryDeleteTaskAsync(task, _cancellationTokenSource.Token).ConfigureAwait(true)) == false)
                {
                    TaskDialog.ShowOkError(Forms.Properties.Resources.DatabaseErrorDeletingTask);
                    return false;
                }
            }

            if (new AutomationTaskScheduler(_sccmConnection, scheduleConfiguration.RunAsCredentials).TryScheduleTask(task, optionalArguments, TaskType.Automation) == false)
            {
                if (IsNewTask == false)
                {
                    await AutomationTaskScheduler.TrySaveTaskAsync(_originalTask, _cancellationTokenSource.Token).ConfigureAwait(true);
                }
                return false;
            }

            if ((await AutomationTaskScheduler.TrySaveTaskAsync(task, _cancellationTokenSource.Token).ConfigureAwait(true)) == false)
            {
                TaskDialog.ShowOkError(Forms.Properties.Resources.DatabaseErrorSavingTask);
                return false;
            }

            _lastCredentials = scheduleConfiguration.RunAsCredentials;

            return true;
        }

        private async Task<Boolean> ValidateTaskAsync(StringBuilder errors)
        {
            Boolean validateSourceUncPath = _settingsData.UseLocalSourceFolder;

            ScheduledTask task = GetScheduledTaskFromForm();
            scheduleConfiguration.UpdateTaskConfigurationFromUserControl(task);
            // A new task always counts as changed. An unchanged edit returns true with no checks,
            // and OnOkClicked then offers to leave.
            _scheduleChanged = _originalTask == null || !task.IsEquivalent(_originalTask);

            if (!_scheduleChanged)
            {
                return true;
            }

            // determine if at least one action has been chosen
            if (chkAutoPublish.Checked == false && task.Synchronize == false && task.PublishRevisions == false)
            {
                errors.AppendLine(Forms.Properties.Resources.ScheduledActionRequired);
            }

            // The publisher's arguments for this task type need a filter, so none selected is an input error.
            if (string.IsNullOrEmpty(task.Filter))
            {
                errors.AppendLine(string.Format(CultureInfo.CurrentCulture, Forms.Properties.Resources.FieldIsRequired_1, lciCmbFilter.Text));
            }

            // Schedule errors are gathered separately and added to errors only when the control
            // reports failure.
            var scheduleErrors = new StringBuilder();
            if ((await scheduleConfiguration.ValidateTaskConfigurationAsync(validateSourceUncPath, scheduleErrors, _cancellationTokenSource.Token).ConfigureAwait(true)) == false)
            {
                errors.Append(scheduleErrors);
            }
            
            // The test schedule below runs only when every input check has passed.
            if (errors.Length > 0)
            {
                return false;
            }

            // ScheduleTestTask writes its own messages into errors, and the general failure line
            // follows them.
            if (ScheduledTaskController.ScheduleTestTask(scheduleConfiguration.RunAsCredentials, errors) == false)
            {
                errors.AppendLine(Forms.Properties.Resources.FailedToScheduleTask);
            }

            return errors.Length == 0;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// SetCanceled makes later ToggleUIWhileLoading calls, such as those in finally blocks of
        /// handlers still running, do nothing. The token source is disposed only when components is
        /// non-null.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                SetCanceled();
            }

            if (disposing && components != null)
            {
                components.Dispose();

                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
