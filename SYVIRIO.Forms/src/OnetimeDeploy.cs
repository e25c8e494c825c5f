/*
 * Runs a one-time deployment dialog for a set of selected updates. When the dialog is shown, it
 * loads deployment profiles, software update groups and deployment packages through a command
 * object built from the server connection, fills the three combos and proposes a name and two
 * times. The Deploy button validates the form and resolves the chosen package and profile by
 * display name. Using one command object, it then either adds the updates to the chosen group or
 * maps them directly, fills the package with missing content, creates the assignment and, when the
 * deployment is already available, asks clients to scan. The three cached lists are shared state
 * that the "New" buttons reload from the server before rebuilding their combo, and the profile
 * selection decides which deadline controls are enabled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;
using MELRERO.Wsus.Publisher;

using Dialogs = SYVIRIO.UserControls.Dialogs;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Dialog that deploys selected updates once: it chooses or creates a profile, update group and
    /// package, fills the package with missing content, then creates the deployment assignment.
    /// </summary>
    internal sealed class OnetimeDeploy : STForm
    {
        /// <summary>
        /// Only updates in this list whose UniqueId is reported missing are sent to the package, so
        /// a selected update that is absent here is never added as content.
        /// </summary>
        private readonly IReadOnlyList<WsusUpdate> _publishedUpdates;
        /// <summary>
        /// Each operation asks the factory for a fresh command object and wraps it in a using
        /// block, so no command object outlives the calls that need it.
        /// </summary>
        private readonly ISccmCommandsFactory _sccmCommandsFactory = new SccmCommandsFactory();
        private readonly ISccmConnection _sccmConnection;
        /// <summary>
        /// The updates the user selected. They drive the default name, whether the "do not add"
        /// group entry is offered, and either the group add or the direct SMS id mapping.
        /// </summary>
        private readonly IReadOnlyList<WsusUpdate> _updates;
        /// <summary>
        /// Passed with every single-update content add, together with the package id.
        /// </summary>
        private readonly string _wsusServerName;
        /// <summary>
        /// The cached lists below hold what the combos display. The combos store only names, and
        /// lookups go back to these lists by name, so the first item wins when two share a name.
        /// </summary>
        private IReadOnlyList<DeploymentPackage> _packages;
        private IReadOnlyList<DeploymentProfile> _profiles;
        private IReadOnlyList<SoftwareUpdateGroup> _updateGroups;

        /// <summary>
        /// Designer container; it is disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private STLayoutControl lcDeployment;
        private STLayoutControlGroup Root;
        private STLabel lblName;
        private STTextBox txtName;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtName;
        private DevExpress.XtraLayout.LayoutControlItem lciLblName;
        private STSimpleButton btnCancel;
        private STSimpleButton btnDeploy;
        /// <summary>
        /// Read only when rbDeadlineOn is selected; its initial value is set in OnShownAsync.
        /// </summary>
        private STDateTimePicker dateDeadlineTime;
        private STRadioButton rbDeadlineOn;
        private STRadioButton rbDeadlineNow;
        private STLabel lblDeadline;
        /// <summary>
        /// Read only when rbAvailableTime is selected; it is also compared with the deadline picker
        /// in ValidateInput.
        /// </summary>
        private STDateTimePicker dateAvailableTime;
        private STRadioButton rbAvailableTime;
        private STRadioButton rbAvailableNow;
        private STLabel lblAvailable;
        private STComboBox cmbPackage;
        private STLabel lblPackage;
        private STSimpleButton btnNewSoftwareUpdateGroup;
        private STComboBox cmbSoftwareUpdateGroup;
        private STSimpleButton btnNewProfile;
        private STLabel lblSoftwareUpdateGroup;
        private STComboBox cmbProfile;
        private STLabel lblProfile;
        private STTextBox txtDescription;
        private STLabel lblDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciLblDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciLblProfile;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbProfile;
        private DevExpress.XtraLayout.LayoutControlItem lciLblSoftwareUpdateGroup;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnNewProfile;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbSoftwareUpdateGroup;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnNewSoftwareUpdateGroup;
        private DevExpress.XtraLayout.LayoutControlItem lciLblPackage;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbPackage;
        private DevExpress.XtraLayout.LayoutControlItem lciLblAvailable;
        private DevExpress.XtraLayout.LayoutControlItem lciRbAvailableNow;
        private DevExpress.XtraLayout.LayoutControlItem lciRbAvailableTime;
        private DevExpress.XtraLayout.LayoutControlItem lciDateAvailableTime;
        private DevExpress.XtraLayout.LayoutControlItem lciLblDeadline;
        private DevExpress.XtraLayout.LayoutControlItem lciRbDeadlineNow;
        private DevExpress.XtraLayout.LayoutControlItem lciRbDeadlineOn;
        private DevExpress.XtraLayout.LayoutControlItem lciDateDeadlineTime;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnDeploy;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnCancel;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        /// <summary>
        /// Its Checked value goes into the deployment options for every profile intent; unlike
        /// cbDelayEnforcement, it is never disabled or cleared.
        /// </summary>
        private STCheckBox cbEvaluteAfterReboot;
        /// <summary>
        /// Disabled and cleared by EnableBasedOnProfile whenever the selected profile is not a
        /// required one.
        /// </summary>
        private STCheckBox cbDelayEnforcement;
        private DevExpress.XtraLayout.LayoutControlItem lciCbDelayEnforcement;
        private DevExpress.XtraLayout.LayoutControlItem lciCbEvaluateAfterReboot;
        private STSimpleButton btnNewDeploymentPackage;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnNewDeploymentPackage;

        /// <summary>
        /// Sets no update list, server or connection; only the controls are built.
        /// </summary>
        internal OnetimeDeploy()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the inputs and builds the controls. No server data is loaded here; that waits for
        /// OnShownAsync.
        /// </summary>
        internal OnetimeDeploy(IReadOnlyList<WsusUpdate> updates,
                               IReadOnlyList<WsusUpdate> publishedUpdates,
                               string wsusServerName,
                               ISccmConnection sccmConnection)
        {
            // The lists are kept by reference, so the caller's later changes to them are seen
            // here.
            _updates = updates;
            _publishedUpdates = publishedUpdates;
            _wsusServerName = wsusServerName;
            _sccmConnection = sccmConnection;

            InitializeComponent();

            // Attached after InitializeComponent, since the combo does not exist before it.
            cmbProfile.SelectedIndexChanged += CmbProfileSelectedIndexChanged;
        }

        /// <summary>
        /// The server queries run synchronously on the calling thread, and the method returns an
        /// already-completed task, so the UI waits while the lists load.
        /// </summary>
        protected override Task OnShownAsync()
        {
            // Logs the titles of the selected updates, joined with commas.
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.OnShownAsync.SelectedUpdates: {0}", string.Join(",", _updates.Select(update => update.Title)))));
            // All three lists are loaded over a single connection before any combo is filled,
            // since the Populate methods read these fields.
            using (var sccmCommands = _sccmCommandsFactory.CreateSccmCommands(_sccmConnection))

            {
                _profiles = sccmCommands.FindDeploymentProfiles();
                _updateGroups = sccmCommands.FindSoftwareUpdateGroups();
                _packages = sccmCommands.FindDeploymentPackages();
            }

            // The hash set removes repeated products. For example, three updates from products A,
            // A and B give {A, B}, whose Count of 2 selects the multi-product text.
            var products = _updates.Select(update => update.Product).ToHashSet();
            // The name uses the single product name, or the multi-product text when the updates
            // span several products. products.First throws if no updates were passed.
            txtName.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.DeploymentName_2,
                                         products.Count > 1 ? Properties.Resources.MultiProduct : products.First(), DateTime.Now);
            // Profiles are filled first, so the deadline controls already match the first profile
            // before the other combos are built.
            PopulateProfiles();
            // The "do not add to a group" choice is offered only when exactly one update is
            // selected. With several updates, one of the listed groups must be picked.
            PopulateSoftwareUpdateGroups(_updates.Count == 1);
            // Packages are filled last. With no packages, the combo stays unselected and
            // ValidateInput blocks deployment.
            PopulatePackages();

            // The pickers only supply values when the custom-time options are chosen; "now" is
            // captured again when deploying.
            var now = DateTime.Now;
            // Both pickers start from the same captured instant, which keeps the one-week gap
            // exact.
            dateAvailableTime.DateTime = now;
            // The deadline defaults to one week after the available time, e.g. available at 09:00
            // on day 1 gives a deadline of 09:00 on day 8.
            dateDeadlineTime.DateTime = now + TimeSpan.FromDays(7);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Only designer components are released here; everything else is left to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the missing content for the given update ids to the package. Returns false when the
        /// lookup fails or when the user declines to continue after a partial add; the user has
        /// already been told in both cases.
        /// </summary>
        private bool AddUpdatesToDeploymentPackage(IReadOnlyList<int> updates,
                                                   string packageId,
                                                   ISccmDeploymentCommands sccmCommands)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Noisy, "forms.OnetimeDeploy.AddUpdatesToDeploymentPackage"));
            // Content is added only for updates the package does not already hold, so repeated
            // deployments to the same package do not add it twice.
            var missingContent = sccmCommands.FindUpdatesNotInDeploymentPackage(packageId,
                                                                                updates);
            // A null result means the lookup itself failed, which aborts with an error. An empty
            // list means every update is already in the package, so nothing is added and the
            // method returns true.
            if (missingContent == null)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "forms.OnetimeDeploy.AddUpdatesToDeploymentPackage.FindUpdatesNotInDeploymentPackage.Failure"));
                Dialogs.TaskDialog.ShowOkError(this, Properties.Resources.DeploymentFailed);

                return false;
            }

            // When nothing is missing, the loop and the continue question are both skipped and the
            // method falls through to success.
            if (missingContent.Count != 0)
            {
                // Counts updates whose add call returned a non-zero value.
                var numberOfUpdatesSuccessfullyAdded = 0;
                // Only published updates whose UniqueId was reported missing are sent. Each is
                // sent in its own call, so one failure does not stop the rest. The call's result
                // is summed as a count, and 0 is logged as a failure.
                foreach (var update in _publishedUpdates.Where(item => missingContent.Contains(item.UniqueId)).ToArray())
                {
                    // Each call carries a one-element array. Its integer result is treated as a
                    // count of updates added, with 0 meaning failure.
                    var success = sccmCommands.AddUpdatesToDeploymentPackage(packageId,
                                                                             new[] { update },
                                                                             _wsusServerName);
                    StateEventAggregator.Publish(new TelemetryMessage(success == 0 ? TelemetryCategory.Failure : TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.AddUpdatesToDeploymentPackage.Update.{0}: {1}", success == 0 ? "Failure" : "Success", update.Title)));
                    // Example: with 4 missing updates and calls returning 1, 1, 0 and 1, the total
                    // is 3. That differs from 4, so the user is asked whether to continue.
                    numberOfUpdatesSuccessfullyAdded += success;
                }

                // The count reported is the updates already in the package plus those added now.
                // Example: 10 updates with 4 missing, of which 3 are added, gives "9 of 10".
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.AddUpdatesToDeploymentPackage.InDeploymentPackage: {0} of {1}", updates.Count - missingContent.Count + numberOfUpdatesSuccessfullyAdded, updates.Count)));
                // The question is asked only when some missing update could not be added. Cancel
                // aborts the deployment; Continue deploys with the content that is present.
                if (missingContent.Count != numberOfUpdatesSuccessfullyAdded &&
                    Dialogs.TaskDialog.ShowActionCancelQuestion(this,
                                                                string.Format(CultureInfo.CurrentCulture, Properties.Resources.UnableToAddAllUpdates_2, updates.Count - missingContent.Count + numberOfUpdatesSuccessfullyAdded, updates.Count),
                                                                Properties.Resources.ContinueDeploymentAnyway,
                                                                Dialogs.TaskDialogButtons.Continue) == DialogResult.Cancel)
                {
                    // The Cancel answer is logged as a failure; no error dialog follows, because
                    // the question already told the user.
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "forms.OnetimeDeploy.AddUpdatesToDeploymentPackage.UserCancel.Failure"));

                    return false;
                }
            }

            // Reached when nothing was missing, when every missing update was added, or when the
            // user chose Continue after a partial add.
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, "forms.OnetimeDeploy.BtnDeployClick.AddUpdatesToDeploymentPackage.Success"));

            return true;
        }

        /// <summary>
        /// Closes the dialog without any server call.
        /// </summary>
        private void BtnCancelClick(object sender,
                                    EventArgs e)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Noisy, "forms.OnetimeDeploy.BtnCancelClick"));
            Close();
        }

        /// <summary>
        /// Validates the form, then runs the deployment steps in a fixed order: group or mapping,
        /// content, assignment, then the optional scan. After validation passes, every path that
        /// completes without an exception closes the dialog. An exception leaves the dialog open
        /// once the busy indicator has stopped.
        /// </summary>
        private void BtnDeployClick(object sender,
                                    EventArgs e)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Noisy, "forms.OnetimeDeploy.BtnDeployClick"));
            // A validation failure returns before the busy indicator starts, leaving the dialog
            // open so the user can correct the input.
            if (!ValidateInput())
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "forms.OnetimeDeploy.BtnDeployClick.FormValidation.Failure"));

                return;
            }

            try
            {
                // Started inside the try block, so the finally block always pairs a stop with this
                // start.
                StartBusyIndicator();
                // One timestamp serves both the "now" availability and the "now" deadline, so they
                // are equal rather than a few ticks apart.
                var now = DateTime.Now;
                // Package and profile are resolved by display name. First throws if the name
                // matches no loaded item; ValidateInput has already ensured something is selected.
                var package = _packages.First(item => item.Name.Equals(cmbPackage.SelectedItem));
                // The whole profile object goes into the options, and its TargetCollectionID is
                // read later for the client scan.
                var profile = _profiles.First(item => item.Name.Equals(cmbProfile.SelectedItem));
                // The picker value is used only when the custom-time radio is selected; otherwise
                // the captured "now" is used.
                var available = rbAvailableNow.IsSelected ? now : dateAvailableTime.DateTime;
                // When rbDeadlineNow is not selected, the picker value is used even if the
                // deadline radios are disabled for a non-required profile.
                var deadline = rbDeadlineNow.IsSelected ? now : dateDeadlineTime.DateTime;
                // One connection is used for the group lookup, the content add, the assignment and
                // the client scan.
                using (var sccmCommands = _sccmCommandsFactory.CreateSccmCommands(_sccmConnection))
                {
                    // The group add and the id lookup happen before the content step, so the
                    // package receives content for every update the assignment will cover.
                    var (updates, groupId) = GetUpdatesToDeploy(sccmCommands);
                    // The two checkbox values are passed through unchanged. cbDelayEnforcement is
                    // already false for non-required profiles.
                    var options = new DeploymentOptions(txtName.Text,
                                                        txtDescription.Text,
                                                        package.PackageId,
                                                        profile,
                                                        groupId,
                                                        updates,
                                                        available,
                                                        deadline,
                                                        cbDelayEnforcement.Checked,
                                                        cbEvaluteAfterReboot.Checked);
                    // Each option is published as its own telemetry message, in the order below.
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.BtnDeployClick.CreateDeploymentOptions.Name: {0}", options.Name)));
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.BtnDeployClick.CreateDeploymentOptions.Description: {0}", options.Description)));
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.BtnDeployClick.CreateDeploymentOptions.ProfileName: {0}", options.Profile.Name)));
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.BtnDeployClick.CreateDeploymentOptions.ProfileDescription: {0}", options.Profile.Description)));
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.BtnDeployClick.CreateDeploymentOptions.PackageName: {0}", package.Name)));
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.BtnDeployClick.CreateDeploymentOptions.PackageDescription: {0}", package.Description)));
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.BtnDeployClick.CreateDeploymentOptions.Available: {0}", options.Available)));
                    // The deadline is logged only for required deployments, matching the case
                    // where it is used.
                    if (options.DeploymentType == DeploymentProfile.DeploymentTypeRequired)
                    {
                        StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.BtnDeployClick.CreateDeploymentOptions.Deadline: {0}", options.Deadline)));
                    }

                    // Content must be in the package before the assignment is created. On failure
                    // or cancel, the dialog closes without creating a deployment.
                    if (!AddUpdatesToDeploymentPackage(updates,
                                                       package.PackageId,
                                                       sccmCommands))
                    {
                        StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "forms.OnetimeDeploy.BtnDeployClick.Failure"));
                        // The error or cancel has already been handled inside
                        // AddUpdatesToDeploymentPackage, so no further message is shown here.
                        Close();

                        return;
                    }

                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, "forms.OnetimeDeploy.BtnDeployClick.AddDeploymentAssignment"));
                    // A false result means no assignment was created, although the package content
                    // added above stays in place.
                    if (!sccmCommands.AddDeploymentAssignment(options))
                    {
                        StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "forms.OnetimeDeploy.BtnDeployClick.AddDeploymentAssignment.Failure"));
                        // The user sees the same generic failure text as for a failed content
                        // lookup.
                        Dialogs.TaskDialog.ShowOkError(this, Properties.Resources.DeploymentFailed);
                        Close();

                        return;
                    }

                    // When "now" was chosen, available was captured before the server calls and is
                    // therefore already past. That triggers an immediate client update scan on the
                    // profile's target collection.
                    if (available < DateTime.Now)
                    {
                        StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, "forms.OnetimeDeploy.BtnDeployClick.InitiateClientUpdateCheckOperation"));
                        // The collection id is read from the profile as a property string and
                        // passed as is.
                        sccmCommands.InitiateClientUpdateCheckOperation(profile.GetProperty("TargetCollectionID"));
                    }
                }
            }
            finally
            {
                // Runs even when a server call throws or an early return closes the form.
                StopBusyIndicator();
            }

            // Reached only after the assignment was created, whether or not the scan was
            // requested.
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, "forms.OnetimeDeploy.BtnDeployClick.Success"));
            Close();
        }

        /// <summary>
        /// Shows the package creator, then reloads the package list whatever happened in it, so the
        /// combo matches the server.
        /// </summary>
        private void BtnNewDeploymentPackageClick(object sender,
                                                  EventArgs e)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Noisy, "forms.OnetimeDeploy.BtnNewDeploymentPackageClick"));
            DialogPresenter.ShowDeploymentPackageCreator(_sccmCommandsFactory,
                                                         _sccmConnection);
            // A separate command object is used, since the creator received only the factory and
            // the connection.
            using (var sccmCommands = _sccmCommandsFactory.CreateSccmCommands(_sccmConnection))
            {
                _packages = sccmCommands.FindDeploymentPackages();
            }

            // Clearing first avoids duplicate entries. Selection falls back to the first item, so
            // a newly created package is not auto-selected.
            cmbPackage.ClearItems();
            PopulatePackages();
        }

        /// <summary>
        /// Shows the profile creator, then reloads the profile list from the server and rebuilds
        /// the combo.
        /// </summary>
        private void BtnNewProfileClick(object sender,
                                        EventArgs e)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Noisy, "forms.OnetimeDeploy.BtnNewProfileClick"));
            DialogPresenter.ShowDeploymentProfileCreator(_sccmCommandsFactory,
                                                         _sccmConnection);
            using (var sccmCommands = _sccmCommandsFactory.CreateSccmCommands(_sccmConnection))
            {
                _profiles = sccmCommands.FindDeploymentProfiles();
            }

            // Repopulating reselects the first profile and reapplies its intent to the deadline
            // controls.
            cmbProfile.ClearItems();
            PopulateProfiles();
        }

        /// <summary>
        /// Asks for a name and description, creates an empty group on the server, then reloads and
        /// rebuilds the group list.
        /// </summary>
        private void BtnNewSoftwareUpdateGroupClick(object sender,
                                                    EventArgs e)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Noisy, "forms.OnetimeDeploy.BtnNewSoftwareUpdateGroupClick"));
            string name;
            string description;
            // The dialog receives a new list holding the current groups, not the cached field
            // itself.
            using (var dialog = new NewSoftwareUpdateGroup(_updateGroups.ToList()))
            {
                // Cancel leaves the group list untouched and creates nothing.
                if (dialog.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }

                name = dialog.GroupName;
                description = dialog.GroupDescription;
            }

            using (var sccmCommands = _sccmCommandsFactory.CreateSccmCommands(_sccmConnection))
            {
                // The group is created with only the name and description. The selected updates
                // are added later in GetUpdatesToDeploy, and only if this group is the one chosen.
                sccmCommands.CreateSoftwareUpdateGroup(name,
                                                       description,
                                                       null);
                _updateGroups = sccmCommands.FindSoftwareUpdateGroups();
            }

            // The list is rebuilt from the server so the new group appears alongside the existing
            // ones.
            cmbSoftwareUpdateGroup.ClearItems();
            // The rebuild selects index 0 again, so the new group is not selected automatically.
            // The "do not add" entry reappears only for a single update.
            PopulateSoftwareUpdateGroups(_updates.Count == 1);
        }

        /// <summary>
        /// Attached in the constructor; it keeps the deadline controls in step with the chosen
        /// profile.
        /// </summary>
        private void CmbProfileSelectedIndexChanged(object sender,
                                                    EventArgs e)
        {
            EnableBasedOnProfile();
        }

        /// <summary>
        /// Deadline and delayed enforcement only apply to required profiles, so they are disabled
        /// for any other intent.
        /// </summary>
        private void EnableBasedOnProfile()
        {
            // A DeploymentIntent of 0 is treated as a required deployment. int.Parse throws if the
            // property is not numeric. First throws if no loaded profile has the selected name.
            var isRequiredProfile = int.Parse(_profiles.First(item => item.Name.Equals(cmbProfile.SelectedItem)).GetProperty("DeploymentIntent"), CultureInfo.InvariantCulture) == 0;

            // The deadline picker itself is not disabled here; only the radios and the delay
            // checkbox change.
            rbDeadlineNow.Enabled = isRequiredProfile;
            rbDeadlineOn.Enabled = isRequiredProfile;
            cbDelayEnforcement.Enabled = isRequiredProfile;

            // Clears the box so a disabled checkbox cannot still pass true into the deployment
            // options.
            if (!isRequiredProfile)
            {
                cbDelayEnforcement.Checked = false;
            }
        }

        /// <summary>
        /// Returns the SMS ids of the updates to deploy and the group id, or -1 when no group was
        /// chosen.
        /// </summary>
        private (IReadOnlyList<int> updates, int groupId) GetUpdatesToDeploy(ISccmSoftwareUpdateGroupCommands sccmCommands)
        {
            // Returns the ids that the package and the assignment will use, together with the
            // group id.
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Noisy, "forms.OnetimeDeploy.GetUpdatesToDeploy"));
            // The selection is matched ordinally against the localized "do not add" text. Any
            // other entry, including a group whose name equals that text, is used as a group name.
            var selectedSoftwareUpdateGroup = cmbSoftwareUpdateGroup.SelectedItem.ToString()
                                                                                 .Equals(Properties.Resources.DoNotAddToSoftwareUpdateGroup, StringComparison.Ordinal)
                                                      ? string.Empty
                                                      : cmbSoftwareUpdateGroup.SelectedItem.ToString();

            int[] updates;
            // -1 stands for "no group" and is passed on when the updates are mapped directly.
            var groupId = -1;
            // An empty name here means the "do not add" entry was chosen.
            if (!string.IsNullOrEmpty(selectedSoftwareUpdateGroup))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.GetUpdatesToDeploy.SoftwareUpdateGroup: {0}", selectedSoftwareUpdateGroup)));
                // The group is looked up on the server by name rather than taken from the cached
                // list.
                var selectedGroup = sccmCommands.FindSoftwareUpdateGroup(selectedSoftwareUpdateGroup);
                // The selected updates are added to the group by UniqueId, and the group's id and
                // name are passed together.
                sccmCommands.AddToSoftwareUpdateGroup(selectedGroup.GroupId,
                                                      selectedGroup.Name,
                                                      _updates.Select(item => item.UniqueId).ToArray());
                // With a group, the deployment covers every update now in that group, not only the
                // ones selected in this dialog.
                updates = sccmCommands.FindSoftwareUpdatesInGroup((int)selectedGroup.GroupId).Select(item => (int)item).ToArray();
                // The group id is narrowed to int for the deployment options.
                groupId = (int)selectedGroup.GroupId;
            }
            else
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, "forms.OnetimeDeploy.GetUpdatesToDeploy.SingleUpdate"));
                // Without a group, only the selected updates are deployed, each converted to its
                // SmsId.
                updates = sccmCommands.MapToSmsUpdate(_updates)
                                                 .Select(update => (int)update.SmsId)
                                                 .ToArray();
            }

            // The final id list is logged comma-separated, whichever branch produced it.
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, string.Format(CultureInfo.InvariantCulture, "forms.OnetimeDeploy.GetUpdatesToDeploy.Updates: {0}", string.Join(",", updates))));

            // In the no-group branch, groupId is still -1.
            return (updates, groupId);
        }

        /// <summary>
        /// Appends a name for each cached package. Callers that refresh clear the combo first. An
        /// empty list leaves the selection at -1, which ValidateInput rejects.
        /// </summary>
        private void PopulatePackages()
        {
            foreach (var packages in _packages)
            {
                cmbPackage.Add(packages.Name);
            }

            if (cmbPackage.ItemCount > 0)
            {
                cmbPackage.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Appends profile names. With no profiles, nothing is selected and EnableBasedOnProfile is
        /// not called, so the deadline controls keep their current state.
        /// </summary>
        private void PopulateProfiles()
        {
            foreach (var profiles in _profiles)
            {
                cmbProfile.Add(profiles.Name);
            }

            // Selecting index 0 is followed by an explicit EnableBasedOnProfile, so the deadline
            // controls reflect the first profile even if no change event fires.
            if (cmbProfile.ItemCount > 0)
            {
                cmbProfile.SelectedIndex = 0;
                EnableBasedOnProfile();
            }
        }

        /// <summary>
        /// allowNone is true only when exactly one update was selected, so several updates require
        /// a real group.
        /// </summary>
        private void PopulateSoftwareUpdateGroups(bool allowNone)
        {
            // The "do not add" entry goes first so it becomes the default selection when offered.
            if (allowNone)
            {
                cmbSoftwareUpdateGroup.Add(Properties.Resources.DoNotAddToSoftwareUpdateGroup);
            }

            foreach (var updateGroups in _updateGroups)
            {
                cmbSoftwareUpdateGroup.Add(updateGroups.Name);
            }

            if (cmbSoftwareUpdateGroup.ItemCount > 0)
            {
                // When allowNone is true, index 0 is the "do not add" entry; otherwise it is the
                // first group from the server.
                cmbSoftwareUpdateGroup.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows an error for the first failing rule and returns false; the checks run in on-screen
        /// order.
        /// </summary>
        private bool ValidateInput()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Noisy, "forms.OnetimeDeploy.ValidateInput"));
            // Whitespace-only names count as empty.
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "forms.OnetimeDeploy.ValidateInput.EmptyName.Failure"));
                // The message names the field by its on-screen label text.
                Dialogs.TaskDialog.ShowOkError(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.FieldIsRequired_1, lblName.Text));

                return false;
            }

            // Profile, group and package are each rejected when their combo has no selection,
            // which happens when the matching server list was empty.
            if (cmbProfile.SelectedIndex == -1)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "forms.OnetimeDeploy.ValidateInput.NoDeploymentProfileSelected.Failure"));
                Dialogs.TaskDialog.ShowOkError(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.FieldIsRequired_1, lblProfile.Text));

                return false;
            }

            if (cmbSoftwareUpdateGroup.SelectedIndex == -1)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "forms.OnetimeDeploy.ValidateInput.NoSoftwareUpdateGroupSelected.Failure"));
                Dialogs.TaskDialog.ShowOkError(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.FieldIsRequired_1, lblSoftwareUpdateGroup.Text));

                return false;
            }

            if (cmbPackage.SelectedIndex == -1)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "forms.OnetimeDeploy.ValidateInput.NoDeploymentPackageSelected.Failure"));
                Dialogs.TaskDialog.ShowOkError(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.FieldIsRequired_1, lblPackage.Text));

                return false;
            }

            // This check applies only when both times come from the pickers and a deadline is
            // enabled. "Now" choices cannot produce an inverted pair.
            if (rbAvailableTime.IsSelected && rbDeadlineOn.Enabled && rbDeadlineOn.IsSelected && dateAvailableTime.DateTime > dateDeadlineTime.DateTime)
            {
                // Only the first failing rule is reported; later checks do not run.
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "forms.OnetimeDeploy.ValidateInput.DeadlineBeforeAvailableTime.Failure"));
                Dialogs.TaskDialog.ShowOkError(this, Properties.Resources.AvailableMustBeBeforeDeadline);

                return false;
            }

            // Success means every check passed. Package and profile names are still resolved again
            // in BtnDeployClick.
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Verbose, "forms.OnetimeDeploy.ValidateInput.Success"));

            return true;
        }

        /// <summary>
        /// Builds the controls and their layout. Combos block typed text, so a selection is always
        /// one of the listed names. The two availability radios share one radio group and the two
        /// deadline radios share another, so each pair is mutually exclusive. Button clicks are
        /// wired here, while the profile-selection handler is attached in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(OnetimeDeploy));
            lcDeployment = new STLayoutControl();
            btnNewDeploymentPackage = new STSimpleButton();
            cbEvaluteAfterReboot = new STCheckBox();
            cbDelayEnforcement = new STCheckBox();
            btnCancel = new STSimpleButton();
            btnDeploy = new STSimpleButton();
            dateDeadlineTime = new STDateTimePicker();
            rbDeadlineOn = new STRadioButton();
            rbDeadlineNow = new STRadioButton();
            lblDeadline = new STLabel();
            dateAvailableTime = new STDateTimePicker();
            rbAvailableTime = new STRadioButton();
            rbAvailableNow = new STRadioButton();
            lblAvailable = new STLabel();
            cmbPackage = new STComboBox();
            lblPackage = new STLabel();
            btnNewSoftwareUpdateGroup = new STSimpleButton();
            cmbSoftwareUpdateGroup = new STComboBox();
            btnNewProfile = new STSimpleButton();
            lblSoftwareUpdateGroup = new STLabel();
            cmbProfile = new STComboBox();
            lblProfile = new STLabel();
            txtDescription = new STTextBox();
            lblDescription = new STLabel();
            lblName = new STLabel();
            txtName = new STTextBox();
            Root = new STLayoutControlGroup();
            lciTxtName = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblName = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblDescription = new DevExpress.XtraLayout.LayoutControlItem();
            lciTxtDescription = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblProfile = new DevExpress.XtraLayout.LayoutControlItem();
            lciCmbProfile = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblSoftwareUpdateGroup = new DevExpress.XtraLayout.LayoutControlItem();
            lciBtnNewProfile = new DevExpress.XtraLayout.LayoutControlItem();
            lciCmbSoftwareUpdateGroup = new DevExpress.XtraLayout.LayoutControlItem();
            lciBtnNewSoftwareUpdateGroup = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblPackage = new DevExpress.XtraLayout.LayoutControlItem();
            lciCmbPackage = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblAvailable = new DevExpress.XtraLayout.LayoutControlItem();
            lciRbAvailableNow = new DevExpress.XtraLayout.LayoutControlItem();
            lciRbAvailableTime = new DevExpress.XtraLayout.LayoutControlItem();
            lciDateAvailableTime = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblDeadline = new DevExpress.XtraLayout.LayoutControlItem();
            lciRbDeadlineNow = new DevExpress.XtraLayout.LayoutControlItem();
            lciRbDeadlineOn = new DevExpress.XtraLayout.LayoutControlItem();
            lciDateDeadlineTime = new DevExpress.XtraLayout.LayoutControlItem();
            lciBtnDeploy = new DevExpress.XtraLayout.LayoutControlItem();
            lciBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciCbDelayEnforcement = new DevExpress.XtraLayout.LayoutControlItem();
            lciCbEvaluateAfterReboot = new DevExpress.XtraLayout.LayoutControlItem();
            lciBtnNewDeploymentPackage = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)lcDeployment).BeginInit();
            lcDeployment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cbEvaluteAfterReboot.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbDelayEnforcement.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dateDeadlineTime.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dateDeadlineTime.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rbDeadlineOn.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rbDeadlineNow.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dateAvailableTime.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dateAvailableTime.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rbAvailableTime.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rbAvailableNow.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbPackage.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbSoftwareUpdateGroup.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbProfile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtDescription.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciTxtName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblDescription).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciTxtDescription).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblProfile).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbProfile).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblSoftwareUpdateGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciBtnNewProfile).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbSoftwareUpdateGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciBtnNewSoftwareUpdateGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblPackage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbPackage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblAvailable).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRbAvailableNow).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRbAvailableTime).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDateAvailableTime).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblDeadline).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRbDeadlineNow).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRbDeadlineOn).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDateDeadlineTime).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciBtnDeploy).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciBtnCancel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCbDelayEnforcement).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCbEvaluateAfterReboot).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciBtnNewDeploymentPackage).BeginInit();
            SuspendLayout();
            //
            // lcDeployment
            //
            lcDeployment.AllowCustomization = false;
            resources.ApplyResources(lcDeployment, "lcDeployment");
            lcDeployment.Controls.Add(btnNewDeploymentPackage);
            lcDeployment.Controls.Add(cbEvaluteAfterReboot);
            lcDeployment.Controls.Add(cbDelayEnforcement);
            lcDeployment.Controls.Add(btnCancel);
            lcDeployment.Controls.Add(btnDeploy);
            lcDeployment.Controls.Add(dateDeadlineTime);
            lcDeployment.Controls.Add(rbDeadlineOn);
            lcDeployment.Controls.Add(rbDeadlineNow);
            lcDeployment.Controls.Add(lblDeadline);
            lcDeployment.Controls.Add(dateAvailableTime);
            lcDeployment.Controls.Add(rbAvailableTime);
            lcDeployment.Controls.Add(rbAvailableNow);
            lcDeployment.Controls.Add(lblAvailable);
            lcDeployment.Controls.Add(cmbPackage);
            lcDeployment.Controls.Add(lblPackage);
            lcDeployment.Controls.Add(btnNewSoftwareUpdateGroup);
            lcDeployment.Controls.Add(cmbSoftwareUpdateGroup);
            lcDeployment.Controls.Add(btnNewProfile);
            lcDeployment.Controls.Add(lblSoftwareUpdateGroup);
            lcDeployment.Controls.Add(cmbProfile);
            lcDeployment.Controls.Add(lblProfile);
            lcDeployment.Controls.Add(txtDescription);
            lcDeployment.Controls.Add(lblDescription);
            lcDeployment.Controls.Add(lblName);
            lcDeployment.Controls.Add(txtName);
            lcDeployment.Name = "lcDeployment";
            lcDeployment.Root = Root;
            //
            // btnNewDeploymentPackage
            //
            resources.ApplyResources(btnNewDeploymentPackage, "btnNewDeploymentPackage");
            btnNewDeploymentPackage.AutoWidthInLayoutControl = true;
            btnNewDeploymentPackage.Name = "btnNewDeploymentPackage";
            btnNewDeploymentPackage.StyleController = lcDeployment;
            btnNewDeploymentPackage.Click += BtnNewDeploymentPackageClick;
            //
            // cbEvaluteAfterReboot
            //
            cbEvaluteAfterReboot.AutoSizeInLayoutControl = true;
            cbEvaluteAfterReboot.CausesValidation = false;
            resources.ApplyResources(cbEvaluteAfterReboot, "cbEvaluteAfterReboot");
            cbEvaluteAfterReboot.Name = "cbEvaluteAfterReboot";
            cbEvaluteAfterReboot.Properties.AccessibleRole = AccessibleRole.CheckButton;
            cbEvaluteAfterReboot.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            cbEvaluteAfterReboot.Properties.Appearance.Options.UseBackColor = true;
            cbEvaluteAfterReboot.Properties.AutoWidth = true;
            cbEvaluteAfterReboot.Properties.Caption = resources.GetString("cbEvaluteAfterReboot.Properties.Caption");
            cbEvaluteAfterReboot.StyleController = lcDeployment;
            //
            // cbDelayEnforcement
            //
            cbDelayEnforcement.AutoSizeInLayoutControl = true;
            cbDelayEnforcement.CausesValidation = false;
            resources.ApplyResources(cbDelayEnforcement, "cbDelayEnforcement");
            cbDelayEnforcement.Name = "cbDelayEnforcement";
            cbDelayEnforcement.Properties.AccessibleRole = AccessibleRole.CheckButton;
            cbDelayEnforcement.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            cbDelayEnforcement.Properties.Appearance.Options.UseBackColor = true;
            cbDelayEnforcement.Properties.AutoWidth = true;
            cbDelayEnforcement.Properties.Caption = resources.GetString("cbDelayEnforcement.Properties.Caption");
            cbDelayEnforcement.StyleController = lcDeployment;
            //
            // btnCancel
            //
            btnCancel.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.StyleController = lcDeployment;
            btnCancel.Click += BtnCancelClick;
            //
            // btnDeploy
            //
            btnDeploy.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnDeploy, "btnDeploy");
            btnDeploy.Name = "btnDeploy";
            btnDeploy.StyleController = lcDeployment;
            btnDeploy.Click += BtnDeployClick;
            //
            // dateDeadlineTime
            //
            resources.ApplyResources(dateDeadlineTime, "dateDeadlineTime");
            dateDeadlineTime.Name = "dateDeadlineTime";
            dateDeadlineTime.Properties.Buttons.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("dateDeadlineTime.Properties.Buttons"))
            });
            dateDeadlineTime.Properties.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.True;
            dateDeadlineTime.Properties.CalendarTimeProperties.Buttons.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("dateDeadlineTime.Properties.CalendarTimeProperties.Buttons"))
            });
            dateDeadlineTime.Properties.DisplayFormat.FormatString = "G";
            dateDeadlineTime.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateDeadlineTime.Properties.EditFormat.FormatString = "G";
            dateDeadlineTime.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateDeadlineTime.Properties.Mask.EditMask = resources.GetString("dateDeadlineTime.Properties.Mask.EditMask");
            dateDeadlineTime.StyleController = lcDeployment;
            //
            // rbDeadlineOn
            //
            rbDeadlineOn.CausesValidation = false;
            resources.ApplyResources(rbDeadlineOn, "rbDeadlineOn");
            rbDeadlineOn.Name = "rbDeadlineOn";
            rbDeadlineOn.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbDeadlineOn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbDeadlineOn.Properties.Appearance.Options.UseBackColor = true;
            rbDeadlineOn.Properties.AutoWidth = true;
            rbDeadlineOn.Properties.Caption = resources.GetString("rbDeadlineOn.Properties.Caption");
            rbDeadlineOn.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbDeadlineOn.Properties.RadioGroupIndex = 2;
            rbDeadlineOn.StyleController = lcDeployment;
            //
            // rbDeadlineNow
            //
            rbDeadlineNow.CausesValidation = false;
            resources.ApplyResources(rbDeadlineNow, "rbDeadlineNow");
            rbDeadlineNow.Name = "rbDeadlineNow";
            rbDeadlineNow.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbDeadlineNow.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbDeadlineNow.Properties.Appearance.Options.UseBackColor = true;
            rbDeadlineNow.Properties.AutoWidth = true;
            rbDeadlineNow.Properties.Caption = resources.GetString("rbDeadlineNow.Properties.Caption");
            rbDeadlineNow.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbDeadlineNow.Properties.RadioGroupIndex = 2;
            rbDeadlineNow.StyleController = lcDeployment;
            rbDeadlineNow.TabStop = false;
            //
            // lblDeadline
            //
            resources.ApplyResources(lblDeadline, "lblDeadline");
            lblDeadline.Name = "lblDeadline";
            lblDeadline.StyleController = lcDeployment;
            //
            // dateAvailableTime
            //
            resources.ApplyResources(dateAvailableTime, "dateAvailableTime");
            dateAvailableTime.Name = "dateAvailableTime";
            dateAvailableTime.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.False;
            dateAvailableTime.Properties.Buttons.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("dateAvailableTime.Properties.Buttons"))
            });
            dateAvailableTime.Properties.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.True;
            dateAvailableTime.Properties.CalendarTimeProperties.Buttons.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("dateAvailableTime.Properties.CalendarTimeProperties.Buttons"))
            });
            dateAvailableTime.Properties.DisplayFormat.FormatString = "G";
            dateAvailableTime.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateAvailableTime.Properties.EditFormat.FormatString = "G";
            dateAvailableTime.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateAvailableTime.Properties.Mask.EditMask = resources.GetString("dateAvailableTime.Properties.Mask.EditMask");
            dateAvailableTime.StyleController = lcDeployment;
            //
            // rbAvailableTime
            //
            rbAvailableTime.CausesValidation = false;
            resources.ApplyResources(rbAvailableTime, "rbAvailableTime");
            rbAvailableTime.Name = "rbAvailableTime";
            rbAvailableTime.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbAvailableTime.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbAvailableTime.Properties.Appearance.Options.UseBackColor = true;
            rbAvailableTime.Properties.AutoWidth = true;
            rbAvailableTime.Properties.Caption = resources.GetString("rbAvailableTime.Properties.Caption");
            rbAvailableTime.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbAvailableTime.Properties.RadioGroupIndex = 1;
            rbAvailableTime.StyleController = lcDeployment;
            rbAvailableTime.TabStop = false;
            //
            // rbAvailableNow
            //
            rbAvailableNow.CausesValidation = false;
            resources.ApplyResources(rbAvailableNow, "rbAvailableNow");
            rbAvailableNow.Name = "rbAvailableNow";
            rbAvailableNow.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbAvailableNow.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rbAvailableNow.Properties.Appearance.Options.UseBackColor = true;
            rbAvailableNow.Properties.AutoWidth = true;
            rbAvailableNow.Properties.Caption = resources.GetString("rbAvailableNow.Properties.Caption");
            rbAvailableNow.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbAvailableNow.Properties.RadioGroupIndex = 1;
            rbAvailableNow.StyleController = lcDeployment;
            //
            // lblAvailable
            //
            resources.ApplyResources(lblAvailable, "lblAvailable");
            lblAvailable.Name = "lblAvailable";
            lblAvailable.StyleController = lcDeployment;
            //
            // cmbPackage
            //
            resources.ApplyResources(cmbPackage, "cmbPackage");
            cmbPackage.Name = "cmbPackage";
            cmbPackage.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            cmbPackage.Properties.Buttons.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cmbPackage.Properties.Buttons"))
            });
            cmbPackage.Properties.PopupSizeable = true;
            cmbPackage.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbPackage.StyleController = lcDeployment;
            //
            // lblPackage
            //
            resources.ApplyResources(lblPackage, "lblPackage");
            lblPackage.Name = "lblPackage";
            lblPackage.StyleController = lcDeployment;
            //
            // btnNewSoftwareUpdateGroup
            //
            resources.ApplyResources(btnNewSoftwareUpdateGroup, "btnNewSoftwareUpdateGroup");
            btnNewSoftwareUpdateGroup.AutoWidthInLayoutControl = true;
            btnNewSoftwareUpdateGroup.Name = "btnNewSoftwareUpdateGroup";
            btnNewSoftwareUpdateGroup.StyleController = lcDeployment;
            btnNewSoftwareUpdateGroup.Click += BtnNewSoftwareUpdateGroupClick;
            //
            // cmbSoftwareUpdateGroup
            //
            resources.ApplyResources(cmbSoftwareUpdateGroup, "cmbSoftwareUpdateGroup");
            cmbSoftwareUpdateGroup.Name = "cmbSoftwareUpdateGroup";
            cmbSoftwareUpdateGroup.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            cmbSoftwareUpdateGroup.Properties.Buttons.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cmbSoftwareUpdateGroup.Properties.Buttons"))
            });
            cmbSoftwareUpdateGroup.Properties.PopupSizeable = true;
            cmbSoftwareUpdateGroup.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbSoftwareUpdateGroup.StyleController = lcDeployment;
            //
            // btnNewProfile
            //
            resources.ApplyResources(btnNewProfile, "btnNewProfile");
            btnNewProfile.AutoWidthInLayoutControl = true;
            btnNewProfile.Name = "btnNewProfile";
            btnNewProfile.StyleController = lcDeployment;
            btnNewProfile.Click += BtnNewProfileClick;
            //
            // lblSoftwareUpdateGroup
            //
            resources.ApplyResources(lblSoftwareUpdateGroup, "lblSoftwareUpdateGroup");
            lblSoftwareUpdateGroup.Name = "lblSoftwareUpdateGroup";
            lblSoftwareUpdateGroup.StyleController = lcDeployment;
            //
            // cmbProfile
            //
            resources.ApplyResources(cmbProfile, "cmbProfile");
            cmbProfile.Name = "cmbProfile";
            cmbProfile.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            cmbProfile.Properties.Buttons.AddRange(new[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cmbProfile.Properties.Buttons"))
            });
            cmbProfile.Properties.PopupSizeable = true;
            cmbProfile.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbProfile.StyleController = lcDeployment;
            //
            // lblProfile
            //
            resources.ApplyResources(lblProfile, "lblProfile");
            lblProfile.Name = "lblProfile";
            lblProfile.StyleController = lcDeployment;
            //
            // txtDescription
            //
            resources.ApplyResources(txtDescription, "txtDescription");
            txtDescription.MaxLength = 0;
            txtDescription.Name = "txtDescription";
            txtDescription.StyleController = lcDeployment;
            txtDescription.UseSystemPasswordChar = false;
            //
            // lblDescription
            //
            resources.ApplyResources(lblDescription, "lblDescription");
            lblDescription.Name = "lblDescription";
            lblDescription.StyleController = lcDeployment;
            //
            // lblName
            //
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            lblName.StyleController = lcDeployment;
            //
            // txtName
            //
            resources.ApplyResources(txtName, "txtName");
            txtName.MaxLength = 0;
            txtName.Name = "txtName";
            txtName.StyleController = lcDeployment;
            txtName.UseSystemPasswordChar = false;
            //
            // Root
            //
            resources.ApplyResources(Root, "Root");
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                lciTxtName,
                lciLblName,
                lciLblDescription,
                lciTxtDescription,
                lciLblProfile,
                lciCmbProfile,
                lciLblSoftwareUpdateGroup,
                lciBtnNewProfile,
                lciCmbSoftwareUpdateGroup,
                lciBtnNewSoftwareUpdateGroup,
                lciLblPackage,
                lciCmbPackage,
                lciLblAvailable,
                lciRbAvailableNow,
                lciRbAvailableTime,
                lciDateAvailableTime,
                lciLblDeadline,
                lciRbDeadlineNow,
                lciRbDeadlineOn,
                lciDateDeadlineTime,
                lciBtnDeploy,
                lciBtnCancel,
                emptySpaceItem2,
                lciCbDelayEnforcement,
                lciCbEvaluateAfterReboot,
                lciBtnNewDeploymentPackage
            });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(462, 479);
            Root.TextVisible = false;
            //
            // lciTxtName
            //
            lciTxtName.Control = txtName;
            lciTxtName.Location = new System.Drawing.Point(0, 17);
            lciTxtName.Name = "lciTxtName";
            lciTxtName.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            lciTxtName.Size = new System.Drawing.Size(442, 24);
            lciTxtName.TextSize = new System.Drawing.Size(0, 0);
            lciTxtName.TextVisible = false;
            //
            // lciLblName
            //
            lciLblName.Control = lblName;
            lciLblName.Location = new System.Drawing.Point(0, 0);
            lciLblName.Name = "lciLblName";
            lciLblName.Size = new System.Drawing.Size(442, 17);
            lciLblName.TextSize = new System.Drawing.Size(0, 0);
            lciLblName.TextVisible = false;
            //
            // lciLblDescription
            //
            lciLblDescription.Control = lblDescription;
            lciLblDescription.Location = new System.Drawing.Point(0, 41);
            lciLblDescription.Name = "lciLblDescription";
            lciLblDescription.Size = new System.Drawing.Size(442, 17);
            lciLblDescription.TextSize = new System.Drawing.Size(0, 0);
            lciLblDescription.TextVisible = false;
            //
            // lciTxtDescription
            //
            lciTxtDescription.Control = txtDescription;
            lciTxtDescription.Location = new System.Drawing.Point(0, 58);
            lciTxtDescription.Name = "lciTxtDescription";
            lciTxtDescription.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            lciTxtDescription.Size = new System.Drawing.Size(442, 24);
            lciTxtDescription.TextSize = new System.Drawing.Size(0, 0);
            lciTxtDescription.TextVisible = false;
            //
            // lciLblProfile
            //
            lciLblProfile.Control = lblProfile;
            lciLblProfile.Location = new System.Drawing.Point(0, 82);
            lciLblProfile.Name = "lciLblProfile";
            lciLblProfile.Size = new System.Drawing.Size(442, 17);
            lciLblProfile.TextSize = new System.Drawing.Size(0, 0);
            lciLblProfile.TextVisible = false;
            //
            // lciCmbProfile
            //
            lciCmbProfile.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lciCmbProfile.Control = cmbProfile;
            lciCmbProfile.Location = new System.Drawing.Point(0, 99);
            lciCmbProfile.Name = "lciCmbProfile";
            lciCmbProfile.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            lciCmbProfile.Size = new System.Drawing.Size(345, 27);
            lciCmbProfile.TextSize = new System.Drawing.Size(0, 0);
            lciCmbProfile.TextVisible = false;
            //
            // lciLblSoftwareUpdateGroup
            //
            lciLblSoftwareUpdateGroup.Control = lblSoftwareUpdateGroup;
            lciLblSoftwareUpdateGroup.Location = new System.Drawing.Point(0, 126);
            lciLblSoftwareUpdateGroup.Name = "lciLblSoftwareUpdateGroup";
            lciLblSoftwareUpdateGroup.Size = new System.Drawing.Size(442, 17);
            lciLblSoftwareUpdateGroup.TextSize = new System.Drawing.Size(0, 0);
            lciLblSoftwareUpdateGroup.TextVisible = false;
            //
            // lciBtnNewProfile
            //
            lciBtnNewProfile.Control = btnNewProfile;
            lciBtnNewProfile.Location = new System.Drawing.Point(345, 99);
            lciBtnNewProfile.Name = "lciBtnNewProfile";
            lciBtnNewProfile.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 20, 2, 2);
            lciBtnNewProfile.Size = new System.Drawing.Size(97, 27);
            lciBtnNewProfile.TextSize = new System.Drawing.Size(0, 0);
            lciBtnNewProfile.TextVisible = false;
            //
            // lciCmbSoftwareUpdateGroup
            //
            lciCmbSoftwareUpdateGroup.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lciCmbSoftwareUpdateGroup.Control = cmbSoftwareUpdateGroup;
            lciCmbSoftwareUpdateGroup.Location = new System.Drawing.Point(0, 143);
            lciCmbSoftwareUpdateGroup.Name = "lciCmbSoftwareUpdateGroup";
            lciCmbSoftwareUpdateGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            lciCmbSoftwareUpdateGroup.Size = new System.Drawing.Size(345, 27);
            lciCmbSoftwareUpdateGroup.TextSize = new System.Drawing.Size(0, 0);
            lciCmbSoftwareUpdateGroup.TextVisible = false;
            //
            // lciBtnNewSoftwareUpdateGroup
            //
            lciBtnNewSoftwareUpdateGroup.Control = btnNewSoftwareUpdateGroup;
            lciBtnNewSoftwareUpdateGroup.Location = new System.Drawing.Point(345, 143);
            lciBtnNewSoftwareUpdateGroup.Name = "lciBtnNewSoftwareUpdateGroup";
            lciBtnNewSoftwareUpdateGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 20, 2, 2);
            lciBtnNewSoftwareUpdateGroup.Size = new System.Drawing.Size(97, 27);
            lciBtnNewSoftwareUpdateGroup.TextSize = new System.Drawing.Size(0, 0);
            lciBtnNewSoftwareUpdateGroup.TextVisible = false;
            //
            // lciLblPackage
            //
            lciLblPackage.Control = lblPackage;
            lciLblPackage.Location = new System.Drawing.Point(0, 170);
            lciLblPackage.Name = "lciLblPackage";
            lciLblPackage.Size = new System.Drawing.Size(442, 17);
            lciLblPackage.TextSize = new System.Drawing.Size(0, 0);
            lciLblPackage.TextVisible = false;
            //
            // lciCmbPackage
            //
            lciCmbPackage.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lciCmbPackage.Control = cmbPackage;
            lciCmbPackage.Location = new System.Drawing.Point(0, 187);
            lciCmbPackage.Name = "lciCmbPackage";
            lciCmbPackage.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            lciCmbPackage.Size = new System.Drawing.Size(345, 27);
            lciCmbPackage.TextSize = new System.Drawing.Size(0, 0);
            lciCmbPackage.TextVisible = false;
            //
            // lciLblAvailable
            //
            lciLblAvailable.Control = lblAvailable;
            lciLblAvailable.Location = new System.Drawing.Point(0, 214);
            lciLblAvailable.Name = "lciLblAvailable";
            lciLblAvailable.Size = new System.Drawing.Size(442, 17);
            lciLblAvailable.TextSize = new System.Drawing.Size(0, 0);
            lciLblAvailable.TextVisible = false;
            //
            // lciRbAvailableNow
            //
            lciRbAvailableNow.Control = rbAvailableNow;
            lciRbAvailableNow.Location = new System.Drawing.Point(0, 231);
            lciRbAvailableNow.Name = "lciRbAvailableNow";
            lciRbAvailableNow.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            lciRbAvailableNow.Size = new System.Drawing.Size(442, 24);
            lciRbAvailableNow.TextSize = new System.Drawing.Size(0, 0);
            lciRbAvailableNow.TextVisible = false;
            //
            // lciRbAvailableTime
            //
            lciRbAvailableTime.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lciRbAvailableTime.Control = rbAvailableTime;
            lciRbAvailableTime.Location = new System.Drawing.Point(0, 255);
            lciRbAvailableTime.Name = "lciRbAvailableTime";
            lciRbAvailableTime.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            lciRbAvailableTime.Size = new System.Drawing.Size(78, 24);
            lciRbAvailableTime.TextSize = new System.Drawing.Size(0, 0);
            lciRbAvailableTime.TextVisible = false;
            //
            // lciDateAvailableTime
            //
            lciDateAvailableTime.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lciDateAvailableTime.Control = dateAvailableTime;
            lciDateAvailableTime.Location = new System.Drawing.Point(78, 255);
            lciDateAvailableTime.Name = "lciDateAvailableTime";
            lciDateAvailableTime.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 20, 2, 2);
            lciDateAvailableTime.Size = new System.Drawing.Size(364, 24);
            lciDateAvailableTime.TextSize = new System.Drawing.Size(0, 0);
            lciDateAvailableTime.TextVisible = false;
            //
            // lciLblDeadline
            //
            lciLblDeadline.Control = lblDeadline;
            lciLblDeadline.Location = new System.Drawing.Point(0, 279);
            lciLblDeadline.Name = "lciLblDeadline";
            lciLblDeadline.Size = new System.Drawing.Size(442, 17);
            lciLblDeadline.TextSize = new System.Drawing.Size(0, 0);
            lciLblDeadline.TextVisible = false;
            //
            // lciRbDeadlineNow
            //
            lciRbDeadlineNow.Control = rbDeadlineNow;
            lciRbDeadlineNow.Location = new System.Drawing.Point(0, 296);
            lciRbDeadlineNow.Name = "lciRbDeadlineNow";
            lciRbDeadlineNow.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            lciRbDeadlineNow.Size = new System.Drawing.Size(442, 24);
            lciRbDeadlineNow.TextSize = new System.Drawing.Size(0, 0);
            lciRbDeadlineNow.TextVisible = false;
            //
            // lciRbDeadlineOn
            //
            lciRbDeadlineOn.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lciRbDeadlineOn.Control = rbDeadlineOn;
            lciRbDeadlineOn.Location = new System.Drawing.Point(0, 320);
            lciRbDeadlineOn.Name = "lciRbDeadlineOn";
            lciRbDeadlineOn.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            lciRbDeadlineOn.Size = new System.Drawing.Size(78, 24);
            lciRbDeadlineOn.TextSize = new System.Drawing.Size(0, 0);
            lciRbDeadlineOn.TextVisible = false;
            //
            // lciDateDeadlineTime
            //
            lciDateDeadlineTime.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lciDateDeadlineTime.Control = dateDeadlineTime;
            lciDateDeadlineTime.Location = new System.Drawing.Point(78, 320);
            lciDateDeadlineTime.Name = "lciDateDeadlineTime";
            lciDateDeadlineTime.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 20, 2, 2);
            lciDateDeadlineTime.Size = new System.Drawing.Size(364, 24);
            lciDateDeadlineTime.TextSize = new System.Drawing.Size(0, 0);
            lciDateDeadlineTime.TextVisible = false;
            //
            // lciBtnDeploy
            //
            lciBtnDeploy.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            lciBtnDeploy.Control = btnDeploy;
            lciBtnDeploy.Location = new System.Drawing.Point(284, 400);
            lciBtnDeploy.Name = "lciBtnDeploy";
            lciBtnDeploy.Size = new System.Drawing.Size(79, 59);
            lciBtnDeploy.TextSize = new System.Drawing.Size(0, 0);
            lciBtnDeploy.TextVisible = false;
            //
            // lciBtnCancel
            //
            lciBtnCancel.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            lciBtnCancel.Control = btnCancel;
            lciBtnCancel.Location = new System.Drawing.Point(363, 400);
            lciBtnCancel.Name = "lciBtnCancel";
            lciBtnCancel.Size = new System.Drawing.Size(79, 59);
            lciBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            lciBtnCancel.TextVisible = false;
            //
            // emptySpaceItem2
            //
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new System.Drawing.Point(0, 400);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new System.Drawing.Size(284, 59);
            emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            //
            // lciCbDelayEnforcement
            //
            lciCbDelayEnforcement.Control = cbDelayEnforcement;
            lciCbDelayEnforcement.Location = new System.Drawing.Point(0, 344);
            lciCbDelayEnforcement.Name = "lciCbDelayEnforcement";
            lciCbDelayEnforcement.Padding = new DevExpress.XtraLayout.Utils.Padding(20, 2, 2, 2);
            lciCbDelayEnforcement.Size = new System.Drawing.Size(442, 24);
            lciCbDelayEnforcement.TextSize = new System.Drawing.Size(0, 0);
            lciCbDelayEnforcement.TextVisible = false;
            //
            // lciCbEvaluateAfterReboot
            //
            lciCbEvaluateAfterReboot.Control = cbEvaluteAfterReboot;
            lciCbEvaluateAfterReboot.Location = new System.Drawing.Point(0, 368);
            lciCbEvaluateAfterReboot.Name = "lciCbEvaluateAfterReboot";
            lciCbEvaluateAfterReboot.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 2, 10, 2);
            lciCbEvaluateAfterReboot.Size = new System.Drawing.Size(442, 32);
            lciCbEvaluateAfterReboot.TextSize = new System.Drawing.Size(0, 0);
            lciCbEvaluateAfterReboot.TextVisible = false;
            //
            // lciBtnNewDeploymentPackage
            //
            lciBtnNewDeploymentPackage.Control = btnNewDeploymentPackage;
            lciBtnNewDeploymentPackage.Location = new System.Drawing.Point(345, 187);
            lciBtnNewDeploymentPackage.Name = "lciBtnNewDeploymentPackage";
            lciBtnNewDeploymentPackage.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 20, 2, 2);
            lciBtnNewDeploymentPackage.Size = new System.Drawing.Size(97, 27);
            lciBtnNewDeploymentPackage.TextSize = new System.Drawing.Size(0, 0);
            lciBtnNewDeploymentPackage.TextVisible = false;
            //
            // OnetimeDeploy
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lcDeployment);
            IconOptions.ShowIcon = false;
            Name = "OnetimeDeploy";
            ((System.ComponentModel.ISupportInitialize)lcDeployment).EndInit();
            lcDeployment.ResumeLayout(false);
            lcDeployment.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)cbEvaluteAfterReboot.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbDelayEnforcement.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)dateDeadlineTime.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)dateDeadlineTime.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)rbDeadlineOn.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)rbDeadlineNow.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)dateAvailableTime.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)dateAvailableTime.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)rbAvailableTime.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)rbAvailableNow.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbPackage.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbSoftwareUpdateGroup.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbProfile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtDescription.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciTxtName).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblName).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblDescription).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciTxtDescription).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblProfile).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbProfile).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblSoftwareUpdateGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciBtnNewProfile).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbSoftwareUpdateGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciBtnNewSoftwareUpdateGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblPackage).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbPackage).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblAvailable).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRbAvailableNow).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRbAvailableTime).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDateAvailableTime).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblDeadline).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRbDeadlineNow).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRbDeadlineOn).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDateDeadlineTime).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciBtnDeploy).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciBtnCancel).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCbDelayEnforcement).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCbEvaluateAfterReboot).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciBtnNewDeploymentPackage).EndInit();
            ResumeLayout(false);
        }
    }
}
