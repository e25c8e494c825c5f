/*
 * Implements the license activation panel. The user picks regular or trial mode, enters keys and
 * chooses an online or manual method; Activate then either awaits ActivationController and reports
 * per-key results, or writes offline request files to the desktop. A separate button imports an
 * activation file through ActivationManager. The radio buttons together decide whether the key
 * input and the Activate button are enabled and what text the button shows, while SetStatus drives
 * the status label. Proxy settings are read from user settings at construction and can be replaced
 * through the ConfigureProxy dialog; either path may install a global proxy.
 */
#pragma warning disable 1591
namespace SYVIRIO.UserControls
{
    using MELRERO.Core.Security;
    using MELRERO.Licensing.Client;
    using MELRERO.Licensing.Common;
    using SYVIRIO.Controllers;
    using SYVIRIO.Controllers.Licensing;
    using SYVIRIO.Controllers.Settings;
    using SYVIRIO.UserControls.Dialogs;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using SYVIRIO.Branding;
    using MELRERO.Core;
    using MELRERO.Core.Collections.Generic;
    using MELRERO.Core.Net;
    using Resources = SYVIRIO.UserControls.Properties.Resources;
    using BrandingResources = SYVIRIO.Branding.Images;

    /// <summary>
    ///     This is the control for license activation.
    /// </summary>
    public partial class LicenseActivation : UserControl
    {
        /// <summary>
        /// Seeded from user settings in InitializeProxy and replaced only when the proxy dialog
        /// returns OK.
        /// </summary>
        bool _useProxy;
        /// <summary>
        /// Stays null when TryLoadCredential fails or the dialog returns no credential; it is
        /// handed back to the dialog as its starting value.
        /// </summary>
        Credential _proxyCredential;
        /// <summary>
        ///     Constructs the user control for the license activation gui element.
        /// </summary>
        public LicenseActivation()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because OnLoad reformats designer-loaded text and
            // overrides designer values on these controls.
            this.OnLoad();
        }

       
        /// <summary>
        /// Raised by BtnCancelClicked with the button's own sender and args, so the host decides
        /// what cancelling or closing does.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        /// <summary>
        /// Event for the cancel click.
        /// </summary>
        public event EventHandler CancelClick;

        /// <summary>
        /// When true, the request message in CreateOfflineActivationRequest points to the manual
        /// activation URI instead of the update email address.
        /// </summary>
        static bool AllowManualActivationMode
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Decides whether the trial radio button is shown and, through OnLoad, whether the regular
        /// button can be clicked.
        /// </summary>
        static bool AllowTrialMode
        {
            get
            {
                return true;
            }
        }

        void OnLoad()
        {
            this.InitializeProxy();
            // The introduction text loaded from resources is used as a composite format string,
            // with the short product name as argument 0 and the tech support URL as argument 1.
            this.txtIntroduction.Text = String.Format(CultureInfo.CurrentCulture, this.txtIntroduction.Text, Branded.ShortProductName, Branded.TechSupportUrl);
            // Replaces the designer values (int.MaxValue items, 32767 characters) with at most 20
            // keys of up to 25 characters each.
            this.keyInput.MaxItems = 20;
            this.keyInput.MaxLength = 25;
            this.keyInput.InputValidator = ActivationController.IsProbableKey;
            // Blocks until the async settings read completes; InitializeProxy has already made the
            // same call during this constructor.
            SettingsData settingsData = SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None).GetAwaiter().GetResult();
            // Show offline activation as chosen method when the settings say to run disconnected
            if (settingsData.RunDisconnected)
            {
                this.rbActivationMethodManual.Checked = true;
            }
            else
            {
                this.rbActivationMethodOnline.Checked = true;
            }
            // Both method buttons start disabled; ModeChanged sets them to enabled when a mode
            // button's Checked state changes, as the next line can cause.
            this.rbActivationMethodOnline.Enabled = this.rbActivationMethodManual.Enabled = false;
            this.rbActivationModeRegular.Checked = true;
            this.rbActivationModeTrial.Visible = LicenseActivation.AllowTrialMode;
            // Regular is clickable only while trial is visible, because with a single mode there
            // is nothing to switch between.
            this.rbActivationModeRegular.Enabled = this.rbActivationModeTrial.Visible;
            this.SetInitialKeyState();
            // Enables the outer panel, which holds every other control, after the stored and
            // pasted keys are in place.
            this.ToggleUIWhileLoading(true);
        }

        void BtnPasteLinkClicked(object sender, EventArgs e)
        {
            this.ClearStatus();
            this.PasteFromClipboard();
        }

        /// <summary>
        /// Ctrl+V and Shift+Insert are handled for the whole control: keys are pulled from the
        /// clipboard and true is returned, so the focused child does not paste the raw text as
        /// well. Ctrl+A still reaches the base handler after selecting all in the key list.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int ctrlV = (int)(Keys.V | Keys.Control);
            const int shiftInsert = (int)(Keys.Insert | Keys.Shift);
            int test = (int)keyData;

            if (test == ctrlV || test == shiftInsert)
            {
                this.PasteFromClipboard();
                return true;
            }
            else
            {
                // 0x100 and 0x104 are the Windows WM_KEYDOWN and WM_SYSKEYDOWN messages.
                if (msg.Msg == 0x100 || msg.Msg == 0x104)
                {
                    if (keyData == (Keys.A | Keys.Control))
                    {
                        this.keyInput.SelectAll();
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        static string PromptUserForFile()
        {
            // Limits the dialog to *.xml files, opening in the desktop folder with
            // PatchLicense.xml as the suggested name; the caller treats a null or empty path as a
            // cancel.
            var filters = FileDialogExtensions.GetFilterItem(string.Empty, "*.xml");
            var title = Resources.OpenLicenseInfo;
            string path = FileDialogExtensions.OpenFile(
                true,
                filters,
                0,
                title,
                Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                "PatchLicense.xml");
            return path;
        }

        /// <summary>
        /// flowLayoutPanel1 contains every control, including Cancel, so passing false locks the
        /// entire panel.
        /// </summary>
        void ToggleUIWhileLoading(bool enabled)
        {
            this.flowLayoutPanel1.InvokeIfRequired(c => c.Enabled = enabled);
        }

        /// <summary>
        /// Trial activation ignores whatever keys are in the list.
        /// </summary>
        Task<ActivationResultWithMessage> ActivateAsync(bool trial)
        {
            Task<ActivationResultWithMessage> task;
            if (!trial)
            {
                task = ActivationController.ActivateKeysAsync(this.GetKeysFromUI());
            }
            else
            {
                task = ActivationController.ActivateTrialAsync();
            }
            return task;
        }

        /// <summary>
        /// A non-null ErrorMessage means the request itself failed, so only a short error is shown.
        /// Otherwise every stored key is split by its Error value. Example: three keys with one bad
        /// one give a KeyValid status, a commit, and then a dialog listing the bad key with its
        /// error, followed by the two activated keys with their seat count and local expiry.
        /// </summary>
        void ActivateKeysCompleted(ActivationResultWithMessage result)
        {
            if (result.ErrorMessage != null)
            {
                ShowErrorAfterActivation(result);
                return;
            }

            SYVIRIO.Controllers.Licensing.Licensing.Refresh();
            IReadOnlyList<ActivationKeyInfo> activationKeys = ActivationManager.FindActivationKeys();
            ActivationKeyInfo[] failed = activationKeys
                .Where(ak => ak.Error != ErrorNumber.NoError)
                .ToArray();
            ActivationKeyInfo[] succeeded = activationKeys
                .Where(ak => ak.Error == ErrorNumber.NoError)
                .ToArray();

            bool anyKeysActivated = succeeded.Length > 0;
            if (anyKeysActivated)
            {
                this.SetStatus(Resources.KeyValid, BrandingResources.Accept);
                try
                {
                    // CommitActivation can replace the KeyValid status with the expired-key
                    // warning or the completion message.
                    this.CommitActivation(activationKeys);
                    this.btnCancel.Text = Resources.Close;
                }
                catch (LicensingException error)
                {
                    Logging.WriteLog(Resources.ErrorSavingLicense);
                    this.SetStatus(error.Message, BrandingResources.Exclamation);
                    this.btnCancel.Text = Resources.Close;
                }
            }
            else
            {
                // ErrorMessage is null on this path, so the label shows the exclamation image with
                // blank text.
                this.SetStatus(result.ErrorMessage, BrandingResources.Exclamation);
            }

            // When every key succeeded, no dialog is shown.
            if (failed.Length == 0)
            {
                return;
            }
            var message = new StringBuilder();
            foreach (ActivationKeyInfo info in failed)
            {
                message.AppendFormat(
                    CultureInfo.CurrentCulture,
                    Resources.KeyError_2,
                    info.ActivationKey,
                    info.Error.ToLocalizedStringOrDefault()).AppendLine();
            }

            if (anyKeysActivated)
            {
                // Blank lines separate the failure list from the list of keys that did activate.
                message.AppendLine().AppendLine();
                message.AppendFormat(CultureInfo.CurrentCulture, Resources.KeysDidActivateMessage_1, Branded.ShortProductName).AppendLine();
                foreach (ActivationKeyInfo info in succeeded)
                {
                    message.AppendLine(String.Format(
                        CultureInfo.CurrentCulture,
                        Resources.KeySeatCountExpires_3,
                        info.ActivationKey,
                        info.SeatCount,
                        info.ExpiresOn.ToLocalTime().ToGeneralDateString()));
                }
            }

            TaskDialog.ShowOkError(this, Resources.ActivationError, message.ToString());
        }

        Task<ActivationResultWithMessage> ActivateOnlineAsync(bool trial)
        {
            // The status is set before the task starts, so the busy image is visible while the
            // caller awaits.
            this.SetStatus(trial ? Resources.ActivatingTrial : Resources.Activating, BrandingResources.Busy);
            return this.ActivateAsync(trial);
        }

        void AddKeysToView(ICollection<string> keys)
        {
            this.keyInput.AddItems(keys);
        }

        /// <summary>
        /// Manual mode writes request files synchronously and returns without locking the UI.
        /// Online mode disables the panel, awaits activation and then handles the result. The
        /// finally block re-enables the panel even if the await throws, and WaitCursor is disposed
        /// only after the whole await completes.
        /// </summary>
        async void BtnActivateOrCreateClick(object sender, EventArgs e)
        {
            using (new WaitCursor(this))
            {
                if (this.rbActivationMethodManual.Checked)
                {
                    this.CreateOfflineActivationRequest(this.rbActivationModeTrial.Checked);
                    return;
                }
                this.ToggleUIWhileLoading(false);
                try
                {
                    ActivateKeysCompleted(await this.ActivateOnlineAsync(this.rbActivationModeTrial.Checked));
                }
                finally
                {
                    this.ToggleUIWhileLoading(true);
                }
            }
        }

        void ClearStatus()
        {
            this.SetStatus(string.Empty, null);
        }

        void CommitActivation(IEnumerable<ActivationKeyInfo> activationKeys)
        {
            // A non-empty first tuple item is an expired-license message, which is shown both in
            // the status and in a message box.
            string message = ConsoleController.CheckExpiredLicense(false).Item1;
            if (!string.IsNullOrEmpty(message))
            {
                this.SetStatus(Resources.WarningKeyExpired, BrandingResources.Exclamation);
                this.InvokeIfRequired(_ => this.ShowMessageBox(message, Resources.WarningKeyExpired));
            }
            else
            {
                this.SetStatusComplete();
            }
            // The stored activation keys are put back into the key list after the status is set.
            this.AddKeysToView(activationKeys.Select(k => k.ActivationKey).ToArray());
        }

        /// <summary>
        /// Writes two requests built from the same keys and product spec to the desktop:
        /// LicenseInfo.xml and DisconnectedLicenseInfo.txt. Trial mode sends an empty key list.
        /// Only an IOException is caught and shown; any other exception propagates to the click
        /// handler.
        /// </summary>
        void CreateOfflineActivationRequest(bool trial)
        {
            string fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "LicenseInfo.xml");
            try
            {
                IReadOnlyList<ActivationKey> keys;
                if (!trial)
                {
                    keys = this.GetKeysFromUI()
                        .Select(key => new STActivationKey(key)).ToArray();
                }
                else
                {
                    keys = List.Empty<ActivationKey>();
                }
                ProductSpecification productSpec = ActivationManager.CreateProductSpec();
                ActivationRequestBuilder.CreateOfflineActivationRequest(keys, trial, fileName, productSpec);
                fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "DisconnectedLicenseInfo.txt");
                ActivationRequestBuilder.CreateIsolatedNetworkActivationRequest(keys, trial, fileName, productSpec);        
                string message = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ActivationLicenseInfo_1,
                    (AllowManualActivationMode) ? Branded.ManualActivationUri.AbsoluteUri : Branded.UpdateLicenseEmailAddress);
                this.ShowMessageBox(message, Resources.CreateRequest);
            }
            catch (IOException io)
            {
                this.ShowMessageBox(io.Message, Resources.CreateManualRequestTitle);
            }
        }

        IReadOnlyList<string> GetKeysFromUI()
        {
            return this.keyInput.FindItems().AsReadOnlyList();
        }

#region Event handlers

        /// <summary>
        /// Activate is enabled in trial mode or when at least one key is listed; if it becomes
        /// enabled with no method chosen, online is selected.
        /// </summary>
        void ItemsChanged(object sender, EventArgs e)
        {
            this.btnActivate.Enabled = this.ShouldEnableActivateButton();
            if (this.btnActivate.Enabled && !this.rbActivationMethodOnline.Checked && !this.rbActivationMethodManual.Checked)
            {
                this.rbActivationMethodOnline.Checked = true;
            }
        }

        void MethodCheckedChanged(object sender, EventArgs e)
        {
            this.SetActivateText();
            // Focus moves to Activate, so Enter triggers the newly labelled action.
            this.btnActivate.Focus();
            this.btnActivate.Select();
        }

        void ModeChanged(object sender, EventArgs e)
        {
            // Keys can be edited only in regular mode, and the method buttons unlock once either
            // mode is checked.
            this.lblStep2.Enabled = this.keyInput.Enabled = this.rbActivationModeRegular.Checked;
            this.rbActivationMethodOnline.Enabled = this.rbActivationMethodManual.Enabled =
                this.rbActivationModeRegular.Checked || this.rbActivationModeTrial.Checked;
            this.SetActivateText();
            this.btnActivate.Enabled = this.ShouldEnableActivateButton();
        }

#endregion

        void PasteFromClipboard()
        {
            // Trial mode disables keyInput, so pastes are ignored there; otherwise the clipboard
            // text is scanned by FindKeys and the matches are added.
            if (!this.keyInput.Enabled)
            {
                return;
            }
            string text = Clipboard.GetText();
            this.AddKeysToView(ActivationController.FindKeys(text));
        }

        void SetActivateText()
        {
            // The tooltip is cleared first, so switching back to online does not keep the
            // manual-request tooltip.
            this.toolTip.SetToolTip(this.btnActivate, null);
            if (this.rbActivationMethodOnline.Checked)
            {
                this.btnActivate.Text = Resources.ActivateOnlineNow;
            }
            else if (this.rbActivationMethodManual.Checked)
            {
                this.btnActivate.Text = Resources.CreateManualRequest;
                this.toolTip.SetToolTip(
                    this.btnActivate, 
                    string.Format(CultureInfo.CurrentCulture, Resources.CreateManual_1, Branded.ProductBrand));
            }
        }

        void SetInitialKeyState()
        {
            try
            {
                // Previously stored valid keys are loaded before any clipboard keys. A
                // LicensingException is shown in a message box and loading carries on.
                var validKeys = ActivationController.SelectValidActivationKeys();
                this.AddKeysToView(validKeys);
                this.PasteFromClipboard();
            }
            catch (LicensingException error)
            {
                this.ShowMessageBox(error.Message, Resources.Error);
            }
        }

        void SetStatus(string text, Image image)
        {
            this.lblStatus.InvokeIfRequired(c =>
            {
                // Empty text becomes a single space; otherwise eight leading spaces leave room for
                // the image drawn in the label, while the tooltip gets the unpadded text.
                c.Text = string.IsNullOrEmpty(text) ? " " : "        " + text;
                ((Label)c).Image = image;
                toolTip.SetToolTip(c, text);
            });
        }

        void SetStatusComplete()
        {
            this.SetStatus(String.Format(CultureInfo.CurrentCulture, Resources.ActivationComplete_1, Branded.ShortProductName), BrandingResources.Accept);
        }

        bool ShouldEnableActivateButton()
        {
            return this.rbActivationModeTrial.Checked || (this.keyInput.ItemCount > 0);
        }

        void ShowErrorAfterActivation(ActivationResultWithMessage result)
        {
            string shortMessage;
            // The error number is localized when there was no connection error; otherwise the
            // connection error is localized.
            if (result.ConnectionError == LicensingConnectionError.None)
            {
                shortMessage = result.ErrorNumber.ToLocalizedString();
            }
            else
            {
                shortMessage = result.ConnectionError.ToLocalizedString();
            }

            // If localization returned null, the status falls back to the ResponseError text and
            // the raw ErrorMessage is shown in a dialog on the parent form.
            this.SetStatus(shortMessage ?? LicensingConnectionError.ResponseError.ToLocalizedString(), BrandingResources.Exclamation);
            if (shortMessage == null)
            {
                this.InvokeIfRequired(_ => TaskDialog.ShowOkError(this.ParentForm, Resources.ActivationError, result.ErrorMessage));
            }
            
            // BtnActivateOrCreateClick re-enables the panel in its finally block as well.
            this.ToggleUIWhileLoading(true);
        }

        void ShowMessageBox(string message, string title)
        {
            // Right-to-left layouts get right-aligned, RTL-reading message boxes; otherwise no
            // options are set.
            MessageBoxOptions options = this.RightToLeft == RightToLeft.Yes ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, options);
        }

#region Switch-Activation Event Handlers

        /// <summary>
        /// A cancelled or empty path ends here. A LicensingException is logged twice, reported in
        /// the status and a message box, and returns before any commit. On success, all stored keys
        /// are committed and Cancel is relabelled Close.
        /// </summary>
        void BtnImportLicenseInfoLinkClicked(object sender, EventArgs e)
        {
            string result = PromptUserForFile();
            if (string.IsNullOrEmpty(result))
            {
                return;
            }
            using (new WaitCursor())
            {
                try
                {
                    ActivationManager.ActivateOffline(result);
                }
                catch (LicensingException error)
                {
                    Logging.WriteLog(Resources.InvalidManualActivationFile);
                    Logging.WriteLog(Resources.ExceptionMessage, error.GetType().ToString(), error.Message, error.InnerException?.Message);

                    this.SetStatus(Resources.InvalidManualActivationFile, BrandingResources.Exclamation);
                    this.ShowMessageBox(Resources.InvalidManualActivationFile, Resources.ImportManualLicense);
                    return;
                }

                this.CommitActivation(ActivationManager.FindActivationKeys());
                this.btnCancel.Text = Resources.Close;
            }
        }

#endregion

        void BtnCancelClicked(object sender, EventArgs e)
        {
            this.CancelClick?.Invoke(sender, e);
        }

#region Proxy functionality

        /// <summary>
        /// A global proxy is installed only when settings enable a proxy and a stored credential
        /// loads.
        /// </summary>
        void InitializeProxy()
        {
            SettingsData settingsData = SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None).GetAwaiter().GetResult();
            _useProxy = settingsData.UseProxy;
            if (_useProxy && ProxyCredentialController.TryLoadCredential(out _proxyCredential))
            {
                MELRERO.Core.Net.ProxyCredentials.InitGlobalProxy(new MELRERO.Core.Net.ProxyCredentials(_proxyCredential));
            }
        }

        /// <summary>
        /// Both fields are replaced only on OK; the global proxy is set again only when a proxy is
        /// enabled and a credential is present.
        /// </summary>
        void OnConfigureProxyClick(object sender, EventArgs e)
        {
            using (var configureProxy = new ConfigureProxy(_useProxy, _proxyCredential))
            {
                if (DialogResult.OK == configureProxy.ShowDialog(this))
                {
                    _useProxy = configureProxy.UseProxy;
                    _proxyCredential = configureProxy.Credential;
                    if (_useProxy && _proxyCredential != null)
                        MELRERO.Core.Net.ProxyCredentials.InitGlobalProxy(new MELRERO.Core.Net.ProxyCredentials(_proxyCredential));
                }
            }
        }
#endregion
    }
}
#pragma warning restore 1591
