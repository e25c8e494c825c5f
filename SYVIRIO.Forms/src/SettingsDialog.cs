/*
 * Shows the product's settings in a tabbed dialog that also works as a step-by-step setup wizard.
 * Load quietly tries to get a site connection and the current user's settings. Shown waits on
 * _asyncLoad, repeats those steps with error dialogs, checks the database state, chooses wizard
 * mode and fills in the update server. Each tab's control is built the first time its page is
 * selected, and whether a control is null also decides whether that page is validated on leaving,
 * validated on OK and merged into the shared SettingsData. OK or Finish saves every built page
 * through one scoped connection and then publishes one SettingsChangedMessage that holds the
 * combined change flags.
 */
using DevExpress.XtraTab;
using Microsoft.ConfigurationManagement.AdminConsole;
using MELRERO.Core;
using MELRERO.Core.Messaging;
using MELRERO.Core.Security;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.Forms.Properties;
using SYVIRIO.Forms.Settings;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Settings dialog that also runs as a first-time setup wizard. Tab controls are created lazily
    /// on first visit, so a null control means that page was never opened and is neither validated
    /// nor saved. It listens for license changes so the license page can refresh while open.
    /// </summary>
    public sealed class SettingsDialog : SmsCustomDialog, IListener<SettingsChangedMessage>
    {
        /// <summary>
        /// Guards writes to _connectedToWsus. The getter reads the field without taking this lock.
        /// </summary>
        private static readonly object _wsusAccessCheckLock = new object();

        /// <summary>
        /// Creates site connections on demand. It supplies _sccmConnection when no constructor
        /// passed one, and it opens the scoped connection that SaveSettingsAsync saves through.
        /// </summary>
        private readonly ISccmConnectionFactory _connectionFactory = new SccmConnectionFactory();
        /// <summary>
        /// Copy of the source's token that is handed to the About page, to settings loads and
        /// saves, and to the migration dialogs. OnFormClosing cancels the source, which reaches
        /// every holder of this token at once.
        /// </summary>
        private readonly CancellationToken _cancellationToken;
        private readonly CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Page named in the string constructor, and null for the other constructors. If it is not
        /// among the tab pages, SetupPagesAndControls logs a warning instead of selecting it.
        /// </summary>
        private readonly XtraTabPage _initialPage;
        /// <summary>
        /// Opens update-server connections for the Languages page and for the connectivity probe at
        /// the end of ShowFormAsync. ConnectAsync is treated as returning null when it cannot
        /// connect.
        /// </summary>
        private readonly WsusConnectionFactory _wsusFactory;
        /// <summary>
        /// Set in OnFormLoadAsync when another SettingsDialog is already open. ShowFormAsync then
        /// closes this instance before doing any other work.
        /// </summary>
        private bool _duplicateForm;
        /// <summary>
        /// Backing field for ConnectedToWsus. It is written only through the property setter, so
        /// every write takes the static lock.
        /// </summary>
        private bool _connectedToWsus;
        /// <summary>
        /// True from the start of ShowFormAsync's loading steps until the pages are set up. While
        /// it is set, TabControlSelectedIndexChangedAsync skips the offline-mode prompt on the
        /// Catalogs page.
        /// </summary>
        private bool _formLoading;
        /// <summary>
        /// Supplied by a constructor or resolved by TryGetSccmConnection, and null until then. The
        /// Catalogs and Verify pages receive it, and ShowFormAsync enables the controls only once
        /// it and _settingsData are both present.
        /// </summary>
        private ISccmConnection _sccmConnection;
        /// <summary>
        /// Shared settings object that every page reads from and whose UpdateSettings calls write
        /// into. It is null until TryLoadSettingsAsync succeeds, and
        /// SaveAndNotifySettingsChangesAsync throws if it is still null.
        /// </summary>
        private SettingsData _settingsData;
        /// <summary>
        /// Acquired in the constructor and released on closing or in Dispose, whichever runs first.
        /// Both places null the field, so it is disposed only once.
        /// </summary>
        private TelemetryReceiver _telemetryReceiver;
        /// <summary>
        /// Page controls, each null until its page is first selected. Null means the page is
        /// neither validated nor saved.
        /// </summary>
        private SettingsAbout _uxAbout;
        private SettingsApplicationManagement _uxApplicationManagement;
        private SettingsCatalogs _uxCatalogs;
        private SettingsGeneral _uxGeneral;
        private SettingsLanguages _uxLanguages;
        private SettingsLicense _uxLicense;
        private SettingsLocalSource _uxLocalSource;
        private SettingsProxy _uxProxy;
        private SettingsVerify _uxVerify;
        private SettingsWelcome _uxWelcome;
        /// <summary>
        /// Records whether the last wizard move was Back. TabControlSelectedIndexChangedAsync reads
        /// it to choose which button gets focus, and BtnNextClick clears it.
        /// </summary>
        private bool _wizardBackward;
        /// <summary>
        /// Set by the wizard constructor and later recomputed by ShowFormAsync. It changes the
        /// buttons, the pages shown, the flags that are saved and the close prompt, and OK clears
        /// it before closing.
        /// </summary>
        private bool _wizardMode;
        /// <summary>
        /// Update server passed to the wizard constructor or discovered by SetWsusServer. When
        /// present, it overwrites the stored server name, port and SSL flag and is given to the
        /// General page.
        /// </summary>
        private WsusServer _wsusServer;

        /// <summary>
        /// Designer-created components and controls. InitializeComponent builds them, places them
        /// and wires their events.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnBack;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnNext;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnFinish;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnOK;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnCancel;
        private SYVIRIO.UserControls.STControls.STTabControl settingsTabControl;
        private DevExpress.XtraTab.XtraTabPage pgGeneral;
        private DevExpress.XtraTab.XtraTabPage pgWelcome;
        private DevExpress.XtraTab.XtraTabPage pgProxy;
        private DevExpress.XtraTab.XtraTabPage pgAccount;
        private DevExpress.XtraTab.XtraTabPage pgLocalSource;
        private DevExpress.XtraTab.XtraTabPage pgLanguages;
        private DevExpress.XtraTab.XtraTabPage pgCatalogs;
        private DevExpress.XtraTab.XtraTabPage pgVerify;
        private DevExpress.XtraTab.XtraTabPage pgAbout;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcSettingsDialog;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupSettingsDialog;
        private DevExpress.XtraLayout.LayoutControlItem lcBack;
        private DevExpress.XtraLayout.LayoutControlItem lcNext;
        private DevExpress.XtraLayout.LayoutControlItem lcFinish;
        private DevExpress.XtraLayout.LayoutControlItem lcOk;
        private DevExpress.XtraLayout.LayoutControlItem lcCancel;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem20;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup stLayoutControlGroup1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem22;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private SYVIRIO.UserControls.STControls.STLinkLabel stLinkLabel1;
        private SYVIRIO.UserControls.STControls.STLinkLabel stLinkLabel2;
        private DevExpress.XtraTab.XtraTabPage pgApplicationManagement;

        /// <summary>
        /// Whether the last check reached the update server. It is seeded by the probe at the end
        /// of ShowFormAsync and updated by General page connection events. The Languages page is
        /// repopulated only when the value actually changes.
        /// </summary>
        internal bool ConnectedToWsus
        {
            get => _connectedToWsus; set
            {
                // Writes are serialized by a static lock, so all dialog instances share it.
                lock (SettingsDialog._wsusAccessCheckLock)
                {
                    _connectedToWsus = value;
                }
            }
        }

        /// <summary>
        /// Completed by OnFormLoadAsync, including its early exit for a duplicate form, and awaited
        /// by OnFormShownAsync. This orders the two async void handlers, whose awaits would
        /// otherwise interleave.
        /// </summary>
        private TaskCompletionSource<bool> _asyncLoad = new TaskCompletionSource<bool>();

        /// <summary>
        /// Create an instance of the settings dialog.
        /// </summary>
        public SettingsDialog()
        {
            // Sets up the default event aggregator used by Subscribe below, by StopListening and
            // by every telemetry Publish in this dialog.
            StateEventAggregator.InitDefault();

            _telemetryReceiver = TelemetryReceiver.Acquire();
            AppDomainEventHandlers.HookHandlers();

            STUserLookAndFeel.ApplyGraphicsSettings();

            STUserLookAndFeel.ApplyVisualStyle();

            // Look-and-feel settings are applied before the designer controls are created.
            InitializeComponent();

            // Registers this dialog as a listener for SettingsChangedMessage. StopListening
            // removes it and is called on OK, on closing and in Dispose, so Unsubscribe can run
            // more than once for one dialog.
            StateEventAggregator.Subscribe(this);

            _wsusFactory = new WsusConnectionFactory();

            // The token is taken once here. Cancelling the source in OnFormClosing affects every
            // place the token was passed.
            _cancellationTokenSource = new CancellationTokenSource();
            _cancellationToken = _cancellationTokenSource.Token;
        }

        /// <summary>
        /// Wizard entry point. A site connection is required, while the update server may be null,
        /// in which case SetWsusServer may discover one. Wizard mode starts true but is recomputed
        /// in ShowFormAsync.
        /// </summary>
        public SettingsDialog(WsusServer wsusServer, ISccmConnection sccmConnection) : this()
        {
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            _wsusServer = wsusServer;
            _wizardMode = true;
            _sccmConnection = sccmConnection;
        }

        /// <summary>
        /// Create an instance of the settings dialog and set the active tab page.
        /// </summary>
        /// <param name="initialPage">The name of the tab page to be activated.</param>
        public SettingsDialog(string initialPage, ISccmConnection sccmConnection) : this()
        {
            // Non-wizard entry point. The named page is looked up at once, before Load runs, so an
            // unknown name throws during construction.
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            // First throws when no tab page has exactly this name (ordinal comparison). The ?.
            // only covers a null TabPages collection, which leaves _initialPage null.
            _initialPage = settingsTabControl.TabPages?.First(t => string.Equals(t.Name, initialPage, StringComparison.Ordinal));
            _sccmConnection = sccmConnection;
        }

        /// <summary>
        /// Safe to call repeatedly from OK, FormClosing and Dispose. Each call simply asks the
        /// aggregator to drop this listener.
        /// </summary>
        public void StopListening() => StateEventAggregator.Unsubscribe(this);

        /// <summary>
        /// Only the LicenseDetails flag is acted on. Other flags in the same message are ignored,
        /// and nothing happens when the License page was never built.
        /// </summary>
        public void Receive(SettingsChangedMessage receivedEvent)
        {
            Argument.NotNull(receivedEvent, nameof(receivedEvent));

            if (receivedEvent.Change.HasFlag(ChangeTypes.LicenseDetails))
            {
                _uxLicense?.RefreshLicenseDetails();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only controls that were built are disposed, and null controls are skipped. The
            // fields that are set to null after disposal are skipped by any later call.
            if (disposing)
            {
                StopListening();

                _cancellationTokenSource?.Dispose();

                components?.Dispose();
                components = null;
                _initialPage?.Dispose();

                _telemetryReceiver?.Dispose();
                _telemetryReceiver = null;

                _uxAbout?.Dispose();
                _uxAbout = null;

                _uxCatalogs?.Dispose();
                _uxCatalogs = null;

                _uxGeneral?.Dispose();
                _uxGeneral = null;

                _uxLanguages?.Dispose();
                _uxLanguages = null;

                _uxLicense?.Dispose();
                _uxLicense = null;

                _uxLocalSource?.Dispose();
                _uxLocalSource = null;

                _uxApplicationManagement?.Dispose();
                _uxApplicationManagement = null;

                _uxProxy?.Dispose();
                _uxProxy = null;

                _uxVerify?.Dispose();
                _uxVerify = null;

                _uxWelcome?.Dispose();
                _uxWelcome = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Used by OK/Finish and by the offline-mode prompt. It validates all built pages under a
        /// wait cursor and, only if that passes, saves and publishes. ConfigureAwait(true) resumes
        /// on the UI thread, which the later control and DialogResult updates need.
        /// </summary>
        private async Task<bool> ApplyChangesAsync()
        {
            bool settingsValid;
            using (new WaitCursor(this))
            {
                settingsValid = await ValidateSettingsAsync().ConfigureAwait(true);
            }

            if (!settingsValid)
            {
                // DialogResult.None keeps the dialog open so the user can correct the reported
                // errors.
                DialogResult = DialogResult.None;
                return false;
            }

            using (new WaitCursor(this))
            {
                if (!await SaveAndNotifySettingsChangesAsync().ConfigureAwait(true))
                {
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// Moves back one page. Index 0 is left unchanged. Changing SelectedTabPageIndex raises
        /// Deselecting for the page being left and SelectedPageChanged for the new one.
        /// </summary>
        private void BtnBackClick(object sender, EventArgs e)
        {
            if (settingsTabControl.SelectedTabPageIndex - 1 >= 0)
            {
                settingsTabControl.SelectedTabPageIndex = settingsTabControl.SelectedTabPageIndex - 1;
                _wizardBackward = true;
            }
        }

        /// <summary>
        /// Moves forward one page through the same events as Back. Finish is enabled once the last
        /// page is reached, so with the eight wizard pages this happens at index 7.
        /// </summary>
        private void BtnNextClick(object sender, EventArgs e)
        {
            // The index is clamped at the last page. For example, with 10 pages, pressing Next on
            // index 9 leaves it at 9.
            settingsTabControl.SelectedTabPageIndex = (settingsTabControl.SelectedTabPageIndex + 1 < settingsTabControl.TabPages.Count) ? settingsTabControl.SelectedTabPageIndex + 1 : settingsTabControl.SelectedTabPageIndex;
            if (settingsTabControl.SelectedTabPageIndex == settingsTabControl.TabPages.Count - 1)
            {
                btnFinish.Enabled = true;
            }
            _wizardBackward = false;
        }

        /// <summary>
        /// Reference equality leaves only that exact page object enabled. EnableTabHeaders later
        /// turns every page back on, including pages that were disabled before.
        /// </summary>
        private void DisableOtherTabHeaders(XtraTabPage pageToLeaveEnabled)
        {
            foreach (XtraTabPage page in settingsTabControl.TabPages)
            {
                if (!ReferenceEquals(page, pageToLeaveEnabled))
                {
                    // Disable all other tab pages, leaving the current one accessible.
                    page.PageEnabled = false;
                }
            }
        }

        private void EnableTabHeaders()
        {
            // Enable all tab pages if they were disabled.
            foreach (XtraTabPage page in settingsTabControl.TabPages)
            {
                page.PageEnabled = true;
            }
        }

        /// <summary>
        /// Follows an async validation that finished after the tab switch was already done. With no
        /// errors, nothing changes. Otherwise it jumps back to the validated page, shows Fix Now /
        /// Fix Later, and returns to the user's chosen page unless Fix Now was picked. For example,
        /// leaving General (index 1) for Proxy (index 2) with errors moves the selection 2 to 1,
        /// and Fix Later moves it back to 2.
        /// </summary>
        private void HandleAsyncValidation(int tabPageIndex, StringBuilder errors)
        {
            if (errors.Length == 0)
            {
                return;
            }

            // Read after the switch has already happened, so this is the page the user moved to,
            // not the page being validated.
            var oldTabPageIndex = settingsTabControl.SelectedTabPageIndex;

            // Unhook Deselecting while switching pages in code. Otherwise the switch would raise
            // validation again for the page being left and could stack warning dialogs.
            settingsTabControl.Deselecting -= OnDeselectingCurrentTabAsync;
            settingsTabControl.SelectedTabPageIndex = tabPageIndex;

            var fixNowButton = new TaskDialogButton(ButtonId.FixNow, Resources.FixNow);
            var fixLaterButton = new TaskDialogButton(ButtonId.FixLater, Resources.FixLater);

            var button = TaskDialog.ShowStandardButtons(
                Form,
                Resources.WarningTitle,
                errors.ToString(),
                string.Empty,
                new TaskDialogButton[2] { fixNowButton, fixLaterButton },
                TaskDialogIcon.Warning);

            // Any result other than Fix Now, including dismissing the dialog, restores the page
            // the user had chosen.
            if (button != fixNowButton.Id)
            {
                settingsTabControl.SelectedTabPageIndex = oldTabPageIndex;
            }

            // Re-attach only after the dialog is dismissed, so later switches made by the user are
            // validated again.
            settingsTabControl.Deselecting += OnDeselectingCurrentTabAsync;
        }

        /// <summary>
        /// Returns the value for TabPageCancelEventArgs.Cancel. With an empty builder it returns
        /// false and shows no dialog. Otherwise it returns true only for Fix Now, which keeps the
        /// user on the page being left.
        /// </summary>
        private bool HandleValidation(StringBuilder errors)
        {
            if (errors.Length == 0)
            {
                return false;
            }

            var fixNowButton = new TaskDialogButton(ButtonId.FixNow, Resources.FixNow);
            var fixLaterButton = new TaskDialogButton(ButtonId.FixLater, Resources.FixLater);

            var button = TaskDialog.ShowStandardButtons(
                Form,
                Resources.WarningTitle,
                errors.ToString(),
                string.Empty,
                new TaskDialogButton[2] { fixNowButton, fixLaterButton },
                TaskDialogIcon.Warning);

            return button == fixNowButton.Id;
        }

        /// <summary>
        /// Dispatches on the selected page object to the Navigate method that builds or revisits
        /// its control. Only the Languages branch awaits. A null selection or an unlisted page
        /// matches no branch and does nothing.
        /// </summary>
        private async Task NavigateAsync()
        {
            if (settingsTabControl.SelectedTabPage == pgWelcome)
            {
                NavigateToWelcomeTab();
                return;
            }

            if (settingsTabControl.SelectedTabPage == pgGeneral)
            {
                NavigateToGeneralTab();
                return;
            }

            if (settingsTabControl.SelectedTabPage == pgProxy)
            {
                NavigateToProxyTab();
                return;
            }

            if (settingsTabControl.SelectedTabPage == pgAccount)
            {
                NavigateToLicenseTab();
                return;
            }

            if (settingsTabControl.SelectedTabPage == pgLocalSource)
            {
                NavigateToLocalSourceTab();
                return;
            }

            if (settingsTabControl.SelectedTabPage == pgApplicationManagement)
            {
                NavigateToApplicationManagementTab();
                return;
            }

            if (settingsTabControl.SelectedTabPage == pgCatalogs)
            {
                NavigateToCatalogsTab();
                return;
            }

            if (settingsTabControl.SelectedTabPage == pgLanguages)
            {
                await NavigateToLanguagesTabAsync().ConfigureAwait(true);
                return;
            }

            if (settingsTabControl.SelectedTabPage == pgVerify)
            {
                NavigateToVerifyTab();
                return;
            }

            if (settingsTabControl.SelectedTabPage == pgAbout)
            {
                NavigateToAboutTab();
                return;
            }
        }

        private void NavigateToAboutTab()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.About"));

            if (_uxAbout != null)
            {
                return;
            }

            // Each Navigate method publishes telemetry on every visit, but creates and docks its
            // control only once.
            _uxAbout = new SettingsAbout(_settingsData, _cancellationToken);
            // AddControlAndDock places the new control on its page. Because the field is set
            // first, a repeat visit returns before this line.
            pgAbout.AddControlAndDock(_uxAbout);
        }

        private void NavigateToApplicationManagementTab()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.ApplicationManagement"));

            if (_uxApplicationManagement != null)
            {
                return;
            }

            _uxApplicationManagement = new SettingsApplicationManagement(
                _settingsData,
                pgApplicationManagement.Text);
            pgApplicationManagement.AddControlAndDock(_uxApplicationManagement);
        }

        private void NavigateToCatalogsTab()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.Catalogs"));

            if (_uxCatalogs != null)
            {
                return;
            }

            // ParentEnable is passed so the Catalogs control can turn OK and the whole tab control
            // on or off together. The site connection is required here and may still be null if
            // none was resolved.
            _uxCatalogs = new SettingsCatalogs(
                _settingsData,
                ParentEnable,
                _sccmConnection);
            pgCatalogs.AddControlAndDock(_uxCatalogs);
        }

        private void NavigateToGeneralTab()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.WSUS"));

            if (_uxGeneral != null)
            {
                return;
            }

            // The server passed in or discovered by SetWsusServer may be null. The page also reads
            // _settingsData for its values.
            _uxGeneral = new SettingsGeneral(_settingsData, _wsusServer, pgGeneral.Text);
            // The start and completed events lock and unlock the rest of the dialog during a
            // connection test. WsusConnectionChanged keeps ConnectedToWsus and the Languages page
            // in step.
            _uxGeneral.WaitForWsusConnectionCompleted += UxGeneralWaitForWsusConnectionCompleted;
            _uxGeneral.WaitForWsusConnectionStart += UxGeneralWaitForWsusConnectionStart;
            _uxGeneral.WsusConnectionChanged += UxGeneralWsusConnectionChanged;
            pgGeneral.AddControlAndDock(_uxGeneral);
        }


        private async Task NavigateToLanguagesTabAsync()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.Languages"));

            if (_uxLanguages != null)
            {
                return;
            }

            // Uses the saved server, port and SSL values from _settingsData.
            var wsusConnection = await _wsusFactory.ConnectAsync(_settingsData).ConfigureAwait(true);

            // If the stored settings do not connect, retry with the server, port and SSL values
            // currently typed on the General page. The connection may still be null, and the
            // Languages page receives it as is.
            if (_uxGeneral != null && wsusConnection == null)
            {
                wsusConnection = await _wsusFactory.ConnectAsync(
                  new WsusServer(_uxGeneral.WsusServerName, _uxGeneral.WsusServerPort, _uxGeneral.WsusIsSecureConnection)).ConfigureAwait(true);
            }

            // The page is built even when both attempts gave no connection. Later connection
            // changes reach it through UxGeneralWsusConnectionChanged, which sets its
            // ConnectedToWsus and repopulates it.
            _uxLanguages = new SettingsLanguages(
                _settingsData, pgLanguages.Text, wsusConnection);
            pgLanguages.AddControlAndDock(_uxLanguages);
        }

        private void NavigateToLicenseTab()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.License"));

            if (_uxLicense != null)
            {
                return;
            }

            _uxLicense = new SettingsLicense(_settingsData);
            pgAccount.AddControlAndDock(_uxLicense);
        }

        private void NavigateToLocalSourceTab()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.LocalSource"));

            if (_uxLocalSource != null)
            {
                return;
            }

            _uxLocalSource = new SettingsLocalSource(
                _settingsData, pgLocalSource.Text);
            pgLocalSource.AddControlAndDock(_uxLocalSource);
        }

        private void NavigateToProxyTab()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.Proxy"));

            if (_uxProxy != null)
            {
                return;
            }

            _uxProxy = new SettingsProxy(_settingsData);
            pgProxy.AddControlAndDock(_uxProxy);
        }

        private void NavigateToVerifyTab()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.ConfigurationChecker"));

            if (_uxVerify != null)
            {
                return;
            }

            // The two Update calls come after _uxVerify is assigned because both return early
            // while it is null. They fill in the values typed on the General and Proxy pages, or
            // fall back to stored values.
            _uxVerify = new SettingsVerify(_sccmConnection);
            UpdateConfigurationCheckerGeneralParameters();
            UpdateConfigurationCheckerProxyParameters();
            pgVerify.AddControlAndDock(_uxVerify);
        }

        private void NavigateToWelcomeTab()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.Welcome"));

            if (_uxWelcome != null)
            {
                return;
            }

            _uxWelcome = new SettingsWelcome();
            pgWelcome.AddControlAndDock(_uxWelcome);
        }

        /// <summary>
        /// Takes the OR of the flags from all pages so that a single message describes every change
        /// from one save.
        /// </summary>
        private static void NotifyIfSettingsChanged(ChangeTypes changes)
        {
            // Zero (ChangeTypes.None) means no page reported a change, so nothing is published.
            if (changes != 0)
            {
                SettingsChangedRouter.PublishWithNotificationId(
                    StateEventAggregator.Default, new SettingsChangedMessage(changes));
            }
        }

        /// <summary>
        /// Close raises FormClosing, so Cancel still applies catalog changes and, in wizard mode,
        /// asks for confirmation before the dialog closes.
        /// </summary>
        private void OnCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Raised for the page being left (e.Page). The tab control only sees e.Cancel if it is set
        /// before the handler's first await. The Proxy, Local Source, Languages and Catalogs
        /// branches set it without awaiting. The wait cursor lasts until the chosen branch
        /// finishes.
        /// </summary>
        private async void OnDeselectingCurrentTabAsync(object sender, TabPageCancelEventArgs e)
        {
            var errors = new StringBuilder();

            using (new WaitCursor(this))
            {
                // Each branch checks both the page and its control, because a page whose control
                // was never built has no input to check.
                if (e.Page == pgGeneral && _uxGeneral != null)
                {
                    await _uxGeneral.ValidateSettingsAsync(errors).ConfigureAwait(true);
                    // Pushes the current General values into the Verify page, if it exists, so the
                    // checker uses what is typed rather than what is stored.
                    UpdateConfigurationCheckerGeneralParameters();
                    // The Deselecting event has already returned by the time the awaited
                    // validation finishes, so setting e.Cancel would have no effect. Instead,
                    // HandleAsyncValidation switches back to this page when the user picks Fix
                    // Now.
                    HandleAsyncValidation(e.PageIndex, errors);
                    return;
                }

                if (e.Page == pgProxy && _uxProxy != null)
                {
                    // Leaving Proxy refreshes the Verify page's proxy user, password and proxy
                    // switch from the Proxy page.
                    UpdateConfigurationCheckerProxyParameters();
                    e.Cancel = HandleValidation(errors);
                    return;
                }

                if (e.Page == pgLocalSource && _uxLocalSource != null)
                {
                    _uxLocalSource.ValidateSettings(errors);
                    e.Cancel = HandleValidation(errors);
                    return;
                }

                if (e.Page == pgApplicationManagement && _uxApplicationManagement != null)
                {
                    await _uxApplicationManagement.ValidateSettingsAsync(errors).ConfigureAwait(true);
                    e.Cancel = HandleValidation(errors);
                    return;
                }

                // If UI control is null, the page was never visited and therefore 
                // doesn't need validation. 

                if (e.Page == pgLanguages && _uxLanguages != null)
                {
                    _uxLanguages.ValidateSettings(errors);
                    e.Cancel = HandleValidation(errors);
                    return;
                }

                if (e.Page == pgCatalogs && _uxCatalogs != null)
                {
                    e.Cancel = HandleValidation(errors);
                }
            }
        }

        /// <summary>
        /// Runs for OK/Finish, Cancel and any other close. Catalog changes are handled first, then
        /// the wizard prompt, then unsubscribing, unhooking events, releasing telemetry and
        /// cancelling the token. A failed catalog validation or a declined wizard exit returns
        /// before any of that teardown.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Catalog changes are validated and published on any close, including Cancel,
            // independently of the OK path.
            if (_uxCatalogs != null)
            {
                // If validation fails, no save is performed
                if (!_uxCatalogs.ValidateSettingsOnFormClose())
                {
                    return;
                }

                // Uses exact equality with ChangeTypes.Catalogs rather than a flag test, so a
                // result that combined other flags would not publish here.
                if (_uxCatalogs.UpdateSettings() == ChangeTypes.Catalogs)
                {
                    SettingsChangedRouter.PublishWithNotificationId(
                        StateEventAggregator.Default,
                        new SettingsChangedMessage(ChangeTypes.Catalogs));
                }
            }

            // Only the wizard asks for confirmation. The OK path clears _wizardMode before calling
            // Close, so finishing the wizard skips this prompt.
            if (_wizardMode)
            {
                if (TaskDialog.ShowStandardButtons(
                        Form,
                        Resources.SetingsTitle,
                        Resources.CancelWizard,
                        string.Empty,
                        new[] {
                            TaskDialogButtons.Exit, 
                            TaskDialogButtons.ContinueWorking }, 
                        TaskDialogIcon.Question) == TaskDialogButtons.ContinueWorking.Id)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Unsubscribes before the token is cancelled, so no license refresh reaches pages
            // while the dialog is closing.
            StopListening();

            if (_uxGeneral != null)
            {
                _uxGeneral.WaitForWsusConnectionStart -= UxGeneralWaitForWsusConnectionStart;
                _uxGeneral.WaitForWsusConnectionCompleted -= UxGeneralWaitForWsusConnectionCompleted;
            }

            if (_telemetryReceiver != null)
            {
                _telemetryReceiver.Dispose();
                _telemetryReceiver = null;
            }

            // Cancels pending loads and saves that hold _cancellationToken.
            _cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// async void Load handler. Everything before the first await runs synchronously inside
        /// Load. The awaited steps may finish after Shown has already started, which is why Shown
        /// waits on _asyncLoad.
        /// </summary>
        private async void OnFormLoadAsync(object sender, EventArgs e)
        {
            // A completed source is replaced when Load runs again, so OnFormShownAsync waits for
            // the current load and not a finished earlier one.
            if (_asyncLoad.Task.IsCompleted)
            {
                _asyncLoad = new TaskCompletionSource<bool>();
            }

            // Match by Name because any other SettingsDialog instance has the same Name. The
            // duplicate is not closed here; ShowFormAsync closes it once the form is shown.
            var alreadyOpen = Application.OpenForms.Cast<Form>()
                .FirstOrDefault(form => form.Name == nameof(SettingsDialog) && !ReferenceEquals(form, this));
            if (alreadyOpen != null)
            {
                _duplicateForm = true;
                _asyncLoad.SetResult(true);
                return;
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.FormOpened, "settings.Open"));

            // Starts with the normal-mode buttons. SetupPagesAndControls switches to Back, Next
            // and Finish later if the wizard applies.
            lcOk.ContentVisible = true;
            lcNext.ContentVisible = false;
            lcBack.ContentVisible = false;
            lcFinish.ContentVisible = false;

            Icon = Icons.Settings;
            // The title resource is formatted with the product's short name as its only argument,
            // using the current culture.
            Text = string.Format(CultureInfo.CurrentCulture, Resources.SettingsDialogTitle_1, Branded.ShortProductName);

            SetTabHeaderToolTips();

            // Both calls run silently here (no error dialog, no retry). ShowFormAsync repeats them
            // with dialogs and retry once the form is visible.
            await TryGetSccmConnection(false).ConfigureAwait(true);

            // Settings are loaded even when the site connection was not found, because this quiet
            // pass ignores both results.
            await TryLoadSettingsAsync(false).ConfigureAwait(true);

            _asyncLoad.SetResult(true);
        }

        /// <summary>
        /// async void Shown handler. An exception it rethrows is raised on the UI thread's context
        /// instead of being returned to a caller.
        /// </summary>
        private async void OnFormShownAsync(object sender, EventArgs e)
        {
            try
            {
                // Shown can fire before the async Load finishes, so wait for Load to complete
                // before reading connection or settings state.
                await this._asyncLoad.Task.ConfigureAwait(true);

                await ShowFormAsync().ConfigureAwait(true);
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException is swallowed only when the dialog was cancelled.
                // Otherwise it is rethrown.
                if (Canceled)
                {
                    return;
                }

                throw;
            }
        }

        /// <summary>
        /// Handles both OK and Finish, which share this handler. On success it unsubscribes, clears
        /// wizard mode so FormClosing skips the exit prompt, and closes inside the wait-cursor
        /// scope.
        /// </summary>
        private async void OnOkClicked(object sender, EventArgs e)
        {
            try
            {
                using (new WaitCursor(this))
                {
                    // Disabled during apply so a second click cannot start a concurrent save. The
                    // finally block re-enables it, including on validation failure.
                    btnOK.Enabled = false;

                    if (!await ApplyChangesAsync().ConfigureAwait(true))
                    {
                        return;
                    }

                    StopListening();

                    _wizardMode = false;
                    Close();
                }
            }
            finally
            {
                btnOK.Enabled = true;
            }
        }

        /// <summary>
        /// Callback given to the Catalogs page. It goes through InvokeIfRequired before changing
        /// btnOK and the tab control.
        /// </summary>
        private void ParentEnable(bool enable)
        {
            this.InvokeIfRequired(_ =>
            {
                btnOK.Enabled = enable;
                settingsTabControl.Enabled = enable;
            });
        }

        /// <summary>
        /// A page that is already gone is skipped instead of being removed a second time.
        /// </summary>
        private void RemovePageIfExists(XtraTabPage page)
        {
            if (settingsTabControl.TabPages.Contains(page))
            {
                settingsTabControl.TabPages.Remove(page);
            }
        }

        /// <summary>
        /// Throws when _settingsData is null, which happens if no settings load succeeded. Each
        /// built page merges its edits with UpdateSettings and returns its change flags. For
        /// example, if only Proxy and Languages report changes, outside the wizard the message
        /// carries exactly those two flags, and in the wizard WizardCompleted is added.
        /// </summary>
        private async Task<bool> SaveAndNotifySettingsChangesAsync()
        {
            if (_settingsData == null)
            {
                throw new InvalidOperationException(Resources.SettingsDataIsNull);
            }

            var changes = ChangeTypes.None;

            if (_uxProxy != null)
            {
                changes |= _uxProxy.UpdateSettings();
            }

            // The wizard adds WizardCompleted to the change flags, so listeners can tell that
            // first-time setup finished.
            if (_wizardMode)
            {
                changes |= ChangeTypes.WizardCompleted;
            }

            if (_uxGeneral != null)
            {
                changes |= _uxGeneral.UpdateSettings();
            }

            if (_uxCatalogs != null)
            {
                changes |= _uxCatalogs.UpdateSettings();
            }

            if (_uxLanguages != null)
            {
                changes |= _uxLanguages.UpdateSettings();
            }

            // Local Source and Application Management are skipped in wizard mode because
            // SetupPagesAndControls removes those pages.
            if (!_wizardMode)
            {
                if (_uxLocalSource != null)
                {
                    changes |= _uxLocalSource.UpdateSettings();
                }

                if (_uxApplicationManagement != null)
                {
                    changes |= _uxApplicationManagement.UpdateSettings();
                }
            }

            // Each page writes into _settingsData first. The activation key and the settings are
            // persisted next, and change listeners are notified only after the save, so they read
            // stored values.
            _uxLicense?.SaveLatestValidActivationKey();

            await this.SaveSettingsAsync().ConfigureAwait(true);

            NotifyIfSettingsChanged(changes);

            return true;
        }

        /// <summary>
        /// ExecuteScopedAsync opens a connection manager for this call only, and the settings are
        /// saved against that site's server name. ConfigureAwait(false) is fine here because
        /// nothing after the save in this method touches controls.
        /// </summary>
        private async Task SaveSettingsAsync()
        {
            await this._connectionFactory.ExecuteScopedAsync(async site =>
            {
                // Saving with _cancellationToken means closing the dialog during a save cancels
                // it.
                await SettingsDataFactory.SaveSettingsAsync(_settingsData, site.Connection, site.Server.ServerName, _cancellationToken).ConfigureAwait(false);
            }, ConnectionType.ConnectionManager).ConfigureAwait(false);
        }

        /// <summary>
        /// Each tooltip repeats its page's header text, because InitializeComponent lets headers
        /// wrap and trim with an ellipsis.
        /// </summary>
        private void SetTabHeaderToolTips()
        {
            pgAbout.Tooltip = pgAbout.Text;
            pgAccount.Tooltip = pgAccount.Text;
            pgCatalogs.Tooltip = pgCatalogs.Text;
            pgGeneral.Tooltip = pgGeneral.Text;
            pgLanguages.Tooltip = pgLanguages.Text;
            pgLocalSource.Tooltip = pgLocalSource.Text;
            pgApplicationManagement.Tooltip = pgApplicationManagement.Text;
            pgProxy.Tooltip = pgProxy.Text;
            pgVerify.Tooltip = pgVerify.Text;
            pgWelcome.Tooltip = pgWelcome.Text;
        }

        /// <summary>
        /// In wizard mode it starts at Welcome and removes Local Source and Application Management,
        /// leaving eight pages (indexes 0 to 7) for the Back/Next arithmetic. Otherwise it selects
        /// _initialPage when that page is present. Button visibility then switches between OK and
        /// Back/Next/Finish.
        /// </summary>
        private void SetupPagesAndControls(bool wizardMode)
        {
            if (wizardMode)
            {
                settingsTabControl.SelectedTabPage = pgWelcome;
                RemovePageIfExists(pgLocalSource);
                RemovePageIfExists(pgApplicationManagement);
                // Finish starts disabled and is enabled on reaching the last page, either in
                // BtnNextClick or in TabControlSelectedIndexChangedAsync.
                btnFinish.Enabled = false;
            }
            else if (settingsTabControl.TabPages.Contains(_initialPage))
            {
                settingsTabControl.SelectedTabPage = _initialPage;
            }
            else
            {
                Logging.WriteLog(Resources.InitialPageWarning_1, _initialPage);
            }

            lcOk.ContentVisible = !wizardMode;
            lcNext.ContentVisible = wizardMode;
            lcBack.ContentVisible = wizardMode;
            lcFinish.ContentVisible = wizardMode;
        }

        private void SetWsusServer()
        {
            // Discovery runs only when no server was passed in and none is stored. It tries the
            // site connection first, then this machine's fully qualified name.
            if (_wsusServer == null && string.IsNullOrEmpty(_settingsData.WsusServerName))
            {
                try
                {
                    // An InvalidOperationException from the site-based search is treated like no
                    // result and falls through to the local-machine search.
                    _wsusServer = WsusServer.FindWsusServer(ConnectionManager);
                }
                catch (InvalidOperationException)
                {
                    _wsusServer = null;
                }

                if (_wsusServer == null)
                {
                    _wsusServer = WsusServer.FindWsusServer(PropertiesController.FullyQualifiedMachineName);
                }
            }

            // A server that was passed in or discovered overwrites the stored name, port and SSL
            // flag. When a stored name exists and no server was passed, the stored settings stay
            // unchanged.
            if (_wsusServer != null)
            {
                _settingsData.WsusServerName = _wsusServer.ServerName;
                _settingsData.WsusServerPort = _wsusServer.Port;
                _settingsData.IsSecureConnection = _wsusServer.UseSsl;
            }
        }

        /// <summary>
        /// Runs once the form is visible. A missing site connection leaves the form open but
        /// disabled. A failed database check or settings load closes it.
        /// </summary>
        private async Task ShowFormAsync()
        {
            if (_duplicateForm)
            {
                this.Close();
                return;
            }

            LicenseChangeWatcher.StartLicenseChangeMonitor(StateEventAggregator.Default);

            // Set before the loading steps so that building the initial page below does not
            // trigger the offline-mode prompt.
            this._formLoading = true;

            // If no site connection is available, the form stays open with its controls still
            // disabled.
            if (!await this.TryGetSccmConnection(true).ConfigureAwait(true))
            {
                return;
            }

            if (!await this.TryGetDatabaseState().ConfigureAwait(true))
            {
                this.Close();
                return;
            }

            if (!await this.TryLoadSettingsAsync(true).ConfigureAwait(true))
            {
                this.Close();
                return;
            }

            // Wizard mode is decided by whether the configuration options file exists: no file
            // means first-time setup. This overrides the flag set by the wizard constructor.
            _wizardMode = !File.Exists(_settingsData.ConfigurationOptionsPath);

            this.SetWsusServer();

            // Builds the control for the page selected at this point. Because _formLoading is
            // still set, the Catalogs offline check is skipped.
            await this.TabControlSelectedIndexChangedAsync().ConfigureAwait(true);

            // The tab control and OK stay disabled from the designer until both the site
            // connection and the settings are available.
            if (_sccmConnection != null && _settingsData != null)
            {
                btnOK.Enabled = true;
                settingsTabControl.Enabled = true;
            }

            _formLoading = false;
            // Runs after _formLoading is cleared, so a page selected here goes through the normal
            // page-change path.
            SetupPagesAndControls(_wizardMode);

            // The probe uses the values left by SetWsusServer. Its result seeds ConnectedToWsus,
            // which UxGeneralWsusConnectionChanged compares against later.
            var wsusConnection = await _wsusFactory.ConnectAsync(new WsusServer(
              _settingsData.WsusServerName,
              _settingsData.WsusServerPort,
              _settingsData.IsSecureConnection)).ConfigureAwait(true);

            this.ConnectedToWsus = wsusConnection != null;

            BringToFront();
            // The designer sets TopMost so the dialog appears above the console while loading. It
            // is cleared once the form is ready.
            TopMost = false;
        }

        /// <summary>
        /// async void bridge from the tab control's SelectedPageChanged event to the awaitable
        /// method below.
        /// </summary>
        private async void TabControlSelectedIndexChanged(object sender, TabPageChangedEventArgs e)
        {
            await this.TabControlSelectedIndexChangedAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Runs on every page change and once from ShowFormAsync. In wizard mode it updates Back,
        /// Next and focus. For example, with eight pages, index 0 disables Back and index 7
        /// disables Next and enables Finish. It then builds the page and, for Catalogs, checks for
        /// an unsaved offline-mode change.
        /// </summary>
        private async Task TabControlSelectedIndexChangedAsync()
        {
            if (_wizardMode)
            {
                btnBack.Enabled = settingsTabControl.SelectedTabPageIndex > 0;
                btnNext.Enabled = settingsTabControl.SelectedTabPageIndex < settingsTabControl.TabPages.Count - 1;

                ((btnBack.Enabled && _wizardBackward ? btnBack : btnNext)).Select();

                if (settingsTabControl.SelectedTabPageIndex == settingsTabControl.TabPages.Count - 1)
                {
                    btnFinish.Enabled = true;
                }
            }

            // NavigateAsync is wrapped so that an exception while building a page goes through the
            // top-level telemetry exception handler.
            await TelemetryExceptionHandler.TraceTopLevelExceptionAsync(NavigateAsync).ConfigureAwait(true);

            // The offline-mode check runs only when the Catalogs page is opened after loading has
            // finished, and only if that page's control exists.
            if (settingsTabControl.SelectedTabPage != pgCatalogs || _formLoading)
            {
                return;
            }

            if (_uxCatalogs == null)
            {
                return;
            }

            // RunDisconnected on the Local Source page differs from the stored value, so the user
            // is asked to save before the catalogs are used.
            if (_uxLocalSource != null && _uxLocalSource.RunDisconnected !=
              _settingsData.RunDisconnected && !_wizardMode)
            {
                if (TaskDialog.ShowStandardButtons(
                        Form,
                        Resources.SetingsTitle,
                        Resources.OfflineModeHasChangedQuery,
                        string.Empty,
                        new[] {
                            TaskDialogButtons.Save,
                            TaskDialogButtons.Cancel }, 
                        TaskDialogIcon.Question) == TaskDialogButtons.Save.Id)
                {
                    // ApplyChangesAsync validates every built page, so errors from pages other
                    // than Local Source can appear here as well.
                    if (await ApplyChangesAsync().ConfigureAwait(true))
                    {
                        // Give time for the catalog and product connection to cycle before requiring a source check.
                        await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(true);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the migration dialogs and reduces their result to one go or no-go value for
        /// ShowFormAsync. The middle item of the returned tuple is discarded.
        /// </summary>
        private async Task<bool> TryGetDatabaseState()
        {
            // Initialized because the cancellation path never assigns it, and the return statement
            // needs a value.
            bool databaseInvalid = false;
            bool usingExistingDatabase;
            try
            {
                (databaseInvalid, _, usingExistingDatabase) = await DataMigrationPresenter.PresentMigrationDialogsAsync(this, _cancellationToken).ConfigureAwait(true);
            }
            catch (OperationCanceledException e)
            {
                Logging.WriteLog(e);
                usingExistingDatabase = true;
            }

                
            // Returns true only when the database is not invalid and an existing database is not
            // being used. A cancelled migration is treated as using the existing database, so
            // ShowFormAsync closes the form.
            return !databaseInvalid && !usingExistingDatabase;
        }

        /// <summary>
        /// Called quietly from Load and again with dialogs from Shown. A connection passed to a
        /// constructor, or found during Load, makes the second call return true at once.
        /// </summary>
        private async Task<bool> TryGetSccmConnection(bool showDialogOnError)
        {
            if (_sccmConnection != null)
            {
                return true;
            }

            // SetSiteAndServer throws KeyNotFoundException when no site server can be resolved. In
            // that case the method returns false, and shows an error only when asked to.
            _sccmConnection = await _connectionFactory.GetSccmConnectionAsync().ConfigureAwait(true);

            try
            {
                _sccmConnection.SetSiteAndServer(ConnectionManager);
            }
            catch (KeyNotFoundException e)
            {
                _sccmConnection = null;
                Logging.WriteLog(e);

                if (showDialogOnError)
                {
                    TaskDialog.ShowOkError(
                        this,
                        Resources.NoSiteServerConnection,
                        e.Message);
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Each call loads again, so Shown replaces whatever Load fetched. Load passes false, so
        /// one failure is logged and _settingsData keeps its previous value.
        /// </summary>
        private async Task<bool> TryLoadSettingsAsync(bool withRetry)
        {
            try
            {
                // On failure with withRetry set, one second attempt is made. If that also fails,
                // the exception goes to the top-level telemetry handler and false is returned.
                _settingsData = await SettingsDataFactory.GetSettingsForCurrentUserAsync(_cancellationToken).ConfigureAwait(true);
                return true;
            }
            catch (Exception e)
            {
                Logging.WriteLog(e);
                if (withRetry)
                {
                    try
                    {
                        _settingsData = await SettingsDataFactory.GetSettingsForCurrentUserAsync(_cancellationToken).ConfigureAwait(true);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteLog(ex);
                        // Here we will forward the exception to the same exception handling mechanism as all top level tasks.
                        await TelemetryExceptionHandler.TraceTopLevelExceptionAsync(() => Task.FromException(ex)).ConfigureAwait(true);
                    }
                }
            }

            return false;
        }

        private void UpdateConfigurationCheckerGeneralParameters()
        {
            // The configuration checker is created only when its page is first visited. Until then
            // there is nothing to update; NavigateToVerifyTab pushes the parameters when it
            // creates the checker.
            if (_uxVerify == null)
            {
                return;
            }

            if (_uxGeneral != null)
            {
                // Values typed on the General page take precedence over the stored settings.
                _uxVerify.WsusServerName = _uxGeneral.WsusServerName;
                _uxVerify.WsusServerPort = _uxGeneral.WsusServerPort;
                return;
            }

            _uxVerify.WsusServerName = _settingsData.WsusServerName;
            _uxVerify.WsusServerPort = _settingsData.WsusServerPort;
        }

        /// <summary>
        /// Same precedence as the General variant: values from the built Proxy page first,
        /// otherwise the stored credential together with the stored UseProxy setting.
        /// </summary>
        private void UpdateConfigurationCheckerProxyParameters()
        {
            if (_uxVerify == null)
            {
                return;
            }

            if (_uxProxy != null)
            {
                _uxVerify.ProxyUser = _uxProxy.ProxyUser;
                _uxVerify.ProxyPassword = _uxProxy.ProxyPassword;
                _uxVerify.UseProxy = _uxProxy.UseProxy;
                return;
            }

            // Without a stored proxy credential, the checker's proxy values are left unchanged.
            if (!ProxyCredentialController.TryLoadCredential(out Credential credential))
            {
                return;
            }

            _uxVerify.ProxyUser = credential.UserName;
            _uxVerify.ProxyPassword = credential.Password;
            _uxVerify.UseProxy = _settingsData.UseProxy;
        }

        /// <summary>
        /// Reverses UxGeneralWaitForWsusConnectionStart by enabling the buttons and every tab
        /// header and clearing the form-wide wait cursor.
        /// </summary>
        private void UxGeneralWaitForWsusConnectionCompleted(object sender, EventArgs e)
        {
            btnBack.Enabled = btnNext.Enabled = btnOK.Enabled = btnCancel.Enabled = true;
            EnableTabHeaders();
            // Finish is enabled here only outside wizard mode. In the wizard it is enabled on
            // reaching the last page.
            btnFinish.Enabled = !_wizardMode;
            UseWaitCursor = false;
        }

        private void UxGeneralWaitForWsusConnectionStart(object sender, EventArgs e)
        {
            // UseWaitCursor applies to the whole form until the completed handler clears it.
            UseWaitCursor = true;
            // While the WSUS connection test runs, only the General tab stays selectable and every
            // button is disabled. UxGeneralWaitForWsusConnectionCompleted reverses this.
            DisableOtherTabHeaders(pgGeneral);
            btnBack.Enabled = btnNext.Enabled = btnFinish.Enabled = btnOK.Enabled = btnCancel.Enabled = false;
        }

        private void UxGeneralWsusConnectionChanged(object sender, WsusConnectionChangedEventArgs e)
        {
            // Only a change of the connection repopulates the languages page: each check of the same server (OK's
            // validation among them) would put back the stored choice over the one the user made.
            bool changed = this.ConnectedToWsus != e.IsConnected;
            // The comparison above must come before this write; otherwise changed would always be
            // false. For example, stored false and an event of true repopulate the page, while a
            // second true event does nothing.
            this.ConnectedToWsus = e.IsConnected;

            if (_uxLanguages == null || !changed)
            {
                return;
            }

            _uxLanguages.ConnectedToWsus = this.ConnectedToWsus;
            _uxLanguages.Populate();
        }

        /// <summary>
        /// Validates all built pages for OK/Finish. Only the General, Local Source, Application
        /// Management and Languages pages add errors here, in that order, so the combined message
        /// lists them in that order.
        /// </summary>
        private async Task<bool> ValidateSettingsAsync()
        {
            var errors = new StringBuilder();

            if (_uxGeneral != null)
            {
                await _uxGeneral.ValidateSettingsAsync(errors).ConfigureAwait(true);
            }

            _uxLocalSource?.ValidateSettings(errors);

            if (_uxApplicationManagement != null)
            {
                await _uxApplicationManagement.ValidateSettingsAsync(errors).ConfigureAwait(true);
            }
            
            _uxLanguages?.ValidateSettings(errors);

            // All visited pages are validated together, and their errors are shown in a single
            // dialog.
            if (errors.Length > 0)
            {
                TaskDialog.ShowOkError(this, errors.ToString(), string.Empty);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Designer layout. It places the buttons in lcSettingsDialog and adds ten pages in this
        /// order: Welcome, General, Proxy, License (pgAccount), Local Source, Application
        /// Management, Languages, Catalogs, Verify, About. It wires Click, Deselecting,
        /// SelectedPageChanged, Load, Shown and FormClosing, with OK and Finish sharing
        /// OnOkClicked. The tab control starts disabled and the form starts TopMost, and
        /// ShowFormAsync reverses both.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDialog));
            this.btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.lcSettingsDialog = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnBack = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnNext = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnOK = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnFinish = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.layoutGroupSettingsDialog = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcNext = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcFinish = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcOk = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBack = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem22 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.settingsTabControl = new SYVIRIO.UserControls.STControls.STTabControl();
            this.pgWelcome = new DevExpress.XtraTab.XtraTabPage();
            this.pgGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.pgProxy = new DevExpress.XtraTab.XtraTabPage();
            this.pgAccount = new DevExpress.XtraTab.XtraTabPage();
            this.pgLocalSource = new DevExpress.XtraTab.XtraTabPage();
            this.pgApplicationManagement = new DevExpress.XtraTab.XtraTabPage();
            this.pgLanguages = new DevExpress.XtraTab.XtraTabPage();
            this.pgCatalogs = new DevExpress.XtraTab.XtraTabPage();
            this.pgVerify = new DevExpress.XtraTab.XtraTabPage();
            this.pgAbout = new DevExpress.XtraTab.XtraTabPage();
            this.emptySpaceItem20 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.stLayoutControlGroup1 = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.stLinkLabel1 = new SYVIRIO.UserControls.STControls.STLinkLabel();
            this.stLinkLabel2 = new SYVIRIO.UserControls.STControls.STLinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.lcSettingsDialog)).BeginInit();
            this.lcSettingsDialog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSettingsDialog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFinish)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.settingsTabControl)).BeginInit();
            this.settingsTabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLayoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLinkLabel1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLinkLabel2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.StyleController = this.lcSettingsDialog;
            this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // lcSettingsDialog
            // 
            this.lcSettingsDialog.AllowCustomization = false;
            this.lcSettingsDialog.Controls.Add(this.btnBack);
            this.lcSettingsDialog.Controls.Add(this.btnCancel);
            this.lcSettingsDialog.Controls.Add(this.btnNext);
            this.lcSettingsDialog.Controls.Add(this.btnOK);
            this.lcSettingsDialog.Controls.Add(this.btnFinish);
            resources.ApplyResources(this.lcSettingsDialog, "lcSettingsDialog");
            this.lcSettingsDialog.Name = "lcSettingsDialog";
            this.lcSettingsDialog.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcSettingsDialog.OptionsView.UseParentAutoScaleFactor = false;
            this.lcSettingsDialog.Root = this.layoutGroupSettingsDialog;
            // 
            // btnBack
            // 
            this.btnBack.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.StyleController = this.lcSettingsDialog;
            this.btnBack.Click += new System.EventHandler(this.BtnBackClick);
            // 
            // btnNext
            // 
            this.btnNext.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.StyleController = this.lcSettingsDialog;
            this.btnNext.Click += new System.EventHandler(this.BtnNextClick);
            // 
            // btnOK
            // 
            this.btnOK.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.StyleController = this.lcSettingsDialog;
            this.btnOK.Click += new System.EventHandler(this.OnOkClicked);
            // 
            // btnFinish
            // 
            this.btnFinish.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnFinish, "btnFinish");
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.StyleController = this.lcSettingsDialog;
            this.btnFinish.Click += new System.EventHandler(this.OnOkClicked);
            // 
            // layoutGroupSettingsDialog
            // 
            resources.ApplyResources(this.layoutGroupSettingsDialog, "layoutGroupSettingsDialog");
            this.layoutGroupSettingsDialog.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutGroupSettingsDialog.GroupBordersVisible = false;
            this.layoutGroupSettingsDialog.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcNext,
            this.lcFinish,
            this.lcOk,
            this.lcCancel,
            this.lcBack,
            this.emptySpaceItem22,
            this.emptySpaceItem5});
            this.layoutGroupSettingsDialog.Name = "layoutGroupSettingsDialog";
            this.layoutGroupSettingsDialog.Size = new System.Drawing.Size(844, 50);
            this.layoutGroupSettingsDialog.TextVisible = false;
            // 
            // lcNext
            // 
            this.lcNext.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.lcNext.Control = this.btnNext;
            this.lcNext.Location = new System.Drawing.Point(194, 0);
            this.lcNext.Name = "lcNext";
            this.lcNext.Size = new System.Drawing.Size(79, 50);
            this.lcNext.TextSize = new System.Drawing.Size(0, 0);
            this.lcNext.TextVisible = false;
            // 
            // lcFinish
            // 
            this.lcFinish.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.lcFinish.Control = this.btnFinish;
            this.lcFinish.Location = new System.Drawing.Point(273, 0);
            this.lcFinish.Name = "lcFinish";
            this.lcFinish.Size = new System.Drawing.Size(79, 50);
            this.lcFinish.TextSize = new System.Drawing.Size(0, 0);
            this.lcFinish.TextVisible = false;
            // 
            // lcOk
            // 
            this.lcOk.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.lcOk.Control = this.btnOK;
            this.lcOk.Enabled = false;
            this.lcOk.Location = new System.Drawing.Point(686, 0);
            this.lcOk.Name = "lcOk";
            this.lcOk.Size = new System.Drawing.Size(79, 50);
            this.lcOk.TextSize = new System.Drawing.Size(0, 0);
            this.lcOk.TextVisible = false;
            // 
            // lcCancel
            // 
            this.lcCancel.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.lcCancel.Control = this.btnCancel;
            this.lcCancel.Location = new System.Drawing.Point(765, 0);
            this.lcCancel.Name = "lcCancel";
            this.lcCancel.Size = new System.Drawing.Size(79, 50);
            this.lcCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lcCancel.TextVisible = false;
            // 
            // lcBack
            // 
            this.lcBack.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.lcBack.Control = this.btnBack;
            this.lcBack.Location = new System.Drawing.Point(115, 0);
            this.lcBack.Name = "lcBack";
            this.lcBack.Size = new System.Drawing.Size(79, 50);
            this.lcBack.TextSize = new System.Drawing.Size(0, 0);
            this.lcBack.TextVisible = false;
            // 
            // emptySpaceItem22
            // 
            this.emptySpaceItem22.AllowHotTrack = false;
            this.emptySpaceItem22.Location = new System.Drawing.Point(352, 0);
            this.emptySpaceItem22.Name = "emptySpaceItem22";
            this.emptySpaceItem22.Size = new System.Drawing.Size(334, 50);
            this.emptySpaceItem22.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 0);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(115, 50);
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // settingsTabControl
            // 
            this.settingsTabControl.AppearancePage.Header.Options.UseTextOptions = true;
            this.settingsTabControl.AppearancePage.Header.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
            this.settingsTabControl.AppearancePage.Header.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.settingsTabControl, "settingsTabControl");
            this.settingsTabControl.Enabled = false;
            this.settingsTabControl.Name = "settingsTabControl";
            this.settingsTabControl.SelectedTabPage = this.pgWelcome;
            this.settingsTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.pgWelcome,
            this.pgGeneral,
            this.pgProxy,
            this.pgAccount,
            this.pgLocalSource,
            this.pgApplicationManagement,
            this.pgLanguages,
            this.pgCatalogs,
            this.pgVerify,
            this.pgAbout});
            this.settingsTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.TabControlSelectedIndexChanged);
            this.settingsTabControl.Deselecting += new DevExpress.XtraTab.TabPageCancelEventHandler(this.OnDeselectingCurrentTabAsync);
            // 
            // pgWelcome
            // 
            this.pgWelcome.Name = "pgWelcome";
            resources.ApplyResources(this.pgWelcome, "pgWelcome");
            // 
            // pgGeneral
            // 
            this.pgGeneral.Name = "pgGeneral";
            resources.ApplyResources(this.pgGeneral, "pgGeneral");
            // 
            // pgProxy
            // 
            this.pgProxy.Name = "pgProxy";
            resources.ApplyResources(this.pgProxy, "pgProxy");
            // 
            // pgAccount
            // 
            this.pgAccount.Name = "pgAccount";
            resources.ApplyResources(this.pgAccount, "pgAccount");
            // 
            // pgLocalSource
            // 
            this.pgLocalSource.Name = "pgLocalSource";
            resources.ApplyResources(this.pgLocalSource, "pgLocalSource");
            // 
            // pgApplicationManagement
            // 
            this.pgApplicationManagement.Name = "pgApplicationManagement";
            resources.ApplyResources(this.pgApplicationManagement, "pgApplicationManagement");
            // 
            // pgLanguages
            // 
            this.pgLanguages.Name = "pgLanguages";
            resources.ApplyResources(this.pgLanguages, "pgLanguages");
            // 
            // pgCatalogs
            // 
            this.pgCatalogs.Name = "pgCatalogs";
            resources.ApplyResources(this.pgCatalogs, "pgCatalogs");
            // 
            // pgVerify
            // 
            this.pgVerify.Name = "pgVerify";
            resources.ApplyResources(this.pgVerify, "pgVerify");
            // 
            // pgAbout
            // 
            this.pgAbout.Name = "pgAbout";
            resources.ApplyResources(this.pgAbout, "pgAbout");
            // 
            // emptySpaceItem20
            // 
            this.emptySpaceItem20.AllowHotTrack = false;
            this.emptySpaceItem20.Location = new System.Drawing.Point(0, 23);
            this.emptySpaceItem20.Name = "emptySpaceItem20";
            this.emptySpaceItem20.Size = new System.Drawing.Size(220, 294);
            this.emptySpaceItem20.TextSize = new System.Drawing.Size(0, 0);
            // 
            // stLayoutControlGroup1
            // 
            resources.ApplyResources(this.stLayoutControlGroup1, "stLayoutControlGroup1");
            this.stLayoutControlGroup1.Location = new System.Drawing.Point(10, 217);
            this.stLayoutControlGroup1.Name = "stLayoutControlGroup1";
            this.stLayoutControlGroup1.Size = new System.Drawing.Size(437, 66);
            // 
            // stLinkLabel1
            // 
            this.stLinkLabel1.CausesValidation = false;
            this.stLinkLabel1.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.stLinkLabel1, "stLinkLabel1");
            this.stLinkLabel1.Name = "stLinkLabel1";
            this.stLinkLabel1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.stLinkLabel1.Properties.Appearance.Options.UseBackColor = true;
            this.stLinkLabel1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.stLinkLabel1.Properties.ReadOnly = true;
            // 
            // stLinkLabel2
            // 
            this.stLinkLabel2.CausesValidation = false;
            this.stLinkLabel2.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.stLinkLabel2, "stLinkLabel2");
            this.stLinkLabel2.Name = "stLinkLabel2";
            this.stLinkLabel2.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.stLinkLabel2.Properties.Appearance.Options.UseBackColor = true;
            this.stLinkLabel2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.stLinkLabel2.Properties.ReadOnly = true;
            // 
            // SettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.settingsTabControl);
            this.Controls.Add(this.lcSettingsDialog);
            this.DoubleBuffered = true;
            this.Name = "SettingsDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnFormLoadAsync);
            this.Shown += new System.EventHandler(this.OnFormShownAsync);
            ((System.ComponentModel.ISupportInitialize)(this.lcSettingsDialog)).EndInit();
            this.lcSettingsDialog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSettingsDialog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFinish)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.settingsTabControl)).EndInit();
            this.settingsTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLayoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLinkLabel1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLinkLabel2.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
