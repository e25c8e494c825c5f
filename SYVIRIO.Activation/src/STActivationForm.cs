/*
 * Collects licence keys into a list and then activates them, either online through
 * STActivationController or offline through request and licence-file methods inherited from the
 * base class. Keys come from the registry when the form is shown, from the key editor, and from
 * the clipboard. OnShownAsync binds the list, loads the user's settings and then re-enables the UI
 * through ToggleUIWhileLoading, which may run one automatic clipboard paste. After each change to
 * the key text, the row count or the activation method, UpdateControlsEnabledState recomputes
 * which buttons are usable. _settingsData is shared by the Apply and proxy handlers and stays null
 * if loading failed. On close, IsExitActivationChosen and ChangeLicenseMethod tell the caller
 * whether to leave activation or switch method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using MELRERO.Licensing.Common;
using SYVIRIO.Activation.Properties;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Forms;
using SYVIRIO.UserControls.Extensions;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Activation
{
    /// <summary>
    /// Gives the base class its current items, the online activation call, the close and proxy
    /// buttons and the status label, and handles key entry, clipboard paste and button enablement
    /// itself.
    /// </summary>
    internal sealed class STActivationForm : STActivationFormBase
    {
        /// <summary>
        /// Starts true so that one automatic paste can run on the first enable. It is cleared only
        /// after a paste that actually added keys from the clipboard.
        /// </summary>
        private bool _performOneTimeAutomaticPaste = true;
        /// <summary>
        /// Assigned only in OnShownAsync. It stays null when loading the settings throws a
        /// recoverable exception, and BtnApplyClick checks for that before activating.
        /// </summary>
        private SettingsData _settingsData;

        internal STActivationForm()
        {
            // Builds the controls and wires the click, CheckedChanged, EditValueChanged and
            // FormClosing handlers. The two list-view events are attached later, in OnShownAsync.
            InitializeComponent();
        }

        #region Overrides of STActivationFormBase

        protected override Task<STActivationResultWithMessage> ActivateStAsync()
        {
            // The controller receives a fresh array, so rows added while activation runs are not
            // part of this call.
            return STActivationController.ActivateStAsync(CurrentItems);
        }

        /// <summary>
        /// The copy is taken when read, so later changes to the view do not affect an array already
        /// handed out.
        /// </summary>
        protected override STActivationItem[] CurrentItems => uxActivationView.Items.ToArray();

        protected override void RefreshActivationItems(STActivationItem[] activationItems)
        {
            // Replaces the view's rows with the given array. The base class calls this when it has
            // a new set of items to show.
            uxActivationView.Rebind(activationItems);
        }

        /// <summary>
        /// Runs before the focused control handles the key, which lets the form take paste
        /// shortcuts away from the editor.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // paste shortcut
            if (keyData == (Keys.Shift | Keys.Insert) || keyData == (Keys.Control | Keys.V))
            {
                // Returning true consumes the shortcut so the focused editor does not also paste
                // the raw text. Both Shift+Insert and Ctrl+V send clipboard keys to the list
                // instead, and a warning is shown when none are found.
                PasteFromClipboard(true);
                return true;
            }

            // key pad enter key or equivalent
            if (msg.Msg == Constants.WM_KEYDOWN || msg.Msg == Constants.WM_SYSKEYDOWN)
            {
                // Enter adds a key only while the key editor is being edited. Elsewhere it falls
                // through to the base handling.
                if (keyData == Keys.Return)
                {
                    if (txtKey.IsEditorActive)
                    {
                        // Pressing Enter in the editor works the same as clicking the add button,
                        // including the malformed-key error.
                        AddKeyToListFromUI();
                    }
                }
                else if (keyData == (Keys.Control | Keys.A))
                {
                    // Ctrl+A moves focus to the key editor but is not consumed, so the base
                    // handling still sees it.
                    txtKey.Select();
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// The view handlers are attached before the registry items are bound, so any row-count or
        /// selection events raised by binding already update the buttons.
        /// </summary>
        protected override async Task OnShownAsync()
        {
            // hook up event handlers
            uxActivationView.SelectionChanged += UxActivationViewSelectionChanged;
            uxActivationView.RowCountChanged += UxActivationViewRowCountChanged;

            // update UI with latest state
            uxActivationView.Bind(ReadActivationItemsFromRegistry());

            try
            {
                // ConfigureAwait(true) resumes on the UI thread, which the catch and finally
                // blocks need because they touch controls.
                _settingsData = await SettingsDataFactory.GetSettingsForCurrentUserAsync(default).ConfigureAwait(true);
            }
            catch (Exception ex) when (ex.IsRecoverable())
            {
                // The failure is logged before the user sees the database message.
                ex.WriteLog();

                // The method returns early here, leaving _settingsData unset, but the finally
                // block still runs.
                ActivationPresenter.ShowDatabaseNotAvailableMessage(this);
                return;
            }
            finally
            {
                // clear status and finish off with nice button states
                ClearStatus();
                // The UI is re-enabled whether or not the settings loaded. Enabling also runs the
                // one-time clipboard paste.
                ToggleUIWhileLoading(true);

                // Runs after the UI is enabled on both the success path and the failure path.
                BringToFront();
            }
        }

        /// <summary>
        /// Sets the icon, the support text and the grouping of the activation-method radio buttons.
        /// </summary>
        protected override void SetResources()
        {
            SetIcon(Icons.Activation);

            // The layout item holding this label is set to LayoutVisibility.Never in
            // InitializeComponent, so the text is assigned even though this layout does not show
            // the label.
            lblSupportIntro.Text = ActivationPresenter.GetHtmlFormattedActivationAssistanceString();

            // Putting both radio buttons in the same group index makes them mutually exclusive.
            rbOnline.Properties.RadioGroupIndex = 1;
            rbOffline.Properties.RadioGroupIndex = 1;
        }

        /// <summary>
        /// Passing false shows the busy indicator. Passing true stops it, may paste keys from the
        /// clipboard, and recomputes the buttons.
        /// </summary>
        protected override void ToggleUIWhileLoading(bool enabled)
        {
            // Once the form is cancelled, no further UI updates are made. Dispose sets this flag.
            if (Canceled)
            {
                return;
            }

            if (enabled)
            {
                StopBusyIndicator();


                // The paste is attempted only when the clipboard holds at least one recognisable
                // key, so an unrelated clipboard never puts an error in the status line on
                // startup.
                if (!string.IsNullOrWhiteSpace(Clipboard.GetText()) &&
                    STActivationController.FindKeys(Clipboard.GetText()).Any())
                {
                    // The paste comes before UpdateControlsEnabledState, so the button states that
                    // follow already count any pasted rows.
                    AttemptOneTimeAutomaticPaste();
                }

                UpdateControlsEnabledState();
            }
            else
            {
                // No button states change while loading. Only the busy indicator starts.
                StartBusyIndicator();
            }
        }

        /// <summary>
        /// These properties let the base class reach the form's close and proxy buttons and its
        /// status label.
        /// </summary>
        protected override STSimpleButton CloseButton => btnClose;
        protected override STSimpleButton ProxyButton => btnProxy;

        protected override STLabel StatusLabel => lblStatus;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Both radio buttons' CheckedChanged events are wired here, so switching between online
        /// and offline recomputes the buttons.
        /// </summary>
        private void ActivationMethodChanged(object sender, EventArgs e)
        {
            UpdateControlsEnabledState();
        }

        /// <summary>
        /// Shared by the Enter key in the editor and the add button.
        /// </summary>
        private void AddKeyToListFromUI()
        {
            var enteredKey = txtKey.Text;

            // if the key is fully valid, add it to the list.  If not, indicate an error.
            if (STActivationKey.IsWellFormed(enteredKey))
            {
                // A previous malformed-key error is cleared before the key is accepted.
                errorProvider.SetError(txtKey, null);

                // AddOrUpdate is used, so entering a key that is already listed does not add a
                // second row.
                uxActivationView.AddOrUpdate(STActivationItem.Create(enteredKey));

                // Clearing the editor raises EditValueChanged, which disables the add button again
                // until 25 characters are typed.
                txtKey.Text = string.Empty;
            }
            else
            {
                // The text stays in the editor so the user can correct it. The error is cleared on
                // the next successful add.
                errorProvider.SetError(txtKey, Resources.KeyMalformed);
            }
        }

        /// <summary>
        /// Called each time the UI is enabled with recognisable keys on the clipboard. The flag
        /// limits a successful paste to one.
        /// </summary>
        private void AttemptOneTimeAutomaticPaste()
        {
            // Passing false keeps the automatic attempt silent when no keys are found. Because the
            // flag stays set in that case, a later enable can try again.
            if (_performOneTimeAutomaticPaste && PasteFromClipboard(false))
            {
                _performOneTimeAutomaticPaste = false;
            }
        }

        private void BtnAddToList(object sender, EventArgs e)
        {
            AddKeyToListFromUI();
        }

        /// <summary>
        /// An async void event handler. ClearStatus runs first, so the previous result text goes
        /// away before the settings check or the activation.
        /// </summary>
        private async void BtnApplyClick(object sender, EventArgs e)
        {
            ClearStatus();

            if (_settingsData == null)
            {
                ActivationPresenter.ShowDatabaseNotAvailableMessage(this);
                return;
            }

            // The proxy choice comes from the settings loaded when the form was shown.
            await ActivateAsync(_settingsData.UseProxy).ConfigureAwait(true);

            // The grid is refreshed after activation so that per-key results from the controller
            // become visible.
            uxActivationView.RefreshDataSource();
        }

        private void BtnChangeActivationTypeClick(object sender, EventArgs e)
        {
            // Inherited from the base class and not shown here.
            SetChangeActivationType();
        }

        private void BtnCloseClick(object sender, EventArgs e)
        {
            // This flag must be set before Close(), or OnFormClosing would treat the close as a
            // switch of activation method.
            IsExitActivationChosen = true;
            Close();
        }

        private void BtnCreateRequestClick(object sender, EventArgs e)
        {
            // Only reachable in offline mode with at least one row, because
            // UpdateControlsEnabledState disables the button in every other state.
            CreateOfflineActivationRequest(false);
        }

        private void BtnEditKeyClicked(object sender, EventArgs e)
        {
            // Passing true moves the removed key into the editor for correction.
            RemoveKeyFromList(true);
        }

        private async void BtnProxyClickAsync(object sender, EventArgs e)
        {
            // Passes the settings loaded when the form was shown to the presenter, which edits the
            // proxy settings.
            await ActivationPresenter.EditProxySettingsAsync(this, _settingsData).ConfigureAwait(true);
        }

        private void BtnRemoveFromList(object sender, EventArgs e)
        {
            // Passing false discards the removed key.
            RemoveKeyFromList(false);
        }

        private void BtnSelectRequestFile(object sender, EventArgs e)
        {
            // Always enabled in offline mode, whether or not there are rows.
            LoadOfflineLicense();
        }

        /// <summary>
        /// There are three outcomes: leave activation entirely, cancel the close, or close this
        /// form so the caller can switch activation method.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // if the user has already chosen to close down the entire activation form, let it close.
            if (IsExitActivationChosen)
            {
                return;
            }

            // ask whether to go on to change the activation method; if not, keep the form open.
            if (!ActivationPresenter.ContinueChangeActivationPrompt(this))
            {
                // If the user declines to switch method, the close is cancelled and the form stays
                // open.
                e.Cancel = true;
                return;
            }

            // No longer closing entirely, just going to the change activation form.
            ChangeLicenseMethod = true;
        }

        /// <summary>
        /// Returns true when the clipboard holds at least one key. For example, with keys A and b
        /// on the clipboard and B already listed, only A is added and the result is true.
        /// </summary>
        private bool PasteFromClipboard(bool warnIfNoKeysFound)
        {
            // check the clipboard and paste in any compatible keys.
            var clipboardText = Clipboard.GetText();

            // An empty clipboard sets the error status whatever warnIfNoKeysFound is. The
            // automatic path does not reach this branch, because ToggleUIWhileLoading only calls
            // in when the text is not blank.
            if (string.IsNullOrEmpty(clipboardText))
            {
                SetStatus(Resources.NoKeysOnClipboard, Operation.ErrorOccurred);
                return false;
            }

            // Keys are pulled out of arbitrary text by the controller, so the clipboard may hold
            // other words around them.
            var keys = STActivationController.FindKeys(clipboardText);

            if (keys.Count == 0)
            {
                if (warnIfNoKeysFound)
                {
                    SetStatus(Resources.NoKeysOnClipboard, Operation.ErrorOccurred);
                }

                return false;
            }

            // add any new keys to the view - and try and keep the relative order they appear in the clipboard text.
            foreach (var newKey in keys)
            {
                // Matching ignores case, so a key already listed in any casing is skipped. New
                // keys are added in the order they appear in the clipboard.
                var matchedItem = uxActivationView.Items.FirstOrDefault(item =>
                    string.Equals(item.Key, newKey, StringComparison.OrdinalIgnoreCase));

                if (matchedItem != null)
                {
                    continue;
                }

                uxActivationView.AddOrUpdate(STActivationItem.Create(newKey));
            }

            // The result is true whenever the clipboard held at least one key, even if every key
            // was already listed.
            return true;
        }

        /// <summary>
        /// Does nothing when no row is selected, because RemoveSelectedItem then returns null.
        /// </summary>
        private void RemoveKeyFromList(bool moveKeyToEditor)
        {
            // The selected row is removed first. Edit then moves its key back into the editor so
            // it can be corrected and re-added.
            var item = uxActivationView.RemoveSelectedItem();

            if (item == null)
            {
                return;
            }

            if (moveKeyToEditor)
            {
                txtKey.Text = item.Key;
                // Recomputes the buttons with the restored key now in the editor.
                UpdateControlsEnabledState();
            }
        }

        private void TxtKeyValueChanged(object sender, EventArgs e)
        {
            UpdateControlsEnabledState();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Worked example: 100 rows and a 25-character key give a disabled add button. Online with
        /// 0 rows gives a disabled Apply. Offline with 3 rows enables both Create Request and
        /// Select File.
        /// </summary>
        private void UpdateControlsEnabledState()
        {
            var currentRowCount = uxActivationView.Items.Count;

            // The list holds at most 100 keys. At 100 rows, adding from the editor is disabled.
            // With 99 rows, one more can be added.
            var hasReachedMaxRowCount = currentRowCount >= 100;
            var haveRows = currentRowCount > 0;

            // 25 matches the editor's MaxLength, so the button enables only for a full-length
            // entry. Well-formedness is checked only when the key is added.
            lcBtnAddKeyToList.Enabled = !hasReachedMaxRowCount && txtKey.Text.Length == 25;

            // In online mode only Apply is available. In offline mode a licence file can always be
            // selected, but a request can only be created when there are keys to include.
            if (rbOnline.Checked)
            {
                lcBtnApplyAll.Enabled = haveRows;
                lcBtnCreateRequest.Enabled = lcBtnSelectRequestFile.Enabled = false;
            }
            else
            {
                lcBtnApplyAll.Enabled = false;
                lcBtnSelectRequestFile.Enabled = true;
                // Create Request needs keys to include, while selecting a licence file does not.
                lcBtnCreateRequest.Enabled = haveRows;
            }
        }

        private void UxActivationViewRowCountChanged(object sender, EventArgs e)
        {
            // Called whenever rows are added or removed, including by paste, add and remove, so
            // the 100-row limit and the Apply and Create Request states stay current.
            UpdateControlsEnabledState();
        }

        /// <summary>
        /// Keeps Edit and Remove in step with the list's selection.
        /// </summary>
        private void UxActivationViewSelectionChanged(object sender, EventArgs e)
        {
            // Edit and Remove both act on the selection, so both are enabled only while rows are
            // selected.
            btnRemoveKeyFromList.Enabled = btnEditKey.Enabled = uxActivationView.GetSelectedItems().Count > 0;
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// This is a user cancellable form, so overriding the Dispose function 
        /// provides a nice - more fail safe method to update the canceled variable.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The form is marked cancelled before disposal, so async work that finishes later sees
            // Canceled and skips its UI updates.
            SetCanceled();

            // Disposes the tooltip controller and the error provider created with this container.
            if (components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Owns the non-visual components, which are the tooltip controller and the error provider,
        /// so they are disposed together in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private STLabel lblStatus;
        private STLabel lblIntro;
        private STSimpleButton btnClose;
        private STSimpleButton btnProxy;
        private STLayoutControl pnlActivation;
        private STLayoutControlGroup grpRoot;
        private DevExpress.XtraLayout.LayoutControlItem lcLblIntro;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnCancel;
        private DevExpress.Utils.DefaultToolTipController ttc;
        private STSimpleButton btnSelectRequestFile;
        private STSimpleButton btnCreateRequest;
        private STTextBox txtKey;
        private STSimpleButton btnAddKeyToList;
        private STSimpleButton btnApplyAll;
        private STSimpleButton btnRemoveKeyFromList;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnApplyAll;
        private DevExpress.XtraLayout.LayoutControlItem lcLblStatus;
        private STLabel lblActivationMethod;
        private DXErrorProvider errorProvider;
        private STRadioButton rbOffline;
        private STRadioButton rbOnline;
        private STSimpleButton btnEditKey;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtKey;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnAddKeyToList;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnRemoveKeyFromList;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnEditKey;
        private DevExpress.XtraLayout.LayoutControlItem lcLblActivationMethod;
        private DevExpress.XtraLayout.LayoutControlItem lcRbOnline;
        private DevExpress.XtraLayout.LayoutControlItem lcRbOffline;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnCreateRequest;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnSelectRequestFile;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private STSimpleButton btnChangeActivationType;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnChangeActivationType;
        private DevExpress.XtraEditors.HyperlinkLabelControl lblSupportIntro;
        private DevExpress.XtraLayout.LayoutControlItem lcLblSupportIntro;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnProxy;
        private STLicenseActivationView uxActivationView;
        private DevExpress.XtraLayout.LayoutControlItem lcUxActivationView;

        /// <summary>
        /// Creates the controls, places them in the layout and wires the event handlers. The
        /// editor's MaxLength of 25 matches the length check in UpdateControlsEnabledState.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(STActivationForm));
            this.lblStatus = new STLabel();
            this.pnlActivation = new STLayoutControl();
            this.uxActivationView = new STLicenseActivationView();
            this.lblSupportIntro = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.btnProxy = new STSimpleButton();
            this.btnChangeActivationType = new STSimpleButton();
            this.btnSelectRequestFile = new STSimpleButton();
            this.rbOffline = new STRadioButton();
            this.btnCreateRequest = new STSimpleButton();
            this.rbOnline = new STRadioButton();
            this.btnEditKey = new STSimpleButton();
            this.lblActivationMethod = new STLabel();
            this.btnAddKeyToList = new STSimpleButton();
            this.btnRemoveKeyFromList = new STSimpleButton();
            this.txtKey = new STTextBox();
            this.btnApplyAll = new STSimpleButton();
            this.btnClose = new STSimpleButton();
            this.lblIntro = new STLabel();
            this.grpRoot = new STLayoutControlGroup();
            this.lcLblIntro = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcBtnApplyAll = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblStatus = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcTxtKey = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnRemoveKeyFromList = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnEditKey = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblActivationMethod = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRbOnline = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRbOffline = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnCreateRequest = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnSelectRequestFile = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcBtnChangeActivationType = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblSupportIntro = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnProxy = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcUxActivationView = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnAddKeyToList = new DevExpress.XtraLayout.LayoutControlItem();
            this.ttc = new DevExpress.Utils.DefaultToolTipController(this.components);
            this.errorProvider = new DXErrorProvider(this.components);
            this.emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.pnlActivation)).BeginInit();
            this.pnlActivation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rbOffline.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbOnline.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblIntro)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnApplyAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnRemoveKeyFromList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnEditKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblActivationMethod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRbOnline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRbOffline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCreateRequest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnSelectRequestFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnChangeActivationType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblSupportIntro)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnProxy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcUxActivationView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnAddKeyToList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.StyleController = this.pnlActivation;
            // 
            // pnlActivation
            // 
            this.pnlActivation.AllowCustomization = false;
            resources.ApplyResources(this.pnlActivation, "pnlActivation");
            this.pnlActivation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.pnlActivation.Controls.Add(this.uxActivationView);
            this.pnlActivation.Controls.Add(this.lblSupportIntro);
            this.pnlActivation.Controls.Add(this.btnProxy);
            this.pnlActivation.Controls.Add(this.btnChangeActivationType);
            this.pnlActivation.Controls.Add(this.btnSelectRequestFile);
            this.pnlActivation.Controls.Add(this.rbOffline);
            this.pnlActivation.Controls.Add(this.btnCreateRequest);
            this.pnlActivation.Controls.Add(this.rbOnline);
            this.pnlActivation.Controls.Add(this.btnEditKey);
            this.pnlActivation.Controls.Add(this.lblActivationMethod);
            this.pnlActivation.Controls.Add(this.btnAddKeyToList);
            this.pnlActivation.Controls.Add(this.btnRemoveKeyFromList);
            this.pnlActivation.Controls.Add(this.txtKey);
            this.pnlActivation.Controls.Add(this.lblStatus);
            this.pnlActivation.Controls.Add(this.btnApplyAll);
            this.pnlActivation.Controls.Add(this.btnClose);
            this.pnlActivation.Controls.Add(this.lblIntro);
            this.pnlActivation.Name = "pnlActivation";
            this.pnlActivation.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(-1454, 359, 570, 350);
            this.pnlActivation.Root = this.grpRoot;
            // 
            // uxActivationView
            // 
            this.ttc.SetAllowHtmlText(this.uxActivationView, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("uxActivationView.AllowHtmlText"))));
            resources.ApplyResources(this.uxActivationView, "uxActivationView");
            this.uxActivationView.Name = "uxActivationView";
            // 
            // lblSupportIntro
            // 
            resources.ApplyResources(this.lblSupportIntro, "lblSupportIntro");
            this.lblSupportIntro.Name = "lblSupportIntro";
            this.lblSupportIntro.StyleController = this.pnlActivation;
            // 
            // btnProxy
            // 
            resources.ApplyResources(this.btnProxy, "btnProxy");
            this.btnProxy.AutoWidthInLayoutControl = true;
            this.btnProxy.Name = "btnProxy";
            this.btnProxy.StyleController = this.pnlActivation;
            this.btnProxy.Click += new System.EventHandler(this.BtnProxyClickAsync);
            // 
            // btnChangeActivationType
            // 
            this.btnChangeActivationType.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnChangeActivationType, "btnChangeActivationType");
            this.btnChangeActivationType.Name = "btnChangeActivationType";
            this.btnChangeActivationType.StyleController = this.pnlActivation;
            this.btnChangeActivationType.Click += new System.EventHandler(this.BtnChangeActivationTypeClick);
            // 
            // btnSelectRequestFile
            // 
            this.btnSelectRequestFile.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnSelectRequestFile, "btnSelectRequestFile");
            this.btnSelectRequestFile.Name = "btnSelectRequestFile";
            this.btnSelectRequestFile.StyleController = this.pnlActivation;
            this.btnSelectRequestFile.Click += new System.EventHandler(this.BtnSelectRequestFile);
            // 
            // rbOffline
            // 
            this.rbOffline.AutoSizeInLayoutControl = true;
            this.rbOffline.CausesValidation = false;
            resources.ApplyResources(this.rbOffline, "rbOffline");
            this.rbOffline.Name = "rbOffline";
            this.rbOffline.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbOffline.Properties.Caption = resources.GetString("rbOffline.Properties.Caption");
            this.rbOffline.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbOffline.StyleController = this.pnlActivation;
            this.rbOffline.CheckedChanged += new System.EventHandler(this.ActivationMethodChanged);
            // 
            // btnCreateRequest
            // 
            this.btnCreateRequest.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnCreateRequest, "btnCreateRequest");
            this.btnCreateRequest.Name = "btnCreateRequest";
            this.btnCreateRequest.StyleController = this.pnlActivation;
            this.btnCreateRequest.Click += new System.EventHandler(this.BtnCreateRequestClick);
            // 
            // rbOnline
            // 
            this.rbOnline.AutoSizeInLayoutControl = true;
            this.rbOnline.CausesValidation = false;
            resources.ApplyResources(this.rbOnline, "rbOnline");
            this.rbOnline.Name = "rbOnline";
            this.rbOnline.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbOnline.Properties.Caption = resources.GetString("rbOnline.Properties.Caption");
            this.rbOnline.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbOnline.StyleController = this.pnlActivation;
            this.rbOnline.CheckedChanged += new System.EventHandler(this.ActivationMethodChanged);
            // 
            // btnEditKey
            // 
            this.btnEditKey.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnEditKey, "btnEditKey");
            this.btnEditKey.Name = "btnEditKey";
            this.btnEditKey.StyleController = this.pnlActivation;
            this.btnEditKey.Click += new System.EventHandler(this.BtnEditKeyClicked);
            // 
            // lblActivationMethod
            // 
            this.lblActivationMethod.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblActivationMethod.Appearance.Font")));
            this.lblActivationMethod.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblActivationMethod, "lblActivationMethod");
            this.lblActivationMethod.Name = "lblActivationMethod";
            this.lblActivationMethod.StyleController = this.pnlActivation;
            // 
            // btnAddKeyToList
            // 
            this.btnAddKeyToList.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnAddKeyToList, "btnAddKeyToList");
            this.btnAddKeyToList.Name = "btnAddKeyToList";
            this.btnAddKeyToList.StyleController = this.pnlActivation;
            this.btnAddKeyToList.Click += new System.EventHandler(this.BtnAddToList);
            // 
            // btnRemoveKeyFromList
            // 
            this.btnRemoveKeyFromList.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnRemoveKeyFromList, "btnRemoveKeyFromList");
            this.btnRemoveKeyFromList.Name = "btnRemoveKeyFromList";
            this.btnRemoveKeyFromList.StyleController = this.pnlActivation;
            this.btnRemoveKeyFromList.Click += new System.EventHandler(this.BtnRemoveFromList);
            // 
            // txtKey
            // 
            resources.ApplyResources(this.txtKey, "txtKey");
            this.txtKey.MaxLength = 25;
            this.txtKey.Name = "txtKey";
            this.txtKey.Properties.MaxLength = 25;
            this.txtKey.StyleController = this.pnlActivation;
            this.txtKey.UseSystemPasswordChar = false;
            this.txtKey.EditValueChanged += new System.EventHandler(this.TxtKeyValueChanged);
            // 
            // btnApplyAll
            // 
            this.btnApplyAll.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnApplyAll, "btnApplyAll");
            this.btnApplyAll.Name = "btnApplyAll";
            this.btnApplyAll.StyleController = this.pnlActivation;
            this.btnApplyAll.Click += new System.EventHandler(this.BtnApplyClick);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.AutoWidthInLayoutControl = true;
            this.btnClose.Name = "btnClose";
            this.btnClose.StyleController = this.pnlActivation;
            this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
            // 
            // lblIntro
            // 
            resources.ApplyResources(this.lblIntro, "lblIntro");
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.StyleController = this.pnlActivation;
            // 
            // grpRoot
            // 
            resources.ApplyResources(this.grpRoot, "grpRoot");
            this.grpRoot.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.grpRoot.GroupBordersVisible = false;
            this.grpRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLblIntro,
            this.lcBtnCancel,
            this.emptySpaceItem4,
            this.lcBtnApplyAll,
            this.lcLblStatus,
            this.lcTxtKey,
            this.lcBtnRemoveKeyFromList,
            this.lcBtnEditKey,
            this.lcLblActivationMethod,
            this.lcRbOnline,
            this.lcRbOffline,
            this.lcBtnCreateRequest,
            this.lcBtnSelectRequestFile,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.lcBtnChangeActivationType,
            this.lcLblSupportIntro,
            this.lcBtnProxy,
            this.lcUxActivationView,
            this.lcBtnAddKeyToList});
            this.grpRoot.Name = "Root";
            this.grpRoot.Size = new System.Drawing.Size(573, 393);
            this.grpRoot.TextVisible = false;
            // 
            // lcLblIntro
            // 
            this.lcLblIntro.Control = this.lblIntro;
            this.lcLblIntro.Location = new System.Drawing.Point(0, 0);
            this.lcLblIntro.Name = "lcLblIntro";
            this.lcLblIntro.Size = new System.Drawing.Size(553, 34);
            this.lcLblIntro.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblIntro.TextVisible = false;
            // 
            // lcBtnCancel
            // 
            this.lcBtnCancel.Control = this.btnClose;
            this.lcBtnCancel.Location = new System.Drawing.Point(474, 346);
            this.lcBtnCancel.Name = "lcBtnCancel";
            this.lcBtnCancel.Size = new System.Drawing.Size(79, 27);
            this.lcBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(226, 346);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(169, 27);
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcBtnApplyAll
            // 
            this.lcBtnApplyAll.Control = this.btnApplyAll;
            this.lcBtnApplyAll.Location = new System.Drawing.Point(395, 346);
            this.lcBtnApplyAll.Name = "lcBtnApplyAll";
            this.lcBtnApplyAll.Size = new System.Drawing.Size(79, 27);
            this.lcBtnApplyAll.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnApplyAll.TextVisible = false;
            // 
            // lcLblStatus
            // 
            this.lcLblStatus.Control = this.lblStatus;
            this.lcLblStatus.Location = new System.Drawing.Point(0, 329);
            this.lcLblStatus.Name = "lcLblStatus";
            this.lcLblStatus.Size = new System.Drawing.Size(553, 17);
            this.lcLblStatus.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblStatus.TextVisible = false;
            // 
            // lcTxtKey
            // 
            this.lcTxtKey.Control = this.txtKey;
            this.lcTxtKey.Location = new System.Drawing.Point(0, 101);
            this.lcTxtKey.Name = "lcTxtKey";
            this.lcTxtKey.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 10, 2);
            this.lcTxtKey.Size = new System.Drawing.Size(395, 48);
            resources.ApplyResources(this.lcTxtKey, "lcTxtKey");
            this.lcTxtKey.TextLocation = DevExpress.Utils.Locations.Top;
            this.lcTxtKey.TextSize = new System.Drawing.Size(268, 13);
            // 
            // lcBtnRemoveKeyFromList
            // 
            this.lcBtnRemoveKeyFromList.Control = this.btnRemoveKeyFromList;
            this.lcBtnRemoveKeyFromList.Location = new System.Drawing.Point(474, 275);
            this.lcBtnRemoveKeyFromList.Name = "lcBtnRemoveKeyFromList";
            this.lcBtnRemoveKeyFromList.Size = new System.Drawing.Size(79, 27);
            this.lcBtnRemoveKeyFromList.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnRemoveKeyFromList.TextVisible = false;
            // 
            // lcBtnEditKey
            // 
            this.lcBtnEditKey.Control = this.btnEditKey;
            this.lcBtnEditKey.Location = new System.Drawing.Point(474, 302);
            this.lcBtnEditKey.Name = "lcBtnEditKey";
            this.lcBtnEditKey.Size = new System.Drawing.Size(79, 27);
            this.lcBtnEditKey.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnEditKey.TextVisible = false;
            // 
            // lcLblActivationMethod
            // 
            this.lcLblActivationMethod.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcLblActivationMethod.Control = this.lblActivationMethod;
            this.lcLblActivationMethod.Location = new System.Drawing.Point(0, 74);
            this.lcLblActivationMethod.Name = "lcLblActivationMethod";
            this.lcLblActivationMethod.Size = new System.Drawing.Size(166, 27);
            this.lcLblActivationMethod.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblActivationMethod.TextVisible = false;
            // 
            // lcRbOnline
            // 
            this.lcRbOnline.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcRbOnline.Control = this.rbOnline;
            this.lcRbOnline.Location = new System.Drawing.Point(166, 74);
            this.lcRbOnline.Name = "lcRbOnline";
            this.lcRbOnline.Size = new System.Drawing.Size(57, 27);
            this.lcRbOnline.TextSize = new System.Drawing.Size(0, 0);
            this.lcRbOnline.TextVisible = false;
            // 
            // lcRbOffline
            // 
            this.lcRbOffline.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcRbOffline.Control = this.rbOffline;
            this.lcRbOffline.Location = new System.Drawing.Point(223, 74);
            this.lcRbOffline.Name = "lcRbOffline";
            this.lcRbOffline.Size = new System.Drawing.Size(59, 27);
            this.lcRbOffline.TextSize = new System.Drawing.Size(0, 0);
            this.lcRbOffline.TextVisible = false;
            // 
            // lcBtnCreateRequest
            // 
            this.lcBtnCreateRequest.Control = this.btnCreateRequest;
            this.lcBtnCreateRequest.Location = new System.Drawing.Point(372, 74);
            this.lcBtnCreateRequest.Name = "lcBtnCreateRequest";
            this.lcBtnCreateRequest.Size = new System.Drawing.Size(84, 27);
            this.lcBtnCreateRequest.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnCreateRequest.TextVisible = false;
            // 
            // lcBtnSelectRequestFile
            // 
            this.lcBtnSelectRequestFile.Control = this.btnSelectRequestFile;
            this.lcBtnSelectRequestFile.Location = new System.Drawing.Point(456, 74);
            this.lcBtnSelectRequestFile.Name = "lcBtnSelectRequestFile";
            this.lcBtnSelectRequestFile.Size = new System.Drawing.Size(97, 27);
            this.lcBtnSelectRequestFile.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnSelectRequestFile.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(282, 74);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(90, 27);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(474, 101);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(79, 174);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcBtnChangeActivationType
            // 
            this.lcBtnChangeActivationType.Control = this.btnChangeActivationType;
            this.lcBtnChangeActivationType.Location = new System.Drawing.Point(0, 346);
            this.lcBtnChangeActivationType.Name = "lcBtnChangeActivationType";
            this.lcBtnChangeActivationType.Size = new System.Drawing.Size(137, 27);
            this.lcBtnChangeActivationType.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnChangeActivationType.TextVisible = false;
            // 
            // lcLblSupportIntro
            // 
            this.lcLblSupportIntro.Control = this.lblSupportIntro;
            this.lcLblSupportIntro.Location = new System.Drawing.Point(0, 34);
            this.lcLblSupportIntro.Name = "lcLblSupportIntro";
            this.lcLblSupportIntro.Size = new System.Drawing.Size(553, 40);
            this.lcLblSupportIntro.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 10);
            this.lcLblSupportIntro.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblSupportIntro.TextVisible = false;
            this.lcLblSupportIntro.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // lcBtnProxy
            // 
            this.lcBtnProxy.Control = this.btnProxy;
            this.lcBtnProxy.Location = new System.Drawing.Point(137, 346);
            this.lcBtnProxy.Name = "lcBtnProxy";
            this.lcBtnProxy.Size = new System.Drawing.Size(89, 27);
            this.lcBtnProxy.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnProxy.TextVisible = false;
            // 
            // lcUxActivationView
            // 
            this.lcUxActivationView.Control = this.uxActivationView;
            this.lcUxActivationView.Location = new System.Drawing.Point(0, 149);
            this.lcUxActivationView.Name = "lcUxActivationView";
            this.lcUxActivationView.Size = new System.Drawing.Size(474, 180);
            this.lcUxActivationView.TextSize = new System.Drawing.Size(0, 0);
            this.lcUxActivationView.TextVisible = false;
            // 
            // lcBtnAddKeyToList
            // 
            this.lcBtnAddKeyToList.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.lcBtnAddKeyToList.Control = this.btnAddKeyToList;
            this.lcBtnAddKeyToList.Location = new System.Drawing.Point(395, 101);
            this.lcBtnAddKeyToList.Name = "lcBtnAddKeyToList";
            this.lcBtnAddKeyToList.Size = new System.Drawing.Size(79, 48);
            this.lcBtnAddKeyToList.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnAddKeyToList.TextVisible = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // emptySpaceItem11
            // 
            this.emptySpaceItem11.AllowHotTrack = false;
            this.emptySpaceItem11.Location = new System.Drawing.Point(619, 0);
            this.emptySpaceItem11.Name = "emptySpaceItem11";
            this.emptySpaceItem11.Size = new System.Drawing.Size(10, 48);
            this.emptySpaceItem11.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem9
            // 
            this.emptySpaceItem9.AllowHotTrack = false;
            this.emptySpaceItem9.Location = new System.Drawing.Point(0, 72);
            this.emptySpaceItem9.Name = "emptySpaceItem9";
            this.emptySpaceItem9.Size = new System.Drawing.Size(380, 10);
            this.emptySpaceItem9.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem10
            // 
            this.emptySpaceItem10.AllowHotTrack = false;
            this.emptySpaceItem10.Location = new System.Drawing.Point(380, 72);
            this.emptySpaceItem10.Name = "emptySpaceItem10";
            this.emptySpaceItem10.Size = new System.Drawing.Size(236, 10);
            this.emptySpaceItem10.TextSize = new System.Drawing.Size(0, 0);
            // 
            // STActivationForm
            // 
            this.ttc.SetAllowHtmlText(this, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("$this.AllowHtmlText"))));
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlActivation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "STActivationForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pnlActivation)).EndInit();
            this.pnlActivation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rbOffline.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbOnline.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblIntro)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnApplyAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnRemoveKeyFromList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnEditKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblActivationMethod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRbOnline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRbOffline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCreateRequest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnSelectRequestFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnChangeActivationType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblSupportIntro)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnProxy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcUxActivationView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnAddKeyToList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
