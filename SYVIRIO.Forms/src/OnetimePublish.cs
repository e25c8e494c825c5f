/*
 * Shows a modal dialog for the options of a one-time publish of scheduled updates: schedule,
 * run-as credentials, offline and metadata-only flags, revision acceptance, synchronization and a
 * software update group. The constructor copies the items and works out which ones lack downloads
 * and which of those need a sideload. OnShownAsync fills the options, then waits for the run-as
 * settings to initialize. The sideload button opens a sideload dialog and rebuilds both missing
 * lists from its successful results. OK runs a chain of checks, ending with the WSUS connection,
 * and sets DialogResult only if all pass; the caller then reads the public properties.
 */
using DevExpress.XtraDialogs;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MELRERO.Core;
using MELRERO.Engines.Catalog;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using MELRERO.Wsus.Publisher;
using DialogResult = System.Windows.Forms.DialogResult;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Read-only fields keep the constructor inputs, while _debugOnly, _downloadsMissing,
    /// _schedulingCredentials and _updatesRequiringSideload change on OK or after a sideload.
    /// </summary>
    public sealed class OnetimePublish : STForm
    {
        private readonly MetadataOption _metadataOption;
        private readonly Int32 _newStProducts;
        private readonly Action _openSettings;
        private readonly Int32 _publishedStProducts;
        /// <summary>
        /// Picks the initial state of the offline checkbox and widens the sideload filter so that
        /// network downloads also count.
        /// </summary>
        private readonly Boolean _runDisconnected;
        private readonly ISccmConnection _sccmConnection;
        private readonly SettingsData _settingsData;
        /// <summary>
        /// May be null; the warning link row is hidden when it is null or empty.
        /// </summary>
        private readonly IReadOnlyCollection<String> _syncWarnings;
        /// <summary>
        /// Rewritten on every OK click from the Control key state, even when that click then fails
        /// a check.
        /// </summary>
        private Boolean _debugOnly;
        /// <summary>
        /// Items that are not bundles, not detectoids and not downloaded. It shrinks after each
        /// successful sideload and decides both the sideload button's Enabled state and which items
        /// block an offline publish on OK.
        /// </summary>
        private IList<ScheduledItem> _downloadsMissing;
        /// <summary>
        /// Starts as the constructor argument and is replaced on OK only once the run-as settings
        /// verify; OnShownAsync reads it to choose focus.
        /// </summary>
        private RunAsCredentials _schedulingCredentials;
        /// <summary>
        /// Subset of _downloadsMissing whose count is shown in lblMissingDownload; rebuilt with the
        /// same filter wherever _downloadsMissing changes.
        /// </summary>
        private IList<ScheduledItem> _updatesRequiringSideload;

        private SchedulePicker schedulePicker;
        private RunAsSettings runAsSettings;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ToolTip toolTip;
        private STLayoutControl lcOnetimePublish;
        private STLinkLabel linkShowHideDetails;
        private STLabel lblUpdateDetails;
        private STLayoutControlGroup layoutGroupOnetimePublish;
        private DevExpress.XtraLayout.LayoutControlItem lcUpdateDetails;
        private DevExpress.XtraLayout.LayoutControlItem lcShowHideDetails;
        private DevExpress.XtraEditors.ListBoxControl lstPublishList;
        private DevExpress.XtraLayout.LayoutControlItem lcPublishList;
        private DevExpress.XtraLayout.LayoutControlItem lcSchedulePicker;
        private STCheckBox chkRunTaskOffline;
        private DevExpress.XtraLayout.LayoutControlItem lcRunTaskOffline;
        private STCheckBox chkMetadataOnly;
        private DevExpress.XtraLayout.LayoutControlItem lcMetadataOnly;
        private STCheckBox chkAcceptRevisions;
        private DevExpress.XtraLayout.LayoutControlItem lcAcceptRevisions;
        private STCheckBox chkSynchronize;
        private DevExpress.XtraLayout.LayoutControlItem lcSynchronize;
        private DevExpress.XtraLayout.LayoutControlItem lcRunAsSettings;
        private STLayoutControlGroup layoutGroupPublicationOptions;
        private STLabel lblTrialProductsPublished;
        private STLabel lblTrialMaxProducts;
        private DevExpress.XtraLayout.LayoutControlItem lcTrialMaxProducts;
        private DevExpress.XtraLayout.LayoutControlItem lcTrialProductsPublished;
        private STLabel lblTrialNewProducts;
        private DevExpress.XtraLayout.LayoutControlItem lcTrialNewProducts;
        private STLayoutControlGroup layoutGroupTrial;
        private STLabel lblCategoriesExceeded;
        private DevExpress.XtraLayout.LayoutControlItem lcCategoriesExceeded;
        private STLinkLabel lnkSyncWarning;
        private DevExpress.XtraLayout.LayoutControlItem lcSyncWarning;
        private STSimpleButton btnOK;
        private STSimpleButton btnCancel;
        private DevExpress.XtraLayout.LayoutControlItem lcCancel;
        private DevExpress.XtraLayout.LayoutControlItem lcOk;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private SoftwareUpdateGroupSelector softwareUpdateGroup;
        private STLayoutControlGroup layoutGroupSchedule;
        private System.ComponentModel.IContainer components;
        private STSimpleButton btnSideload;
        private STLabel lblMissingDownload;
        private DevExpress.XtraLayout.LayoutControlItem lcLblMissingDownload;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnSideload;
        private STLabel stLabel1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControlItem lcSoftwareUpdateGroup;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;

        /// <summary>
        /// Creates only the designer controls; the full constructor chains here through this(), so
        /// every control exists before its labels and lists are filled.
        /// </summary>
        public OnetimePublish()
        {
            InitializeComponent();
        }

        /// <summary>
        /// items, sccmConnection and settingsData are checked for null here; schedulingCredentials,
        /// syncWarnings and openSettings are stored without a check.
        /// </summary>
        public OnetimePublish(
            SettingsData settingsData,
            IReadOnlyCollection<ScheduledItem> items,
            RunAsCredentials schedulingCredentials,
            IReadOnlyCollection<string> syncWarnings,
            MetadataOption metadataOption,
            Int32 publishedSTProducts,
            Int32 newSTProducts,
            Action openSettings,
            ISccmConnection sccmConnection,
            Boolean runDisconnected) : this()
        {
            Argument.NotNull(items, nameof(items));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            Argument.NotNull(settingsData, nameof(settingsData));

            _sccmConnection = sccmConnection;
            // The collection is copied once so the count, the size sum, the list box and the
            // missing-download filter all see the same items.
            var itemToArray = items.ToArray();
            _settingsData = settingsData;
            _runDisconnected = runDisconnected;
            _schedulingCredentials = schedulingCredentials;
            _syncWarnings = syncWarnings;
            _metadataOption = metadataOption;
            _publishedStProducts = publishedSTProducts;
            _newStProducts = newSTProducts;
            // Only run-now and run-once are offered, and run-now is preselected.
            schedulePicker.SetSchedulerOptions(SchedulerPickerOptions.RunNow | SchedulerPickerOptions.RunOnce);
            schedulePicker.SetSchedule(ScheduleBuilder.CreateRunNow());
            // The sum is already formatted with a unit symbol, so the label's format string takes
            // the item count as {0} and this text as {1}.
            var totalSize = BytesToUnitSymbol.Sum(itemToArray.Select(item => item.DownloadSize));
            // The designer text of the label serves as the format string, so it can be formatted
            // only once, here in the constructor.
            lblUpdateDetails.Text = String.Format(CultureInfo.CurrentCulture, lblUpdateDetails.Text,
                itemToArray.Length, totalSize);
            // The list box holds the ScheduledItem objects themselves, so OnOkClicked can cast its
            // items back to compare them with _downloadsMissing.
            lstPublishList.Items.AddRange(itemToArray);
            // Bundles and detectoids carry no installer of their own, so they are never counted as
            // missing even when not downloaded.
            _downloadsMissing = itemToArray.Where(item => !item.IsBundle && !item.IsDownloaded && !item.IsDetectoid)
                .ToList();
            // The flag is copied to a local before the lambda is built; the same filter is
            // repeated after a sideload and both must stay in step.
            var offlineMode = _runDisconnected;
            // Only updates fetched some way other than the network, or every missing update when
            // running disconnected, count as needing a sideload; network downloads in connected
            // mode can still be fetched at publish time.
            _updatesRequiringSideload = _downloadsMissing
                .Where(item => item.DownloadMethod != DownloadMethod.Network || offlineMode).ToList();
            lblMissingDownload.Text = String.Format(CultureInfo.CurrentCulture, Resources.XPatchesNotAvailable_1,
                _updatesRequiringSideload.Count);
            // The button follows every missing download, not just those needing a sideload, so it
            // can stay enabled while the label reads zero.
            btnSideload.Enabled = _downloadsMissing.Any();
            var sideloadNeeded = _downloadsMissing.Any();
            // The layout rows are shown or hidden only here and not after a sideload. They
            // therefore stay visible with a disabled button once every missing item is sideloaded.
            // For example, two undownloaded network items in connected mode give visible rows, a
            // label count of 0 and an enabled button.
            lcBtnSideload.SetVisibility(sideloadNeeded);
            lcLblMissingDownload.SetVisibility(sideloadNeeded);
            _openSettings = openSettings;
            STUserLookAndFeel.ApplyVisualStyle();
        }

        public RunAsCredentials Credentials => _schedulingCredentials;

        public Boolean DebugOnly => _debugOnly;

        /// <summary>
        /// Reads the checkbox live, so a caller reading it after the dialog closes gets its last
        /// state.
        /// </summary>
        public Boolean MetadataOnly => chkMetadataOnly.Checked;

        public Boolean RunTaskOffline => chkRunTaskOffline.Checked;

        /// <summary>
        /// Builds a new schedule from the picker on each read; OnOkClicked validates its own
        /// separate instance.
        /// </summary>
        public Schedule Schedule => schedulePicker.CreateSchedule();

        public Boolean ScheduleRevisions => chkAcceptRevisions.Checked;

        public Boolean ScheduleSynchronization => chkSynchronize.Checked;

        /// <summary>
        /// Falls back to 0 when no group is selected.
        /// </summary>
        public UInt32 SoftwareUpdateGroupId => softwareUpdateGroup.SelectedGroup?.GroupId ?? 0;

        /// <summary>
        /// Null when no group is selected.
        /// </summary>
        public String SoftwareUpdateGroupIdAndName => softwareUpdateGroup.SelectedGroup?.IdAndName;

        /// <summary>
        /// Setup runs once the form is shown because the run-as settings initialize asynchronously;
        /// the finally block always stops the busy indicator, even when setup throws.
        /// </summary>
        protected override async Task OnShownAsync()
        {
            try
            {
                // The selector gets the connection before its other calls, including
                // DisableAddNewUpdatesRadioButton below.
                softwareUpdateGroup.PassRequiredParameters(_sccmConnection);

                lcSyncWarning.SetVisibility(_syncWarnings != null && !_syncWarnings.IsEmpty());

                // MetadataOnly forces the box on and locks it; only Either leaves it editable, and
                // any other option leaves it off and locked.
                chkMetadataOnly.Checked = _metadataOption == MetadataOption.MetadataOnly;
                chkMetadataOnly.Enabled = _metadataOption == MetadataOption.Either;

                // The offline box starts checked exactly when the dialog was opened for a
                // disconnected run; the user may still change it.
                chkRunTaskOffline.Checked = _runDisconnected;
                toolTip.SetToolTip(chkRunTaskOffline, Resources.RunOfflineToolTip);
                lstPublishList.Visible = true;
                // The link text follows the list's visibility, so it starts as the hide text;
                // later toggles use the layout item's visibility instead.
                linkShowHideDetails.Text = lstPublishList.Visible ? Resources.HideDetails : Resources.ShowDetails;
                // Outside a trial the labels keep their designer text, but the whole trial group
                // is hidden just below.
                if (Licensing.IsTrialActive)
                {
                    lblTrialMaxProducts.Text =
                        String.Format(CultureInfo.CurrentCulture, Resources.TrialMaxProducts_1, Licensing.MaxTrialProducts);
                    lblTrialProductsPublished.Text = String.Format(CultureInfo.CurrentCulture,
                        Resources.TrialPublishedProducts_1, _publishedStProducts);
                    lblTrialNewProducts.Text =
                        String.Format(CultureInfo.CurrentCulture, Resources.TrialNewProducts_1, _newStProducts);
                }

                layoutGroupTrial.SetVisibility(Licensing.IsTrialActive);
                // The warning shows only when published plus new products is strictly greater than
                // the trial maximum; reaching the maximum exactly shows no warning.
                lcCategoriesExceeded.SetVisibility(Licensing.IsTrialActive && (_publishedStProducts + _newStProducts) > Licensing.MaxTrialProducts);
                lblCategoriesExceeded.ForeColor = STUserLookAndFeel.CriticalColor;
                softwareUpdateGroup.DisableAddNewUpdatesRadioButton();
                // ConfigureAwait(true) returns to the UI thread, which the focus calls after it
                // need.
                await runAsSettings.InitializeAsync(_schedulingCredentials, null, null, schedulePicker)
                    .ConfigureAwait(true);
                // With no stored credential the password field gets focus so the user can type it;
                // otherwise OK is focused so the dialog can be accepted at once.
                if (_schedulingCredentials.RunAsCredential == null)
                {
                    runAsSettings.SetPasswordFocus();
                    runAsSettings.Focus();
                }
                else
                {
                    btnOK.Focus();
                }
            }
            finally
            {
                // Passing true stops the busy indicator, whether setup finished or threw.
                ToggleUIWhileLoading(true);
            }
        }

        /// <summary>
        /// Sets the form icon and a 16-pixel warning image on the trial-limit row.
        /// </summary>
        protected override void SetResources()
        {
            SetIcon(Icons.Publish);
            lcCategoriesExceeded.SetImage(SvgImages.AlertWarning, 16);
        }

        /// <summary>
        /// After cancel the busy indicator is no longer touched, because the form may already be
        /// closing.
        /// </summary>
        protected override void ToggleUIWhileLoading(Boolean enabled)
        {
            // Canceled comes from the base form.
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

        /// <summary>
        /// Builds the package list for the sideload dialog from catalog entries. For example, with
        /// missing items A, B and C, where A and B are in the catalog and C is not but has an
        /// original id, the list ends up as A's and B's catalog packages followed by a built
        /// package for C.
        /// </summary>
        private void OnBtnSideloadClick(Object sender, EventArgs e)
        {
            // Items whose own id is not in the catalog but which have an original id get a package
            // built from the original's info under the item's own id and title, so they can still
            // be sideloaded.
            var dropped = _downloadsMissing
                .Where(item =>
                    CatalogManager.GetPackageInfoById(item.Id) == null && item.OriginalId != Guid.Empty)
                .Select(customItem =>
                    new PackageInfo(customItem.Id, customItem.Title,
                        CatalogManager.GetPackageInfoById(customItem.OriginalId)))
                .ToList();
            // The join keeps only missing items whose id matches a catalog package. It runs after
            // the lookup above, so a package built from an original id is added to this list
            // rather than replacing an entry in it.
            var repository = _downloadsMissing
                .Join(
                    CatalogManager.Packages, item => item.Id, package => package.PackageId,
                    (item, package) => package).ToList();
            repository.AddRange(dropped);
            // The sideload dialog gets the settings and the open-settings action and is disposed
            // when it closes.
            using (var sideloadUpdates = new SideloadUpdates(repository, _openSettings,_settingsData))
            {
                // Any result other than OK leaves the missing lists, the label and the button
                // unchanged.
                if (sideloadUpdates.ShowDialog() == DialogResult.OK)
                {
                    var succesfulSideloads = sideloadUpdates.SuccessfulSideload;
                    // Only items named in the successful sideloads leave the missing list; failed
                    // or skipped ones stay and keep the button enabled.
                    _downloadsMissing = _downloadsMissing
                        .Where(item => succesfulSideloads.FirstOrDefault(dropItem => dropItem.Package.PackageId == item.Id) == null)
                        .ToList();
                    // Same filter as in the constructor, so the label count means the same thing
                    // before and after a sideload.
                    var offlineMode = _runDisconnected;
                    _updatesRequiringSideload = _downloadsMissing
                        .Where(item => item.DownloadMethod != DownloadMethod.Network || offlineMode).ToList();
                    lblMissingDownload.Text = String.Format(CultureInfo.CurrentCulture,
                        Resources.XPatchesNotAvailable_1, _updatesRequiringSideload.Count);
                    btnSideload.Enabled = _downloadsMissing.Any();
                }
            }
        }

        /// <summary>
        /// OK sets DialogResult only after every check passes; each failed check shows an error and
        /// leaves the dialog open.
        /// </summary>
        private async void OnOkClicked(Object sender, EventArgs e)
        {
            // Holding Control while clicking OK asks for a debug-only run; this is read before any
            // await so the key state is the one at the moment of the click.
            _debugOnly = ModifierKeys == Keys.Control;
            // VerifySettingsAsync appends its messages here; on failure they are written to the
            // log and then shown in one error dialog.
            var errorMessage = new StringBuilder();
            if (!(await runAsSettings.VerifySettingsAsync(errorMessage, CancellationToken.None).ConfigureAwait(true)))
            {
                String errorString = errorMessage.ToString();
                Logging.WriteLog(errorString);
                TaskDialog.ShowOkError(this, errorString);
                return;
            }

            // Each failed check below shows its error and returns, so later checks run only when
            // earlier ones pass.
            var schedule = schedulePicker.CreateSchedule();
            // Only a run-once schedule with a start time is checked against now; a run-now
            // schedule has no start time to test.
            if (schedule.IntervalType == IntervalType.None && schedule.StartBoundary != null &&
                schedule.StartBoundary < DateTime.Now)
            {
                TaskDialog.ShowOkError(this, Resources.TimeIsInThePast);
                return;
            }

            // Credentials are kept only after they verify, so Credentials keeps the values passed
            // in if a check fails before this point.
            _schedulingCredentials = runAsSettings.RunAsCredentials();
            // Offline publishing with content needs every installer on disk; with metadata only,
            // missing downloads do not block it.
            if (chkRunTaskOffline.Checked && !chkMetadataOnly.Checked)
            {
                // Intersecting with _downloadsMissing means items sideloaded since the dialog
                // opened no longer block; the Any filter then repeats the missing-download rules
                // on what is left.
                var unDownloadedItems = lstPublishList.Items.Cast<ScheduledItem>().Intersect(_downloadsMissing)
                    .Any(item => !item.IsDownloaded && !item.IsBundle && !item.IsDetectoid);
                if (unDownloadedItems)
                {
                    TaskDialog.ShowOkError(this, Resources.NotAllUpdatesAreDownloaded);
                    return;
                }
            }

            // Choosing all or new for the update group still needs a group to be picked.
            if ((softwareUpdateGroup.IsAllChecked || softwareUpdateGroup.IsNewChecked) && softwareUpdateGroup.SelectedGroup == null)
            {
                TaskDialog.ShowOkError(this, Resources.NoSoftwareUpdateGroupSelected);
                return;
            }

            // The WSUS connection is checked last, after the local checks, since it is the only
            // one that reaches the server.
            if (!await WsusConnectionFactory.EnsureConnectedAsync(_settingsData).ConfigureAwait(true))
            {
                TaskDialog.ShowOkError(this, Resources.NoWsusConnection);
                return;
            }

            // Setting DialogResult closes the modal dialog. Cancel needs no handler because
            // btnCancel has DialogResult Cancel and is the form's CancelButton.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Toggles the layout item rather than the list control, so the layout reflows and the
        /// list's row collapses when it is hidden.
        /// </summary>
        private void OnShowHideDetailsClicked(Object sender, OpenLinkEventArgs e)
        {
            // Only Always and Never are handled; any other visibility leaves the list and the link
            // text as they are.
            switch (lcPublishList.Visibility)
            {
                case DevExpress.XtraLayout.Utils.LayoutVisibility.Always:
                    lcPublishList.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    linkShowHideDetails.Text = Resources.ShowDetails;
                    break;
                case DevExpress.XtraLayout.Utils.LayoutVisibility.Never:
                    lcPublishList.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    linkShowHideDetails.Text = Resources.HideDetails;
                    break;
            }
        }

        private void OnSyncWarningLinkClicked(Object sender, OpenLinkEventArgs e)
        {
            // Shows the stored warnings in their own modal dialog, which is disposed when it
            // closes.
            using (var form = new SyncWarnings(_syncWarnings))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip created in InitializeComponent.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            // The designer container is disposed after the base form, and only on an explicit
            // dispose, not from a finalizer.
            base.Dispose(disposing);
            if (disposing)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Designer code. It creates every control and layout item, wires the sideload, OK, details
        /// and sync-warning handlers, and places the items inside BeginInit/EndInit and a suspended
        /// layout so they are arranged in one pass. Texts come from the resources, including the
        /// lblUpdateDetails format string that the constructor formats.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(OnetimePublish));
            listView1 = new System.Windows.Forms.ListView();
            toolTip = new System.Windows.Forms.ToolTip(components);
            lcOnetimePublish = new STLayoutControl();
            btnSideload = new STSimpleButton();
            lblMissingDownload = new STLabel();
            softwareUpdateGroup = new SoftwareUpdateGroupSelector();
            btnOK = new STSimpleButton();
            btnCancel = new STSimpleButton();
            lnkSyncWarning = new STLinkLabel();
            lblCategoriesExceeded = new STLabel();
            lblTrialNewProducts = new STLabel();
            lblTrialProductsPublished = new STLabel();
            lblTrialMaxProducts = new STLabel();
            chkSynchronize = new STCheckBox();
            chkAcceptRevisions = new STCheckBox();
            chkMetadataOnly = new STCheckBox();
            chkRunTaskOffline = new STCheckBox();
            lstPublishList = new DevExpress.XtraEditors.ListBoxControl();
            linkShowHideDetails = new STLinkLabel();
            lblUpdateDetails = new STLabel();
            schedulePicker = new SchedulePicker();
            runAsSettings = new RunAsSettings();
            layoutGroupOnetimePublish = new STLayoutControlGroup();
            lcUpdateDetails = new DevExpress.XtraLayout.LayoutControlItem();
            lcShowHideDetails = new DevExpress.XtraLayout.LayoutControlItem();
            lcPublishList = new DevExpress.XtraLayout.LayoutControlItem();
            layoutGroupPublicationOptions = new STLayoutControlGroup();
            lcRunTaskOffline = new DevExpress.XtraLayout.LayoutControlItem();
            lcMetadataOnly = new DevExpress.XtraLayout.LayoutControlItem();
            lcAcceptRevisions = new DevExpress.XtraLayout.LayoutControlItem();
            lcSynchronize = new DevExpress.XtraLayout.LayoutControlItem();
            lcSoftwareUpdateGroup = new DevExpress.XtraLayout.LayoutControlItem();
            layoutGroupTrial = new STLayoutControlGroup();
            lcTrialMaxProducts = new DevExpress.XtraLayout.LayoutControlItem();
            lcTrialProductsPublished = new DevExpress.XtraLayout.LayoutControlItem();
            lcTrialNewProducts = new DevExpress.XtraLayout.LayoutControlItem();
            lcCategoriesExceeded = new DevExpress.XtraLayout.LayoutControlItem();
            lcSyncWarning = new DevExpress.XtraLayout.LayoutControlItem();
            lcCancel = new DevExpress.XtraLayout.LayoutControlItem();
            lcOk = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcLblMissingDownload = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcRunAsSettings = new DevExpress.XtraLayout.LayoutControlItem();
            layoutGroupSchedule = new STLayoutControlGroup();
            lcSchedulePicker = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnSideload = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            stLabel1 = new STLabel();
            ((System.ComponentModel.ISupportInitialize)lcOnetimePublish).BeginInit();
            lcOnetimePublish.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lnkSyncWarning.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkSynchronize.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkAcceptRevisions.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkMetadataOnly.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkRunTaskOffline.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lstPublishList).BeginInit();
            ((System.ComponentModel.ISupportInitialize)linkShowHideDetails.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupOnetimePublish).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcUpdateDetails).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcShowHideDetails).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcPublishList).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPublicationOptions).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcRunTaskOffline).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcMetadataOnly).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcAcceptRevisions).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcSynchronize).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcSoftwareUpdateGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupTrial).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTrialMaxProducts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTrialProductsPublished).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTrialNewProducts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcCategoriesExceeded).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcSyncWarning).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcCancel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcOk).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblMissingDownload).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcRunAsSettings).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupSchedule).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcSchedulePicker).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnSideload).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem3).BeginInit();
            SuspendLayout();
            // 
            // listView1
            // 
            resources.ApplyResources(listView1, "listView1");
            listView1.HideSelection = false;
            listView1.Name = "listView1";
            listView1.UseCompatibleStateImageBehavior = false;
            // 
            // lcOnetimePublish
            // 
            lcOnetimePublish.AllowCustomization = false;
            lcOnetimePublish.Controls.Add(btnSideload);
            lcOnetimePublish.Controls.Add(lblMissingDownload);
            lcOnetimePublish.Controls.Add(softwareUpdateGroup);
            lcOnetimePublish.Controls.Add(btnOK);
            lcOnetimePublish.Controls.Add(btnCancel);
            lcOnetimePublish.Controls.Add(lnkSyncWarning);
            lcOnetimePublish.Controls.Add(lblCategoriesExceeded);
            lcOnetimePublish.Controls.Add(lblTrialNewProducts);
            lcOnetimePublish.Controls.Add(lblTrialProductsPublished);
            lcOnetimePublish.Controls.Add(lblTrialMaxProducts);
            lcOnetimePublish.Controls.Add(chkSynchronize);
            lcOnetimePublish.Controls.Add(chkAcceptRevisions);
            lcOnetimePublish.Controls.Add(chkMetadataOnly);
            lcOnetimePublish.Controls.Add(chkRunTaskOffline);
            lcOnetimePublish.Controls.Add(lstPublishList);
            lcOnetimePublish.Controls.Add(linkShowHideDetails);
            lcOnetimePublish.Controls.Add(lblUpdateDetails);
            lcOnetimePublish.Controls.Add(schedulePicker);
            lcOnetimePublish.Controls.Add(runAsSettings);
            resources.ApplyResources(lcOnetimePublish, "lcOnetimePublish");
            lcOnetimePublish.Name = "lcOnetimePublish";
            lcOnetimePublish.OptionsView.UseDefaultDragAndDropRendering = false;
            lcOnetimePublish.Root = layoutGroupOnetimePublish;
            // 
            // btnSideload
            // 
            btnSideload.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnSideload, "btnSideload");
            btnSideload.Name = "btnSideload";
            btnSideload.StyleController = lcOnetimePublish;
            btnSideload.Click += OnBtnSideloadClick;
            // 
            // lblMissingDownload
            // 
            resources.ApplyResources(lblMissingDownload, "lblMissingDownload");
            lblMissingDownload.Name = "lblMissingDownload";
            lblMissingDownload.StyleController = lcOnetimePublish;
            // 
            // softwareUpdateGroup
            // 
            resources.ApplyResources(softwareUpdateGroup, "softwareUpdateGroup");
            softwareUpdateGroup.IsAllChecked = false;
            softwareUpdateGroup.IsDoNotChecked = true;
            softwareUpdateGroup.IsNewChecked = false;
            softwareUpdateGroup.Name = "softwareUpdateGroup";
            // 
            // btnOK
            // 
            btnOK.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.StyleController = lcOnetimePublish;
            btnOK.Click += OnOkClicked;
            // 
            // btnCancel
            // 
            btnCancel.AutoWidthInLayoutControl = true;
            btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.StyleController = lcOnetimePublish;
            // 
            // lnkSyncWarning
            // 
            lnkSyncWarning.CausesValidation = false;
            resources.ApplyResources(lnkSyncWarning, "lnkSyncWarning");
            lnkSyncWarning.Name = "lnkSyncWarning";
            lnkSyncWarning.Properties.BorderStyle = BorderStyles.NoBorder;
            lnkSyncWarning.Properties.ReadOnly = true;
            lnkSyncWarning.StyleController = lcOnetimePublish;
            lnkSyncWarning.OpenLink += OnSyncWarningLinkClicked;
            // 
            // lblCategoriesExceeded
            // 
            resources.ApplyResources(lblCategoriesExceeded, "lblCategoriesExceeded");
            lblCategoriesExceeded.Name = "lblCategoriesExceeded";
            lblCategoriesExceeded.StyleController = lcOnetimePublish;
            // 
            // lblTrialNewProducts
            // 
            resources.ApplyResources(lblTrialNewProducts, "lblTrialNewProducts");
            lblTrialNewProducts.Name = "lblTrialNewProducts";
            lblTrialNewProducts.StyleController = lcOnetimePublish;
            // 
            // lblTrialProductsPublished
            // 
            resources.ApplyResources(lblTrialProductsPublished, "lblTrialProductsPublished");
            lblTrialProductsPublished.Name = "lblTrialProductsPublished";
            lblTrialProductsPublished.StyleController = lcOnetimePublish;
            // 
            // lblTrialMaxProducts
            // 
            resources.ApplyResources(lblTrialMaxProducts, "lblTrialMaxProducts");
            lblTrialMaxProducts.Name = "lblTrialMaxProducts";
            lblTrialMaxProducts.StyleController = lcOnetimePublish;
            // 
            // chkSynchronize
            // 
            chkSynchronize.AutoSizeInLayoutControl = true;
            chkSynchronize.CausesValidation = false;
            resources.ApplyResources(chkSynchronize, "chkSynchronize");
            chkSynchronize.Name = "chkSynchronize";
            chkSynchronize.Properties.AccessibleRole = AccessibleRole.CheckButton;
            chkSynchronize.Properties.AutoWidth = true;
            chkSynchronize.Properties.Caption = resources.GetString("chkSynchronize.Properties.Caption");
            chkSynchronize.StyleController = lcOnetimePublish;
            // 
            // chkAcceptRevisions
            // 
            chkAcceptRevisions.AutoSizeInLayoutControl = true;
            chkAcceptRevisions.CausesValidation = false;
            resources.ApplyResources(chkAcceptRevisions, "chkAcceptRevisions");
            chkAcceptRevisions.Name = "chkAcceptRevisions";
            chkAcceptRevisions.Properties.AccessibleRole = AccessibleRole.CheckButton;
            chkAcceptRevisions.Properties.AutoWidth = true;
            chkAcceptRevisions.Properties.Caption = resources.GetString("chkAcceptRevisions.Properties.Caption");
            chkAcceptRevisions.StyleController = lcOnetimePublish;
            // 
            // chkMetadataOnly
            // 
            chkMetadataOnly.AutoSizeInLayoutControl = true;
            chkMetadataOnly.CausesValidation = false;
            resources.ApplyResources(chkMetadataOnly, "chkMetadataOnly");
            chkMetadataOnly.Name = "chkMetadataOnly";
            chkMetadataOnly.Properties.AccessibleRole = AccessibleRole.CheckButton;
            chkMetadataOnly.Properties.AutoWidth = true;
            chkMetadataOnly.Properties.Caption = resources.GetString("chkMetadataOnly.Properties.Caption");
            chkMetadataOnly.StyleController = lcOnetimePublish;
            // 
            // chkRunTaskOffline
            // 
            chkRunTaskOffline.AutoSizeInLayoutControl = true;
            chkRunTaskOffline.CausesValidation = false;
            resources.ApplyResources(chkRunTaskOffline, "chkRunTaskOffline");
            chkRunTaskOffline.Name = "chkRunTaskOffline";
            chkRunTaskOffline.Properties.AccessibleRole = AccessibleRole.CheckButton;
            chkRunTaskOffline.Properties.AutoWidth = true;
            chkRunTaskOffline.Properties.Caption = resources.GetString("chkRunTaskOffline.Properties.Caption");
            chkRunTaskOffline.StyleController = lcOnetimePublish;
            // 
            // lstPublishList
            // 
            lstPublishList.IncrementalSearch = true;
            resources.ApplyResources(lstPublishList, "lstPublishList");
            lstPublishList.Name = "lstPublishList";
            lstPublishList.StyleController = lcOnetimePublish;
            // 
            // linkShowHideDetails
            // 
            linkShowHideDetails.CausesValidation = false;
            resources.ApplyResources(linkShowHideDetails, "linkShowHideDetails");
            linkShowHideDetails.Name = "linkShowHideDetails";
            linkShowHideDetails.Properties.BorderStyle = BorderStyles.NoBorder;
            linkShowHideDetails.Properties.ReadOnly = true;
            linkShowHideDetails.StyleController = lcOnetimePublish;
            linkShowHideDetails.OpenLink += OnShowHideDetailsClicked;
            // 
            // lblUpdateDetails
            // 
            resources.ApplyResources(lblUpdateDetails, "lblUpdateDetails");
            lblUpdateDetails.Name = "lblUpdateDetails";
            lblUpdateDetails.StyleController = lcOnetimePublish;
            // 
            // schedulePicker
            // 
            resources.ApplyResources(schedulePicker, "schedulePicker");
            schedulePicker.Name = "schedulePicker";
            // 
            // runAsSettings
            // 
            resources.ApplyResources(runAsSettings, "runAsSettings");
            runAsSettings.Name = "runAsSettings";
            // 
            // layoutGroupOnetimePublish
            // 
            resources.ApplyResources(layoutGroupOnetimePublish, "layoutGroupOnetimePublish");
            layoutGroupOnetimePublish.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupOnetimePublish.GroupBordersVisible = false;
            layoutGroupOnetimePublish.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                lcUpdateDetails,
                lcShowHideDetails,
                lcPublishList,
                layoutGroupPublicationOptions,
                layoutGroupTrial,
                lcCategoriesExceeded,
                lcSyncWarning,
                lcCancel,
                lcOk,
                emptySpaceItem1,
                lcLblMissingDownload,
                emptySpaceItem2,
                lcRunAsSettings,
                layoutGroupSchedule,
                lcBtnSideload,
                emptySpaceItem3
            });
            layoutGroupOnetimePublish.Name = "layoutGroupOnetimePublish";
            layoutGroupOnetimePublish.Size = new Size(831, 706);
            layoutGroupOnetimePublish.TextVisible = false;
            // 
            // lcUpdateDetails
            // 
            lcUpdateDetails.Control = lblUpdateDetails;
            lcUpdateDetails.Location = new Point(0, 0);
            lcUpdateDetails.Name = "lcUpdateDetails";
            lcUpdateDetails.Size = new Size(161, 18);
            lcUpdateDetails.TextSize = new Size(0, 0);
            lcUpdateDetails.TextVisible = false;
            // 
            // lcShowHideDetails
            // 
            lcShowHideDetails.Control = linkShowHideDetails;
            lcShowHideDetails.Location = new Point(161, 0);
            lcShowHideDetails.MaxSize = new Size(0, 22);
            lcShowHideDetails.MinSize = new Size(65, 18);
            lcShowHideDetails.Name = "lcShowHideDetails";
            lcShowHideDetails.Size = new Size(650, 18);
            lcShowHideDetails.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            lcShowHideDetails.TextSize = new Size(0, 0);
            lcShowHideDetails.TextVisible = false;
            // 
            // lcPublishList
            // 
            lcPublishList.Control = lstPublishList;
            lcPublishList.Location = new Point(0, 18);
            lcPublishList.Name = "lcPublishList";
            lcPublishList.Size = new Size(811, 99);
            lcPublishList.TextSize = new Size(0, 0);
            lcPublishList.TextVisible = false;
            // 
            // layoutGroupPublicationOptions
            // 
            resources.ApplyResources(layoutGroupPublicationOptions, "layoutGroupPublicationOptions");
            layoutGroupPublicationOptions.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                lcRunTaskOffline,
                lcMetadataOnly,
                lcAcceptRevisions,
                lcSynchronize,
                lcSoftwareUpdateGroup
            });
            layoutGroupPublicationOptions.Location = new Point(0, 367);
            layoutGroupPublicationOptions.Name = "layoutGroupPublicationOptions";
            layoutGroupPublicationOptions.Size = new Size(811, 169);
            // 
            // lcRunTaskOffline
            // 
            lcRunTaskOffline.Control = chkRunTaskOffline;
            lcRunTaskOffline.Location = new Point(0, 0);
            lcRunTaskOffline.Name = "lcRunTaskOffline";
            lcRunTaskOffline.Size = new Size(247, 24);
            lcRunTaskOffline.TextSize = new Size(0, 0);
            lcRunTaskOffline.TextVisible = false;
            // 
            // lcMetadataOnly
            // 
            lcMetadataOnly.Control = chkMetadataOnly;
            lcMetadataOnly.Location = new Point(0, 24);
            lcMetadataOnly.Name = "lcMetadataOnly";
            lcMetadataOnly.Size = new Size(247, 24);
            lcMetadataOnly.TextSize = new Size(0, 0);
            lcMetadataOnly.TextVisible = false;
            // 
            // lcAcceptRevisions
            // 
            lcAcceptRevisions.Control = chkAcceptRevisions;
            lcAcceptRevisions.Location = new Point(0, 48);
            lcAcceptRevisions.Name = "lcAcceptRevisions";
            lcAcceptRevisions.Size = new Size(247, 24);
            lcAcceptRevisions.TextSize = new Size(0, 0);
            lcAcceptRevisions.TextVisible = false;
            // 
            // lcSynchronize
            // 
            lcSynchronize.Control = chkSynchronize;
            lcSynchronize.Location = new Point(0, 72);
            lcSynchronize.Name = "lcSynchronize";
            lcSynchronize.Size = new Size(247, 52);
            lcSynchronize.TextSize = new Size(0, 0);
            lcSynchronize.TextVisible = false;
            // 
            // lcSoftwareUpdateGroup
            // 
            lcSoftwareUpdateGroup.Control = softwareUpdateGroup;
            lcSoftwareUpdateGroup.Location = new Point(247, 0);
            lcSoftwareUpdateGroup.Name = "lcSoftwareUpdateGroup";
            lcSoftwareUpdateGroup.Size = new Size(540, 124);
            lcSoftwareUpdateGroup.TextSize = new Size(0, 0);
            lcSoftwareUpdateGroup.TextVisible = false;
            // 
            // layoutGroupTrial
            // 
            resources.ApplyResources(layoutGroupTrial, "layoutGroupTrial");
            layoutGroupTrial.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            layoutGroupTrial.GroupBordersVisible = false;
            layoutGroupTrial.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                lcTrialMaxProducts,
                lcTrialProductsPublished,
                lcTrialNewProducts
            });
            layoutGroupTrial.Location = new Point(0, 573);
            layoutGroupTrial.Name = "layoutGroupTrial";
            layoutGroupTrial.Size = new Size(811, 51);
            // 
            // lcTrialMaxProducts
            // 
            lcTrialMaxProducts.Control = lblTrialMaxProducts;
            lcTrialMaxProducts.Location = new Point(0, 0);
            lcTrialMaxProducts.Name = "lcTrialMaxProducts";
            lcTrialMaxProducts.Size = new Size(811, 17);
            lcTrialMaxProducts.TextSize = new Size(0, 0);
            lcTrialMaxProducts.TextVisible = false;
            // 
            // lcTrialProductsPublished
            // 
            lcTrialProductsPublished.Control = lblTrialProductsPublished;
            lcTrialProductsPublished.Location = new Point(0, 17);
            lcTrialProductsPublished.Name = "lcTrialProductsPublished";
            lcTrialProductsPublished.Size = new Size(811, 17);
            lcTrialProductsPublished.TextSize = new Size(0, 0);
            lcTrialProductsPublished.TextVisible = false;
            // 
            // lcTrialNewProducts
            // 
            lcTrialNewProducts.Control = lblTrialNewProducts;
            lcTrialNewProducts.Location = new Point(0, 34);
            lcTrialNewProducts.Name = "lcTrialNewProducts";
            lcTrialNewProducts.Size = new Size(811, 17);
            lcTrialNewProducts.TextSize = new Size(0, 0);
            lcTrialNewProducts.TextVisible = false;
            // 
            // lcCategoriesExceeded
            // 
            lcCategoriesExceeded.Control = lblCategoriesExceeded;
            lcCategoriesExceeded.Location = new Point(0, 624);
            lcCategoriesExceeded.Name = "lcCategoriesExceeded";
            lcCategoriesExceeded.Size = new Size(811, 17);
            lcCategoriesExceeded.TextSize = new Size(0, 0);
            lcCategoriesExceeded.TextVisible = false;
            // 
            // lcSyncWarning
            // 
            lcSyncWarning.Control = lnkSyncWarning;
            lcSyncWarning.Location = new Point(0, 641);
            lcSyncWarning.MaxSize = new Size(0, 22);
            lcSyncWarning.MinSize = new Size(338, 18);
            lcSyncWarning.Name = "lcSyncWarning";
            lcSyncWarning.Size = new Size(811, 18);
            lcSyncWarning.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            lcSyncWarning.TextSize = new Size(0, 0);
            lcSyncWarning.TextVisible = false;
            // 
            // lcCancel
            // 
            lcCancel.Control = btnCancel;
            resources.ApplyResources(lcCancel, "lcCancel");
            lcCancel.Location = new Point(732, 659);
            lcCancel.Name = "lcCancel";
            lcCancel.Size = new Size(79, 27);
            lcCancel.TextSize = new Size(0, 0);
            lcCancel.TextVisible = false;
            // 
            // lcOk
            // 
            lcOk.Control = btnOK;
            resources.ApplyResources(lcOk, "lcOk");
            lcOk.Location = new Point(653, 659);
            lcOk.Name = "lcOk";
            lcOk.Size = new Size(79, 27);
            lcOk.TextSize = new Size(0, 0);
            lcOk.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new Point(0, 659);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new Size(653, 27);
            emptySpaceItem1.TextSize = new Size(0, 0);
            // 
            // lcLblMissingDownload
            // 
            lcLblMissingDownload.Control = lblMissingDownload;
            lcLblMissingDownload.Location = new Point(0, 536);
            lcLblMissingDownload.Name = "lcLblMissingDownload";
            lcLblMissingDownload.Size = new Size(704, 27);
            lcLblMissingDownload.TextSize = new Size(0, 0);
            lcLblMissingDownload.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new Point(0, 563);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new Size(811, 10);
            emptySpaceItem2.TextSize = new Size(0, 0);
            // 
            // lcRunAsSettings
            // 
            lcRunAsSettings.Control = runAsSettings;
            lcRunAsSettings.Location = new Point(415, 117);
            lcRunAsSettings.Name = "lcRunAsSettings";
            lcRunAsSettings.Size = new Size(396, 250);
            lcRunAsSettings.TextSize = new Size(0, 0);
            lcRunAsSettings.TextVisible = false;
            // 
            // layoutGroupSchedule
            // 
            resources.ApplyResources(layoutGroupSchedule, "layoutGroupSchedule");
            layoutGroupSchedule.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                lcSchedulePicker
            });
            layoutGroupSchedule.Location = new Point(0, 117);
            layoutGroupSchedule.Name = "layoutGroupSchedule";
            layoutGroupSchedule.Size = new Size(415, 250);
            // 
            // lcSchedulePicker
            // 
            lcSchedulePicker.Control = schedulePicker;
            lcSchedulePicker.Location = new Point(0, 0);
            lcSchedulePicker.Name = "lcSchedulePicker";
            lcSchedulePicker.Size = new Size(391, 205);
            lcSchedulePicker.TextSize = new Size(0, 0);
            lcSchedulePicker.TextVisible = false;
            lcSchedulePicker.TrimClientAreaToControl = false;
            // 
            // lcBtnSideload
            // 
            lcBtnSideload.Control = btnSideload;
            resources.ApplyResources(lcBtnSideload, "lcBtnSideload");
            lcBtnSideload.Location = new Point(717, 536);
            lcBtnSideload.Name = "lcBtnSideload";
            lcBtnSideload.Size = new Size(94, 27);
            lcBtnSideload.TextSize = new Size(0, 0);
            lcBtnSideload.TextVisible = false;
            lcBtnSideload.TrimClientAreaToControl = false;
            // 
            // emptySpaceItem3
            // 
            emptySpaceItem3.AllowHotTrack = false;
            emptySpaceItem3.Location = new Point(704, 536);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Size = new Size(13, 27);
            emptySpaceItem3.TextSize = new Size(0, 0);
            // 
            // stLabel1
            // 
            resources.ApplyResources(stLabel1, "stLabel1");
            stLabel1.Name = "stLabel1";
            stLabel1.StyleController = lcOnetimePublish;
            // 
            // OnetimePublish
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(lcOnetimePublish);
            IconOptions.ShowIcon = false;
            Name = "OnetimePublish";
            SizeGripStyle = SizeGripStyle.Show;
            ((System.ComponentModel.ISupportInitialize)lcOnetimePublish).EndInit();
            lcOnetimePublish.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lnkSyncWarning.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkSynchronize.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkAcceptRevisions.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkMetadataOnly.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkRunTaskOffline.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lstPublishList).EndInit();
            ((System.ComponentModel.ISupportInitialize)linkShowHideDetails.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupOnetimePublish).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcUpdateDetails).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcShowHideDetails).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcPublishList).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPublicationOptions).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcRunTaskOffline).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcMetadataOnly).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcAcceptRevisions).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcSynchronize).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcSoftwareUpdateGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupTrial).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTrialMaxProducts).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTrialProductsPublished).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTrialNewProducts).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcCategoriesExceeded).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcSyncWarning).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcCancel).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcOk).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblMissingDownload).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcRunAsSettings).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupSchedule).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcSchedulePicker).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnSideload).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem3).EndInit();
            ResumeLayout(false);
        }
    }
}
