/*
 * Downloads a caller-supplied list of update packages one at a time and shows each package's
 * progress and outcome as a row in a grid. OnLoadAsync builds one queued row per package, opens
 * the catalog and starts StartOrResumeDownloadsAsync. That loop rebuilds each package from catalog
 * XML and hands it to DownloadAsync, whose progress handler writes into the shared _currentItem
 * and _finalStatus fields. The Stop button only raises a flag that is checked once the current
 * package finishes. If packages remain, the button turns into Resume, which advances the index and
 * re-enters the loop. Closing the form cancels the shared token source, which interrupts the
 * running download and ends the loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Controls the routine for downloading Stable Updates.
    /// </summary>
    public sealed class DownloadUpdates : STForm
    {
        /// <summary>
        /// Supplied by the caller; OnLoadAsync turns each entry into one grid row, in the same
        /// order.
        /// </summary>
        private readonly IReadOnlyCollection<PackageInfo> _packagesToDownload;
        private readonly SettingsData _settingsData;
        /// <summary>
        /// Created in the constructor, then cancelled, disposed and set to null in OnFormClosing,
        /// so the download loop checks for null as well as for cancellation.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private CatalogAccessor _catalogAccessor;
        /// <summary>
        /// Index of the row being processed. The loop exits without moving past a finished row when
        /// stopped, so Resume increments it first.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Row that DownloadProgressHandler writes percentages into; reassigned at the start of
        /// each loop iteration.
        /// </summary>
        private DownloadItem _currentItem;
        private PackageDownloader _downloader;
        private BindingList<DownloadItem> _downloadItems;
        /// <summary>
        /// Outcome text of the current package. It is reset to empty per item and filled by the
        /// progress handler or an error path. DownloadsAreInProgress reads empty as unfinished, and
        /// RowCellStyle highlights the cell whose text equals it.
        /// </summary>
        private string _finalStatus;
        /// <summary>
        /// Last percentage shown for the current item, reset to 0 per item so the 5-point throttle
        /// starts fresh.
        /// </summary>
        private int _lastProgressPercentage;
        /// <summary>
        /// Set by the Stop click and read only after the current item ends, so a running download
        /// is never interrupted by it.
        /// </summary>
        private bool _stopping;
        private IContainer components;
        private SyncBindingSource downloadItemBindingSource;
        private STLayoutControl lcDownloadUpdates;
        private STLayoutControlGroup layoutGroupDownloadUpdates;
        private STGridControl gcDownloadUpdates;
        private STGridView gvDownloadUpdates;
        private LayoutControlItem lcGcDownloadUpdates;
        private STSimpleButton btnClose;
        private LayoutControlItem lcBtnClose;
        private STSimpleButton btnStop;
        private LayoutControlItem lcBtnStop;
        private EmptySpaceItem emptySpaceItem1;
        private GridColumn colTitle;
        private GridColumn colStatus;
        private GridColumn colSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadUpdates"/> class.
        /// </summary>
        /// <param name="settingsData">The settings.</param>
        /// <param name="packagesToDownload">The update packages to be downloaded.</param>
        public DownloadUpdates(SettingsData settingsData, IReadOnlyCollection<PackageInfo> packagesToDownload)
        {
            // Must run first: the grid, buttons and binding source used below and in later
            // handlers are created here.
            InitializeComponent();

            _settingsData = settingsData;
            _packagesToDownload = packagesToDownload;
            _cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Gets a value indicating whether there are downloads in progress.
        /// </summary>
        /// <value>
        /// <c>true</c> if downloads are in progress; otherwise, <c>false</c>.
        /// </value>
        public bool DownloadsAreInProgress
        {
            get
            {
                // If there still are remaining packages to be downloaded or the current one
                // hasn't completed, there still are downloads in progress.
                return _currentItem != _downloadItems.Last() || string.IsNullOrEmpty(_finalStatus);
            }
        }

        /// <summary>
        /// Loads the layout.
        /// </summary>
        protected override void LoadLayout()
        {
            gcDownloadUpdates.SetDefaultAppearance();
        }

        /// <summary>
        /// Creates the controller and the update list.
        /// </summary>
        /// <returns></returns>
        protected override async Task OnLoadAsync()
        {
            // One downloader serves every package; its progress event is attached and detached
            // around each download in DownloadAsync.
            _downloader = new PackageDownloader(_settingsData.DataFilesLocation, _settingsData.LocalSourceFolder,
                DownloaderMode.AutoRetryNetworkFailure);

            _downloadItems = new BindingList<DownloadItem>();

            foreach (var package in _packagesToDownload)
            {
                // Every row starts with the queued status until the loop reaches it.
                _downloadItems.Add(new DownloadItem(package, Properties.Resources.Queued));
            }

            downloadItemBindingSource.DataSource = _downloadItems;

            // When the catalog cannot be opened, Initialize reports it and disables Stop, and no
            // download starts.
            if (Initialize())
            {
                await StartOrResumeDownloadsAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Best-fits the downloads columns.
        /// </summary>
        /// <returns></returns>
        protected override Task OnShownAsync()
        {
            gcDownloadUpdates.BestFitColumns();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sets the resources.
        /// </summary>
        protected override void SetResources()
        {
            SetIcon(Branding.Icons.Product);

            btnStop.Text = Properties.Resources.Stop;

            // We need to refresh the text color on the error column, otherwise it will stay with the theme
            // selected when it was loaded.
            var condition = (FormatConditionRuleValue) gvDownloadUpdates.FormatRules.First().Rule;
            condition.Appearance.BackColor = STUserLookAndFeel.CriticalColor;
            // The text colour is derived from the new background so it stays readable.
            condition.Appearance.ForeColor = condition.Appearance.BackColor.GetContrastColor();
        }

        /// <summary>
        /// Deletes only the files directly in the folder, then the folder itself. If a subfolder
        /// remains, Directory.Delete throws IOException, which is swallowed like any other
        /// IOException here.
        /// </summary>
        private static void DeleteDirectory(string targetDirectory)
        {
            try
            {
                // Delete any remaining file in the directory.
                foreach (string file in Directory.GetFiles(targetDirectory))
                {
                    // Resets attributes such as read-only so that File.Delete doesn't reject the
                    // file.
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }

                Directory.Delete(targetDirectory);
            }
            catch (IOException)
            {
                // Not a problem if we can't delete the directory, just leaving it around in
                // case the user is still waiting for some file inside it. This should generally
                // be either an environment error (can't write to the temporary folder) or
                // a corrupted update file.
            }
        }

        /// <summary>
        /// Starts downloading the update package
        /// </summary>
        /// <param name="package">The package containing the required information.</param>
        /// <param name="cacheId">The cacheId.</param>
        /// <param name="downloadableItemIndex">Index of the item in the grid.</param>
        private async Task DownloadAsync(SoftwareDistributionPackage package, Guid cacheId, int downloadableItemIndex)
        {
            // Only the first installable item's original source file determines the path that is
            // checked and later cleaned up.
            var fileName = package.InstallableItems[0].OriginalSourceFile.FileName;
            var downloadPath = Path.Combine(_downloader.DownloadPath(package), fileName);
            var file = new FileInfo(downloadPath);

            // A locked existing file skips the download entirely, and because this returns before
            // the try block, the folder cleanup in finally does not run.
            if (file.Exists && file.IsFileLocked(false))
            {
                _finalStatus = Properties.Resources.FileInUse;
                return;
            }

            try
            {
                // The handler is attached only for this call and removed in finally, so repeated
                // downloads never stack handlers.
                _downloader.DownloadAndVerifyPackageProgress += DownloadProgressHandler;
                // A false result is only logged; the row's status still comes from whatever the
                // progress handler stored in _finalStatus. ConfigureAwait(true) resumes on the UI
                // thread, so the grid updates below stay on it.
                if (!await _downloader.DownloadAndVerifySourceAsync(package, cacheId, false, null, _cancellationTokenSource.Token).ConfigureAwait(true))
                {
                    Logging.WriteLog(Properties.Resources.DownloadAndVerifyFailed_1, package.Title);
                }
            }
            catch (Exception exc)
            {
                if (exc.IsCritical())
                {
                    throw;
                }

                Logging.WriteLog(Properties.Resources.ExceptionMessage_3, exc.GetType(), exc.Message, downloadPath);

                // The exception text becomes the row's outcome and is highlighted by RowCellStyle,
                // because the cell text then equals _finalStatus.
                _finalStatus = exc.Message;
                gvDownloadUpdates.RefreshRowCell(downloadableItemIndex, colStatus);

                // File-system and access errors end only this package, and the loop moves on.
                // Other exceptions propagate to the catch in StartOrResumeDownloadsAsync, which
                // records them as the row status.
                switch (exc)
                {
                    case DirectoryNotFoundException _:
                    case UnauthorizedAccessException _:
                    case IOException _:
                        return;
                    default:
                        throw;
                }
            }
            finally
            {
                if (_downloader != null)
                {
                    _downloader.DownloadAndVerifyPackageProgress -= DownloadProgressHandler;
                }

                // This cleanup runs after success and failure alike, whenever the try block was
                // entered.
                var downloadFolder = Path.GetDirectoryName(downloadPath);

                // Clean up the download folder.
                if (!string.IsNullOrEmpty(downloadFolder) && Directory.Exists(downloadFolder))
                {
                    DeleteDirectory(downloadFolder);
                }
            }
        }

        /// <summary>
        /// Checks run in order: cache hits settle the outcome immediately, then throttled
        /// intermediate progress, then the final 100% report.
        /// </summary>
        private void DownloadProgressHandler(object sender, DownloadAndVerifyPackageProgressEventArgs e)
        {
            if (e.FoundInCache && !e.VerifiedHash)
            {
                _finalStatus = Properties.Resources.FileDigestMismatch;
                return;
            }

            if (e.FoundInCache && e.VerifiedHash)
            {
                _finalStatus = Properties.Resources.DownloadedAndVerified;
                return;
            }

            // Example: with the last shown value at 0, a report of 3 is ignored, 7 is shown and
            // stored, 11 is ignored, and 12 is shown.
            if (!e.FoundInCache && e.ProgressPercentage != 100 && e.ProgressPercentage - _lastProgressPercentage >= 5)
            {
                _lastProgressPercentage = e.ProgressPercentage;
                var message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ProgressPercent_1, e.ProgressPercentage);
                _currentItem.Status = message;
                // ResetItem makes the grid repaint this row with the new percentage text.
                downloadItemBindingSource.ResetItem(_currentIndex);
                return;
            }

            // A 100% report carries the outcome of the download, which becomes the row's final
            // status; empty ErrorDetails means the package was downloaded and verified.
            if (e.ProgressPercentage == 100)
            {
                _finalStatus = string.IsNullOrEmpty(e.ErrorDetails) ? Properties.Resources.DownloadedAndVerified : e.ErrorDetails;
            }
        }

        /// <summary>
        /// Configures the button Stop
        /// </summary>
        private void EnableStopOrResume()
        {
            _stopping = false;

            // Example: with 4 rows, stopping after index 1 gives 2 < 4, so Resume is offered.
            // After index 3, 4 < 4 fails, so Stop is disabled and focus moves to Close.
            if (_currentIndex + 1 < _downloadItems.Count)
            {
                btnStop.Enabled = true;
                btnStop.Text = Properties.Resources.Resume;
                btnStop.Focus();
            }
            else
            {
                btnStop.Enabled = false;
                btnStop.Text = Properties.Resources.Stop;
                btnClose.Focus();
            }
        }

        /// <summary>
        /// Initializes all data necessary for the controller run.
        /// </summary>
        private bool Initialize()
        {
            btnStop.Enabled = true;

            try
            {
                // Opened once and reused for every package, including resumed ones.
                _catalogAccessor = new CatalogAccessor(_settingsData.CatalogFilePath);
            }
            catch (Exception exc)
            {
                if (exc.IsCritical())
                {
                    throw;
                }

                TaskDialog.ShowOkError(this, Properties.Resources.ErrorAccessingCatalog);
                Logging.WriteLog(Properties.Resources.ErrorAccessingCatalog);
                Logging.WriteLog(Properties.Resources.ExceptionMessage_3, exc.GetType(), exc.Message, exc.InnerException?.Message);
                // Disabling Stop prevents a Resume attempt without a catalog.
                btnStop.Enabled = false;
                return false;
            }

            gvDownloadUpdates.RefreshData();
            return true;
        }

        private async void OnBtnStopClick(object sender, EventArgs e)
        {
            // The mode is chosen from the button text, which EnableStopOrResume sets to Resume
            // only when rows remain.
            if (btnStop.Text == Properties.Resources.Resume)
            {
                // The loop stopped on the row it had just finished, so advance past it before
                // restarting.
                _currentIndex++;
                await StartOrResumeDownloadsAsync().ConfigureAwait(false);
            }
            else
            {
                // Only a flag is set: the current download runs to completion, and the loop exits
                // afterwards.
                btnStop.Text = Properties.Resources.Stopping;
                btnStop.Enabled = false;
                _stopping = true;
            }
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (_cancellationTokenSource == null)
            {
                return;
            }

            // Cancelling interrupts the running download. Setting the field to null makes the loop
            // exit and makes later calls of this handler, and Dispose, skip the source.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        private void RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (!(sender is GridView view))
            {
                return;
            }

            // Only the status cell is styled; title and source cells keep their default look.
            if (e.Column.FieldName != colStatus.FieldName)
            {
                return;
            }

            // The displayed text is compared, so a row is highlighted only while its status
            // matches the current outcome string.
            var statusColumn = view.GetRowCellDisplayText(e.RowHandle, colStatus);

            // There may be other status when DownloadAndVerifySourceAsync throws.
            if (statusColumn != _finalStatus || statusColumn == Properties.Resources.DownloadedAndVerified)
            {
                return;
            }

            e.Appearance.BackColor = STUserLookAndFeel.CriticalColor;
            e.Appearance.ForeColor = e.Appearance.BackColor.GetContrastColor();
        }

        /// <summary>
        /// Starts the downloads for the update list.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Design", "CA1031:Do not catch general exception types",
            Justification = "The task must continue downloading the remaining files after an error.")]
        private async Task StartOrResumeDownloadsAsync()
        {
            // Start is the default operation and the end of a resume operation.
            while (_currentIndex < _downloadItems.Count)
            {
                // Stops before starting another package once the form has closed or the download
                // was cancelled.
                if (_cancellationTokenSource == null || _cancellationTokenSource.Token.IsCancellationRequested)
                {
                    break;
                }

                try
                {
                    _currentItem = _downloadItems[_currentIndex];
                    // Reset per item so DownloadsAreInProgress and RowCellStyle see "no outcome
                    // yet" until the handler or a catch fills it in.
                    _finalStatus = string.Empty;
                    _lastProgressPercentage = 0;

                    // We need to recreate the package in case we are resuming a download
                    // (and we will never know whether a package is new or a resume).
                    var publicationContents = CatalogManager.GetPublishingContent(_currentItem.CatalogId, _currentItem.PackageId, _catalogAccessor);

                    // Thrown inside the try so the catch below records it as this row's status,
                    // and the loop continues with the next row.
                    if (publicationContents[_currentItem.PackageId] == null)
                    {
                        throw new InvalidDataException(Properties.Resources.ErrorRetrievingSdp);
                    }

                    var package = PackageParser.CreateSoftwareDistributionPackage(publicationContents[_currentItem.PackageId].SdpXml);

                    // The row picks up details from the same first installable file that
                    // DownloadAsync uses for its path.
                    _currentItem.SetFileDetails(package.InstallableItems[0].OriginalSourceFile);
                    _currentItem.Status = Properties.Resources.Downloading;
                    Logging.WriteLog(Properties.Resources.DownloadingUpdate_2, _currentItem.Title, _currentItem.Source);

                    downloadItemBindingSource.ResetItem(_currentIndex);
                    gvDownloadUpdates.RefreshData();

                    // ConfigureAwait(true) keeps the following grid updates on the UI thread.
                    await DownloadAsync(package, _currentItem.CacheId, _currentIndex).ConfigureAwait(true);

                    // In case of an error or not, the _finalStatus will be set by the downloader progress event handler.
                    _currentItem.Status = _finalStatus;
                    downloadItemBindingSource.ResetItem(_currentIndex);
                    gvDownloadUpdates.RefreshData();
                }
                catch (Exception exc)
                {
                    if (exc.IsCritical())
                    {
                        throw;
                    }

                    Logging.WriteLog(Properties.Resources.ExceptionMessage_3, exc.GetType(), exc.Message, exc.InnerException?.Message);
                    // An unexpected error ends only this package; the loop proceeds unless this
                    // was the last row or Stop was pressed.
                    _finalStatus = exc.Message;
                    _currentItem.Status = _finalStatus;
                    downloadItemBindingSource.ResetItem(_currentIndex);
                    gvDownloadUpdates.RefreshData();
                }

                // Prevent the item from being highlighted if this is the last item in the grid.
                // (ResetItem will trigger the whole row to be highlighted).
                if (_currentIndex + 1 >= _downloadItems.Count || _stopping)
                {
                    // Leaves _currentIndex on the finished row; the Resume path increments it
                    // before re-entering the loop.
                    break;
                }

                _currentIndex++;
            }

            // Runs however the loop ended (last row, stop or cancellation) and sets the
            // Stop/Resume button accordingly.
            EnableStopOrResume();
        }

        /// <summary>
        /// Releases the resources used by the form.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Skipped when OnFormClosing has already disposed the source and cleared the
                // field.
                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid, buttons and layout and wires the click, RowCellStyle and FormClosing
        /// handlers. The error format rule added here is the first rule, which SetResources
        /// recolours.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(DownloadUpdates));
            var errorFormatRule = new GridFormatRule();
            var errorRuleValue = new FormatConditionRuleValue();
            colStatus = new GridColumn();
            downloadItemBindingSource = new SyncBindingSource(components);
            lcDownloadUpdates = new STLayoutControl();
            btnStop = new STSimpleButton();
            btnClose = new STSimpleButton();
            gcDownloadUpdates = new STGridControl();
            gvDownloadUpdates = new STGridView();
            colTitle = new GridColumn();
            colSource = new GridColumn();
            layoutGroupDownloadUpdates = new STLayoutControlGroup();
            lcGcDownloadUpdates = new LayoutControlItem();
            lcBtnClose = new LayoutControlItem();
            emptySpaceItem1 = new EmptySpaceItem();
            lcBtnStop = new LayoutControlItem();
            ((ISupportInitialize) downloadItemBindingSource).BeginInit();
            ((ISupportInitialize) lcDownloadUpdates).BeginInit();
            lcDownloadUpdates.SuspendLayout();
            ((ISupportInitialize) gcDownloadUpdates).BeginInit();
            ((ISupportInitialize) gvDownloadUpdates).BeginInit();
            ((ISupportInitialize) layoutGroupDownloadUpdates).BeginInit();
            ((ISupportInitialize) lcGcDownloadUpdates).BeginInit();
            ((ISupportInitialize) lcBtnClose).BeginInit();
            ((ISupportInitialize) emptySpaceItem1).BeginInit();
            ((ISupportInitialize) lcBtnStop).BeginInit();
            SuspendLayout();

            // colStatus
            resources.ApplyResources(colStatus, "colStatus");
            colStatus.FieldName = "Status";
            colStatus.Name = "colStatus";
            colStatus.OptionsColumn.ReadOnly = true;

            // downloadItemBindingSource
            downloadItemBindingSource.DataSource = typeof(DownloadItem);

            // lcDownloadUpdates
            lcDownloadUpdates.AllowCustomization = false;
            lcDownloadUpdates.Controls.Add(btnStop);
            lcDownloadUpdates.Controls.Add(btnClose);
            lcDownloadUpdates.Controls.Add(gcDownloadUpdates);
            resources.ApplyResources(lcDownloadUpdates, "lcDownloadUpdates");
            lcDownloadUpdates.Name = "lcDownloadUpdates";
            lcDownloadUpdates.OptionsView.UseDefaultDragAndDropRendering = false;
            lcDownloadUpdates.Root = layoutGroupDownloadUpdates;

            // btnStop
            btnStop.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnStop, "btnStop");
            btnStop.Name = "btnStop";
            btnStop.StyleController = lcDownloadUpdates;
            btnStop.Click += OnBtnStopClick;

            // btnClose
            btnClose.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.Name = "btnClose";
            btnClose.StyleController = lcDownloadUpdates;
            btnClose.Click += OnCloseClick;

            // gcDownloadUpdates
            resources.ApplyResources(gcDownloadUpdates, "gcDownloadUpdates");
            gcDownloadUpdates.DataSource = downloadItemBindingSource;
            gcDownloadUpdates.MainView = gvDownloadUpdates;
            gcDownloadUpdates.Name = "gcDownloadUpdates";
            gcDownloadUpdates.ViewCollection.AddRange(new BaseView[] { gvDownloadUpdates });

            // gvDownloadUpdates
            gvDownloadUpdates.Columns.AddRange(new[] { colTitle, colStatus, colSource });
            gvDownloadUpdates.FocusRectStyle = DrawFocusRectStyle.CellFocus;
            errorFormatRule.ApplyToRow = true;
            errorFormatRule.Column = colStatus;
            errorFormatRule.Name = "DownloadErrorCellStyle";
            errorRuleValue.Appearance.BackColor = Color.IndianRed;
            errorRuleValue.Appearance.ForeColor = Color.Black;
            errorRuleValue.Appearance.Options.UseBackColor = true;
            errorRuleValue.Appearance.Options.UseForeColor = true;
            errorRuleValue.Condition = FormatCondition.Equal;
            errorFormatRule.Rule = errorRuleValue;
            gvDownloadUpdates.FormatRules.Add(errorFormatRule);
            gvDownloadUpdates.GridControl = gcDownloadUpdates;
            gvDownloadUpdates.Name = "gvDownloadUpdates";
            gvDownloadUpdates.OptionsView.ShowGroupPanel = false;
            gvDownloadUpdates.RowCellStyle += RowCellStyle;

            // colTitle
            resources.ApplyResources(colTitle, "colTitle");
            colTitle.FieldName = "Title";
            colTitle.Name = "colTitle";
            colTitle.OptionsColumn.ReadOnly = true;

            // colSource
            resources.ApplyResources(colSource, "colSource");
            colSource.FieldName = "Source";
            colSource.Name = "colSource";
            colSource.OptionsColumn.ReadOnly = true;

            // layoutGroupDownloadUpdates
            resources.ApplyResources(layoutGroupDownloadUpdates, "layoutGroupDownloadUpdates");
            layoutGroupDownloadUpdates.EnableIndentsWithoutBorders = DefaultBoolean.True;
            layoutGroupDownloadUpdates.GroupBordersVisible = false;
            layoutGroupDownloadUpdates.Items.AddRange(new BaseLayoutItem[] { lcGcDownloadUpdates, lcBtnClose, emptySpaceItem1, lcBtnStop });
            layoutGroupDownloadUpdates.Name = "layoutGroupDownloadUpdates";
            layoutGroupDownloadUpdates.Size = new Size(713, 368);
            layoutGroupDownloadUpdates.TextVisible = false;

            // lcGcDownloadUpdates
            lcGcDownloadUpdates.Control = gcDownloadUpdates;
            lcGcDownloadUpdates.Location = new Point(0, 0);
            lcGcDownloadUpdates.Name = "lcGcDownloadUpdates";
            lcGcDownloadUpdates.Size = new Size(693, 321);
            lcGcDownloadUpdates.TextSize = new Size(0, 0);
            lcGcDownloadUpdates.TextVisible = false;

            // lcBtnClose
            lcBtnClose.Control = btnClose;
            resources.ApplyResources(lcBtnClose, "lcBtnClose");
            lcBtnClose.Location = new Point(614, 321);
            lcBtnClose.Name = "lcBtnClose";
            lcBtnClose.Size = new Size(79, 27);
            lcBtnClose.TextSize = new Size(0, 0);
            lcBtnClose.TextVisible = false;

            // emptySpaceItem1
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new Point(0, 321);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new Size(535, 27);
            emptySpaceItem1.TextSize = new Size(0, 0);

            // lcBtnStop
            lcBtnStop.Control = btnStop;
            resources.ApplyResources(lcBtnStop, "lcBtnStop");
            lcBtnStop.Location = new Point(535, 321);
            lcBtnStop.Name = "lcBtnStop";
            lcBtnStop.Size = new Size(79, 27);
            lcBtnStop.TextSize = new Size(0, 0);
            lcBtnStop.TextVisible = false;

            // DownloadUpdates
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lcDownloadUpdates);
            IconOptions.ShowIcon = false;
            Name = "DownloadUpdates";
            SizeGripStyle = SizeGripStyle.Show;
            FormClosing += OnFormClosing;
            ((ISupportInitialize) downloadItemBindingSource).EndInit();
            ((ISupportInitialize) lcDownloadUpdates).EndInit();
            lcDownloadUpdates.ResumeLayout(false);
            ((ISupportInitialize) gcDownloadUpdates).EndInit();
            ((ISupportInitialize) gvDownloadUpdates).EndInit();
            ((ISupportInitialize) layoutGroupDownloadUpdates).EndInit();
            ((ISupportInitialize) lcGcDownloadUpdates).EndInit();
            ((ISupportInitialize) lcBtnClose).EndInit();
            ((ISupportInitialize) emptySpaceItem1).EndInit();
            ((ISupportInitialize) lcBtnStop).EndInit();
            ResumeLayout(false);
        }
    }
}
