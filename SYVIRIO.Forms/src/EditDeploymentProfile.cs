/*
 * Dialog that creates or edits a deployment profile across four tabs and stores each setting as a
 * typed string property on a DeploymentProfile. SetResources loads the device collections and
 * fills every combo box with its default choices. OnLoadAsync then copies an existing profile into
 * the controls through the four UpdateXTab methods, and only afterwards attaches the change
 * handlers, so loading does not run them. On Save, CreateProfileFromUI rebuilds a profile from the
 * controls and compares it with the one passed in, then writes it through a commands object that
 * is created and disposed for that one call. Cancel makes the same comparison to decide whether to
 * ask before discarding edits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    internal sealed partial class EditDeploymentProfile : STForm
    {
        /// <summary>
        /// Creates a fresh commands object each time the form needs to read collections or save a
        /// profile.
        /// </summary>
        private readonly ISccmCommandsFactory _commandsFactory;
        /// <summary>
        /// The profile as it was when the dialog opened; Save and Cancel compare the edited profile
        /// against it with Equals.
        /// </summary>
        private readonly DeploymentProfile _profile;
        private readonly ISccmConnection _sccmConnection;
        /// <summary>
        /// Set only in SetResources, and read by CreateProfileFromUI and UpdateGeneralTab, so
        /// SetResources must have run before either one. Its names fill cmbCollection in the same
        /// order.
        /// </summary>
        private IReadOnlyList<DeviceCollection> _deviceCollections;

        /// <summary>
        /// New-profile constructor; the blank DeploymentProfile it creates supplies the Id that
        /// CreateProfileFromUI carries into the saved profile.
        /// </summary>
        internal EditDeploymentProfile(
            ISccmCommandsFactory commandsFactory,
            ISccmConnection sccmConnection)
        {
            _commandsFactory = commandsFactory;
            _sccmConnection = sccmConnection;

            _profile = new DeploymentProfile();
            InitializeComponent();
        }

        /// <summary>
        /// Edit constructor; the given profile is kept as the baseline for change detection and as
        /// the source for the UpdateXTab methods.
        /// </summary>
        internal EditDeploymentProfile(
            DeploymentProfile profile,
            ISccmCommandsFactory commandsFactory,
            ISccmConnection sccmConnection)
        {
            _commandsFactory = commandsFactory;
            _sccmConnection = sccmConnection;
            _profile = profile;

            InitializeComponent();
        }

        protected override Task OnLoadAsync()
        {
            // An empty Id marks a profile that has never been saved, so the defaults from
            // SetResources are left in place.
            if (!_profile.Id.Equals(Guid.Empty))
            {
                UpdateUIFromProfile();
            }

            // Handlers are attached after UpdateUIFromProfile, so setting values from the profile
            // does not trigger them. For that reason UpdateGeneralTab and UpdateAlertsTab apply
            // the same enable, disable and bounds changes themselves.
            chkGenerateCMAlert.CheckedChanged += ChkGenerateCMAlertCheckedChanged;
            cmbDeploymentType.SelectedIndexChanged += CmbDeploymentTypeSelectedIndexChanged;
            cmbDeadlineUnits.SelectedIndexChanged += CmbDeadlineUnitsSelectedIndexChanged;

            return Task.CompletedTask;
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            // Rebuilds the profile from the controls; if it equals the original, the form closes
            // without asking.
            if (!CreateProfileFromUI().Equals(_profile))
            {
                var dialogResult = TaskDialog.ShowOkCancelQuestion(
                    this,
                    Resources.DiscardChanges,
                    Resources.DiscardProfileChanges);

                // Cancel in the question dialog keeps the form open with the edits intact; OK
                // falls through to Close.
                if (dialogResult == ButtonId.Cancel)
                {
                    return;
                }
            }

            Close();
        }

        private void BtnSaveClick(object sender, EventArgs e)
        {
            // Validation runs first because CreateProfileFromUI looks up the chosen collection by
            // name with First and reads the name field.
            var validation = ValidateDeploymentProfile();
            if (!string.IsNullOrEmpty(validation))
            {
                TaskDialog.ShowOkError(this, validation);
                return;
            }

            var profile = CreateProfileFromUI();
            // An unchanged profile is not written. The user chooses between closing (OK) and
            // staying on the form (Cancel).
            if (profile.Equals(_profile))
            {
                var closeResult = TaskDialog.ShowOkCancelQuestion(
                    this,
                    Resources.ProfileUnchanged,
                    Resources.ProfileUnchangedClose);

                if (closeResult == ButtonId.OK)
                {
                    Close();
                }
                return;
            }

            // The commands object is disposed as soon as the write returns, and the form then
            // closes.
            using (var commands = _commandsFactory.CreateSccmCommands(_sccmConnection))
            {
                commands.AddOrUpdateDeploymentProfile(profile);
            }
            Close();
        }

        /// <summary>
        /// Available deployments do not allow these options, so each one is cleared as well as
        /// disabled, and a later save writes false or zero for them.
        /// </summary>
        private void ChangeUIForAvailable()
        {
            chkWakeOnLan.Enabled = false;
            chkWakeOnLan.Checked = false;

            // The selection moves off the hide entry before that entry is removed, so the index
            // never points at an item that is gone.
            if (cmbNotifications.SelectedIndex == DeploymentProfile.NotificationsHide)
            {
                cmbNotifications.SelectedIndex = DeploymentProfile.NotificationsShowReboot;
            }
            cmbNotifications.Items.Remove(Resources.NotificationsHide);

            chkInstallAfterDeadline.Enabled = false;
            chkInstallAfterDeadline.Checked = false;

            chkRestartAfterDeadline.Enabled = false;
            chkRestartAfterDeadline.Checked = false;

            chkSuppressRestartServers.Enabled = false;
            chkSuppressRestartServers.Checked = false;

            chkSuppressRestartWorkstations.Enabled = false;
            chkSuppressRestartWorkstations.Checked = false;

            chkGenerateCMAlert.Enabled = false;
            chkGenerateCMAlert.Checked = false;
        }

        /// <summary>
        /// Reverses ChangeUIForAvailable by enabling the controls again and appending the hide
        /// entry back to the end of the list. Checkboxes that were cleared stay cleared.
        /// </summary>
        private void ChangeUIForRequired()
        {
            chkWakeOnLan.Enabled = true;

            cmbNotifications.Add(Resources.NotificationsHide);

            chkInstallAfterDeadline.Enabled = true;

            chkRestartAfterDeadline.Enabled = true;

            chkSuppressRestartServers.Enabled = true;

            chkSuppressRestartWorkstations.Enabled = true;

            chkGenerateCMAlert.Enabled = true;
        }

        /// <summary>
        /// The compliance percentage, the deadline amount and its unit only matter when the
        /// configuration manager alert is on, so they follow its checkbox.
        /// </summary>
        private void ChkGenerateCMAlertCheckedChanged(object sender, EventArgs e)
        {
            var enabled = chkGenerateCMAlert.Checked;

            numCompliance.Enabled = enabled;
            numDeadlineTime.Enabled = enabled;
            cmbDeadlineUnits.Enabled = enabled;
        }

        /// <summary>
        /// Changing the unit changes the largest amount the deadline spinner allows.
        /// </summary>
        private void CmbDeadlineUnitsSelectedIndexChanged(object sender, EventArgs e)
            => SetDeadlineTimeBounds(cmbDeadlineUnits.SelectedIndex);

        private void CmbDeploymentTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is the Available entry, because SetResources adds Required first and
            // Available second.
            if (cmbDeploymentType.SelectedIndex == 1)
            {
                ChangeUIForAvailable();
            }
            else
            {
                ChangeUIForRequired();
            }
        }

        private DeploymentProfile CreateProfileFromUI()
        {
            // Reuses the original Id so an edit saves over the same profile, and stamps the
            // current UTC time.
            var profile = new DeploymentProfile(
                _profile.Id,
                txtName.Text,
                txtDescription.Text,
                string.Empty,
                DateTime.UtcNow);

            // Maps the selected collection name back to its Id. Names are matched exactly, so this
            // relies on cmbCollection holding the same names that SetResources read.
            var collection = _deviceCollections.First(item => item.Name.Equals(cmbCollection.SelectedItem));
            profile.SetProperty("TargetCollectionID", "xsd:string", collection.Id);

            // Stores the combo index itself: 0 for Required, 1 for Available.
            profile.SetProperty("DeploymentIntent", "xsd:int", cmbDeploymentType.SelectedIndex.ToString(CultureInfo.InvariantCulture));
            // bool.ToString gives "True" or "False", so the value is lowercased to "true" or
            // "false". bool.Parse reads either form when the profile is loaded again.
            profile.SetProperty("SendWakeupPackets", "xsd:boolean", chkWakeOnLan.Checked.ToString().ToLowerInvariant());
            var (verbosityLevel, advanceVerbosityLevel) = GetVerbosityFromUI();
            profile.SetProperty("VerbosityLevel", "xsd:int", verbosityLevel.ToString(CultureInfo.InvariantCulture));
            profile.SetProperty("AdvanceVerbosityLevel", "xsd:int", advanceVerbosityLevel.ToString(CultureInfo.InvariantCulture));

            // Index 1 of cmbUseUtc is the UTC entry, so "true" means UTC and "false" means client
            // local time.
            profile.SetProperty("UseGMTTimes", "xsd:boolean", (cmbUseUtc.SelectedIndex == 1).ToString().ToLowerInvariant());
            profile.SetProperty("UserExperience", "xsd:int", cmbNotifications.SelectedIndex.ToString(CultureInfo.InvariantCulture));
            profile.SetProperty("InstallOutsideOfServiceWindows", "xsd:boolean", chkInstallAfterDeadline.Checked.ToString().ToLowerInvariant());
            profile.SetProperty("RebootOutsideOfServiceWindows", "xsd:boolean", chkRestartAfterDeadline.Checked.ToString().ToLowerInvariant());
            // Stores the two restart checkboxes as one number computed by GetSuppressionFromUI.
            profile.SetProperty("SuppressReboot", "xsd:int", GetSuppressionFromUI().ToString(CultureInfo.InvariantCulture));

            var generateCMAlert = chkGenerateCMAlert.Checked;
            profile.SetProperty("WarnMeAlert", "xsd:boolean", generateCMAlert.ToString().ToLowerInvariant());
            // The three alert numbers are written only when the alert is enabled. The values are
            // cast to int, so any fraction is dropped.
            if (generateCMAlert)
            {
                profile.SetProperty("PercentAlert", "xsd:int", ((int)numCompliance.Value).ToString(CultureInfo.InvariantCulture));
                profile.SetProperty("RelativeDateTimeAlert1", "xsd:int", ((int)numDeadlineTime.Value).ToString(CultureInfo.InvariantCulture));
                // Stores the unit as its combo index: 0 hours, 1 days, 2 weeks, 3 months, in the
                // order SetResources adds them.
                profile.SetProperty("RelativeDateTimeAlert2", "xsd:int", cmbDeadlineUnits.SelectedIndex.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                // With the alert off, the percentage is written with an empty type and value
                // instead of a number.
                profile.SetProperty("PercentAlert", string.Empty, string.Empty);
                profile.SetProperty("RelativeDateTimeAlert", string.Empty, string.Empty);
            }

            profile.SetProperty("DisableMomAlerts", "xsd:boolean", chkDisableOMAlerts.Checked.ToString().ToLowerInvariant());
            profile.SetProperty("RaiseMomAlertsOnFailure", "xsd:boolean", chkOMAlertOnFailure.Checked.ToString().ToLowerInvariant());

            // Index 1 of each download combo is its download-and-install entry, which is stored as
            // true.
            profile.SetProperty("DPLocality.Remote", "xsd:boolean", (cmbDeploymentOptions.SelectedIndex == 1).ToString().ToLowerInvariant());
            profile.SetProperty("DPLocality.Unprotected", "xsd:boolean", (cmbDeploymentOptionsDefault.SelectedIndex == 1).ToString().ToLowerInvariant());
            profile.SetProperty("DPLocality.AllowWUMU", "xsd:boolean", chkDownloadFromMicrosoft.Checked.ToString().ToLowerInvariant());
            profile.SetProperty("DPLocality.AllowUseMeteredNetwork", "xsd:boolean", chkAllowMetered.Checked.ToString().ToLowerInvariant());

            return profile;
        }

        /// <summary>
        /// Encodes the two checkboxes as one value: workstations only gives 1, servers only gives
        /// 2, and both give 3. For example, servers checked and workstations clear returns 2.
        /// UpdateBehaviorTab decodes the same table.
        /// </summary>
        private int GetSuppressionFromUI()
        {
            if (!chkSuppressRestartServers.Checked && !chkSuppressRestartWorkstations.Checked)
            {
                return 0;
            }

            if (!chkSuppressRestartServers.Checked && chkSuppressRestartWorkstations.Checked)
            {
                return 1;
            }

            if (chkSuppressRestartServers.Checked && !chkSuppressRestartWorkstations.Checked)
            {
                return 2;
            }

            return 3;
        }

        /// <summary>
        /// Turns the detail-level choice into the pair of levels that is saved. UpdateGeneralTab
        /// maps (0,10) back to index 0 and (1,5) to index 1, and shows every other pair as index 2.
        /// </summary>
        private (int verbosityLevel, int advancedVerbosityLevel) GetVerbosityFromUI()
        {
            switch (cmbDetailLevel.SelectedIndex)
            {
                case 0:  // Include all messages from all available sources
                    return (0, 10);
                case 1: // Include success and error messages
                    return (1, 5);
                case 2: // Include only error messages
                    return (1, 0);
                // Any index outside 0–2, including -1 for no selection, gives (0,0).
                default:
                    return (0, 0);
            }
        }

        /// <summary>
        /// Sets the largest deadline amount allowed for the chosen unit. An index outside 0–3
        /// leaves the current Maximum as it is.
        /// </summary>
        private void SetDeadlineTimeBounds(int index)
        {
            switch (index)
            {
                case 0:
                    numDeadlineTime.Maximum = 8670d;
                    break;
                case 1:
                    numDeadlineTime.Maximum = 7d;
                    break;
                case 2:
                    numDeadlineTime.Maximum = 4d;
                    break;
                case 3:
                    numDeadlineTime.Maximum = 12d;
                    break;
            }
        }

        protected override void SetResources()
        {
            base.SetResources();
            // The add-mode title; UpdateUIFromProfile replaces it with the edit title when an
            // existing profile is loaded.
            Text = Resources.AddDeploymentProfile;

            // Collections are fetched once per dialog, and the commands object is disposed right
            // after the query.
            using (var commands = _commandsFactory.CreateSccmCommands(_sccmConnection))
            {
                _deviceCollections = commands.FindDeviceCollections();
            }

            foreach (var deviceCollection in _deviceCollections)
            {
                cmbCollection.Add(deviceCollection.Name);
            }
            // Preselects the first collection, so a new profile has a target by default.
            cmbCollection.SelectedIndex = 0;

            cmbDeploymentType.Add(Resources.Required);
            cmbDeploymentType.Add(Resources.Available);
            // Required is the default type, which keeps every Required-only option enabled at
            // start.
            cmbDeploymentType.SelectedIndex = DeploymentProfile.DeploymentTypeRequired;

            cmbDetailLevel.Add(Resources.All);
            cmbDetailLevel.Add(Resources.OnlySuccessAndError);
            cmbDetailLevel.Add(Resources.OnlyError);
            // Index 1 (success and error messages) is the default; GetVerbosityFromUI turns it
            // into (1,5).
            cmbDetailLevel.SelectedIndex = 1;

            cmbUseUtc.Add(Resources.ClientLocalTime);
            cmbUseUtc.Add(Resources.Utc);
            cmbUseUtc.SelectedIndex = 0;

            cmbNotifications.Add(Resources.NotificationsShow);
            cmbNotifications.Add(Resources.NotificationsShowRestarts);
            // The hide entry is added last. ChangeUIForAvailable removes it, and
            // ChangeUIForRequired appends it again in the same last position.
            cmbNotifications.Add(Resources.NotificationsHide);
            cmbNotifications.SelectedIndex = DeploymentProfile.NotificationsShowAll;

            // The alert controls start disabled because chkGenerateCMAlert starts unchecked. The
            // designer's starting values of 95 and 1 lie inside the ranges set here.
            numCompliance.Enabled = false;
            numCompliance.Minimum = 0d;
            numCompliance.Maximum = 99d;

            numDeadlineTime.Enabled = false;
            numDeadlineTime.Minimum = 0d;
            // A maximum of 7 matches the Days unit chosen below. SetDeadlineTimeBounds is not
            // called here because the units handler is not attached yet.
            numDeadlineTime.Maximum = 7d;

            cmbDeadlineUnits.Enabled = false;
            cmbDeadlineUnits.Add(Resources.Hours);
            cmbDeadlineUnits.Add(Resources.Days);
            cmbDeadlineUnits.Add(Resources.Weeks);
            cmbDeadlineUnits.Add(Resources.Months);
            cmbDeadlineUnits.SelectedIndex = 1;

            cmbDeploymentOptions.Add(Resources.DoNotInstallSoftwareUpdates);
            cmbDeploymentOptions.Add(Resources.DownloadUpdatesAndInstall);
            cmbDeploymentOptions.SelectedIndex = 0;

            cmbDeploymentOptionsDefault.Add(Resources.DoNotInstallSoftwareUpdates);
            cmbDeploymentOptionsDefault.Add(Resources.DownloadUpdatesFromDefaultAndInstall);
            cmbDeploymentOptionsDefault.SelectedIndex = 1;
        }

        private void UpdateAlertsTab()
        {
            // General
            var generateCMAlert = _profile.GetProperty("WarnMeAlert");
            // Checks the box and sets the three alert controls to match. They are set directly
            // because the checkbox handler is attached only after loading.
            if (!string.IsNullOrEmpty(generateCMAlert))
            {
                var status = bool.Parse(generateCMAlert);
                chkGenerateCMAlert.Checked = status;

                numCompliance.Enabled = status;
                numDeadlineTime.Enabled = status;
                cmbDeadlineUnits.Enabled = status;
            }

            var compliance = _profile.GetProperty("PercentAlert");
            if (!string.IsNullOrEmpty(compliance))
            {
                numCompliance.Value = int.Parse(compliance, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            // The unit is applied before the amount so the spinner already has the right maximum.
            // For example, 10 hours loaded while the Days limit of 7 was still in force would
            // exceed that limit.
            var cmDeadlineUnits = _profile.GetProperty("RelativeDateTimeAlert2");
            if (!string.IsNullOrEmpty(cmDeadlineUnits))
            {
                var index = int.Parse(cmDeadlineUnits, NumberStyles.Integer, CultureInfo.InvariantCulture);
                cmbDeadlineUnits.SelectedIndex = index;
                // Called directly because the units handler is not attached during loading.
                SetDeadlineTimeBounds(index);
            }

            var deadlineTime = _profile.GetProperty("RelativeDateTimeAlert1");
            if (!string.IsNullOrEmpty(deadlineTime))
            {
                numDeadlineTime.Value = int.Parse(deadlineTime, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            // OM
            var disableOMAlerts = _profile.GetProperty("DisableMomAlerts");
            if (!string.IsNullOrEmpty(disableOMAlerts))
            {
                chkDisableOMAlerts.Checked = bool.Parse(disableOMAlerts);
            }

            var omAlertOnFailure = _profile.GetProperty("RaiseMomAlertsOnFailure");
            if (!string.IsNullOrEmpty(omAlertOnFailure))
            {
                chkOMAlertOnFailure.Checked = bool.Parse(omAlertOnFailure);
            }
        }

        private void UpdateBehaviorTab()
        {
            // A stored true selects the UTC entry at index 1, and false selects local time at
            // index 0.
            var useUtc = _profile.GetProperty("UseGMTTimes");
            if (!string.IsNullOrEmpty(useUtc))
            {
                cmbUseUtc.SelectedIndex = bool.Parse(useUtc) ? 1 : 0;
            }

            var notifications = _profile.GetProperty("UserExperience");
            if (!string.IsNullOrEmpty(notifications))
            {
                // UpdateGeneralTab runs first, so for an Available profile the hide entry has
                // already been removed when this index is applied.
                cmbNotifications.SelectedIndex = int.Parse(notifications, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            var installAfterDeadline = _profile.GetProperty("InstallOutsideOfServiceWindows");
            if (!string.IsNullOrEmpty(installAfterDeadline))
            {
                chkInstallAfterDeadline.Checked = bool.Parse(installAfterDeadline);
            }

            var restartAfterDeadline = _profile.GetProperty("RebootOutsideOfServiceWindows");
            if (!string.IsNullOrEmpty(restartAfterDeadline))
            {
                chkRestartAfterDeadline.Checked = bool.Parse(restartAfterDeadline);
            }

            var suppression = _profile.GetProperty("SuppressReboot");
            if (!string.IsNullOrEmpty(suppression))
            {
                // Decodes the value written by GetSuppressionFromUI. Any value outside 0–3 leaves
                // both checkboxes unchanged.
                switch (int.Parse(suppression, NumberStyles.Integer, CultureInfo.InvariantCulture))
                {
                    case 0: // No suppression
                        chkSuppressRestartServers.Checked = false;
                        chkSuppressRestartWorkstations.Checked = false;
                        break;
                    case 1:
                        chkSuppressRestartServers.Checked = false;
                        chkSuppressRestartWorkstations.Checked = true;
                        break;
                    case 2:
                        chkSuppressRestartServers.Checked = true;
                        chkSuppressRestartWorkstations.Checked = false;
                        break;
                    case 3: // 3 when you set up suppression across all
                        chkSuppressRestartServers.Checked = true;
                        chkSuppressRestartWorkstations.Checked = true;
                        break;
                }
            }
        }

        private void UpdateDownloadsTab()
        {
            // Each boolean maps to index 1 of its combo when true and index 0 when false, the
            // reverse of CreateProfileFromUI.
            var forcedDownloadsFromBoundaryGroup = _profile.GetProperty("DPLocality.Remote");
            if (!string.IsNullOrEmpty(forcedDownloadsFromBoundaryGroup))
            {
                cmbDeploymentOptions.SelectedIndex = bool.Parse(forcedDownloadsFromBoundaryGroup) ? 1 : 0;
            }

            var forcedDownloadsDefault = _profile.GetProperty("DPLocality.Unprotected");
            if (!string.IsNullOrEmpty(forcedDownloadsDefault))
            {
                cmbDeploymentOptionsDefault.SelectedIndex = bool.Parse(forcedDownloadsDefault) ? 1 : 0;
            }

            var allowDownloadFromMicrosoft = _profile.GetProperty("DPLocality.AllowWUMU");
            if (!string.IsNullOrEmpty(allowDownloadFromMicrosoft))
            {
                chkDownloadFromMicrosoft.Checked = bool.Parse(allowDownloadFromMicrosoft);
            }

            var allowMetered = _profile.GetProperty("DPLocality.AllowUseMeteredNetwork");
            if (!string.IsNullOrEmpty(allowMetered))
            {
                chkAllowMetered.Checked = bool.Parse(allowMetered);
            }
        }

        private void UpdateGeneralTab()
        {
            txtName.Text = _profile.Name;
            txtDescription.Text = _profile.Description;

            var collectionId = _profile.GetProperty("TargetCollectionID");
            if (!string.IsNullOrEmpty(collectionId))
            {
                // Finds the stored collection Id with an ordinal match, then selects that
                // collection's name in the combo.
                var collection = _deviceCollections.First(deviceCollection => deviceCollection.Id.Equals(collectionId, StringComparison.Ordinal));
                var collectionIndex = cmbCollection.Items.IndexOf(collection.Name);
                cmbCollection.SelectedIndex = collectionIndex;
            }

            var deploymentType = _profile.GetProperty("DeploymentIntent");
            if (!string.IsNullOrEmpty(deploymentType))
            {
                cmbDeploymentType.SelectedIndex = int.Parse(deploymentType, NumberStyles.Integer, CultureInfo.InvariantCulture);

                // Applies the Available restrictions directly, since the deployment-type handler
                // is attached only after loading finishes.
                if (cmbDeploymentType.SelectedIndex == 1)
                {
                    ChangeUIForAvailable();
                }
            }

            var wakeUpPackages = _profile.GetProperty("SendWakeupPackets");
            if (!string.IsNullOrEmpty(wakeUpPackages))
            {
                chkWakeOnLan.Checked = bool.Parse(wakeUpPackages);
            }

            var verbosityLevel = _profile.GetProperty("VerbosityLevel");
            var advancedVerbosityLevel = _profile.GetProperty("AdvanceVerbosityLevel");
            // Both levels must be present; otherwise the default detail level from SetResources
            // stays selected.
            if (!string.IsNullOrEmpty(verbosityLevel) && !string.IsNullOrEmpty(advancedVerbosityLevel))
            {
                var verbosityLevelValue = int.Parse(verbosityLevel, NumberStyles.Integer, CultureInfo.InvariantCulture);
                var advancedVerbosityLevelValue = int.Parse(advancedVerbosityLevel, NumberStyles.Integer, CultureInfo.InvariantCulture);
                if (verbosityLevelValue == 0 && advancedVerbosityLevelValue == 10)
                {
                    cmbDetailLevel.SelectedIndex = 0;
                }
                else if (verbosityLevelValue == 1 && advancedVerbosityLevelValue == 5)
                {
                    cmbDetailLevel.SelectedIndex = 1;
                }
                else
                {
                    cmbDetailLevel.SelectedIndex = 2;
                }
            }
        }

        /// <summary>
        /// Order matters: the General tab runs first so that the Available restrictions are in
        /// place before the Behavior tab sets the notifications index.
        /// </summary>
        private void UpdateUIFromProfile()
        {
            Text = Resources.EditDeploymentProfile;

            UpdateGeneralTab();
            UpdateBehaviorTab();
            UpdateAlertsTab();
            UpdateDownloadsTab();
        }

        /// <summary>
        /// Returns an error message for the first failed rule, or an empty string when the input is
        /// valid. The name test only rejects null or empty text, so a name made only of spaces
        /// passes.
        /// </summary>
        private string ValidateDeploymentProfile()
        {
            if (string.IsNullOrEmpty(txtName.Text))
            {
                return Resources.NameIsRequired;
            }

            return cmbCollection.SelectedIndex == -1 ? Resources.DeviceCollectionMustBeSelected : string.Empty;
        }
    }
}
