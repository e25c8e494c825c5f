/*
 * Collects import options for a set of applications and then starts an external publisher process
 * that does the import. When the form is shown, OnShownAsync reads the Windows account name into
 * _currentUser. PopulateFormAsync then fills the controls from settings, Intune groups and
 * directory user names. The Import click checks the targets and the UNC path, saves every
 * application as Scheduled through the repository, builds a command line and starts the publisher
 * without waiting for it. Radio group indexes and the toggle helpers keep the owner, create/update
 * and assignment choices exclusive and keep the dependent controls enabled or hidden to match.
 */
namespace SYVIRIO.Forms
{
    using MELRERO.Core;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Security.Principal;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using SYVIRIO.Branding;
    using SYVIRIO.Controllers;
    using SYVIRIO.Controllers.ApplicationManagement;
    using SYVIRIO.Controllers.ApplicationManagement.Intune;
    using SYVIRIO.Controllers.DatabaseSchema.Repositories;
    using SYVIRIO.Controllers.Settings;
    using SYVIRIO.Controllers.Wmi;
    using SYVIRIO.UserControls;
    using SYVIRIO.UserControls.Dialogs;
    using SYVIRIO.UserControls.STControls;
    using TaskScheduler = Controllers.Scheduler.TaskScheduler;

    public sealed partial class ImportApplications : STForm
    {
        /// <summary>
        /// The same instances are set to Scheduled and saved on import, and they are scanned for
        /// AvailableForIntune to fill the warning label.
        /// </summary>
        private readonly IReadOnlyCollection<ApplicationData> _applications;
        /// <summary>
        /// Passed only to the repository save, so cancelling it affects only the status write.
        /// </summary>
        private readonly CancellationToken _cancellationToken;
        private readonly GraphCommands _graphCommands;
        private readonly ISccmConnection _sccmConnection;
        private readonly SettingsData _settingsData;
        /// <summary>
        /// Set by OnShownAsync to WindowsIdentity.Name, or to empty after a SecurityException.
        /// ToggleOwner writes it into the owner box, and PopulateSuggestedUsersAsync takes its
        /// domain part.
        /// </summary>
        private string _currentUser;
        /// <summary>
        /// Built only when a current user is known. It becomes the owner box's custom autocomplete
        /// source.
        /// </summary>
        private AutoCompleteStringCollection _suggestedUsers;

        private IContainer components;
        private STLayoutControl lcImportApplications;
        private STLayoutControlGroup Root;
        private STSimpleButton btnBrowse;
        private STTextBox txtFilePath;
        private STRadioButton rbAnotherUser;
        private STRadioButton rbCreator;
        private STLayoutControlGroup grpContent;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtFilePath;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnBrowse;
        private STLayoutControlGroup grpOwner;
        private STSimpleButton btnCancel;
        private STSimpleButton btnImport;
        private STRadioButton rbCreateApplication;
        private STRadioButton rbUpdateApplication;
        private STTextBox txtOwner;
        private STLayoutControlGroup grpUpdate;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnCancel;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnImport;
        private STLabel lblAutoUpdate;
        private DevExpress.XtraLayout.LayoutControlItem lcRbCreator;
        private DevExpress.XtraLayout.LayoutControlItem lcRbAnotherUser;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtOwner;
        private DevExpress.XtraLayout.LayoutControlItem lcLblAutoUpdate;
        private DevExpress.XtraLayout.LayoutControlItem lcRbUpdateApplication;
        private DevExpress.XtraLayout.LayoutControlItem lcRbCreateApplication;
        private STLabel lblUpdateInfo;
        private DevExpress.XtraLayout.LayoutControlItem lcLblUpdateInfo;
        private STLabel lblConfigureIntune;
        private STCheckBox chkIntune;
        private STCheckBox chkSccm;
        private STLayoutControlGroup layoutGroupImportTarget;
        private DevExpress.XtraLayout.LayoutControlItem lcChkIntune;
        private DevExpress.XtraLayout.LayoutControlItem lcChkSccm;
        private DevExpress.XtraLayout.LayoutControlItem lcLblConfigureIntune;
        private STRadioButton rbRequired;
        private STRadioButton rbDoNotAssign;
        private STRadioButton rbAvailable;
        private STComboBox cmbAssignmentTarget;
        private STLayoutControlGroup layoutGroupAssignApplications;
        private DevExpress.XtraLayout.LayoutControlItem lcCmbAssignmentTarget;
        private DevExpress.XtraLayout.LayoutControlItem lcRbDoNotAssign;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControlItem lcRbAvailable;
        private DevExpress.XtraLayout.LayoutControlItem lcRbRequired;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private STLabel lblNotAvailableForIntune;
        private DevExpress.XtraLayout.LayoutControlItem lcLblNotAvailableForIntune;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private STLabel lblIntuneCopyright;
        private DevExpress.XtraLayout.LayoutControlItem lcLblIntuneCopyright;

        /// <summary>
        /// The token is a struct and is not checked. The other four arguments are rejected when
        /// null, before any control is created.
        /// </summary>
        public ImportApplications(IReadOnlyCollection<ApplicationData> applications, SettingsData settingsData, ISccmConnection sccmConnection, GraphCommands graphCommands, CancellationToken cancellationToken)
        {
            Argument.NotNull(applications, nameof(applications));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(graphCommands, nameof(graphCommands));

            _applications = applications;
            _sccmConnection = sccmConnection;
            _settingsData = settingsData;
            _graphCommands = graphCommands;
            _cancellationToken = cancellationToken;

            // Only creates and lays out controls; data-dependent state is applied later in
            // OnShownAsync.
            InitializeComponent();
        }

        /// <summary>
        /// Resolves the Windows identity before populating, because PopulateFormAsync and
        /// ToggleOwner read _currentUser.
        /// </summary>
        protected override Task OnShownAsync()
        {
            try
            {
                // The identity is disposed right away; only its Name string is kept.
                using (var windowsIdentity = WindowsIdentity.GetCurrent())
                {
                    _currentUser = windowsIdentity.Name;
                }
            }
            catch (SecurityException ex)
            {
                Logging.WriteLog(ex);
                _currentUser = string.Empty;
            }

            // The populate task is returned rather than awaited here, so its exceptions surface
            // through the returned task.
            return PopulateFormAsync();
        }

        protected override void SetResources()
        {
            // Branded text replaces whatever the designer resources put in the label.
            lblIntuneCopyright.Text = Branded.MicrosoftIntuneCopyright;
            // Count of applications flagged as not available for Intune, inserted into the
            // localized message.
            lblNotAvailableForIntune.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.XApplicationsNotAvailableForIntune_1, _applications.Count(app => !app.AvailableForIntune));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Prepares a value for placement between double quotes on the publisher command line. Both
        /// callers wrap the result in quotes.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            // Null and empty both yield an empty string, so the caller produces "" rather than
            // dropping the argument.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // Doubles any run of backslashes that precedes a quote, then escapes the quote,
            // following the Windows command-line parsing rule. Example: a\"b becomes a\\\"b, so
            // the publisher reads the backslash and the quote literally.
            var escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled because the caller wraps the value in quotes; a
            // single trailing backslash would escape the closing quote. Example: C:\dir\ becomes
            // C:\dir\\.
            return Regex.Replace(escaped, @"(\\+)$", @"$1$1");
        }

        /// <summary>
        /// Browse has CausesValidation false, so clicking it does not fire the path box's
        /// Validating handler first.
        /// </summary>
        private void BtnBrowseClick(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.ShowNewFolderButton = true;
                // The last stored source folder is offered as the start folder only when it is set
                // and still exists.
                if (!string.IsNullOrWhiteSpace(_settingsData.ApplicationSourceFolder) && Directory.Exists(_settingsData.ApplicationSourceFolder))
                {
                    dialog.SelectedPath = _settingsData.ApplicationSourceFolder;
                }

                // A cancelled dialog leaves the path box unchanged.
                if (dialog.ShowDialog(Parent) != DialogResult.OK)
                {
                    return;
                }

                var selectedPath = dialog.SelectedPath.Trim();
                // A selection that cannot be parsed as an absolute URI is ignored and leaves the
                // text box unchanged.
                if (!Uri.TryCreate(selectedPath, UriKind.Absolute, out var uri))
                {
                    return;
                }

                // Local paths are converted to UNC because validation rejects anything that is not
                // UNC.
                if (!uri.IsUnc)
                {
                    // The converted path is not checked here. ValidateFilePath checks it when the
                    // box is validated or when Import is clicked.
                    selectedPath = FileAndFolderUtilities.ConvertToUnc(selectedPath);
                }

                txtFilePath.Text = selectedPath;
            }
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The checks run in this order: at least one target, then a valid path, then the status
        /// save, then the argument build. Each failure returns with the form left open.
        /// </summary>
        private async void BtnImportClickAsync(object sender, EventArgs e)
        {
            if (!chkSccm.Checked && !chkIntune.Checked)
            {
                TaskDialog.ShowOkWarning(this, Properties.Resources.WarningTitle, Properties.Resources.ChooseSccmOrIntune);
                return;
            }

            // ValidateFilePath also writes the trimmed path back into the box.
            if (!ValidateFilePath())
            {
                TaskDialog.ShowOkWarning(this, Properties.Resources.WarningTitle, Properties.Resources.SpecifyApplicationContentLocation);
                return;
            }

            // A false result aborts the import before the publisher is started; the helper is
            // expected to have informed the user already.
            if (!await SetScheduledStatusesAsync().ConfigureAwait(true))
            {
                return;
            }

            // Statuses are already saved at this point. A missing assignment group stops the
            // launch after the applications are stored as Scheduled.
            var arguments = GenerateArguments();
            // An empty result means GenerateArguments has already warned the user.
            if (string.IsNullOrEmpty(arguments))
            {
                return;
            }

            // The process is only started here and is not awaited; the dialog reports that the
            // import began, not that it finished.
            TaskScheduler.StartProcess(PropertiesController.PublisherExecutablePath, arguments);

            TaskDialog.ShowStandardButtons(
                Properties.Resources.ImportApplicationsTitle,
                string.Format(CultureInfo.CurrentCulture, Properties.Resources.StartImportProcess_1, Branded.AutoPublishLoggingName),
                string.Empty,
                new[] { TaskDialogButtons.Ok },
                TaskDialogIcon.Information);

            // Close runs only after the user dismisses the information dialog.
            Close();
        }

        /// <summary>
        /// Marks the applications as scheduled for import, which is how the publisher started below finds them.
        /// </summary>
        private async Task<bool> SetScheduledStatusesAsync()
        {
            try
            {
                // The repository is disposed right after the single batch save.
                using (var repository = new ApplicationsRepository())
                {
                    // Statuses are set in memory first. If the save throws, the instances keep the
                    // Scheduled status.
                    foreach (var application in _applications)
                    {
                        application.Status = ImportStatus.Scheduled;
                    }

                    // ConfigureAwait(true) returns to the UI thread, which TaskDialog and the
                    // calling handler need.
                    await repository.SaveApplicationsAsync(_applications.Select(application => application.ToAccessor()).ToArray(), _cancellationToken).ConfigureAwait(true);
                }

                return true;
            }
            catch (Exception exception) when (!exception.IsCritical())
            {
                Logging.WriteLog(exception);
                TaskDialog.ShowOkError(this, Properties.Resources.ErrorAccessingDatabase, exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Every change resets the assignment to Do Not Assign through ToggleIntuneControls.
        /// </summary>
        private void ChkIntuneCheckedChanged(object sender, EventArgs e)
        {
            ToggleIntuneControls(chkIntune.Checked);
        }

        /// <summary>
        /// Builds the publisher command line. Returns an empty string after warning the user when
        /// an assignment is chosen but no group is selected; the caller treats empty as "do not
        /// start".
        /// </summary>
        private string GenerateArguments()
        {
            // With neither Do Not Assign nor Required checked, Available is assumed, so the three
            // radios must stay in one group.
            var option = rbDoNotAssign.Checked
                ? AssignmentOption.None
                : rbRequired.Checked
                    ? AssignmentOption.Required
                    : AssignmentOption.Available;

            // EditValue is null when nothing is selected, and the group check below then fails
            // unless Do Not Assign is chosen.
            var assignmentGroup = cmbAssignmentTarget.EditValue as string;
            if (option != AssignmentOption.None && string.IsNullOrEmpty(assignmentGroup))
            {
                TaskDialog.ShowOkWarning(this, Properties.Resources.WarningTitle, Properties.Resources.SpecifyGroupForAssignment);
                return string.Empty;
            }

            // The server argument is always present, even when only Intune is checked. The result
            // keeps a leading space. Example: server srv01, SCCM only, Do Not Assign gives `
            // -importApplications -sccmServer "srv01" -useSccm`. With an assignment, the option's
            // numeric enum value and the quoted group follow.
            return string.Format(
                CultureInfo.InvariantCulture,
                " -importApplications {0}{1}{2}{3}{4}",
                "-sccmServer \"" + EscapeArgument(_sccmConnection.ServerName) + "\"",
                _settingsData.RunDisconnected ? " -offline" : string.Empty,
                chkSccm.Checked ? " -useSccm" : string.Empty,
                chkIntune.Checked ? " -useIntune" : string.Empty,
                !rbDoNotAssign.Checked ? $" -assignmentOption {(int)option} -assignmentGroup \"{EscapeArgument(assignmentGroup)}\"" : string.Empty);
        }

        private async Task PopulateFormAsync()
        {
            // When Intune is not configured, the Intune box is disabled and cannot be checked, so
            // SCCM is the only reachable target.
            chkIntune.Enabled = _settingsData.IntuneIsConfigured;
            lcLblConfigureIntune.SetVisibility(!_settingsData.IntuneIsConfigured);
            // SCCM is pre-checked only when Intune is not configured, so at least one target
            // starts selected only in that case.
            chkSccm.Checked = !_settingsData.IntuneIsConfigured;

            if (!string.IsNullOrWhiteSpace(_settingsData.ApplicationSourceFolder))
            {
                // A blank stored folder leaves the designer's initial text in place.
                txtFilePath.Text = _settingsData.ApplicationSourceFolder;
            }

            // Radio grouping is reapplied at runtime. Each index pairs buttons that must be
            // mutually exclusive: 1 is owner, 2 is create/update, 3 is assignment.
            rbUpdateApplication.Properties.RadioGroupIndex = 2;
            rbCreateApplication.Properties.RadioGroupIndex = 2;
            rbCreator.Properties.RadioGroupIndex = 1;
            rbAnotherUser.Properties.RadioGroupIndex = 1;
            rbDoNotAssign.Properties.RadioGroupIndex = 3;
            rbAvailable.Properties.RadioGroupIndex = 3;
            rbRequired.Properties.RadioGroupIndex = 3;

            // These calls run after grouping is set. ToggleIntuneControls also forces Do Not
            // Assign, which through its handler disables the group combo.
            ToggleOwner(false);
            // The Intune section starts hidden. It is shown again only through chkIntune's
            // handler.
            ToggleIntuneControls(false);
            // Called explicitly because setting rbDoNotAssign.Checked raises CheckedChanged only
            // when the value actually changes. Without this call the combo could start enabled.
            ToggleAssignmentCombo(false);

            if (_settingsData.IntuneIsConfigured)
            {
                // Groups are loaded only when Intune is configured. A connection failure is logged
                // and shown, and the combo is then left without groups.
                await PopulateIntuneGroupsAsync().ConfigureAwait(true);
            }

            // Runs after the group load finishes, so a slow Intune call delays autocomplete.
            await PopulateSuggestedUsersAsync().ConfigureAwait(true);
        }

        private async Task PopulateIntuneGroupsAsync()
        {
            try
            {
                // Uses the stored application id, secret and tenant from settings.
                var connection = AzureConnection.Connect(_settingsData.IntuneApplicationId, _settingsData.IntuneSecret, _settingsData.IntuneTenantDomain, _graphCommands);
                // Task.Run moves the group request off the UI thread. The continuation comes back
                // to the UI thread for Items.AddRange.
                var intuneGroups = await Task.Run<Dictionary<string, string>>(connection.GetGroupsAsync).ConfigureAwait(true);
                // Only the dictionary keys are shown and later submitted as the group name. The
                // values are discarded.
                var groups = intuneGroups.Select(group => group.Key).ToList();
                // The All Users entry is appended after the directory groups and is submitted by
                // its display text like any group name.
                groups.Add(Properties.Resources.AllUsers);

                // AddRange appends to the existing items. The combo is filled once per showing of
                // the form.
                cmbAssignmentTarget.Items.AddRange(groups);
            }
            catch (AzureConnectionException ex)
            {
                Logging.WriteExceptionAndInnerExceptions(ex);
                TaskDialog.ShowOkError(this, ex.Message);
            }
        }

        private async Task PopulateSuggestedUsersAsync()
        {
            // An empty current user, which happens after a SecurityException in OnShownAsync,
            // skips autocomplete entirely.
            if (string.IsNullOrWhiteSpace(_currentUser))
            {
                return;
            }

            // No exception is caught here, so a directory query failure propagates to the caller.
            var usernamesInCurrentDomain = await ActiveDirectoryUser.GetUsernamesInCurrentDomainAsync().ConfigureAwait(true);

            _suggestedUsers = new AutoCompleteStringCollection();
            var domain = _currentUser.Split('\\')[0];
            // Each directory name becomes a suggestion such as DOMAIN\name, matching the format of
            // the current user.
            _suggestedUsers.AddRange(usernamesInCurrentDomain.Select(name => domain + "\\" + name).ToArray());

            // Autocomplete is configured on the inner MaskBox text box, not on the wrapper
            // control.
            txtOwner.MaskBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtOwner.MaskBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtOwner.MaskBox.AutoCompleteCustomSource = _suggestedUsers;
        }

        /// <summary>
        /// rbAnotherUser has no handler of its own. Because it shares group 1 with rbCreator,
        /// checking it unchecks rbCreator, and this handler then enables the owner box.
        /// </summary>
        private void RbCreatorCheckedChanged(object sender, EventArgs e)
        {
            ToggleOwner(!rbCreator.Checked);
        }

        /// <summary>
        /// Any assignment choice other than Do Not Assign enables the group combo.
        /// </summary>
        private void RbDoNotAssignCheckedChanged(object sender, EventArgs e)
        {
            ToggleAssignmentCombo(!rbDoNotAssign.Checked);
        }

        private void ToggleAssignmentCombo(bool enable)
        {
            cmbAssignmentTarget.Enabled = enable;
        }

        /// <summary>
        /// Always resets the assignment to Do Not Assign, so hiding and re-showing the Intune
        /// section discards any earlier choice.
        /// </summary>
        private void ToggleIntuneControls(bool visible)
        {
            // Also raises RbDoNotAssignCheckedChanged when the value changes, which disables the
            // combo.
            rbDoNotAssign.Checked = true;
            layoutGroupAssignApplications.SetVisibility(visible);
            // The warning label appears only while the Intune section is visible and at least one
            // application cannot go to Intune.
            lcLblNotAvailableForIntune.SetVisibility(visible && _applications.Any(item => !item.AvailableForIntune));
        }

        private void ToggleOwner(bool enable)
        {
            // Disabling puts the current user back in the box; enabling clears it so another owner
            // must be typed.
            txtOwner.Text = enable ? string.Empty : _currentUser;
            // Enabled and ReadOnly are set together, so a disabled box cannot be edited by any
            // route.
            txtOwner.Enabled = enable;
            txtOwner.ReadOnly = !enable;
        }

        /// <summary>
        /// Fires when focus leaves the path box toward a control with CausesValidation true, which
        /// in this form is the Import button.
        /// </summary>
        private void TxtFilePathValidating(object sender, CancelEventArgs e)
        {
            if (ValidateFilePath())
            {
                return;
            }

            // Cancelling keeps focus in the path box until a valid UNC path is entered; controls
            // with CausesValidation false, such as Browse and Cancel, can still be used.
            e.Cancel = true;
            // ErrorText marks the box with the localized UNC message until a later validation
            // passes.
            txtFilePath.ErrorText = Properties.Resources.MustBeUncPath;
        }

        /// <summary>
        /// Accepts only an absolute UNC path to a directory that exists now. On success the trimmed
        /// text is written back so later reads see the same value.
        /// </summary>
        private bool ValidateFilePath()
        {
            var filePath = txtFilePath.Text.Trim();
            // Trimmed text is checked. Examples: \\server\share\apps passes only if it exists now;
            // C:\apps fails IsUnc; a relative path fails TryCreate.
            if (!Uri.TryCreate(filePath, UriKind.Absolute, out var uri) || !uri.IsUnc || !Directory.Exists(filePath))
            {
                return false;
            }

            // Writing the trimmed value back ensures later reads see exactly the text that passed
            // validation.
            txtFilePath.Text = filePath;
            return true;
        }

        /// <summary>
        /// Builds the layout and wires the events. Radios, check boxes, Browse and Cancel have
        /// CausesValidation false, while Import keeps the default, so moving focus from the path
        /// box to Import runs the path validation. The radio group indexes set here are applied
        /// again in PopulateFormAsync.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ImportApplications));
            lcImportApplications = new STLayoutControl();
            lblNotAvailableForIntune = new STLabel();
            rbRequired = new STRadioButton();
            rbDoNotAssign = new STRadioButton();
            rbAvailable = new STRadioButton();
            cmbAssignmentTarget = new STComboBox();
            lblConfigureIntune = new STLabel();
            chkIntune = new STCheckBox();
            chkSccm = new STCheckBox();
            lblUpdateInfo = new STLabel();
            txtOwner = new STTextBox();
            rbAnotherUser = new STRadioButton();
            rbCreator = new STRadioButton();
            rbCreateApplication = new STRadioButton();
            rbUpdateApplication = new STRadioButton();
            lblAutoUpdate = new STLabel();
            btnCancel = new STSimpleButton();
            btnImport = new STSimpleButton();
            btnBrowse = new STSimpleButton();
            txtFilePath = new STTextBox();
            Root = new STLayoutControlGroup();
            grpContent = new STLayoutControlGroup();
            lcTxtFilePath = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnBrowse = new DevExpress.XtraLayout.LayoutControlItem();
            grpOwner = new STLayoutControlGroup();
            lcRbCreator = new DevExpress.XtraLayout.LayoutControlItem();
            lcRbAnotherUser = new DevExpress.XtraLayout.LayoutControlItem();
            lcTxtOwner = new DevExpress.XtraLayout.LayoutControlItem();
            grpUpdate = new STLayoutControlGroup();
            lcLblAutoUpdate = new DevExpress.XtraLayout.LayoutControlItem();
            lcRbUpdateApplication = new DevExpress.XtraLayout.LayoutControlItem();
            lcRbCreateApplication = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblUpdateInfo = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcBtnImport = new DevExpress.XtraLayout.LayoutControlItem();
            layoutGroupImportTarget = new STLayoutControlGroup();
            lcChkIntune = new DevExpress.XtraLayout.LayoutControlItem();
            lcChkSccm = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblConfigureIntune = new DevExpress.XtraLayout.LayoutControlItem();
            layoutGroupAssignApplications = new STLayoutControlGroup();
            lcCmbAssignmentTarget = new DevExpress.XtraLayout.LayoutControlItem();
            lcRbDoNotAssign = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcRbAvailable = new DevExpress.XtraLayout.LayoutControlItem();
            lcRbRequired = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcLblNotAvailableForIntune = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            lblIntuneCopyright = new STLabel();
            lcLblIntuneCopyright = new DevExpress.XtraLayout.LayoutControlItem();
            ((ISupportInitialize)lcImportApplications).BeginInit();
            lcImportApplications.SuspendLayout();
            ((ISupportInitialize)rbRequired.Properties).BeginInit();
            ((ISupportInitialize)rbDoNotAssign.Properties).BeginInit();
            ((ISupportInitialize)rbAvailable.Properties).BeginInit();
            ((ISupportInitialize)cmbAssignmentTarget.Properties).BeginInit();
            ((ISupportInitialize)chkIntune.Properties).BeginInit();
            ((ISupportInitialize)chkSccm.Properties).BeginInit();
            ((ISupportInitialize)txtOwner.Properties).BeginInit();
            ((ISupportInitialize)rbAnotherUser.Properties).BeginInit();
            ((ISupportInitialize)rbCreator.Properties).BeginInit();
            ((ISupportInitialize)rbCreateApplication.Properties).BeginInit();
            ((ISupportInitialize)rbUpdateApplication.Properties).BeginInit();
            ((ISupportInitialize)txtFilePath.Properties).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)grpContent).BeginInit();
            ((ISupportInitialize)lcTxtFilePath).BeginInit();
            ((ISupportInitialize)lcBtnBrowse).BeginInit();
            ((ISupportInitialize)grpOwner).BeginInit();
            ((ISupportInitialize)lcRbCreator).BeginInit();
            ((ISupportInitialize)lcRbAnotherUser).BeginInit();
            ((ISupportInitialize)lcTxtOwner).BeginInit();
            ((ISupportInitialize)grpUpdate).BeginInit();
            ((ISupportInitialize)lcLblAutoUpdate).BeginInit();
            ((ISupportInitialize)lcRbUpdateApplication).BeginInit();
            ((ISupportInitialize)lcRbCreateApplication).BeginInit();
            ((ISupportInitialize)lcLblUpdateInfo).BeginInit();
            ((ISupportInitialize)lcBtnCancel).BeginInit();
            ((ISupportInitialize)emptySpaceItem1).BeginInit();
            ((ISupportInitialize)lcBtnImport).BeginInit();
            ((ISupportInitialize)layoutGroupImportTarget).BeginInit();
            ((ISupportInitialize)lcChkIntune).BeginInit();
            ((ISupportInitialize)lcChkSccm).BeginInit();
            ((ISupportInitialize)lcLblConfigureIntune).BeginInit();
            ((ISupportInitialize)layoutGroupAssignApplications).BeginInit();
            ((ISupportInitialize)lcCmbAssignmentTarget).BeginInit();
            ((ISupportInitialize)lcRbDoNotAssign).BeginInit();
            ((ISupportInitialize)emptySpaceItem2).BeginInit();
            ((ISupportInitialize)lcRbAvailable).BeginInit();
            ((ISupportInitialize)lcRbRequired).BeginInit();
            ((ISupportInitialize)emptySpaceItem3).BeginInit();
            ((ISupportInitialize)lcLblNotAvailableForIntune).BeginInit();
            ((ISupportInitialize)emptySpaceItem4).BeginInit();
            ((ISupportInitialize)lcLblIntuneCopyright).BeginInit();
            SuspendLayout();
            // 
            // lcImportApplications
            // 
            lcImportApplications.AllowCustomization = false;
            lcImportApplications.Controls.Add(lblIntuneCopyright);
            lcImportApplications.Controls.Add(lblNotAvailableForIntune);
            lcImportApplications.Controls.Add(rbRequired);
            lcImportApplications.Controls.Add(rbDoNotAssign);
            lcImportApplications.Controls.Add(rbAvailable);
            lcImportApplications.Controls.Add(cmbAssignmentTarget);
            lcImportApplications.Controls.Add(lblConfigureIntune);
            lcImportApplications.Controls.Add(chkIntune);
            lcImportApplications.Controls.Add(chkSccm);
            lcImportApplications.Controls.Add(lblUpdateInfo);
            lcImportApplications.Controls.Add(txtOwner);
            lcImportApplications.Controls.Add(rbAnotherUser);
            lcImportApplications.Controls.Add(rbCreator);
            lcImportApplications.Controls.Add(rbCreateApplication);
            lcImportApplications.Controls.Add(rbUpdateApplication);
            lcImportApplications.Controls.Add(lblAutoUpdate);
            lcImportApplications.Controls.Add(btnCancel);
            lcImportApplications.Controls.Add(btnImport);
            lcImportApplications.Controls.Add(btnBrowse);
            lcImportApplications.Controls.Add(txtFilePath);
            resources.ApplyResources(lcImportApplications, "lcImportApplications");
            lcImportApplications.Name = "lcImportApplications";
            lcImportApplications.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(619, 92, 650, 400);
            lcImportApplications.Root = Root;
            // 
            // lblNotAvailableForIntune
            // 
            resources.ApplyResources(lblNotAvailableForIntune, "lblNotAvailableForIntune");
            lblNotAvailableForIntune.Name = "lblNotAvailableForIntune";
            lblNotAvailableForIntune.StyleController = lcImportApplications;
            // 
            // rbRequired
            // 
            rbRequired.CausesValidation = false;
            resources.ApplyResources(rbRequired, "rbRequired");
            rbRequired.Name = "rbRequired";
            rbRequired.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbRequired.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbRequired.Properties.Appearance.Options.UseBackColor = true;
            rbRequired.Properties.AutoWidth = true;
            rbRequired.Properties.Caption = resources.GetString("rbRequired.Properties.Caption");
            rbRequired.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbRequired.Properties.RadioGroupIndex = 3;
            rbRequired.StyleController = lcImportApplications;
            rbRequired.TabStop = false;
            // 
            // rbDoNotAssign
            // 
            rbDoNotAssign.CausesValidation = false;
            resources.ApplyResources(rbDoNotAssign, "rbDoNotAssign");
            rbDoNotAssign.Name = "rbDoNotAssign";
            rbDoNotAssign.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbDoNotAssign.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbDoNotAssign.Properties.Appearance.Options.UseBackColor = true;
            rbDoNotAssign.Properties.AutoWidth = true;
            rbDoNotAssign.Properties.Caption = resources.GetString("rbDoNotAssign.Properties.Caption");
            rbDoNotAssign.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbDoNotAssign.Properties.RadioGroupIndex = 3;
            rbDoNotAssign.StyleController = lcImportApplications;
            rbDoNotAssign.TabStop = false;
            rbDoNotAssign.CheckedChanged += RbDoNotAssignCheckedChanged;
            // 
            // rbAvailable
            // 
            rbAvailable.CausesValidation = false;
            resources.ApplyResources(rbAvailable, "rbAvailable");
            rbAvailable.Name = "rbAvailable";
            rbAvailable.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbAvailable.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbAvailable.Properties.Appearance.Options.UseBackColor = true;
            rbAvailable.Properties.AutoWidth = true;
            rbAvailable.Properties.Caption = resources.GetString("rbAvailable.Properties.Caption");
            rbAvailable.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbAvailable.Properties.RadioGroupIndex = 3;
            rbAvailable.StyleController = lcImportApplications;
            rbAvailable.TabStop = false;
            // 
            // cmbAssignmentTarget
            // 
            resources.ApplyResources(cmbAssignmentTarget, "cmbAssignmentTarget");
            cmbAssignmentTarget.Name = "cmbAssignmentTarget";
            cmbAssignmentTarget.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            cmbAssignmentTarget.Properties.Buttons.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cmbAssignmentTarget.Properties.Buttons"))
            });
            cmbAssignmentTarget.Properties.PopupSizeable = true;
            cmbAssignmentTarget.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbAssignmentTarget.StyleController = lcImportApplications;
            // 
            // lblConfigureIntune
            // 
            resources.ApplyResources(lblConfigureIntune, "lblConfigureIntune");
            lblConfigureIntune.Name = "lblConfigureIntune";
            lblConfigureIntune.StyleController = lcImportApplications;
            // 
            // chkIntune
            // 
            chkIntune.AutoSizeInLayoutControl = true;
            chkIntune.CausesValidation = false;
            resources.ApplyResources(chkIntune, "chkIntune");
            chkIntune.Name = "chkIntune";
            chkIntune.Properties.AccessibleRole = AccessibleRole.CheckButton;
            chkIntune.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            chkIntune.Properties.Appearance.Options.UseBackColor = true;
            chkIntune.Properties.AutoWidth = true;
            chkIntune.Properties.Caption = resources.GetString("chkIntune.Properties.Caption");
            chkIntune.StyleController = lcImportApplications;
            chkIntune.CheckedChanged += ChkIntuneCheckedChanged;
            // 
            // chkSccm
            // 
            chkSccm.AutoSizeInLayoutControl = true;
            chkSccm.CausesValidation = false;
            resources.ApplyResources(chkSccm, "chkSccm");
            chkSccm.Name = "chkSccm";
            chkSccm.Properties.AccessibleRole = AccessibleRole.CheckButton;
            chkSccm.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            chkSccm.Properties.Appearance.Options.UseBackColor = true;
            chkSccm.Properties.AutoWidth = true;
            chkSccm.Properties.Caption = resources.GetString("chkSccm.Properties.Caption");
            chkSccm.StyleController = lcImportApplications;
            // 
            // lblUpdateInfo
            // 
            resources.ApplyResources(lblUpdateInfo, "lblUpdateInfo");
            lblUpdateInfo.Name = "lblUpdateInfo";
            lblUpdateInfo.StyleController = lcImportApplications;
            // 
            // txtOwner
            // 
            resources.ApplyResources(txtOwner, "txtOwner");
            txtOwner.MaxLength = 0;
            txtOwner.Name = "txtOwner";
            txtOwner.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            txtOwner.Properties.Appearance.Options.UseBackColor = true;
            txtOwner.StyleController = lcImportApplications;
            txtOwner.UseSystemPasswordChar = false;
            // 
            // rbAnotherUser
            // 
            rbAnotherUser.AutoSizeInLayoutControl = true;
            rbAnotherUser.CausesValidation = false;
            resources.ApplyResources(rbAnotherUser, "rbAnotherUser");
            rbAnotherUser.Name = "rbAnotherUser";
            rbAnotherUser.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbAnotherUser.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbAnotherUser.Properties.Appearance.Options.UseBackColor = true;
            rbAnotherUser.Properties.AutoWidth = true;
            rbAnotherUser.Properties.Caption = resources.GetString("rbAnotherUser.Properties.Caption");
            rbAnotherUser.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbAnotherUser.Properties.RadioGroupIndex = 1;
            rbAnotherUser.StyleController = lcImportApplications;
            rbAnotherUser.TabStop = false;
            // 
            // rbCreator
            // 
            rbCreator.AutoSizeInLayoutControl = true;
            rbCreator.CausesValidation = false;
            resources.ApplyResources(rbCreator, "rbCreator");
            rbCreator.Name = "rbCreator";
            rbCreator.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbCreator.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbCreator.Properties.Appearance.Options.UseBackColor = true;
            rbCreator.Properties.AutoWidth = true;
            rbCreator.Properties.Caption = resources.GetString("rbCreator.Properties.Caption");
            rbCreator.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbCreator.Properties.RadioGroupIndex = 1;
            rbCreator.StyleController = lcImportApplications;
            rbCreator.CheckedChanged += RbCreatorCheckedChanged;
            // 
            // rbCreateApplication
            // 
            rbCreateApplication.AutoSizeInLayoutControl = true;
            rbCreateApplication.CausesValidation = false;
            resources.ApplyResources(rbCreateApplication, "rbCreateApplication");
            rbCreateApplication.Name = "rbCreateApplication";
            rbCreateApplication.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbCreateApplication.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbCreateApplication.Properties.Appearance.Options.UseBackColor = true;
            rbCreateApplication.Properties.AutoWidth = true;
            rbCreateApplication.Properties.Caption = resources.GetString("rbCreateApplication.Properties.Caption");
            rbCreateApplication.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbCreateApplication.Properties.RadioGroupIndex = 2;
            rbCreateApplication.StyleController = lcImportApplications;
            rbCreateApplication.TabStop = false;
            // 
            // rbUpdateApplication
            // 
            rbUpdateApplication.AutoSizeInLayoutControl = true;
            rbUpdateApplication.CausesValidation = false;
            resources.ApplyResources(rbUpdateApplication, "rbUpdateApplication");
            rbUpdateApplication.Name = "rbUpdateApplication";
            rbUpdateApplication.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbUpdateApplication.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbUpdateApplication.Properties.Appearance.Options.UseBackColor = true;
            rbUpdateApplication.Properties.AutoWidth = true;
            rbUpdateApplication.Properties.Caption = resources.GetString("rbUpdateApplication.Properties.Caption");
            rbUpdateApplication.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbUpdateApplication.Properties.RadioGroupIndex = 2;
            rbUpdateApplication.StyleController = lcImportApplications;
            // 
            // lblAutoUpdate
            // 
            resources.ApplyResources(lblAutoUpdate, "lblAutoUpdate");
            lblAutoUpdate.Name = "lblAutoUpdate";
            lblAutoUpdate.StyleController = lcImportApplications;
            // 
            // btnCancel
            // 
            btnCancel.AutoWidthInLayoutControl = true;
            btnCancel.CausesValidation = false;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.StyleController = lcImportApplications;
            btnCancel.Click += BtnCancelClick;
            // 
            // btnImport
            // 
            btnImport.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnImport, "btnImport");
            btnImport.Name = "btnImport";
            btnImport.StyleController = lcImportApplications;
            btnImport.Click += BtnImportClickAsync;
            // 
            // btnBrowse
            // 
            btnBrowse.AutoWidthInLayoutControl = true;
            btnBrowse.CausesValidation = false;
            resources.ApplyResources(btnBrowse, "btnBrowse");
            btnBrowse.Name = "btnBrowse";
            btnBrowse.StyleController = lcImportApplications;
            btnBrowse.Click += BtnBrowseClick;
            // 
            // txtFilePath
            // 
            resources.ApplyResources(txtFilePath, "txtFilePath");
            txtFilePath.MaxLength = 0;
            txtFilePath.Name = "txtFilePath";
            txtFilePath.StyleController = lcImportApplications;
            txtFilePath.UseSystemPasswordChar = false;
            txtFilePath.Validating += TxtFilePathValidating;
            // 
            // Root
            // 
            resources.ApplyResources(Root, "Root");
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                grpContent,
                grpOwner,
                grpUpdate,
                lcBtnCancel,
                emptySpaceItem1,
                lcBtnImport,
                layoutGroupImportTarget,
                layoutGroupAssignApplications,
                lcLblNotAvailableForIntune,
                emptySpaceItem4,
                lcLblIntuneCopyright
            });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(823, 617);
            Root.TextVisible = false;
            // 
            // grpContent
            // 
            resources.ApplyResources(grpContent, "grpContent");
            grpContent.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                lcTxtFilePath,
                lcBtnBrowse
            });
            grpContent.Location = new System.Drawing.Point(0, 110);
            grpContent.Name = "grpContent";
            grpContent.Size = new System.Drawing.Size(803, 72);
            // 
            // lcTxtFilePath
            // 
            lcTxtFilePath.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lcTxtFilePath.Control = txtFilePath;
            lcTxtFilePath.Location = new System.Drawing.Point(0, 0);
            lcTxtFilePath.Name = "lcTxtFilePath";
            lcTxtFilePath.Size = new System.Drawing.Size(700, 27);
            resources.ApplyResources(lcTxtFilePath, "lcTxtFilePath");
            lcTxtFilePath.TextSize = new System.Drawing.Size(0, 0);
            lcTxtFilePath.TextVisible = false;
            // 
            // lcBtnBrowse
            // 
            lcBtnBrowse.Control = btnBrowse;
            lcBtnBrowse.Location = new System.Drawing.Point(700, 0);
            lcBtnBrowse.Name = "lcBtnBrowse";
            lcBtnBrowse.Size = new System.Drawing.Size(79, 27);
            lcBtnBrowse.TextSize = new System.Drawing.Size(0, 0);
            lcBtnBrowse.TextVisible = false;
            // 
            // grpOwner
            // 
            resources.ApplyResources(grpOwner, "grpOwner");
            grpOwner.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                lcRbCreator,
                lcRbAnotherUser,
                lcTxtOwner
            });
            grpOwner.Location = new System.Drawing.Point(0, 182);
            grpOwner.Name = "grpOwner";
            grpOwner.Size = new System.Drawing.Size(803, 93);
            // 
            // lcRbCreator
            // 
            lcRbCreator.Control = rbCreator;
            lcRbCreator.Location = new System.Drawing.Point(0, 0);
            lcRbCreator.Name = "lcRbCreator";
            lcRbCreator.Size = new System.Drawing.Size(779, 24);
            lcRbCreator.TextSize = new System.Drawing.Size(0, 0);
            lcRbCreator.TextVisible = false;
            // 
            // lcRbAnotherUser
            // 
            lcRbAnotherUser.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lcRbAnotherUser.Control = rbAnotherUser;
            lcRbAnotherUser.Location = new System.Drawing.Point(0, 24);
            lcRbAnotherUser.Name = "lcRbAnotherUser";
            lcRbAnotherUser.Size = new System.Drawing.Size(90, 24);
            lcRbAnotherUser.TextSize = new System.Drawing.Size(0, 0);
            lcRbAnotherUser.TextVisible = false;
            // 
            // lcTxtOwner
            // 
            lcTxtOwner.Control = txtOwner;
            resources.ApplyResources(lcTxtOwner, "lcTxtOwner");
            lcTxtOwner.Location = new System.Drawing.Point(90, 24);
            lcTxtOwner.Name = "lcTxtOwner";
            lcTxtOwner.Size = new System.Drawing.Size(689, 24);
            lcTxtOwner.TextSize = new System.Drawing.Size(0, 0);
            lcTxtOwner.TextVisible = false;
            // 
            // grpUpdate
            // 
            resources.ApplyResources(grpUpdate, "grpUpdate");
            grpUpdate.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                lcLblAutoUpdate,
                lcRbUpdateApplication,
                lcRbCreateApplication,
                lcLblUpdateInfo
            });
            grpUpdate.Location = new System.Drawing.Point(0, 275);
            grpUpdate.Name = "grpUpdate";
            grpUpdate.Size = new System.Drawing.Size(803, 133);
            // 
            // lcLblAutoUpdate
            // 
            lcLblAutoUpdate.Control = lblAutoUpdate;
            lcLblAutoUpdate.Location = new System.Drawing.Point(0, 0);
            lcLblAutoUpdate.Name = "lcLblAutoUpdate";
            lcLblAutoUpdate.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 8);
            lcLblAutoUpdate.Size = new System.Drawing.Size(779, 23);
            lcLblAutoUpdate.TextSize = new System.Drawing.Size(0, 0);
            lcLblAutoUpdate.TextVisible = false;
            // 
            // lcRbUpdateApplication
            // 
            lcRbUpdateApplication.Control = rbUpdateApplication;
            lcRbUpdateApplication.Location = new System.Drawing.Point(0, 23);
            lcRbUpdateApplication.Name = "lcRbUpdateApplication";
            lcRbUpdateApplication.Padding = new DevExpress.XtraLayout.Utils.Padding(11, 2, 2, 2);
            lcRbUpdateApplication.Size = new System.Drawing.Size(779, 24);
            lcRbUpdateApplication.TextSize = new System.Drawing.Size(0, 0);
            lcRbUpdateApplication.TextVisible = false;
            // 
            // lcRbCreateApplication
            // 
            lcRbCreateApplication.Control = rbCreateApplication;
            lcRbCreateApplication.Location = new System.Drawing.Point(0, 47);
            lcRbCreateApplication.Name = "lcRbCreateApplication";
            lcRbCreateApplication.Padding = new DevExpress.XtraLayout.Utils.Padding(11, 2, 2, 2);
            lcRbCreateApplication.Size = new System.Drawing.Size(779, 24);
            lcRbCreateApplication.TextSize = new System.Drawing.Size(0, 0);
            lcRbCreateApplication.TextVisible = false;
            // 
            // lcLblUpdateInfo
            // 
            lcLblUpdateInfo.Control = lblUpdateInfo;
            lcLblUpdateInfo.Location = new System.Drawing.Point(0, 71);
            lcLblUpdateInfo.Name = "lcLblUpdateInfo";
            lcLblUpdateInfo.Size = new System.Drawing.Size(779, 17);
            lcLblUpdateInfo.TextSize = new System.Drawing.Size(0, 0);
            lcLblUpdateInfo.TextVisible = false;
            // 
            // lcBtnCancel
            // 
            lcBtnCancel.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            lcBtnCancel.Control = btnCancel;
            lcBtnCancel.Location = new System.Drawing.Point(724, 542);
            lcBtnCancel.Name = "lcBtnCancel";
            lcBtnCancel.Size = new System.Drawing.Size(79, 55);
            lcBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            lcBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(218, 542);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(427, 55);
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcBtnImport
            // 
            lcBtnImport.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            lcBtnImport.Control = btnImport;
            lcBtnImport.Location = new System.Drawing.Point(645, 542);
            lcBtnImport.Name = "lcBtnImport";
            lcBtnImport.Size = new System.Drawing.Size(79, 55);
            lcBtnImport.TextSize = new System.Drawing.Size(0, 0);
            lcBtnImport.TextVisible = false;
            // 
            // layoutGroupImportTarget
            // 
            resources.ApplyResources(layoutGroupImportTarget, "layoutGroupImportTarget");
            layoutGroupImportTarget.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                lcChkIntune,
                lcChkSccm,
                lcLblConfigureIntune
            });
            layoutGroupImportTarget.Location = new System.Drawing.Point(0, 0);
            layoutGroupImportTarget.Name = "layoutGroupImportTarget";
            layoutGroupImportTarget.Size = new System.Drawing.Size(803, 110);
            // 
            // lcChkIntune
            // 
            lcChkIntune.Control = chkIntune;
            lcChkIntune.Location = new System.Drawing.Point(0, 24);
            lcChkIntune.Name = "lcChkIntune";
            lcChkIntune.Size = new System.Drawing.Size(779, 24);
            lcChkIntune.TextSize = new System.Drawing.Size(0, 0);
            lcChkIntune.TextVisible = false;
            // 
            // lcChkSccm
            // 
            lcChkSccm.Control = chkSccm;
            lcChkSccm.Location = new System.Drawing.Point(0, 0);
            lcChkSccm.Name = "lcChkSccm";
            lcChkSccm.Size = new System.Drawing.Size(779, 24);
            lcChkSccm.TextSize = new System.Drawing.Size(0, 0);
            lcChkSccm.TextVisible = false;
            // 
            // lcLblConfigureIntune
            // 
            lcLblConfigureIntune.Control = lblConfigureIntune;
            lcLblConfigureIntune.Location = new System.Drawing.Point(0, 48);
            lcLblConfigureIntune.Name = "lcLblConfigureIntune";
            lcLblConfigureIntune.Size = new System.Drawing.Size(779, 17);
            lcLblConfigureIntune.TextSize = new System.Drawing.Size(0, 0);
            lcLblConfigureIntune.TextVisible = false;
            // 
            // layoutGroupAssignApplications
            // 
            resources.ApplyResources(layoutGroupAssignApplications, "layoutGroupAssignApplications");
            layoutGroupAssignApplications.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                lcCmbAssignmentTarget,
                lcRbDoNotAssign,
                emptySpaceItem2,
                lcRbAvailable,
                lcRbRequired,
                emptySpaceItem3
            });
            layoutGroupAssignApplications.Location = new System.Drawing.Point(0, 408);
            layoutGroupAssignApplications.Name = "layoutGroupAssignApplications";
            layoutGroupAssignApplications.Size = new System.Drawing.Size(803, 117);
            // 
            // lcCmbAssignmentTarget
            // 
            lcCmbAssignmentTarget.Control = cmbAssignmentTarget;
            lcCmbAssignmentTarget.Location = new System.Drawing.Point(187, 48);
            lcCmbAssignmentTarget.Name = "lcCmbAssignmentTarget";
            lcCmbAssignmentTarget.Size = new System.Drawing.Size(592, 24);
            resources.ApplyResources(lcCmbAssignmentTarget, "lcCmbAssignmentTarget");
            lcCmbAssignmentTarget.TextSize = new System.Drawing.Size(44, 13);
            // 
            // lcRbDoNotAssign
            // 
            lcRbDoNotAssign.Control = rbDoNotAssign;
            lcRbDoNotAssign.Location = new System.Drawing.Point(0, 0);
            lcRbDoNotAssign.Name = "lcRbDoNotAssign";
            lcRbDoNotAssign.Size = new System.Drawing.Size(187, 24);
            lcRbDoNotAssign.TextSize = new System.Drawing.Size(0, 0);
            lcRbDoNotAssign.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new System.Drawing.Point(187, 0);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new System.Drawing.Size(592, 24);
            emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcRbAvailable
            // 
            lcRbAvailable.Control = rbAvailable;
            lcRbAvailable.Location = new System.Drawing.Point(0, 24);
            lcRbAvailable.Name = "lcRbAvailable";
            lcRbAvailable.Size = new System.Drawing.Size(187, 24);
            lcRbAvailable.TextSize = new System.Drawing.Size(0, 0);
            lcRbAvailable.TextVisible = false;
            // 
            // lcRbRequired
            // 
            lcRbRequired.Control = rbRequired;
            lcRbRequired.Location = new System.Drawing.Point(0, 48);
            lcRbRequired.Name = "lcRbRequired";
            lcRbRequired.Size = new System.Drawing.Size(187, 24);
            lcRbRequired.TextSize = new System.Drawing.Size(0, 0);
            lcRbRequired.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            emptySpaceItem3.AllowHotTrack = false;
            emptySpaceItem3.Location = new System.Drawing.Point(187, 24);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Size = new System.Drawing.Size(592, 24);
            emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcLblNotAvailableForIntune
            // 
            lcLblNotAvailableForIntune.Control = lblNotAvailableForIntune;
            lcLblNotAvailableForIntune.Location = new System.Drawing.Point(744, 525);
            lcLblNotAvailableForIntune.Name = "lcLblNotAvailableForIntune";
            lcLblNotAvailableForIntune.Size = new System.Drawing.Size(59, 17);
            resources.ApplyResources(lcLblNotAvailableForIntune, "lcLblNotAvailableForIntune");
            lcLblNotAvailableForIntune.TextSize = new System.Drawing.Size(0, 0);
            lcLblNotAvailableForIntune.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            emptySpaceItem4.AllowHotTrack = false;
            emptySpaceItem4.Location = new System.Drawing.Point(0, 525);
            emptySpaceItem4.Name = "emptySpaceItem4";
            emptySpaceItem4.Size = new System.Drawing.Size(744, 17);
            emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lblIntuneCopyright
            // 
            resources.ApplyResources(lblIntuneCopyright, "lblIntuneCopyright");
            lblIntuneCopyright.Name = "lblIntuneCopyright";
            lblIntuneCopyright.StyleController = lcImportApplications;
            // 
            // lcLblIntuneCopyright
            // 
            lcLblIntuneCopyright.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            lcLblIntuneCopyright.Control = lblIntuneCopyright;
            lcLblIntuneCopyright.Location = new System.Drawing.Point(0, 542);
            lcLblIntuneCopyright.Name = "lcLblIntuneCopyright";
            lcLblIntuneCopyright.Size = new System.Drawing.Size(218, 55);
            lcLblIntuneCopyright.TextSize = new System.Drawing.Size(0, 0);
            lcLblIntuneCopyright.TextVisible = false;
            // 
            // ImportApplications
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lcImportApplications);
            IconOptions.ShowIcon = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImportApplications";
            ShowInTaskbar = false;
            ((ISupportInitialize)lcImportApplications).EndInit();
            lcImportApplications.ResumeLayout(false);
            ((ISupportInitialize)rbRequired.Properties).EndInit();
            ((ISupportInitialize)rbDoNotAssign.Properties).EndInit();
            ((ISupportInitialize)rbAvailable.Properties).EndInit();
            ((ISupportInitialize)cmbAssignmentTarget.Properties).EndInit();
            ((ISupportInitialize)chkIntune.Properties).EndInit();
            ((ISupportInitialize)chkSccm.Properties).EndInit();
            ((ISupportInitialize)txtOwner.Properties).EndInit();
            ((ISupportInitialize)rbAnotherUser.Properties).EndInit();
            ((ISupportInitialize)rbCreator.Properties).EndInit();
            ((ISupportInitialize)rbCreateApplication.Properties).EndInit();
            ((ISupportInitialize)rbUpdateApplication.Properties).EndInit();
            ((ISupportInitialize)txtFilePath.Properties).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)grpContent).EndInit();
            ((ISupportInitialize)lcTxtFilePath).EndInit();
            ((ISupportInitialize)lcBtnBrowse).EndInit();
            ((ISupportInitialize)grpOwner).EndInit();
            ((ISupportInitialize)lcRbCreator).EndInit();
            ((ISupportInitialize)lcRbAnotherUser).EndInit();
            ((ISupportInitialize)lcTxtOwner).EndInit();
            ((ISupportInitialize)grpUpdate).EndInit();
            ((ISupportInitialize)lcLblAutoUpdate).EndInit();
            ((ISupportInitialize)lcRbUpdateApplication).EndInit();
            ((ISupportInitialize)lcRbCreateApplication).EndInit();
            ((ISupportInitialize)lcLblUpdateInfo).EndInit();
            ((ISupportInitialize)lcBtnCancel).EndInit();
            ((ISupportInitialize)emptySpaceItem1).EndInit();
            ((ISupportInitialize)lcBtnImport).EndInit();
            ((ISupportInitialize)layoutGroupImportTarget).EndInit();
            ((ISupportInitialize)lcChkIntune).EndInit();
            ((ISupportInitialize)lcChkSccm).EndInit();
            ((ISupportInitialize)lcLblConfigureIntune).EndInit();
            ((ISupportInitialize)layoutGroupAssignApplications).EndInit();
            ((ISupportInitialize)lcCmbAssignmentTarget).EndInit();
            ((ISupportInitialize)lcRbDoNotAssign).EndInit();
            ((ISupportInitialize)emptySpaceItem2).EndInit();
            ((ISupportInitialize)lcRbAvailable).EndInit();
            ((ISupportInitialize)lcRbRequired).EndInit();
            ((ISupportInitialize)emptySpaceItem3).EndInit();
            ((ISupportInitialize)lcLblNotAvailableForIntune).EndInit();
            ((ISupportInitialize)emptySpaceItem4).EndInit();
            ((ISupportInitialize)lcLblIntuneCopyright).EndInit();
            ResumeLayout(false);
        }
    }
}
