/*
 * A DevExpress dialog that activates licensing. The user enters credentials, loads entitlements
 * from the server, picks a seat-consumption rule and sends the activation. OnShownAsync loads the
 * stored credential, user settings and saved consumption type, then refreshes entitlements. The
 * refresh button saves the typed credential before querying the server. Apply checks seats and
 * rules before activating. The handlers share the cancellation token source, the settings object
 * and three flags: whether the current user owns a saved credential, whether the UI is editable,
 * and whether there are unsaved edits. The seat-rule group is enabled or disabled along these
 * paths according to the server results.
 */
namespace SYVIRIO.Activation
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraLayout;
    using DevExpress.XtraLayout.Utils;
    using Properties;
    using MELRERO.Core.Security;
    using MELRERO.Licensing.Lea;
    using SYVIRIO.Branding;
    using SYVIRIO.Controllers;
    using SYVIRIO.Controllers.Licensing;
    using SYVIRIO.Controllers.Settings;
    using SYVIRIO.UserControls.Dialogs;
    using SYVIRIO.UserControls.STControls;
    using Padding = DevExpress.XtraLayout.Utils.Padding;

    internal sealed class LeaActivationForm : ActivationForm
    {
        /// <summary>
        /// Shared by every server call on this form; OnFormClosing cancels it on an explicit exit,
        /// and Dispose disposes it.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Source of the stored consumption type read in LoadConsumptionType and of the consumption
        /// rules checked in BtnApplyClick.
        /// </summary>
        private readonly LeaStorageStrategy _leaStorageStrategy = new LeaStorageStrategy();
        /// <summary>
        /// True once a stored credential was found at load, or after the refresh button saved one;
        /// it decides whether closing runs the validity and dirty checks and is passed to the
        /// entitlements refresh.
        /// </summary>
        private bool _currentUserOwnsCredential;
        /// <summary>
        /// Changed only in ToggleUIWhileLoading, so it is false until OnShownAsync's finally block
        /// enables the UI.
        /// </summary>
        private bool _editable;
        /// <summary>
        /// Covers only radio-button changes made by the user; grid edits are tracked by the
        /// entitlements control and combined in IsDirty.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// Stays null when the settings load throws a recoverable exception; BtnApplyClick checks
        /// for that and shows the database message instead of applying.
        /// </summary>
        private SettingsData _settingsData;

        internal LeaActivationForm()
        {
            // Builds the controls only; no data is read until the form is shown.
            InitializeComponent();
        }

        /// <summary>
        /// Dirty if a consumption-rule change happened here, or if the entitlements control reports
        /// its own edits.
        /// </summary>
        private bool IsDirty => _isDirty || uxEntitlements.IsDirty;

        /// <summary>
        /// These three overrides hand this form's designer controls to the base ActivationForm, so
        /// its shared logic acts on them.
        /// </summary>
        protected override STSimpleButton CloseButton => btnClose;

        protected override STSimpleButton ProxyButton => btnProxy;

        protected override STLabel StatusLabel => lblStatus;

        protected override async Task OnShownAsync()
        {
            try
            {
                // A null result means no credential is stored, which sends loading down the
                // prompt-for-credentials branch below.
                var leaCredential = SccmLeaClient.GetLeaCredential();
                var leaCredentialExists = leaCredential != null;

                // The seat rules stay disabled until a refresh shows that entitlements exist;
                // EnableEntitlementsIfAnyToConsume is the only place that turns them back on.
                grpSeatConsumptionRules.Enabled = false;

                try
                {
                    // ConfigureAwait(true) resumes on the UI thread, which the control updates
                    // after each await require; the other awaits in this form do the same.
                    _settingsData = await SettingsDataFactory.GetSettingsForCurrentUserAsync(_cancellationTokenSource.Token).ConfigureAwait(true);
                }
                catch (Exception ex) when (ex.IsRecoverable())
                {
                    Logging.WriteLog(ex);
                    // Loading continues after this message with _settingsData still null, so the
                    // consumption type and credential are still shown.
                    ActivationPresenter.ShowDatabaseNotAvailableMessage(this);
                }

                LoadConsumptionType();

                // Set after the settings load and LoadConsumptionType, and before the refresh
                // below, because RefreshEntitlementsAsync passes this flag on to the entitlements
                // control.
                _currentUserOwnsCredential = leaCredential != null;

                if (leaCredentialExists)
                {
                    txtUserName.Text = leaCredential.UserName;
                    pbPassword.SetPassword(leaCredential.Password.FromSecureData());
                    // A stored credential already exists, so the warning asking for credentials is
                    // hidden.
                    lcLblEnterCredentialsToContinue.ContentVisible = false;

                    await RefreshEntitlementsAsync(_cancellationTokenSource.Token).ConfigureAwait(true);

                    // Runs after the refresh whatever its result; it enables the seat rules when
                    // the control holds at least one entitlement, and otherwise disables them and
                    // reports that none were found.
                    EnableEntitlementsIfAnyToConsume();
                }
                else
                {
                    lcLblEnterCredentialsToContinue.ContentVisible = true;
                }
            }
            finally
            {
                // Runs even when loading fails, so the form is never left disabled with the busy
                // indicator running.
                ToggleUIWhileLoading(enabled: true);
                // Clears dirty state after loading, so values filled in from the stored credential
                // and consumption type do not count as user edits when closing.
                ResetDirtyBits();
            }
        }

        protected override void SetResources()
        {
            SetIcon(Icons.Activation);
            // The title resource takes one format argument, filled with the product brand.
            Text = string.Format(CultureInfo.CurrentCulture, Resources.LeaActivationTitle_1, Branded.ProductBrand);
            lblSupportIntro.Text = ActivationPresenter.GetHtmlFormattedActivationAssistanceString();
            lblEnterCredentialsToContinue.BackColor = STUserLookAndFeel.WarningColor;
            // Gives all three radio buttons the same group index, so checking one clears the other
            // two.
            rbConsumeAll.Properties.RadioGroupIndex = 1;
            rbConsumeSpecifiedSeats.Properties.RadioGroupIndex = 1;
            rbConsumeSingleRemote.Properties.RadioGroupIndex = 1;
            // Starts the dialog with an empty status line.
            ClearStatus();
        }

        protected override void ToggleUIWhileLoading(bool enabled)
        {
            // Once canceled, the form is being disposed, so controls are not touched.
            if (Canceled)
            {
                return;
            }

            // _editable is set after the layout is enabled and cleared before it is disabled, so
            // it is true only while the layout accepts input.
            if (enabled)
            {
                lcRoot.Enabled = true;
                _editable = true;
                StopBusyIndicator();
            }
            else
            {
                _editable = false;
                lcRoot.Enabled = false;
                StartBusyIndicator();
            }
        }

        private async void BtnApplyClick(object sender, EventArgs e)
        {
            // A null value means the settings load in OnShownAsync failed, so there are no proxy
            // settings to activate with.
            if (_settingsData == null)
            {
                ActivationPresenter.ShowDatabaseNotAvailableMessage(this);
                return;
            }

            try
            {
                // Only the busy indicator starts here; the layout stays enabled during the
                // activation.
                StartBusyIndicator();
                // Applies the proxy from the stored settings to the manifest URI before any server
                // call in this method.
                await ConfigureProxyCredentialsAsync(PropertiesController.ManifestUri, _settingsData.RunDisconnected, _settingsData.UseProxy).ConfigureAwait(true);

                // The consumption type is applied before the seat check, so the check sees the
                // selection as it will be sent.
                uxEntitlements.Apply(GetConsumptionTypeFromControls());

                // Nothing is sent when no entitlement has seats. Dirty bits are cleared here too,
                // so closing afterwards does not prompt.
                if (!uxEntitlements.AtLeastOneEntitlementHasSeats())
                {
                    SetStatus(Resources.NoEntitlementsHaveAnySeats, Operation.Failure);
                    ResetDirtyBits();
                    return;
                }

                // Rules are checked against pending consumptions before the server call, so a rule
                // violation stops activation before anything is activated.
                SccmLeaClient.ValidateRules(uxEntitlements.GetPendingSeatConsumptions(_leaStorageStrategy.GetConsumptionRules()));

                // Activation uses the shared token, so closing through the exit path cancels it.
                var licenseResultsFromServer = await ActivationManager.ActivateLeaAsync(_cancellationTokenSource.Token).ConfigureAwait(true);
                // Sets the status line from the server results unless an expired license takes
                // priority.
                HandleRegistrationStatus(licenseResultsFromServer);
                // Reloads the grid from the server so it shows the seats the activation consumed.
                await uxEntitlements.RefreshAsync(refreshFromServer: true, cancellationToken: _cancellationTokenSource.Token).ConfigureAwait(true);

                // After a server refresh the grid is reloaded, so the single-remote default seat
                // has to be set again.
                if (rbConsumeSingleRemote.Checked)
                {
                    uxEntitlements.SetDefaultSeatSelection(EntitlementType.Remote, seats: 1);
                }

                ResetDirtyBits();
            }
            catch (LeaException leaEx)
            {
                Logging.WriteLog(leaEx);
                // Only LeaException is caught; the status line shows the localized form of its
                // server license status.
                SetStatus(leaEx.ServerLicenseStatus.ToLocalizedString(), Operation.Failure);
            }
            finally
            {
                StopBusyIndicator();
            }
        }

        private void BtnChangeActivationClick(object sender, EventArgs e)
        {
            // The change itself is handled in the base class.
            SetChangeActivationType();
        }

        private void BtnCloseClick(object sender, EventArgs e)
        {
            // Set before any checks so that OnFormClosing, called by Close, takes the exit path
            // and skips the change-activation prompt.
            IsExitActivationChosen = true;

            // A user without a saved credential has nothing to save, so the dialog closes at once
            // without the validity and dirty checks.
            if (!_currentUserOwnsCredential)
            {
                Close();
                return;
            }

            if (!IsCredentialInputValid())
            {
                TaskDialog.ShowOkError(this, Resources.InvalidCredentialSelected, Resources.InvalidCredentialSelectedTitle);
                return;
            }

            if (IsDirty)
            {
                // A No result keeps the form open with the edits intact; any other result falls
                // through to Close.
                if (TaskDialog.ShowActionCancelQuestion(this, Resources.UncommittedChangesQuestion, Resources.UncommittedChangesTitle, TaskDialogButtons.ContinueWithoutSaving) == DialogResult.No)
                {
                    return;
                }
            }

            Close();
        }

        private async void BtnProxyClick(object sender, EventArgs e)
        {
            // Entitlements are reloaded only when the proxy editor returns true, which the code
            // treats as a change to the settings.
            if (await ActivationPresenter.EditProxySettingsAsync(this, _settingsData, _cancellationTokenSource.Token).ConfigureAwait(true))
            {
                await UpdateEntitlementsAsync(_cancellationTokenSource.Token).ConfigureAwait(true);
            }
        }

        private async void BtnRefreshEntitlementsClick(object sender, EventArgs e)
        {
            if (!IsCredentialInputValid())
            {
                lcLblEnterCredentialsToContinue.ContentVisible = true;
                // Besides showing the warning, this deletes any saved credential and disables the
                // seat rules, so an empty field also removes a credential that was stored before.
                InvalidCredentialSet();
                return;
            }

            // Enabled before the server call; UpdateEntitlementsAsync disables the group again
            // when the proxy state is invalid.
            grpSeatConsumptionRules.Enabled = true;
            lcLblEnterCredentialsToContinue.ContentVisible = false;
            // The credential is saved before the server call, because the refresh authenticates
            // with it. If the server then reports invalid credentials, UpdateEntitlementsAsync
            // clears it again.
            CredentialController.SaveCredential("LSCredential", null, new Credential(txtUserName.Text, pbPassword.SecurePassword?.ToSecureData()));

            await UpdateEntitlementsAsync(_cancellationTokenSource.Token).ConfigureAwait(true);
            // Set after the first refresh and before the second, so RefreshEntitlementsAsync
            // passes true and then runs its enable path.
            _currentUserOwnsCredential = true;

            await RefreshEntitlementsAsync(_cancellationTokenSource.Token).ConfigureAwait(true);
        }

        /// <summary>
        /// Shared handler for all three consumption radio buttons. It runs once for the button
        /// being cleared and once for the button being set. Only the branch for the button that is
        /// checked takes effect, and the call at the end syncs the control either way.
        /// </summary>
        private void ConsumeConsumptionRuleChanged(object sender, EventArgs e)
        {
            // _editable is true only while the UI is enabled, so changes made in code during
            // loading do not mark the form dirty.
            if (_editable)
            {
                _isDirty = true;
            }

            // Single remote: one Remote seat, no Patch seats, and the grid is locked. Specified
            // seats: one Patch seat as the default and the grid is editable. Consume all: zero
            // defaults and the grid is locked.
            if (rbConsumeSingleRemote.Checked)
            {
                uxEntitlements.SetDefaultSeatSelection(EntitlementType.Remote, seats: 1);
                uxEntitlements.SetDefaultSeatSelection(EntitlementType.Patch, seats: 0);
                uxEntitlements.SetReadOnly(isReadOnly: true);
            }
            else if (rbConsumeSpecifiedSeats.Checked)
            {
                uxEntitlements.SetDefaultSeatSelection(EntitlementType.Remote, seats: 0);
                uxEntitlements.SetDefaultSeatSelection(EntitlementType.Patch, seats: 1);
                uxEntitlements.SetReadOnly(isReadOnly: false);
            }
            else if (rbConsumeAll.Checked)
            {
                uxEntitlements.SetDefaultSeatSelection(EntitlementType.Remote, seats: 0);
                uxEntitlements.SetDefaultSeatSelection(EntitlementType.Patch, seats: 0);
                uxEntitlements.SetReadOnly(isReadOnly: true);
            }

            // Runs for every branch, so the control's consumption type always matches the radio
            // buttons: Defined for specified seats or single remote, AllLicenses for consume all.
            uxEntitlements.SetConsumptionType(consumptionType: GetConsumptionTypeFromControls());
        }

        private void DisplayBadProxyStatusMessage(ProxyConfigurationStatus proxyStatus)
        {
            // Fills in the ILS URI and the stored proxy flag for the base-class overload.
            DisplayBadProxyStatusMessage(PropertiesController.IlsUri, proxyStatus, false, _settingsData.UseProxy);
        }

        private void EnableEntitlementsIfAnyToConsume()
        {
            // A null list and an empty list are treated the same: seat rules disabled and a
            // failure status.
            if (uxEntitlements.Entitlements != null && uxEntitlements.Entitlements.Count > 0)
            {
                grpSeatConsumptionRules.Enabled = true;
            }
            else
            {
                grpSeatConsumptionRules.Enabled = false;
                SetStatus(string.Format(CultureInfo.CurrentCulture, Resources.NoEntitlementsFound), Operation.Failure);
            }
        }

        private LicenseConsumptionType GetConsumptionTypeFromControls()
        {
            // Both "specified seats" and "single remote" map to Defined; only "consume all" maps
            // to AllLicenses.
            if (!rbConsumeAll.Checked)
            {
                return LicenseConsumptionType.Defined;
            }

            return LicenseConsumptionType.AllLicenses;
        }

        private void HandleRegistrationStatus(CategorizedLicenseResults licenseResultsFromServer)
        {
            // When the base check returns true, the server results are not used for the status
            // line.
            if (HandleAndSetExpiredLicenseStatus())
            {
                return;
            }

            (string licenseStatusDescription, Operation operation) = ActivationManager.GetLeaNonExpiredLicenseStatus(licenseResultsFromServer);
            SetStatus(licenseStatusDescription, operation);
        }

        private void InvalidCredentialSet()
        {
            // Uses the same "LSCredential" key the refresh button saves under, so this removes
            // that credential.
            CredentialController.ClearSavedCredential("LSCredential", null);
            grpSeatConsumptionRules.Enabled = false;
        }

        private bool IsCredentialInputValid()
        {
            // For example, a username of "   " fails the whitespace check, as does a valid
            // username with an empty password box.
            return !string.IsNullOrWhiteSpace(txtUserName.Text) && !pbPassword.IsPasswordEmpty;
        }

        private void LblSupportIntroHyperlinkClick(object sender, HyperlinkClickEventArgs e)
        {
            ActivationPresenter.LaunchSupportUri(this);
        }

        private void LoadConsumptionType()
        {
            // Detach the handler while radio buttons are set from storage, so loading the saved
            // type does not go through the user-change path twice; the finally block reattaches it
            // even if reading storage throws.
            rbConsumeSpecifiedSeats.CheckedChanged -= ConsumeConsumptionRuleChanged;
            rbConsumeAll.CheckedChanged -= ConsumeConsumptionRuleChanged;
            rbConsumeSingleRemote.CheckedChanged -= ConsumeConsumptionRuleChanged;

            try
            {
                // For example, a stored Defined checks "specified seats", and the manual handler
                // call below then sets Remote 0, Patch 1 and an editable grid; a stored
                // AllLicenses checks "consume all", with zero defaults and a read-only grid.
                var type = _leaStorageStrategy.GetConsumptionType();

                // Any stored type other than Defined maps to "consume all". The single-remote
                // button is never checked from storage, so it always starts unchecked.
                rbConsumeAll.Checked = type != LicenseConsumptionType.Defined;
                rbConsumeSpecifiedSeats.Checked = type == LicenseConsumptionType.Defined;
                // The value is passed to the control exactly as stored, before the handler
                // overwrites it with the value mapped back from the radio buttons.
                uxEntitlements.SetConsumptionType(type);
                // Called once by hand after the handlers are detached, so seat defaults and
                // read-only state match the loaded type. _editable is still false at this point,
                // so loading does not mark the form dirty.
                ConsumeConsumptionRuleChanged(null, null);
            }
            finally
            {
                rbConsumeSpecifiedSeats.CheckedChanged += ConsumeConsumptionRuleChanged;
                rbConsumeAll.CheckedChanged += ConsumeConsumptionRuleChanged;
                rbConsumeSingleRemote.CheckedChanged += ConsumeConsumptionRuleChanged;
            }
        }

        /// <summary>
        /// Two ways out: an explicit exit cancels pending work, or any other close asks whether to
        /// change the activation method. Declining that prompt keeps the form open.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // BtnCloseClick sets this flag before calling Close, so its own prompts come first and
            // this path does no prompting.
            if (IsExitActivationChosen)
            {
                // Cancels in-flight server calls so that awaited continuations do not update a
                // form that is closing.
                _cancellationTokenSource?.Cancel();
                return;
            }

            if (!ActivationPresenter.ContinueChangeActivationPrompt(this))
            {
                // Canceling the close event keeps the dialog open.
                e.Cancel = true;
                return;
            }

            // A confirmed close from any other path marks the license method for change.
            ChangeLicenseMethod = true;
        }

        private async Task RefreshEntitlementsAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Unlike UpdateEntitlementsAsync, this neither clears the status nor shows the
                // busy indicator; it passes the ownership flag to the control's refresh.
                var proxyConfigurationStatus = await uxEntitlements.RefreshAsync(_currentUserOwnsCredential, cancellationToken).ConfigureAwait(true);

                // Entitlements are enabled only when the current user owns the credential and the
                // proxy is in a valid state; otherwise the proxy status is shown and the seat
                // rules stay disabled.
                if (_currentUserOwnsCredential && proxyConfigurationStatus.IsValidState())
                {
                    EnableEntitlementsIfAnyToConsume();
                }
                else
                {
                    DisplayBadProxyStatusMessage(proxyConfigurationStatus);
                    grpSeatConsumptionRules.Enabled = false;
                }
            }
            catch (LeaException leaEx)
            {
                Logging.WriteLog(leaEx);
                // Only LeaException is handled, and it does not clear the saved credential, which
                // only UpdateEntitlementsAsync does.
                SetStatus(leaEx.ServerLicenseStatus.ToLocalizedString(), Operation.Failure);
            }
        }

        private void ResetDirtyBits()
        {
            _isDirty = false;
            // Both halves of IsDirty are cleared together, so IsDirty is false afterwards.
            uxEntitlements.ResetDirtyBit();
        }

        private async Task UpdateEntitlementsAsync(CancellationToken cancellationToken)
        {
            try
            {
                // The status is cleared first, so a message from an earlier attempt does not
                // outlast this refresh.
                ClearStatus();
                StartBusyIndicator();

                // Always queries the server, unlike RefreshEntitlementsAsync, and returns the
                // proxy configuration status used to choose the enable or error path.
                var proxyConfigurationStatus = await uxEntitlements.RefreshEntitlementsFromServerAsync(cancellationToken).ConfigureAwait(true);

                if (proxyConfigurationStatus.IsValidState())
                {
                    EnableEntitlementsIfAnyToConsume();
                }
                else
                {
                    DisplayBadProxyStatusMessage(proxyConfigurationStatus);
                    grpSeatConsumptionRules.Enabled = false;
                }
            }
            catch (LeaException leaEx)
            {
                Logging.WriteLog(leaEx);
                SetStatus(leaEx.ServerLicenseStatus.ToLocalizedString(), Operation.Failure);

                // Only an invalid-credentials result removes the saved credential; other server
                // errors keep it.
                if (leaEx.ServerLicenseStatus == ServerLicenseStatus.InvalidCredentials)
                {
                    InvalidCredentialSet();
                }
            }
            finally
            {
                // Runs on success and on failure, so the indicator never stays on after a refresh.
                StopBusyIndicator();
            }
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Marked canceled before the token source is disposed, so a late ToggleUIWhileLoading
            // returns early instead of touching disposed controls.
            SetCanceled();
            _cancellationTokenSource?.Dispose();

            if (components != null)
            {
                // Also releases the tooltip controller, which was created inside this container.
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout between BeginInit or SuspendLayout and EndInit or ResumeLayout, so
        /// positions are applied in one pass. Items stack vertically: the intro is 34 tall and the
        /// support text 40, so authentication starts at 74; it is 92 tall, so the seat group starts
        /// at 166; that group is 244 tall, so the status line is at 410; the status line is 17
        /// tall, so the button row is at 427. Across that row the widths 137 + 89 + 318 + 79 add up
        /// to the 623-wide layout. The seat group is created disabled, and OnShownAsync disables it
        /// again.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LeaActivationForm));
            lcRoot = new STLayoutControl();
            rbConsumeSingleRemote = new STRadioButton();
            lblEnterCredentialsToContinue = new STLabel();
            btnRefreshEntitlements = new STSimpleButton();
            pbPassword = new STPasswordBox();
            txtUserName = new STTextBox();
            lblActivationCredentials = new STLabel();
            lblSupportIntro = new HyperlinkLabelControl();
            lblStatus = new STLabel();
            btnChangeActivationType = new SimpleButton();
            uxEntitlements = new LeaEntitlementsControl();
            btnApply = new STSimpleButton();
            rbConsumeSpecifiedSeats = new STRadioButton();
            rbConsumeAll = new STRadioButton();
            btnClose = new STSimpleButton();
            btnProxy = new STSimpleButton();
            lblIntro = new STLabel();
            grpRoot = new STLayoutControlGroup();
            lcLblIntro = new LayoutControlItem();
            lcBtnProxy = new LayoutControlItem();
            lcBtnClose = new LayoutControlItem();
            emptySpaceItem1 = new EmptySpaceItem();
            lcBtnChangeActivationType = new LayoutControlItem();
            grpAuthentication = new STLayoutControlGroup();
            lcLblActivationCredentials = new LayoutControlItem();
            lcTxtUserName = new LayoutControlItem();
            lcPbPassword = new LayoutControlItem();
            lcBtnRefreshEntitlements = new LayoutControlItem();
            lcLblEnterCredentialsToContinue = new LayoutControlItem();
            lcLblStatus = new LayoutControlItem();
            lcLblSupportIntro = new LayoutControlItem();
            grpSeatConsumptionRules = new STLayoutControlGroup();
            lcRbConsumeSpecifiedSeats = new LayoutControlItem();
            lcRbConsumeAll = new LayoutControlItem();
            lcUxEntitlements = new LayoutControlItem();
            lcBtnApply = new LayoutControlItem();
            lcRbConsumeSingleRemote = new LayoutControlItem();
            emptySpaceItem2 = new EmptySpaceItem();
            ttc = new DefaultToolTipController(components);
            ((ISupportInitialize)lcRoot).BeginInit();
            lcRoot.SuspendLayout();
            ((ISupportInitialize)rbConsumeSingleRemote.Properties).BeginInit();
            ((ISupportInitialize)pbPassword.Properties).BeginInit();
            ((ISupportInitialize)txtUserName.Properties).BeginInit();
            ((ISupportInitialize)rbConsumeSpecifiedSeats.Properties).BeginInit();
            ((ISupportInitialize)rbConsumeAll.Properties).BeginInit();
            ((ISupportInitialize)grpRoot).BeginInit();
            ((ISupportInitialize)lcLblIntro).BeginInit();
            ((ISupportInitialize)lcBtnProxy).BeginInit();
            ((ISupportInitialize)lcBtnClose).BeginInit();
            ((ISupportInitialize)emptySpaceItem1).BeginInit();
            ((ISupportInitialize)lcBtnChangeActivationType).BeginInit();
            ((ISupportInitialize)grpAuthentication).BeginInit();
            ((ISupportInitialize)lcLblActivationCredentials).BeginInit();
            ((ISupportInitialize)lcTxtUserName).BeginInit();
            ((ISupportInitialize)lcPbPassword).BeginInit();
            ((ISupportInitialize)lcBtnRefreshEntitlements).BeginInit();
            ((ISupportInitialize)lcLblEnterCredentialsToContinue).BeginInit();
            ((ISupportInitialize)lcLblStatus).BeginInit();
            ((ISupportInitialize)lcLblSupportIntro).BeginInit();
            ((ISupportInitialize)grpSeatConsumptionRules).BeginInit();
            ((ISupportInitialize)lcRbConsumeSpecifiedSeats).BeginInit();
            ((ISupportInitialize)lcRbConsumeAll).BeginInit();
            ((ISupportInitialize)lcUxEntitlements).BeginInit();
            ((ISupportInitialize)lcBtnApply).BeginInit();
            ((ISupportInitialize)lcRbConsumeSingleRemote).BeginInit();
            ((ISupportInitialize)emptySpaceItem2).BeginInit();
            SuspendLayout();
            // 
            // lcRoot
            // 
            lcRoot.AllowCustomization = false;
            resources.ApplyResources(lcRoot, "lcRoot");
            lcRoot.AutoSizeMode = AutoSizeMode.GrowOnly;
            lcRoot.Controls.Add(rbConsumeSingleRemote);
            lcRoot.Controls.Add(lblEnterCredentialsToContinue);
            lcRoot.Controls.Add(btnRefreshEntitlements);
            lcRoot.Controls.Add(pbPassword);
            lcRoot.Controls.Add(txtUserName);
            lcRoot.Controls.Add(lblActivationCredentials);
            lcRoot.Controls.Add(lblSupportIntro);
            lcRoot.Controls.Add(lblStatus);
            lcRoot.Controls.Add(btnChangeActivationType);
            lcRoot.Controls.Add(uxEntitlements);
            lcRoot.Controls.Add(btnApply);
            lcRoot.Controls.Add(rbConsumeSpecifiedSeats);
            lcRoot.Controls.Add(rbConsumeAll);
            lcRoot.Controls.Add(btnClose);
            lcRoot.Controls.Add(btnProxy);
            lcRoot.Controls.Add(lblIntro);
            lcRoot.Name = "lcRoot";
            lcRoot.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(1184, -1210, 650, 400);
            lcRoot.Root = grpRoot;
            // 
            // rbConsumeSingleRemote
            // 
            rbConsumeSingleRemote.CausesValidation = false;
            resources.ApplyResources(rbConsumeSingleRemote, "rbConsumeSingleRemote");
            rbConsumeSingleRemote.Name = "rbConsumeSingleRemote";
            rbConsumeSingleRemote.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbConsumeSingleRemote.Properties.Appearance.BackColor = Color.Transparent;
            rbConsumeSingleRemote.Properties.Appearance.Options.UseBackColor = true;
            rbConsumeSingleRemote.Properties.AutoWidth = true;
            rbConsumeSingleRemote.Properties.Caption = resources.GetString("rbConsumeSingleRemote.Properties.Caption");
            rbConsumeSingleRemote.Properties.CheckStyle = CheckStyles.Radio;
            rbConsumeSingleRemote.Properties.RadioGroupIndex = 1;
            rbConsumeSingleRemote.StyleController = lcRoot;
            rbConsumeSingleRemote.TabStop = false;
            // 
            // lblEnterCredentialsToContinue
            // 
            resources.ApplyResources(lblEnterCredentialsToContinue, "lblEnterCredentialsToContinue");
            lblEnterCredentialsToContinue.Name = "lblEnterCredentialsToContinue";
            lblEnterCredentialsToContinue.StyleController = lcRoot;
            // 
            // btnRefreshEntitlements
            // 
            btnRefreshEntitlements.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnRefreshEntitlements, "btnRefreshEntitlements");
            btnRefreshEntitlements.Name = "btnRefreshEntitlements";
            btnRefreshEntitlements.StyleController = lcRoot;
            btnRefreshEntitlements.Click += BtnRefreshEntitlementsClick;
            // 
            // pbPassword
            // 
            resources.ApplyResources(pbPassword, "pbPassword");
            pbPassword.Name = "pbPassword";
            pbPassword.Properties.PasswordChar = '●';
            pbPassword.StyleController = lcRoot;
            // 
            // txtUserName
            // 
            resources.ApplyResources(txtUserName, "txtUserName");
            txtUserName.MaxLength = 0;
            txtUserName.Name = "txtUserName";
            txtUserName.StyleController = lcRoot;
            txtUserName.UseSystemPasswordChar = false;
            // 
            // lblActivationCredentials
            // 
            resources.ApplyResources(lblActivationCredentials, "lblActivationCredentials");
            lblActivationCredentials.Name = "lblActivationCredentials";
            lblActivationCredentials.StyleController = lcRoot;
            // 
            // lblSupportIntro
            // 
            resources.ApplyResources(lblSupportIntro, "lblSupportIntro");
            lblSupportIntro.Name = "lblSupportIntro";
            lblSupportIntro.StyleController = lcRoot;
            lblSupportIntro.HyperlinkClick += LblSupportIntroHyperlinkClick;
            // 
            // lblStatus
            // 
            resources.ApplyResources(lblStatus, "lblStatus");
            lblStatus.Name = "lblStatus";
            lblStatus.StyleController = lcRoot;
            // 
            // btnChangeActivationType
            // 
            btnChangeActivationType.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnChangeActivationType, "btnChangeActivationType");
            btnChangeActivationType.Name = "btnChangeActivationType";
            btnChangeActivationType.StyleController = lcRoot;
            btnChangeActivationType.Click += BtnChangeActivationClick;
            // 
            // uxEntitlements
            // 
            ttc.SetAllowHtmlText(uxEntitlements, (DefaultBoolean)resources.GetObject("uxEntitlements.AllowHtmlText"));
            resources.ApplyResources(uxEntitlements, "uxEntitlements");
            uxEntitlements.Name = "uxEntitlements";
            // 
            // btnApply
            // 
            btnApply.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnApply, "btnApply");
            btnApply.Name = "btnApply";
            btnApply.StyleController = lcRoot;
            btnApply.Click += BtnApplyClick;
            // 
            // rbConsumeSpecifiedSeats
            // 
            rbConsumeSpecifiedSeats.AutoSizeInLayoutControl = true;
            rbConsumeSpecifiedSeats.CausesValidation = false;
            resources.ApplyResources(rbConsumeSpecifiedSeats, "rbConsumeSpecifiedSeats");
            rbConsumeSpecifiedSeats.Name = "rbConsumeSpecifiedSeats";
            rbConsumeSpecifiedSeats.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbConsumeSpecifiedSeats.Properties.Caption = resources.GetString("rbConsumeSpecifiedSeats.Properties.Caption");
            rbConsumeSpecifiedSeats.Properties.CheckStyle = CheckStyles.Radio;
            rbConsumeSpecifiedSeats.StyleController = lcRoot;
            // 
            // rbConsumeAll
            // 
            rbConsumeAll.AutoSizeInLayoutControl = true;
            rbConsumeAll.CausesValidation = false;
            resources.ApplyResources(rbConsumeAll, "rbConsumeAll");
            rbConsumeAll.Name = "rbConsumeAll";
            rbConsumeAll.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbConsumeAll.Properties.Caption = resources.GetString("rbConsumeAll.Properties.Caption");
            rbConsumeAll.Properties.CheckStyle = CheckStyles.Radio;
            rbConsumeAll.StyleController = lcRoot;
            // 
            // btnClose
            // 
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.AutoWidthInLayoutControl = true;
            btnClose.Name = "btnClose";
            btnClose.StyleController = lcRoot;
            btnClose.Click += BtnCloseClick;
            // 
            // btnProxy
            // 
            resources.ApplyResources(btnProxy, "btnProxy");
            btnProxy.AutoWidthInLayoutControl = true;
            btnProxy.Name = "btnProxy";
            btnProxy.StyleController = lcRoot;
            btnProxy.Click += BtnProxyClick;
            // 
            // lblIntro
            // 
            resources.ApplyResources(lblIntro, "lblIntro");
            lblIntro.Name = "lblIntro";
            lblIntro.StyleController = lcRoot;
            // 
            // grpRoot
            // 
            resources.ApplyResources(grpRoot, "grpRoot");
            grpRoot.EnableIndentsWithoutBorders = DefaultBoolean.True;
            grpRoot.GroupBordersVisible = false;
            grpRoot.Items.AddRange(new BaseLayoutItem[] { lcLblIntro, lcBtnProxy, lcBtnClose, emptySpaceItem1, lcBtnChangeActivationType, grpAuthentication, lcLblStatus, lcLblSupportIntro, grpSeatConsumptionRules });
            grpRoot.Name = "Root";
            grpRoot.Size = new Size(643, 474);
            grpRoot.TextVisible = false;
            // 
            // lcLblIntro
            // 
            lcLblIntro.Control = lblIntro;
            lcLblIntro.Location = new Point(0, 0);
            lcLblIntro.Name = "lcLblIntro";
            lcLblIntro.Size = new Size(623, 34);
            lcLblIntro.TextSize = new Size(0, 0);
            lcLblIntro.TextVisible = false;
            // 
            // lcBtnProxy
            // 
            lcBtnProxy.Control = btnProxy;
            lcBtnProxy.Location = new Point(137, 427);
            lcBtnProxy.Name = "lcBtnProxy";
            lcBtnProxy.Size = new Size(89, 27);
            lcBtnProxy.TextSize = new Size(0, 0);
            lcBtnProxy.TextVisible = false;
            // 
            // lcBtnClose
            // 
            lcBtnClose.Control = btnClose;
            lcBtnClose.Location = new Point(544, 427);
            lcBtnClose.Name = "lcBtnClose";
            lcBtnClose.Size = new Size(79, 27);
            lcBtnClose.TextSize = new Size(0, 0);
            lcBtnClose.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new Point(226, 427);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new Size(318, 27);
            emptySpaceItem1.TextSize = new Size(0, 0);
            // 
            // lcBtnChangeActivationType
            // 
            lcBtnChangeActivationType.Control = btnChangeActivationType;
            lcBtnChangeActivationType.Location = new Point(0, 427);
            lcBtnChangeActivationType.Name = "lcBtnChangeActivationType";
            lcBtnChangeActivationType.Size = new Size(137, 27);
            lcBtnChangeActivationType.TextSize = new Size(0, 0);
            lcBtnChangeActivationType.TextVisible = false;
            // 
            // grpAuthentication
            // 
            resources.ApplyResources(grpAuthentication, "grpAuthentication");
            grpAuthentication.GroupBordersVisible = false;
            grpAuthentication.Items.AddRange(new BaseLayoutItem[] { lcLblActivationCredentials, lcTxtUserName, lcPbPassword, lcBtnRefreshEntitlements, lcLblEnterCredentialsToContinue });
            grpAuthentication.Location = new Point(0, 74);
            grpAuthentication.Name = "grpAuthentication";
            grpAuthentication.Padding = new Padding(0, 0, 0, 0);
            grpAuthentication.Size = new Size(623, 92);
            grpAuthentication.TextVisible = false;
            // 
            // lcLblActivationCredentials
            // 
            lcLblActivationCredentials.Control = lblActivationCredentials;
            lcLblActivationCredentials.Location = new Point(0, 0);
            lcLblActivationCredentials.Name = "lcLblActivationCredentials";
            lcLblActivationCredentials.Size = new Size(623, 17);
            lcLblActivationCredentials.TextSize = new Size(0, 0);
            lcLblActivationCredentials.TextVisible = false;
            // 
            // lcTxtUserName
            // 
            lcTxtUserName.Control = txtUserName;
            lcTxtUserName.Location = new Point(0, 17);
            lcTxtUserName.Name = "lcTxtUserName";
            lcTxtUserName.Size = new Size(623, 24);
            resources.ApplyResources(lcTxtUserName, "lcTxtUserName");
            lcTxtUserName.TextSize = new Size(52, 13);
            // 
            // lcPbPassword
            // 
            lcPbPassword.Control = pbPassword;
            lcPbPassword.Location = new Point(0, 41);
            lcPbPassword.Name = "lcPbPassword";
            lcPbPassword.Size = new Size(623, 24);
            resources.ApplyResources(lcPbPassword, "lcPbPassword");
            lcPbPassword.TextSize = new Size(52, 13);
            // 
            // lcBtnRefreshEntitlements
            // 
            lcBtnRefreshEntitlements.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Far;
            lcBtnRefreshEntitlements.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            lcBtnRefreshEntitlements.Control = btnRefreshEntitlements;
            lcBtnRefreshEntitlements.Location = new Point(219, 65);
            lcBtnRefreshEntitlements.Name = "lcBtnRefreshEntitlements";
            lcBtnRefreshEntitlements.Size = new Size(404, 27);
            lcBtnRefreshEntitlements.TextSize = new Size(0, 0);
            lcBtnRefreshEntitlements.TextVisible = false;
            // 
            // lcLblEnterCredentialsToContinue
            // 
            lcLblEnterCredentialsToContinue.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lcLblEnterCredentialsToContinue.Control = lblEnterCredentialsToContinue;
            lcLblEnterCredentialsToContinue.Location = new Point(0, 65);
            lcLblEnterCredentialsToContinue.Name = "lcLblEnterCredentialsToContinue";
            lcLblEnterCredentialsToContinue.Size = new Size(219, 27);
            lcLblEnterCredentialsToContinue.TextSize = new Size(0, 0);
            lcLblEnterCredentialsToContinue.TextVisible = false;
            // 
            // lcLblStatus
            // 
            lcLblStatus.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lcLblStatus.Control = lblStatus;
            lcLblStatus.Location = new Point(0, 410);
            lcLblStatus.Name = "lcLblStatus";
            lcLblStatus.Size = new Size(623, 17);
            lcLblStatus.TextSize = new Size(0, 0);
            lcLblStatus.TextVisible = false;
            // 
            // lcLblSupportIntro
            // 
            lcLblSupportIntro.Control = lblSupportIntro;
            lcLblSupportIntro.Location = new Point(0, 34);
            lcLblSupportIntro.Name = "lcLblSupportIntro";
            lcLblSupportIntro.Padding = new Padding(2, 2, 2, 12);
            lcLblSupportIntro.Size = new Size(623, 40);
            lcLblSupportIntro.TextSize = new Size(0, 0);
            lcLblSupportIntro.TextVisible = false;
            // 
            // grpSeatConsumptionRules
            // 
            resources.ApplyResources(grpSeatConsumptionRules, "grpSeatConsumptionRules");
            grpSeatConsumptionRules.Enabled = false;
            grpSeatConsumptionRules.Items.AddRange(new BaseLayoutItem[] { lcRbConsumeSpecifiedSeats, lcRbConsumeAll, lcUxEntitlements, lcBtnApply, lcRbConsumeSingleRemote, emptySpaceItem2 });
            grpSeatConsumptionRules.Location = new Point(0, 166);
            grpSeatConsumptionRules.Name = "grpSeatConsumptionRules";
            grpSeatConsumptionRules.Padding = new Padding(0, 0, 10, 0);
            grpSeatConsumptionRules.Size = new Size(623, 244);
            grpSeatConsumptionRules.TextVisible = false;
            // 
            // lcRbConsumeSpecifiedSeats
            // 
            lcRbConsumeSpecifiedSeats.Control = rbConsumeSpecifiedSeats;
            lcRbConsumeSpecifiedSeats.Location = new Point(0, 24);
            lcRbConsumeSpecifiedSeats.Name = "lcRbConsumeSpecifiedSeats";
            lcRbConsumeSpecifiedSeats.Size = new Size(617, 24);
            lcRbConsumeSpecifiedSeats.TextSize = new Size(0, 0);
            lcRbConsumeSpecifiedSeats.TextVisible = false;
            // 
            // lcRbConsumeAll
            // 
            lcRbConsumeAll.Control = rbConsumeAll;
            lcRbConsumeAll.Location = new Point(0, 0);
            lcRbConsumeAll.Name = "lcRbConsumeAll";
            lcRbConsumeAll.Size = new Size(617, 24);
            lcRbConsumeAll.TextSize = new Size(0, 0);
            lcRbConsumeAll.TextVisible = false;
            // 
            // lcUxEntitlements
            // 
            lcUxEntitlements.Control = uxEntitlements;
            lcUxEntitlements.Location = new Point(0, 72);
            lcUxEntitlements.Name = "lcUxEntitlements";
            lcUxEntitlements.Size = new Size(617, 119);
            lcUxEntitlements.Spacing = new Padding(0, 0, 0, 5);
            lcUxEntitlements.TextSize = new Size(0, 0);
            lcUxEntitlements.TextVisible = false;
            // 
            // lcBtnApply
            // 
            lcBtnApply.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Far;
            lcBtnApply.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            lcBtnApply.Control = btnApply;
            lcBtnApply.Location = new Point(0, 201);
            lcBtnApply.Name = "lcBtnApply";
            lcBtnApply.Size = new Size(617, 27);
            lcBtnApply.TextSize = new Size(0, 0);
            lcBtnApply.TextVisible = false;
            // 
            // lcRbConsumeSingleRemote
            // 
            lcRbConsumeSingleRemote.Control = rbConsumeSingleRemote;
            lcRbConsumeSingleRemote.Location = new Point(0, 48);
            lcRbConsumeSingleRemote.Name = "lcRbConsumeSingleRemote";
            lcRbConsumeSingleRemote.Size = new Size(617, 24);
            lcRbConsumeSingleRemote.TextSize = new Size(0, 0);
            lcRbConsumeSingleRemote.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new Point(0, 191);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new Size(617, 10);
            emptySpaceItem2.TextSize = new Size(0, 0);
            // 
            // LeaActivationForm
            // 
            ttc.SetAllowHtmlText(this, (DefaultBoolean)resources.GetObject("$this.AllowHtmlText"));
            resources.ApplyResources(this, "$this");
            Controls.Add(lcRoot);
            IconOptions.ShowIcon = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LeaActivationForm";
            SizeGripStyle = SizeGripStyle.Hide;
            FormClosing += OnFormClosing;
            ((ISupportInitialize)lcRoot).EndInit();
            lcRoot.ResumeLayout(false);
            ((ISupportInitialize)rbConsumeSingleRemote.Properties).EndInit();
            ((ISupportInitialize)pbPassword.Properties).EndInit();
            ((ISupportInitialize)txtUserName.Properties).EndInit();
            ((ISupportInitialize)rbConsumeSpecifiedSeats.Properties).EndInit();
            ((ISupportInitialize)rbConsumeAll.Properties).EndInit();
            ((ISupportInitialize)grpRoot).EndInit();
            ((ISupportInitialize)lcLblIntro).EndInit();
            ((ISupportInitialize)lcBtnProxy).EndInit();
            ((ISupportInitialize)lcBtnClose).EndInit();
            ((ISupportInitialize)emptySpaceItem1).EndInit();
            ((ISupportInitialize)lcBtnChangeActivationType).EndInit();
            ((ISupportInitialize)grpAuthentication).EndInit();
            ((ISupportInitialize)lcLblActivationCredentials).EndInit();
            ((ISupportInitialize)lcTxtUserName).EndInit();
            ((ISupportInitialize)lcPbPassword).EndInit();
            ((ISupportInitialize)lcBtnRefreshEntitlements).EndInit();
            ((ISupportInitialize)lcLblEnterCredentialsToContinue).EndInit();
            ((ISupportInitialize)lcLblStatus).EndInit();
            ((ISupportInitialize)lcLblSupportIntro).EndInit();
            ((ISupportInitialize)grpSeatConsumptionRules).EndInit();
            ((ISupportInitialize)lcRbConsumeSpecifiedSeats).EndInit();
            ((ISupportInitialize)lcRbConsumeAll).EndInit();
            ((ISupportInitialize)lcUxEntitlements).EndInit();
            ((ISupportInitialize)lcBtnApply).EndInit();
            ((ISupportInitialize)lcRbConsumeSingleRemote).EndInit();
            ((ISupportInitialize)emptySpaceItem2).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Owns the tooltip controller and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private STLayoutControl lcRoot;
        private STLayoutControlGroup grpRoot;
        private DefaultToolTipController ttc;
        private STLabel lblIntro;
        private LayoutControlItem lcLblIntro;
        private STSimpleButton btnProxy;
        private LayoutControlItem lcBtnProxy;
        private STSimpleButton btnClose;
        private LayoutControlItem lcBtnClose;
        private EmptySpaceItem emptySpaceItem1;
        private STRadioButton rbConsumeAll;
        private LayoutControlItem lcRbConsumeAll;
        private STRadioButton rbConsumeSpecifiedSeats;
        private LayoutControlItem lcRbConsumeSpecifiedSeats;
        private STSimpleButton btnApply;
        private LayoutControlItem lcBtnApply;
        /// <summary>
        /// Holds the entitlement grid, its seat defaults, read-only state, consumption type and its
        /// own dirty flag; every refresh, apply and rule change goes through it.
        /// </summary>
        private LeaEntitlementsControl uxEntitlements;
        private LayoutControlItem lcUxEntitlements;
        private SimpleButton btnChangeActivationType;
        private LayoutControlItem lcBtnChangeActivationType;
        /// <summary>
        /// The status label exposed to the base class through StatusLabel.
        /// </summary>
        private STLabel lblStatus;
        private LayoutControlItem lcLblStatus;
        private STLayoutControlGroup grpAuthentication;
        private HyperlinkLabelControl lblSupportIntro;
        private LayoutControlItem lcLblSupportIntro;
        /// <summary>
        /// Its Enabled state is the main gate on applying; OnShownAsync, the refresh paths,
        /// InvalidCredentialSet and EnableEntitlementsIfAnyToConsume all set it.
        /// </summary>
        private STLayoutControlGroup grpSeatConsumptionRules;
        private STPasswordBox pbPassword;
        /// <summary>
        /// Read together with the password box by IsCredentialInputValid and saved as the
        /// credential's user name.
        /// </summary>
        private STTextBox txtUserName;
        private STLabel lblActivationCredentials;
        private LayoutControlItem lcLblActivationCredentials;
        private LayoutControlItem lcTxtUserName;
        private LayoutControlItem lcPbPassword;
        private STSimpleButton btnRefreshEntitlements;
        private LayoutControlItem lcBtnRefreshEntitlements;
        private STLabel lblEnterCredentialsToContinue;
        private LayoutControlItem lcLblEnterCredentialsToContinue;
        /// <summary>
        /// Never checked from storage; choosing it sets one Remote seat, which BtnApplyClick sets
        /// again after its server refresh.
        /// </summary>
        private STRadioButton rbConsumeSingleRemote;
        private LayoutControlItem lcRbConsumeSingleRemote;
        private EmptySpaceItem emptySpaceItem2;

        #endregion
    }
}
