/*
 * Shows a dialog that activates a trial licence, either online or through an offline request file
 * and licence file. It builds on STActivationFormBase, passing it its close, proxy and status
 * controls and the trial activation call. Settings load after the form is shown and are stored in
 * _settingsData, which the Activate and Proxy buttons read. The two radio buttons decide whether
 * the online Activate button or the offline request buttons are enabled. After an activation or a
 * licence-file load, UpdateControlsPostActivation uses the first activation item to lock the
 * method choice and show seat count and expiry. OnFormClosing decides whether closing asks the
 * user to confirm.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using SYVIRIO.Activation.Properties;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Forms;
using SYVIRIO.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using STControls = SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Activation
{
    /// <summary>
    /// Displays the mechanisms for creating an activation request; and activating a trial licence.
    /// </summary>
    internal sealed class STTrialForm : STActivationFormBase
    {
        #region private fields

        /// <summary>
        /// Stays null until OnShownAsync succeeds, so BtnActivateClick checks for null before using
        /// it, while the Proxy handler passes it on as it is.
        /// </summary>
        private SettingsData _settingsData;
        private STControls.STLabel lblStatus;
        private STControls.STLayoutControl pnlActivation;
        private STControls.STLabel lblIntro;
        private STControls.STSimpleButton btnClose;
        private STControls.STSimpleButton btnProxy;
        private STControls.STLayoutControlGroup grpRoot;
        private LayoutControlItem lcLblIntro;
        private LayoutControlItem lcBtnProxy;
        private LayoutControlItem lcBtnCancel;
        private DevExpress.Utils.DefaultToolTipController ttc;
        private System.ComponentModel.IContainer components;
        private STControls.STLabel lblActivateInstructions;
        private LayoutControlItem lcLblStatus;
        private STControls.STSimpleButton btnActivate;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider errorProvider;
        private STControls.STSimpleButton btnSelectRequestFile;
        private STControls.STSimpleButton btnCreateRequest;
        private STControls.STRadioButton rbOffline;
        private STControls.STRadioButton rbOnline;
        private DevExpress.XtraBars.PopupMenu cm;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarManager bm;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem miExportToCsv;
        private EmptySpaceItem emptySpaceItem11;
        private EmptySpaceItem emptySpaceItem9;
        private EmptySpaceItem emptySpaceItem10;
        private EmptySpaceItem emptySpaceItem4;
        private STControls.STSimpleButton btnChangeActivationType;
        private LayoutControlItem lcBtnChangeActivationType;
        private HyperlinkLabelControl lblSupportIntro;
        /// <summary>
        /// Its Items feed CurrentItems and UpdateControlsPostActivation, so whatever was last bound
        /// here decides what the form shows after an activation.
        /// </summary>
        private STLicenseActivationView uxActivationView;
        private LayoutControlItem lcLblSupportIntro;
        private LayoutControlItem lcRbOnline;
        private LayoutControlItem lcRbOffline;
        private LayoutControlItem lcBtnCreateRequest;
        private LayoutControlItem lcBtnSelectRequestFile;
        private EmptySpaceItem emptySpaceItem1;
        private LayoutControlItem lcUxActivationView;
        private LayoutControlItem lcLblActivateInstructions;
        private LayoutControlItem lcBtnActivate;
        private STControls.STLabel lblActivationMethod;
        private LayoutControlItem lcLblActivationMethod;
        private STControls.STLayoutControlGroup grpActivation;

        #endregion private fields

        #region constructor

        /// <summary>
        /// Only builds the controls; settings are loaded later, in OnShownAsync.
        /// </summary>
        internal STTrialForm() => InitializeComponent();

        #endregion constructor

        #region STActivationFormBase abstract/virtual members

        /// <summary>
        /// These overrides give the base form this form's own controls.
        /// </summary>
        protected override STControls.STSimpleButton CloseButton => btnClose;

        /// <summary>
        /// ToArray returns a separate array, so changing it does not change the view's Items.
        /// </summary>
        protected override STActivationItem[] CurrentItems => uxActivationView.Items.ToArray();

        protected override STControls.STSimpleButton ProxyButton => btnProxy;

        protected override STControls.STLabel StatusLabel => lblStatus;

        /// <summary>
        /// Gives the base form the trial call on STActivationController in place of any other
        /// activation call.
        /// </summary>
        protected override Task<STActivationResultWithMessage> ActivateStAsync() =>
            STActivationController.ActivateTrialAsync();

        /// <summary>
        /// Loads the current user's settings after the form is shown; on a recoverable failure the
        /// error is logged and a database message shown, and _settingsData stays null.
        /// </summary>
        protected override async Task OnShownAsync()
        {
            try
            {
                // Clears any earlier status message before the settings load starts.
                ClearStatus();

                // Continuing on the captured context makes the assignment and the finally block
                // run on the UI thread.
                _settingsData = await SettingsDataFactory.GetSettingsForCurrentUserAsync(default).ConfigureAwait(continueOnCapturedContext: true);
            }
            catch (Exception ex) when (ex.IsRecoverable())
            {
                // Only exceptions that pass IsRecoverable are caught here; any other exception
                // still propagates, but only after the finally block has re-enabled the UI.
                Logging.WriteLog(ex);

                ActivationPresenter.ShowDatabaseNotAvailableMessage(this);
            }
            finally
            {
                // Runs on success and failure alike, so the UI is re-enabled even when settings
                // could not be loaded.
                ToggleUIWhileLoading(enabled: true);
            }
        }

        /// <summary>
        /// Binds the array the base form supplies, replacing what the view showed before.
        /// </summary>
        protected override void RefreshActivationItems(STActivationItem[] activationItems) => uxActivationView.Bind(
                activationItems
            );

        protected override void SetResources()
        {
            SetIcon(Icons.Activation);

            // The text is HTML formatted; link clicks go to LblSupportIntroHyperlinkClick.
            lblSupportIntro.Text = ActivationPresenter.GetHtmlFormattedActivationAssistanceString();
            // Putting both radio buttons in the same RadioGroupIndex makes them mutually
            // exclusive, so checking one unchecks the other and both raise CheckedChanged.
            rbOnline.Properties.RadioGroupIndex = rbOffline.Properties.RadioGroupIndex = 1;
        }

        #endregion STActivationFormBase abstract/virtual members

        #region event handlers

        /// <summary>
        /// Handles CheckedChanged from both radio buttons, so it runs twice per switch; it reads
        /// rbOnline rather than the sender so either call leaves the same state.
        /// </summary>
        private void ActivationMethodChanged(object sender, EventArgs e)
        {
            // Any state where rbOnline is not checked, including neither button checked, goes to
            // the else branch and enables the offline buttons. The instructions and request
            // buttons are toggled through their layout items, but the Activate button is toggled
            // directly.
            if (rbOnline.Checked)
            {
                lcLblActivateInstructions.Enabled =
                    btnActivate.Enabled =
                        true;

                lcBtnCreateRequest.Enabled =
                lcBtnSelectRequestFile.Enabled =
                    false;
            }
            else
            {
                lcLblActivateInstructions.Enabled =
                    btnActivate.Enabled =
                        false;

                lcBtnCreateRequest.Enabled =
                lcBtnSelectRequestFile.Enabled =
                    true;
            }
        }

        private async void BtnActivateClick(object sender, EventArgs e)
        {
            // Clears the status first so a message from an earlier attempt is not shown beside
            // this one.
            ClearStatus();

            // Settings can be missing when loading them failed in OnShownAsync, so activation
            // stops here instead of reading UseProxy from null.
            if (_settingsData == null)
            {
                ActivationPresenter.ShowDatabaseNotAvailableMessage(this);
                return;
            }

            // Reads UseProxy from the settings loaded in OnShownAsync; continuing on the captured
            // context keeps the following control updates on the UI thread.
            await ActivateAsync(_settingsData.UseProxy).ConfigureAwait(
                continueOnCapturedContext: true
            );

            // Rebinds from the registry rather than from the activation result, so the view shows
            // whatever licence is stored after the attempt.
            uxActivationView.Bind(ReadActivationItemsFromRegistry());

            // Runs after the rebind so it reads the items just loaded from the registry.
            UpdateControlsPostActivation();
        }

        /// <summary>
        /// Hands the change of activation type to the base form.
        /// </summary>
        private void BtnChangeActivationTypeClick(object sender, EventArgs e) => SetChangeActivationType();

        private void BtnCloseClick(object sender, EventArgs e)
        {
            // Set before Close so OnFormClosing treats this as a deliberate exit and does not
            // prompt.
            IsExitActivationChosen = true;

            // Close raises FormClosing, and OnFormClosing then sees the flag set above.
            Close();
        }

        /// <summary>
        /// Creates the offline activation request as a zipped file.
        /// </summary>
        private void BtnCreateRequestClick(object sender, EventArgs e) => CreateOfflineActivationRequest(trial: true);

        /// <summary>
        /// Edits the proxy settings held in _settingsData, which later online activations read.
        /// </summary>
        private async void BtnProxyClickAsync(object sender, EventArgs e) => await ActivationPresenter.EditProxySettingsAsync(
            owner: this,
            settingsData: _settingsData
        ).ConfigureAwait(continueOnCapturedContext: true);

        /// <summary>
        /// Loads an offline licence file and then shows its seat count and expiry, as after an
        /// online activation.
        /// </summary>
        private void BtnSelectRequestFile(object sender, EventArgs e)
        {
            // The base form loads the licence file; the next line then reads whatever the view
            // holds afterwards.
            LoadOfflineLicense();

            UpdateControlsPostActivation();
        }

        /// <summary>
        /// Every link in the support text opens the same support address, whichever link was
        /// clicked.
        /// </summary>
        private void LblSupportIntroHyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e) => ActivationPresenter.LaunchSupportUri(this);

        /// <summary>
        /// Closing via the Close button skips the prompt; any other close asks for confirmation
        /// and, if accepted, flags that the licence method is to be changed.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is set only by BtnCloseClick.
            if (IsExitActivationChosen)
            {
                return;
            }

            // The title-bar close button and other ways of closing, apart from the Close button,
            // reach this prompt.
            if (!ActivationPresenter.ContinueChangeActivationPrompt(this))
            {
                // Cancelling keeps the dialog open when the user declines the prompt.
                e.Cancel = true;

                return;
            }

            // Set only after the user confirms, so the caller sees it only when the user accepted
            // the change.
            ChangeLicenseMethod = true;
        }

        #endregion event handlers

        #region private methods

        private void UpdateControlsPostActivation()
        {
            // Only the first activation item is considered; with no items, or an item without key
            // information, the form is left unchanged apart from a log entry.
            var activationItem = uxActivationView.Items.FirstOrDefault();

            // The null-conditional operator covers both an empty view and an item without key
            // information.
            if (activationItem?.ActivationKeyInfo == null)
            {
                Logging.WriteLog(Resources.TrialKeyNotInformation);

                return;
            }

            // Disables the whole method group so no second activation can start once a trial
            // licence is shown.
            grpActivation.Enabled = false;

            // Formats with the seat count as {0} and the expiration date as {1}; for example 25
            // seats and a date give the resource text with those two values filled in.
            lblActivateInstructions.Text = string.Format(
                provider: CultureInfo.CurrentCulture,
                Resources.TrialInformation_2,
                activationItem.ActivationKeyInfo.SeatCount,
                activationItem.ExpirationDate
            );
        }

        /// <summary>
        /// Cancels pending work before disposing components and the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Called before components are disposed, ahead of the base disposal.
            SetCanceled();

            if (components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the bottom row at y 535 as change type (0, width 234), proxy (234, width 148),
        /// space (382, width 398) and close (780, width 130), which adds up to 910, the root
        /// group's inner width. Method choice and Activate sit in grpActivation as two rows of 43.
        /// The request buttons start disabled until ActivationMethodChanged runs. Because
        /// CancelButton is btnClose, pressing Escape clicks it, which sets the exit flag, so
        /// closing with Escape skips the prompt.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(STTrialForm));
            lblStatus = new SYVIRIO.UserControls.STControls.STLabel();
            pnlActivation = new SYVIRIO.UserControls.STControls.STLayoutControl();
            lblActivationMethod = new SYVIRIO.UserControls.STControls.STLabel();
            btnActivate = new SYVIRIO.UserControls.STControls.STSimpleButton();
            uxActivationView = new SYVIRIO.Activation.STLicenseActivationView();
            lblActivateInstructions = new SYVIRIO.UserControls.STControls.STLabel();
            btnCreateRequest = new SYVIRIO.UserControls.STControls.STSimpleButton();
            rbOffline = new SYVIRIO.UserControls.STControls.STRadioButton();
            btnSelectRequestFile = new SYVIRIO.UserControls.STControls.STSimpleButton();
            rbOnline = new SYVIRIO.UserControls.STControls.STRadioButton();
            lblSupportIntro = new DevExpress.XtraEditors.HyperlinkLabelControl();
            btnChangeActivationType = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnClose = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnProxy = new SYVIRIO.UserControls.STControls.STSimpleButton();
            lblIntro = new SYVIRIO.UserControls.STControls.STLabel();
            grpRoot = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcBtnProxy = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcBtnChangeActivationType = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblStatus = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblIntro = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblSupportIntro = new DevExpress.XtraLayout.LayoutControlItem();
            lcUxActivationView = new DevExpress.XtraLayout.LayoutControlItem();
            grpActivation = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcLblActivationMethod = new DevExpress.XtraLayout.LayoutControlItem();
            lcRbOnline = new DevExpress.XtraLayout.LayoutControlItem();
            lcRbOffline = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnCreateRequest = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnSelectRequestFile = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcLblActivateInstructions = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnActivate = new DevExpress.XtraLayout.LayoutControlItem();
            bm = new DevExpress.XtraBars.BarManager(components);
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            miExportToCsv = new DevExpress.XtraBars.BarButtonItem();
            ttc = new DevExpress.Utils.DefaultToolTipController(components);
            errorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(components);
            cm = new DevExpress.XtraBars.PopupMenu(components);
            emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)pnlActivation).BeginInit();
            pnlActivation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)rbOffline.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rbOnline.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)grpRoot).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnProxy).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnCancel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnChangeActivationType).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblStatus).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblIntro).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblSupportIntro).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcUxActivationView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)grpActivation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblActivationMethod).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcRbOnline).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcRbOffline).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnCreateRequest).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnSelectRequestFile).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblActivateInstructions).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnActivate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)bm).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cm).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem11).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem9).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem10).BeginInit();
            SuspendLayout();
            // 
            // lblStatus
            // 
            resources.ApplyResources(lblStatus, "lblStatus");
            lblStatus.Name = "lblStatus";
            lblStatus.StyleController = pnlActivation;
            // 
            // pnlActivation
            // 
            pnlActivation.AllowCustomization = false;
            resources.ApplyResources(pnlActivation, "pnlActivation");
            pnlActivation.AutoSizeMode = AutoSizeMode.GrowOnly;
            pnlActivation.Controls.Add(lblActivationMethod);
            pnlActivation.Controls.Add(btnActivate);
            pnlActivation.Controls.Add(uxActivationView);
            pnlActivation.Controls.Add(lblActivateInstructions);
            pnlActivation.Controls.Add(btnCreateRequest);
            pnlActivation.Controls.Add(rbOffline);
            pnlActivation.Controls.Add(btnSelectRequestFile);
            pnlActivation.Controls.Add(rbOnline);
            pnlActivation.Controls.Add(lblSupportIntro);
            pnlActivation.Controls.Add(btnChangeActivationType);
            pnlActivation.Controls.Add(lblStatus);
            pnlActivation.Controls.Add(btnClose);
            pnlActivation.Controls.Add(btnProxy);
            pnlActivation.Controls.Add(lblIntro);
            pnlActivation.Name = "pnlActivation";
            pnlActivation.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(0, 359, 570, 350);
            pnlActivation.Root = grpRoot;
            // 
            // lblActivationMethod
            // 
            lblActivationMethod.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblActivationMethod.Appearance.Font")));
            lblActivationMethod.Appearance.Options.UseFont = true;
            resources.ApplyResources(lblActivationMethod, "lblActivationMethod");
            lblActivationMethod.Name = "lblActivationMethod";
            lblActivationMethod.StyleController = pnlActivation;
            // 
            // btnActivate
            // 
            btnActivate.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnActivate, "btnActivate");
            btnActivate.Name = "btnActivate";
            btnActivate.StyleController = pnlActivation;
            btnActivate.Click += new System.EventHandler(BtnActivateClick);
            // 
            // uxActivationView
            // 
            ttc.SetAllowHtmlText(uxActivationView, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("uxActivationView.AllowHtmlText"))));
            resources.ApplyResources(uxActivationView, "uxActivationView");
            uxActivationView.Name = "uxActivationView";
            // 
            // lblActivateInstructions
            // 
            resources.ApplyResources(lblActivateInstructions, "lblActivateInstructions");
            lblActivateInstructions.Name = "lblActivateInstructions";
            lblActivateInstructions.StyleController = pnlActivation;
            // 
            // btnCreateRequest
            // 
            btnCreateRequest.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnCreateRequest, "btnCreateRequest");
            btnCreateRequest.Name = "btnCreateRequest";
            btnCreateRequest.StyleController = pnlActivation;
            btnCreateRequest.Click += new System.EventHandler(BtnCreateRequestClick);
            // 
            // rbOffline
            // 
            rbOffline.AutoSizeInLayoutControl = true;
            rbOffline.CausesValidation = false;
            resources.ApplyResources(rbOffline, "rbOffline");
            rbOffline.Name = "rbOffline";
            rbOffline.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            rbOffline.Properties.Caption = resources.GetString("rbOffline.Properties.Caption");
            rbOffline.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            rbOffline.StyleController = pnlActivation;
            rbOffline.CheckedChanged += new System.EventHandler(ActivationMethodChanged);
            // 
            // btnSelectRequestFile
            // 
            btnSelectRequestFile.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnSelectRequestFile, "btnSelectRequestFile");
            btnSelectRequestFile.Name = "btnSelectRequestFile";
            btnSelectRequestFile.StyleController = pnlActivation;
            btnSelectRequestFile.Click += new System.EventHandler(BtnSelectRequestFile);
            // 
            // rbOnline
            // 
            rbOnline.AutoSizeInLayoutControl = true;
            rbOnline.CausesValidation = false;
            resources.ApplyResources(rbOnline, "rbOnline");
            rbOnline.Name = "rbOnline";
            rbOnline.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            rbOnline.Properties.Caption = resources.GetString("rbOnline.Properties.Caption");
            rbOnline.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            rbOnline.StyleController = pnlActivation;
            rbOnline.CheckedChanged += new System.EventHandler(ActivationMethodChanged);
            // 
            // lblSupportIntro
            // 
            resources.ApplyResources(lblSupportIntro, "lblSupportIntro");
            lblSupportIntro.Name = "lblSupportIntro";
            lblSupportIntro.StyleController = pnlActivation;
            lblSupportIntro.HyperlinkClick += LblSupportIntroHyperlinkClick;
            // 
            // btnChangeActivationType
            // 
            resources.ApplyResources(btnChangeActivationType, "btnChangeActivationType");
            btnChangeActivationType.AutoWidthInLayoutControl = true;
            btnChangeActivationType.Name = "btnChangeActivationType";
            btnChangeActivationType.StyleController = pnlActivation;
            btnChangeActivationType.Click += new System.EventHandler(BtnChangeActivationTypeClick);
            // 
            // btnClose
            // 
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.AutoWidthInLayoutControl = true;
            btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnClose.Name = "btnClose";
            btnClose.StyleController = pnlActivation;
            btnClose.Click += new System.EventHandler(BtnCloseClick);
            // 
            // btnProxy
            // 
            resources.ApplyResources(btnProxy, "btnProxy");
            btnProxy.AutoWidthInLayoutControl = true;
            btnProxy.Name = "btnProxy";
            btnProxy.StyleController = pnlActivation;
            btnProxy.Click += BtnProxyClickAsync;
            // 
            // lblIntro
            // 
            resources.ApplyResources(lblIntro, "lblIntro");
            lblIntro.Name = "lblIntro";
            lblIntro.StyleController = pnlActivation;
            // 
            // grpRoot
            // 
            resources.ApplyResources(grpRoot, "grpRoot");
            grpRoot.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            grpRoot.GroupBordersVisible = false;
            grpRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            lcBtnProxy,
            lcBtnCancel,
            emptySpaceItem4,
            lcBtnChangeActivationType,
            lcLblStatus,
            lcLblIntro,
            lcLblSupportIntro,
            lcUxActivationView,
            grpActivation});
            grpRoot.Name = "Root";
            grpRoot.Size = new System.Drawing.Size(930, 598);
            grpRoot.TextVisible = false;
            // 
            // lcBtnProxy
            // 
            lcBtnProxy.Control = btnProxy;
            lcBtnProxy.Location = new System.Drawing.Point(234, 535);
            lcBtnProxy.Name = "lcBtnProxy";
            lcBtnProxy.Size = new System.Drawing.Size(148, 43);
            lcBtnProxy.TextSize = new System.Drawing.Size(0, 0);
            lcBtnProxy.TextVisible = false;
            // 
            // lcBtnCancel
            // 
            lcBtnCancel.Control = btnClose;
            lcBtnCancel.Location = new System.Drawing.Point(780, 535);
            lcBtnCancel.Name = "lcBtnCancel";
            lcBtnCancel.Size = new System.Drawing.Size(130, 43);
            lcBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            lcBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            emptySpaceItem4.AllowHotTrack = false;
            emptySpaceItem4.Location = new System.Drawing.Point(382, 535);
            emptySpaceItem4.Name = "emptySpaceItem4";
            emptySpaceItem4.Size = new System.Drawing.Size(398, 43);
            emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcBtnChangeActivationType
            // 
            lcBtnChangeActivationType.Control = btnChangeActivationType;
            lcBtnChangeActivationType.Location = new System.Drawing.Point(0, 535);
            lcBtnChangeActivationType.Name = "lcBtnChangeActivationType";
            lcBtnChangeActivationType.Size = new System.Drawing.Size(234, 43);
            lcBtnChangeActivationType.TextSize = new System.Drawing.Size(0, 0);
            lcBtnChangeActivationType.TextVisible = false;
            // 
            // lcLblStatus
            // 
            lcLblStatus.Control = lblStatus;
            lcLblStatus.Location = new System.Drawing.Point(0, 508);
            lcLblStatus.Name = "lcLblStatus";
            lcLblStatus.Size = new System.Drawing.Size(910, 27);
            lcLblStatus.TextSize = new System.Drawing.Size(0, 0);
            lcLblStatus.TextVisible = false;
            // 
            // lcLblIntro
            // 
            lcLblIntro.Control = lblIntro;
            lcLblIntro.Location = new System.Drawing.Point(0, 0);
            lcLblIntro.Name = "lcLblIntro";
            lcLblIntro.Size = new System.Drawing.Size(910, 50);
            lcLblIntro.TextSize = new System.Drawing.Size(0, 0);
            lcLblIntro.TextVisible = false;
            // 
            // lcLblSupportIntro
            // 
            lcLblSupportIntro.Control = lblSupportIntro;
            lcLblSupportIntro.Location = new System.Drawing.Point(0, 50);
            lcLblSupportIntro.Name = "lcLblSupportIntro";
            lcLblSupportIntro.Size = new System.Drawing.Size(910, 60);
            lcLblSupportIntro.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 10);
            lcLblSupportIntro.TextSize = new System.Drawing.Size(0, 0);
            lcLblSupportIntro.TextVisible = false;
            // 
            // lcUxActivationView
            // 
            lcUxActivationView.Control = uxActivationView;
            lcUxActivationView.Location = new System.Drawing.Point(0, 196);
            lcUxActivationView.Name = "lcUxActivationView";
            lcUxActivationView.Size = new System.Drawing.Size(910, 312);
            lcUxActivationView.TextSize = new System.Drawing.Size(0, 0);
            lcUxActivationView.TextVisible = false;
            // 
            // grpActivation
            // 
            resources.ApplyResources(grpActivation, "grpActivation");
            grpActivation.GroupBordersVisible = false;
            grpActivation.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            lcLblActivationMethod,
            lcRbOnline,
            lcRbOffline,
            lcBtnCreateRequest,
            lcBtnSelectRequestFile,
            emptySpaceItem1,
            lcLblActivateInstructions,
            lcBtnActivate});
            grpActivation.Location = new System.Drawing.Point(0, 110);
            grpActivation.Name = "grpActivation";
            grpActivation.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            grpActivation.Size = new System.Drawing.Size(910, 86);
            grpActivation.TextVisible = false;
            // 
            // lcLblActivationMethod
            // 
            lcLblActivationMethod.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lcLblActivationMethod.Control = lblActivationMethod;
            lcLblActivationMethod.Location = new System.Drawing.Point(0, 0);
            lcLblActivationMethod.Name = "lcLblActivationMethod";
            lcLblActivationMethod.Size = new System.Drawing.Size(278, 43);
            lcLblActivationMethod.TextSize = new System.Drawing.Size(0, 0);
            lcLblActivationMethod.TextVisible = false;
            // 
            // lcRbOnline
            // 
            lcRbOnline.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lcRbOnline.Control = rbOnline;
            lcRbOnline.Location = new System.Drawing.Point(278, 0);
            lcRbOnline.Name = "lcRbOnline";
            lcRbOnline.Size = new System.Drawing.Size(97, 43);
            lcRbOnline.TextSize = new System.Drawing.Size(0, 0);
            lcRbOnline.TextVisible = false;
            // 
            // lcRbOffline
            // 
            lcRbOffline.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lcRbOffline.Control = rbOffline;
            lcRbOffline.Location = new System.Drawing.Point(375, 0);
            lcRbOffline.Name = "lcRbOffline";
            lcRbOffline.Size = new System.Drawing.Size(98, 43);
            lcRbOffline.TextSize = new System.Drawing.Size(0, 0);
            lcRbOffline.TextVisible = false;
            // 
            // lcBtnCreateRequest
            // 
            lcBtnCreateRequest.Control = btnCreateRequest;
            lcBtnCreateRequest.Enabled = false;
            lcBtnCreateRequest.Location = new System.Drawing.Point(608, 0);
            lcBtnCreateRequest.Name = "lcBtnCreateRequest";
            lcBtnCreateRequest.Size = new System.Drawing.Size(138, 43);
            lcBtnCreateRequest.TextSize = new System.Drawing.Size(0, 0);
            lcBtnCreateRequest.TextVisible = false;
            // 
            // lcBtnSelectRequestFile
            // 
            lcBtnSelectRequestFile.Control = btnSelectRequestFile;
            lcBtnSelectRequestFile.Enabled = false;
            lcBtnSelectRequestFile.Location = new System.Drawing.Point(746, 0);
            lcBtnSelectRequestFile.Name = "lcBtnSelectRequestFile";
            lcBtnSelectRequestFile.Size = new System.Drawing.Size(164, 43);
            lcBtnSelectRequestFile.TextSize = new System.Drawing.Size(0, 0);
            lcBtnSelectRequestFile.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(473, 0);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(135, 43);
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcLblActivateInstructions
            // 
            lcLblActivateInstructions.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lcLblActivateInstructions.Control = lblActivateInstructions;
            lcLblActivateInstructions.Location = new System.Drawing.Point(0, 43);
            lcLblActivateInstructions.Name = "lcLblActivateInstructions";
            lcLblActivateInstructions.Size = new System.Drawing.Size(355, 43);
            lcLblActivateInstructions.TextSize = new System.Drawing.Size(0, 0);
            lcLblActivateInstructions.TextVisible = false;
            // 
            // lcBtnActivate
            // 
            lcBtnActivate.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Far;
            lcBtnActivate.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lcBtnActivate.Control = btnActivate;
            lcBtnActivate.Location = new System.Drawing.Point(355, 43);
            lcBtnActivate.Name = "lcBtnActivate";
            lcBtnActivate.Size = new System.Drawing.Size(555, 43);
            lcBtnActivate.TextSize = new System.Drawing.Size(0, 0);
            lcBtnActivate.TextVisible = false;
            // 
            // bm
            // 
            bm.DockControls.Add(barDockControlTop);
            bm.DockControls.Add(barDockControlBottom);
            bm.DockControls.Add(barDockControlLeft);
            bm.DockControls.Add(barDockControlRight);
            bm.Form = this;
            bm.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            miExportToCsv});
            bm.MaxItemId = 1;
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Manager = bm;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Manager = bm;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Manager = bm;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Manager = bm;
            // 
            // miExportToCsv
            // 
            resources.ApplyResources(miExportToCsv, "miExportToCsv");
            miExportToCsv.Id = 0;
            miExportToCsv.Name = "miExportToCsv";
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // cm
            // 
            cm.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(miExportToCsv)});
            cm.Manager = bm;
            cm.Name = "cm";
            // 
            // emptySpaceItem11
            // 
            emptySpaceItem11.AllowHotTrack = false;
            emptySpaceItem11.Location = new System.Drawing.Point(619, 0);
            emptySpaceItem11.Name = "emptySpaceItem11";
            emptySpaceItem11.Size = new System.Drawing.Size(10, 48);
            emptySpaceItem11.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem9
            // 
            emptySpaceItem9.AllowHotTrack = false;
            emptySpaceItem9.Location = new System.Drawing.Point(0, 72);
            emptySpaceItem9.Name = "emptySpaceItem9";
            emptySpaceItem9.Size = new System.Drawing.Size(380, 10);
            emptySpaceItem9.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem10
            // 
            emptySpaceItem10.AllowHotTrack = false;
            emptySpaceItem10.Location = new System.Drawing.Point(380, 72);
            emptySpaceItem10.Name = "emptySpaceItem10";
            emptySpaceItem10.Size = new System.Drawing.Size(236, 10);
            emptySpaceItem10.TextSize = new System.Drawing.Size(0, 0);
            // 
            // ttc
            // 
            ttc.SetAllowHtmlText(this, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("$this.AllowHtmlText"))));
            // 
            // STTrialForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            Controls.Add(pnlActivation);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            IconOptions.ShowIcon = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "STTrialForm";
            SizeGripStyle = SizeGripStyle.Hide;
            FormClosing += OnFormClosing;
            ((System.ComponentModel.ISupportInitialize)pnlActivation).EndInit();
            pnlActivation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)rbOffline.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)rbOnline.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)grpRoot).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnProxy).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnCancel).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem4).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnChangeActivationType).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblStatus).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblIntro).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblSupportIntro).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcUxActivationView).EndInit();
            ((System.ComponentModel.ISupportInitialize)grpActivation).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblActivationMethod).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcRbOnline).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcRbOffline).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnCreateRequest).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnSelectRequestFile).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblActivateInstructions).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnActivate).EndInit();
            ((System.ComponentModel.ISupportInitialize)bm).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            ((System.ComponentModel.ISupportInitialize)cm).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem11).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem9).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem10).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion private methods
    }
}
