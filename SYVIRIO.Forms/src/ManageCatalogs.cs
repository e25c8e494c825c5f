/*
 * Shows the update catalogs in a multi-select grid and lets the user download or refresh them,
 * delete their imported data, and add, edit or remove user-supplied catalogs. Bind supplies the
 * settings and an alerts controller, OnLoadAsync creates the progress reporters, and
 * PopulateCatalogsAsync then loads the catalog index into _catalogs. Every later change goes
 * through RebindGridAndSelect, which rebuilds the grid's list from _catalogs and sets the
 * selection. The selection handler fills the details label and decides which buttons are enabled.
 * Long operations subscribe to the private Cancel event, which CancelOperation raises, and the
 * host calls SaveCatalogSettings afterwards to learn whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// The catalogs themselves live in _catalogs, and the grid shows a filtered copy of them in
    /// _dataSource. Any change to the collection must therefore be followed by RebindGridAndSelect,
    /// or the grid goes on showing stale rows.
    /// </summary>
    internal sealed class ManageCatalogs : STUserControl
    {
        /// <summary>
        /// Built in Bind from the connection and passed to CatalogManager both when the index is
        /// loaded and when a Microsoft catalog is parsed.
        /// </summary>
        private AlertsController _alertsController;

        //Background downloader
        private UpdatesCatalog _catalogImporting;

        /// <summary>
        /// Writes each catalog message to the log. It is created in OnLoadAsync, so it stays null
        /// until the control has loaded.
        /// </summary>
        private Progress<CatalogProgress> _catalogProgress;
        /// <summary>
        /// The full collection, including the custom-data entries that the grid hides. It is null
        /// until PopulateCatalogsAsync has loaded it.
        /// </summary>
        private UpdatesCatalogCollection _catalogs;
        /// <summary>
        /// Set by add, edit, remove and get-latest. SaveCatalogSettings reads it to report
        /// CatalogUpdate even when no Active flag differs from its loaded value.
        /// </summary>
        private bool _catalogsChanged;
        /// <summary>
        /// The first selected grid row as of the last selection change. Edit acts on this catalog,
        /// and the details label describes it.
        /// </summary>
        private UpdatesCatalog _currentCatalog;
        /// <summary>
        /// A new instance is made before each import and the field is set to null once the import
        /// ends. Progress&lt;T&gt; is built on the UI thread here, so its reports are posted back
        /// to that thread and may update the label directly.
        /// </summary>
        private Progress<DownloadProgress> _downloadProgress;
        /// <summary>
        /// True while GetLatestOtherCatalogAsync runs. While it is set, the selection handler does
        /// not overwrite the progress text.
        /// </summary>
        private bool _importingCatalog;

        /// <summary>
        /// The host's enable callback, taken from PopulateCatalogsAsync. It is called with false at
        /// the start of an import and with true at its end.
        /// </summary>
        private Action<bool> _parentEnable;
        /// <summary>
        /// Comes from Bind. Loading, downloading and parsing all read it, so Bind must run before
        /// any of them.
        /// </summary>
        private SettingsData _settingsData;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Root layout control that hosts every child control. Its root group is
        /// layoutGroupManageCatalogs.
        /// </summary>
        private STLayoutControl lcManageCatalogs;
        private STLayoutControlGroup layoutGroupManageCatalogs;
        private STLabel lblCatalogInstructions;
        private DevExpress.XtraLayout.LayoutControlItem lcLblCatalogInstructions;
        private STSimpleButton btnGetLatest;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnGetLatest;
        private STSimpleButton btnDeleteImportedData;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnDeleteImportedData;
        private STSimpleButton btnAddCustomCatalog;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnAddCustomCatalog;
        private STSimpleButton btnEditCustomCatalog;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnEditCustomCatalog;
        private STSimpleButton btnRemoveCustomCatalog;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnRemoveCustomCatalog;
        private STLayoutControlGroup layoutGroupOptionalCatalogs;
        private STLabel txtCatalogProgress;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtCatalogProgress;
        private STLabel txtCatalogDetails;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtCatalogDetails;
        /// <summary>
        /// Grid of catalogs. Selection is read through GetSelectedEntities and set through Select,
        /// both keyed by catalog Id.
        /// </summary>
        private STGridControl gcCatalogs;
        private STGridView gvCatalogs;
        private DevExpress.XtraLayout.LayoutControlItem lcGcCatalogs;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repoCatalogsEnabledCheck;
        private STGridColumn colStatus;
        private STGridColumn colName;
        private STGridColumn colLicensed;

        //Data source requires an IBinding list and to refresh the grid, and a BinidngList is not IList
        private readonly List<UpdatesCatalog> _dataSource = new List<UpdatesCatalog>();

        /// <summary>
        /// The designer-built controls exist once the constructor returns. Data only arrives after
        /// Bind and PopulateCatalogsAsync.
        /// </summary>
        public ManageCatalogs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each running operation adds a handler that cancels its own token source and removes it
        /// in finally. Raising the event therefore cancels only the operations running at that
        /// moment, and with none running it does nothing.
        /// </summary>
        private event EventHandler Cancel;

        internal int ActiveCount
        {
            // Counts active catalogs in the whole collection, including entries hidden from the
            // grid. It returns 0 before the catalogs are loaded.
            get { return _catalogs?.Count(cat => cat.Active) ?? 0; }
        }

        internal bool ImportingCatalog
        {
            get { return _importingCatalog; }
        }

        /// <summary>
        /// Must be called before loading, because OnLoadAsync's later work and
        /// PopulateCatalogsAsync both use the controller and settings stored here.
        /// </summary>
        public void Bind(ISccmConnection sccmConnection, SettingsData settingsData)
        {
            _alertsController = new AlertsController(sccmConnection);
            _settingsData = settingsData;
        }

        protected override Task OnLoadAsync()
        {
            // Applies the shared grid look first. Multi-select is then turned on again explicitly,
            // even though the designer already sets it.
            gcCatalogs.SetDefaultAppearance();
            gcCatalogs.SetDefaultColumnValues();

            gvCatalogs.OptionsSelection.MultiSelect = true;

            //set progress methods
            _downloadProgress = new Progress<DownloadProgress>(DownloadOrImportProgress);
            // The catalog reporter only logs, so its messages never reach the label.
            _catalogProgress = new Progress<CatalogProgress>(LogCatalogProgress);

            return Task.CompletedTask;
        }

        protected override void SetResources()
        {
            SetProgressText(string.Empty);
            // The status column binds by a string name rather than nameof, so it depends on the
            // catalog type exposing a StatusString property.
            colStatus.FieldName = "StatusString";
            colName.FieldName = nameof(UpdatesCatalog.Name);
            colLicensed.FieldName = nameof(UpdatesCatalog.Licensed);
        }

        internal void CancelOperation()
        {
            Cancel?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Prepopulates basic catalog information
        /// </summary>
        /// <param name="parentEnable">Enables the parent form when retrieval and binding finishes</param>
        /// <returns>Task</returns>
        internal async Task PopulateCatalogsAsync(Action<bool> parentEnable)
        {
            // The busy indicator is stopped either by RebindGridAndSelect once the grid is bound,
            // or directly in finally when no catalogs exist.
            StartBusyIndicator();
            _parentEnable = parentEnable;

            using (var cancellationTokenSource = new CancellationTokenSource())
            {
                EventHandler cancel = (o, evt) => cancellationTokenSource.Cancel();
                try
                {
                    Cancel += cancel;
                    // ConfigureAwait(true) brings the continuation back to the UI thread, which
                    // the loop and the grid calls that follow rely on.
                    _catalogs = await CatalogManager.EnsureLatestCatalogIndexAsync(_settingsData,
                            _alertsController, _catalogProgress, cancellationTokenSource.Token)
                        .ConfigureAwait(true);
                    foreach (var catalog in _catalogs)
                    {
                        // Unlicensed catalogs are forced inactive before the snapshot is taken, so
                        // that turning them off is not counted as a user change.
                        if (!catalog.IsLicensed)
                        {
                            catalog.Active = false;
                        }

                        // Records the loaded state. SaveCatalogSettings compares Active against
                        // this value to decide whether to save.
                        catalog.ActiveWhenLoaded = catalog.Active;
                    }
                }
                catch (OperationCanceledException)
                {
                    // The finally block still runs after this return, so the grid is bound, or the
                    // busy indicator stopped, even on cancel.
                    return;
                }
                finally
                {
                    Cancel -= cancel;
                    // Null means the index was never loaded, for example when the first load is
                    // cancelled.
                    if (_catalogs != null)
                    {
                        Logging.WriteLog(Resources.UpdatingCatalogGrid_1, _catalogs.Count());
                        // Guid.Empty rebinds with nothing selected. The Send block below then
                        // selects row 0, so the first catalog's details appear.
                        RebindGridAndSelect(Guid.Empty);
                    }
                    else
                    {
                        StopBusyIndicator();
                    }

                    //select first row if there are any after rebinding (shouldn't need to run in control thread, but some scenarios show errors without it)
                    Send(() =>
                    {
                        if (gvCatalogs.RowCount > 0)
                        {
                            gvCatalogs.SelectRows(0, 0);
                            gvCatalogs.FocusedRowHandle = 0;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Returns CatalogUpdate, and saves the collection first, when a catalog was added, edited,
        /// removed or refreshed, or when any grid row's Active differs from its loaded value.
        /// Otherwise it returns 0 and writes nothing. For example, switching one catalog from
        /// active to inactive makes the comparison true, so the method saves and returns
        /// CatalogUpdate.
        /// </summary>
        internal ChangeTypes SaveCatalogSettings()
        {
            ChangeTypes changeTypes = 0;

            if (_catalogsChanged || _dataSource.Any(item => item.Active != item.ActiveWhenLoaded))
            {
                changeTypes = ChangeTypes.CatalogUpdate;

                _catalogs.Save();
            }

            if (_catalogsChanged)
            {
                return ChangeTypes.CatalogUpdate;
            }

            return changeTypes;
        }

        /// <summary>
        /// Opens the catalog dialog on a new catalog, together with the collection. Nothing is
        /// added if the dialog returns anything other than OK.
        /// </summary>
        private void BtnAddCustomCatalogClick(object sender, EventArgs e)
        {
            SetProgressText(string.Empty);

            var cat = new UpdatesCatalog();
            using (var userCatalog = new UserCatalog(cat, _catalogs))
            {
                if (userCatalog.ShowDialog() == DialogResult.OK)
                {
                    //if there is any data, then this and the backing file are guaranteed to be user catalogs
                    cat.CatalogType = CatalogType.UserSuppliedCustom;
                    // The new catalog starts with empty import and update records, so it reads as
                    // not imported until Get Latest runs.
                    cat.LastImported = new CatalogFileInfo();
                    cat.LastKnownUpdate = new CatalogFileInfo();

                    //will be immediately selected upon rebind
                    _catalogs.Add(cat);

                    _catalogs.Save();

                    // Rebinding by the new Id selects the new row, and that selection change fills
                    // in its details.
                    RebindGridAndSelect(cat.Id);

                    _catalogsChanged = true;
                }
            }
        }

        private void BtnDeleteImportedDataClick(object sender, EventArgs e)
        {
            // Uses the same status test that enables the button, so only catalogs that hold
            // imported data are affected. If none match, the method returns without asking.
            var catalogs = GetSelectedCatalogs().Where(catalog => catalog.Status != CatalogStatus.NotImported && catalog.Status != CatalogStatus.UpdateCatalogExists).ToArray();
            if (catalogs.IsEmpty())
            {
                return;
            }

            SetProgressText(string.Empty);

            if (TaskDialog.ShowDeleteCancelQuestion(Parent, Resources.SettingsCaption, Resources.ConfirmDeleteCatalogData, string.Empty) == TaskDialogButtons.Delete.Id)
            {
                foreach (UpdatesCatalog catalog in catalogs)
                {
                    File.Delete(catalog.ZipFilePath);
                    catalog.Active = false;
                    // ActiveWhenLoaded is cleared along with Active, so the deactivation alone
                    // does not make SaveCatalogSettings report a change. The deletion itself is
                    // saved right here.
                    catalog.ActiveWhenLoaded = false;
                    catalog.Status = CatalogStatus.NotImported;
                    catalog.LastImported = new CatalogFileInfo();
                }

                _catalogs.Save();

                RebindGridAndSelect(Guid.Empty);
            }
        }

        /// <summary>
        /// The dialog edits _currentCatalog in place. The Id is captured beforehand so the same row
        /// can be reselected after the rebind.
        /// </summary>
        private void BtnEditCustomCatalogClick(object sender, EventArgs e)
        {
            SetProgressText(string.Empty);
            if (_currentCatalog == null)
            {
                return;
            }

            Guid id = _currentCatalog.Id;
            using (var userCatalog = new UserCatalog(_currentCatalog, _catalogs))
            {
                if (userCatalog.ShowDialog() == DialogResult.OK)
                {
                    _catalogs.Save();

                    RebindGridAndSelect(id);

                    _catalogsChanged = true;
                }
            }
        }

        /// <summary>
        /// Processes the selected licensed catalogs one after another and checks for cancellation
        /// between them. Microsoft catalogs are parsed through the WSUS publisher. Other catalogs
        /// are first checked against their origin and downloaded only when they are not already up
        /// to date. Each processed catalog adds the label's current text as one line, so with two
        /// catalogs the label ends up showing both final messages.
        /// </summary>
        private async void BtnGetLatestClick(object sender, EventArgs e)
        {
            UpdatesCatalog[] catalogs = GetSelectedLicensedCatalogs();
            if (catalogs.IsEmpty())
            {
                return;
            }

            using (var cancellationTokenSource = new CancellationTokenSource())
            {
                CancellationToken cancellationToken = cancellationTokenSource.Token;
                EventHandler cancel = (o, evt) => cancellationTokenSource.Cancel();
                try
                {
                    // Lets CancelOperation stop the loop, and any download in progress, through
                    // this token.
                    Cancel += cancel;

                    var sb = new StringBuilder();
                    foreach (UpdatesCatalog catalog in catalogs)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        if (catalog.CatalogType == CatalogType.Microsoft)
                        {
                            await GetLatestSTCatalogAsync(catalog, cancellationToken).ConfigureAwait(true);
                            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Logging,
                                $"QuameniaCatalogUpdate:{catalog.OriginUri}"));
                        }
                        else
                        {
                            // If this check leaves the catalog Imported, it is already current.
                            // The catalog then only gets an informational message, and continue
                            // skips adding its progress line.
                            await catalog.UpdateUserCatalogFromAsync(catalog.OriginUri).ConfigureAwait(true);
                            if (catalog.Status == CatalogStatus.Imported)
                            {
                                _catalogsChanged = true;
                                TaskDialog.ShowOkInformational(this, Resources.InformationalTitle,
                                    string.Format(CultureInfo.InvariantCulture, Resources.CatalogXUpToDate_1,
                                        catalog.Name));
                                continue;
                            }
                            else
                            {
                                await GetLatestOtherCatalogAsync(catalog, cancellationToken).ConfigureAwait(true);
                                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Logging,
                                    $"CatalogImport:{catalog.OriginUri}"));
                            }
                        }

                        sb.AppendLine(txtCatalogProgress.Text);
                    }

                    txtCatalogProgress.Text = sb.ToString();
                }
                catch (OperationCanceledException)
                {
                    // An OperationCanceledException raised inside a download also ends up here,
                    // after GetLatestOtherCatalogAsync's finally has reset the catalog's status.
                    txtCatalogProgress.Text = Resources.CatalogImportCanceled;
                    Logging.WriteLog(Resources.CatalogImportCanceledNoLoc);
                }
                finally
                {
                    Cancel -= cancel;
                }
            }
        }

        private void BtnRemoveCustomCatalogClick(object sender, EventArgs e)
        {
            // Only user catalogs can be removed. Built-in catalogs in a mixed selection are
            // silently left alone.
            var catalogs = GetSelectedCatalogs().Where(catalog => catalog.IsUserCatalog).ToArray();
            if (catalogs.IsEmpty())
            {
                return;
            }

            SetProgressText(string.Empty);

            var deleteButton = new TaskDialogButton(ButtonId.OK, Resources.Remove);

            if (TaskDialog.ShowStandardButtons(Parent, Resources.SettingsCaption,
                    Resources.ConfirmRemoveUserCatalog, Resources.ConfirmRemoveUserCatalogSecondary, new[]
                    {
                        deleteButton, TaskDialogButtons.Cancel
                    }, TaskDialogIcon.Warning) == deleteButton.Id)
            {
                foreach (UpdatesCatalog catalog in catalogs)
                {
                    if (File.Exists(catalog.ZipFilePath))
                    {
                        File.Delete(catalog.ZipFilePath);
                    }

                    // The linked custom-data entry is hidden from the grid, so it has to be
                    // removed along with its parent or it stays behind in the saved collection.
                    if (catalog.CustomPackageDataCatalog != null)
                    {
                        _catalogs.Remove(catalog.CustomPackageDataCatalog);
                    }

                    _catalogs.Remove(catalog);
                }

                _catalogs.Save();

                RebindGridAndSelect(Guid.Empty);

                _catalogsChanged = true;
            }
        }

        /// <summary>
        /// When a report carries no error text, the text is filled with a percentage message naming
        /// _catalogImporting. That field is set before the download starts, so it is never null
        /// here.
        /// </summary>
        private void DownloadOrImportProgress(DownloadProgress args)
        {
            if (string.IsNullOrEmpty(args.ErrorDetails))
            {
                args.ErrorDetails = string.Format(CultureInfo.CurrentCulture,
                    Resources.DownloadProgress_2, _catalogImporting.Name, args.ProgressPercentage);
            }

            txtCatalogProgress.Text = args.ErrorDetails;
        }

        /// <summary>
        /// Downloads and imports one non-Microsoft catalog while the parent is disabled and the
        /// grid shows an in-progress status. If the signer cannot be verified and the user accepts
        /// the certificate dialog, it tries once more with the third flag set to true. Only an
        /// Imported result marks the catalog Imported and active and saves the collection. Any
        /// other result leaves the status Unknown, without saving, and shows a matching message.
        /// </summary>
        private async Task GetLatestOtherCatalogAsync(UpdatesCatalog catalog, CancellationToken cancellationToken)
        {
            // This return comes before the try, so the finally block does not run and the grid and
            // parent are left as they were.
            if (!catalog.IsLicensed)
            {
                TaskDialog.ShowOkError(this.Parent, Resources.CatalogNotLicensedForImport);
                return;
            }

            bool success = false;
            try
            {
                SetProgressText(string.Empty);

                _downloadProgress = new Progress<DownloadProgress>(DownloadOrImportProgress);

                _importingCatalog = true;
                _catalogImporting = catalog;
                _parentEnable?.Invoke(false);

                // A catalog that was already imported shows UpdateInProgress, and one that was not
                // shows ImportInProgress. RefreshDataSource makes the grid show the new status
                // immediately.
                catalog.Status = catalog.IsImported ? CatalogStatus.UpdateInProgress : CatalogStatus.ImportInProgress;
                gcCatalogs.RefreshDataSource();

                SetProgressText(string.Format(CultureInfo.CurrentCulture, Resources.Importing_1,
                    catalog.Name));

                DownloadAndImportStatus status = await UpdatesCatalogDownloader.DownloadAndImportOrUpdateAsync(catalog,
                    false,
                    false, false, _settingsData,
                    _downloadProgress, cancellationToken).ConfigureAwait(true);

                if (status == DownloadAndImportStatus.UnableToVerifySigner && QuerySignatureValidation(catalog))
                {
                    status = await UpdatesCatalogDownloader.DownloadAndImportOrUpdateAsync(catalog, false,
                        true,
                        false,
                        _settingsData,
                        _downloadProgress, cancellationToken).ConfigureAwait(true);
                }

                // Only this status counts as success. Every other value, including a refused
                // retry, goes to the message switch below.
                success = status == DownloadAndImportStatus.Imported;

                if (!success)
                {
                    string message;
                    switch (status)
                    {
                        case DownloadAndImportStatus.DownloadFailed:
                            message = Resources.DownloadFailed;
                            break;
                        case DownloadAndImportStatus.UnableToVerifySigner:
                            message = Resources.SignatureVerificationFailed;
                            break;
                        case DownloadAndImportStatus.ImportFailed:
                            message = Resources.InvalidCatalog;
                            break;
                        case DownloadAndImportStatus.UserCancelled:
                            message = Resources.CatalogImportCanceled;
                            break;

                        default:
                            message = Resources.DownloadAndImportFailed;
                            break;
                    }

                    SetProgressText(string.Empty);
                    Logging.WriteLog(message);
                    txtCatalogProgress.Text = message;
                }
            }
            finally
            {
                // This block also runs when the download throws, including on cancellation, so the
                // parent is always re-enabled and the in-progress status never stays on the row.
                if (success)
                {
                    catalog.Status = CatalogStatus.Imported;
                    catalog.Active = true;
                    _catalogs.Save();
                }
                else
                {
                    catalog.Status = CatalogStatus.Unknown;
                }

                RebindGridAndSelect(catalog.Id);

                _downloadProgress = null;
                _importingCatalog = false;

                gcCatalogs.RefreshDataSource();
                gcCatalogs.Enabled = true;
                _parentEnable?.Invoke(true);

                //Stop the spin
                StopBusyIndicator();
            }
        }

        /// <summary>
        /// The catalog argument is only used to reselect its row. The parse runs on a thread-pool
        /// thread through Task.Run, and the awaits return to the UI thread for the rebind.
        /// </summary>
        private async Task GetLatestSTCatalogAsync(UpdatesCatalog catalog, CancellationToken cancellationToken)
        {
            var publisher =
                await Controllers.Wsus.WsusManager.MakePublisherAndConnectAsync(_settingsData).ConfigureAwait(true);

            CatalogParseState parseResults = await Task
                .Run(
                    () => CatalogManager.BuildCatalogViewModelWorkflowAsync(publisher,
                    _settingsData,
                    _alertsController,
                    ForceDownload.No, _catalogProgress, cancellationToken)).ConfigureAwait(true);

            // 040's parse throws when it fails: one that returns has parsed the catalog, which then
            // holds parseResults.ViewModel's packages.
            RebindGridAndSelect(catalog.Id);

            _catalogsChanged = true;
        }

        /// <summary>
        /// Reads the grid's selected rows as catalogs, keyed by Id. Rows hidden by
        /// RebindGridAndSelect's filter can never be part of this selection.
        /// </summary>
        private IReadOnlyCollection<UpdatesCatalog> GetSelectedCatalogs()
        {
            return gcCatalogs.GetSelectedEntities<Guid, UpdatesCatalog>();
        }

        private UpdatesCatalog[] GetSelectedLicensedCatalogs()
        {
            return GetSelectedCatalogs().Where(catalog => catalog.IsLicensed).ToArray();
        }

        /// <summary>
        /// The details text is rebuilt only when the first selected catalog is a different object
        /// from before. Button states, however, are recomputed on every selection change, from the
        /// whole selection.
        /// </summary>
        private void GvCatalogsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IReadOnlyCollection<UpdatesCatalog> catalogs = GetSelectedCatalogs();
            UpdatesCatalog[] licensedCatalogs = GetSelectedLicensedCatalogs();
            if (!ReferenceEquals(_currentCatalog, SelectedCatalog()))
            {
                _currentCatalog = SelectedCatalog();
                if (_currentCatalog != null)
                {
                    if (!_importingCatalog)
                    {
                        // The import hint is shown only for catalogs that have no import data and
                        // no update catalog yet.
                        SetProgressText(_currentCatalog.IsImported ||
                                        _currentCatalog.Status == CatalogStatus.UpdateCatalogExists
                            ? string.Empty
                            : Resources.ImportCatalogBeforeActivating);
                    }

                    var details = new StringBuilder();
                    // Turns a bare LF into CRLF, but only when it has no CR before it, so the
                    // label shows line breaks. For example, "a\nb\r\nc" becomes "a\r\nb\r\nc",
                    // while the CRLF that was already there stays unchanged.
                    details.AppendLine(Regex.Replace(_currentCatalog.Description, "(?<!\r)\n", "\r\n"));

                    if (_currentCatalog.CatalogType != CatalogType.Microsoft)
                    {
                        details.AppendFormat(CultureInfo.CurrentCulture,
                            Resources.URL_2,
                            _currentCatalog.OriginUri.OriginalString, Environment.NewLine);

                        if (Features.ShowCustomCatalogDataUrl && _currentCatalog.CustomPackageDataCatalog != null)
                        {
                            details.AppendFormat(CultureInfo.CurrentCulture, "{0} {1}", Resources.CustomData,
                                string.Format(CultureInfo.CurrentCulture, Resources.URL_2,
                                    _currentCatalog.CustomPackageDataCatalog.OriginUri.OriginalString,
                                    Environment.NewLine));
                        }
                    }

                    if (_currentCatalog.IsImported || _currentCatalog.CatalogType == CatalogType.Microsoft)
                    {
                        if (_currentCatalog.CatalogType != CatalogType.Microsoft)
                        {
                            details.AppendFormat(CultureInfo.CurrentCulture,
                                Resources.LastImportedDateAndCount_3,
                                _currentCatalog.LastImported.Date.ToLocalTime()
                                    .ToString(CultureInfo.CurrentCulture),
                                _currentCatalog.LastImported.Count,
                                Environment.NewLine);
                        }

                        // Compares the two records with CatalogFileInfo's own operator. When the
                        // last known update is newer than the last import, the label offers the
                        // update; otherwise it says this is the latest.
                        if (_currentCatalog.LastKnownUpdate > _currentCatalog.LastImported)
                        {
                            details.AppendFormat(CultureInfo.CurrentCulture,
                                Resources.UpdatedCatalogAvailable_2,
                                _currentCatalog.LastKnownUpdate.Date.ToLocalTime()
                                    .ToString(CultureInfo.CurrentCulture),
                                Environment.NewLine);
                        }
                        else
                        {
                            details.AppendLine(Resources.ThisIsTheLatestKnownUpdate);
                        }

                        // DateTime.MinValue stands for "never checked", so no line is shown in
                        // that case.
                        if (_currentCatalog.LastChecked != DateTime.MinValue)
                        {
                            details.AppendFormat(CultureInfo.CurrentCulture,
                                Resources.LastChecked_2,
                                _currentCatalog.LastChecked.ToLocalTime()
                                    .ToString(CultureInfo.CurrentCulture),
                                Environment.NewLine);
                        }
                    }

                    txtCatalogDetails.Text = details.ToString().Trim();
                }
            }

            btnGetLatest.Enabled = licensedCatalogs.Any();
            btnAddCustomCatalog.Enabled = Controllers.Licensing.Licensing.IsUserSuppliedCatalogsEnabled;
            // Edit requires exactly one selected row, and that row must be a licensed user
            // catalog.
            btnEditCustomCatalog.Enabled = catalogs.Count == 1 && _currentCatalog != null && _currentCatalog.IsUserCatalog && _currentCatalog.IsLicensed;
            btnRemoveCustomCatalog.Enabled = catalogs.Any(catalog => catalog.IsUserCatalog);
            // Matches the filter in BtnDeleteImportedDataClick, so the button is enabled exactly
            // when that handler has catalogs to act on.
            btnDeleteImportedData.Enabled = catalogs.Any(catalog => catalog.Status != CatalogStatus.NotImported && catalog.Status != CatalogStatus.UpdateCatalogExists);
        }

        private static void LogCatalogProgress(CatalogProgress progress)
        {
            Logging.WriteLog(progress.Message);
        }

        /// <summary>
        /// Shows the catalog's certificate modally, owned by this control. Returns true only when
        /// the user confirms with OK.
        /// </summary>
        private bool QuerySignatureValidation(UpdatesCatalog catalog)
        {
            using (var certificateForm = new CatalogCertificate(catalog))
            {
                return certificateForm.ShowDialog(this) == DialogResult.OK;
            }
        }

        /// <summary>
        /// Rebuilds the grid from _catalogs and then selects catalogId, or nothing at all for
        /// Guid.Empty. It also stops the busy indicator, so every load and every change finishes
        /// through here.
        /// </summary>
        private void RebindGridAndSelect(Guid catalogId)
        {
            //Make sure invoke is used since wait notifications will block a control BeginInvoke from the FormProgress thread
            Send(() =>
            {
                // Deactivates unlicensed catalogs on every rebind, so no unlicensed catalog can
                // stay active after any change.
                foreach (var catalog in _catalogs.Where(cat => !cat.IsLicensed))
                {
                    catalog.Active = false;
                }

                _dataSource.Clear();
                // Custom-data entries are left out of the grid. They are reached only through
                // their parent's CustomPackageDataCatalog.
                _dataSource.AddRange(_catalogs.Where(cat => cat.CatalogType != CatalogType.UserSuppliedCustomData)
                    .ToList());
                // The same list instance is refilled and assigned again, and RefreshDataSource
                // makes the grid read its new contents.
                gcCatalogs.DataSource = _dataSource;
                gcCatalogs.RefreshDataSource();
                gcCatalogs.BestFitColumns();

                SetCurrentCatalog(catalogId);

                StopBusyIndicator();
            });
        }

        /// <summary>
        /// Returns the row behind the first entry of GetSelectedRows, or null when nothing is
        /// selected.
        /// </summary>
        private UpdatesCatalog SelectedCatalog()
        {
            int[] selectedRows = gvCatalogs.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                return null;
            }

            return gvCatalogs.GetRow(selectedRows[0]) as UpdatesCatalog;
        }

        /// <summary>
        /// Clearing the selection first ensures that only the target row ends up selected. With
        /// Guid.Empty, nothing stays selected.
        /// </summary>
        private void SetCurrentCatalog(Guid catalogId)
        {
            gvCatalogs.ClearSelection();
            if (catalogId == Guid.Empty)
            {
                return;
            }

            gcCatalogs.Select<Guid, UpdatesCatalog>(catalogId);
        }

        private void SetProgressText(string text)
        {
            txtCatalogProgress.Text = text;
            // Refresh repaints the label at once, so the text appears before the following
            // long-running work begins.
            txtCatalogProgress.Refresh();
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
        /// Designer-generated setup of the layout, the grid's three read-only columns and the
        /// button click handlers. The grid's SelectionChanged event is wired to
        /// GvCatalogsSelectionChanged here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageCatalogs));
            this.lcManageCatalogs = new STLayoutControl();
            this.gcCatalogs = new STGridControl();
            this.gvCatalogs = new STGridView();
            this.colName = new STGridColumn();
            this.colStatus = new STGridColumn();
            this.colLicensed = new STGridColumn();
            this.repoCatalogsEnabledCheck = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.txtCatalogDetails = new STLabel();
            this.txtCatalogProgress = new STLabel();
            this.btnRemoveCustomCatalog = new STSimpleButton();
            this.btnEditCustomCatalog = new STSimpleButton();
            this.btnAddCustomCatalog = new STSimpleButton();
            this.btnDeleteImportedData = new STSimpleButton();
            this.btnGetLatest = new STSimpleButton();
            this.lblCatalogInstructions = new STLabel();
            this.layoutGroupManageCatalogs = new STLayoutControlGroup();
            this.layoutGroupOptionalCatalogs = new STLayoutControlGroup();
            this.lcBtnAddCustomCatalog = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnEditCustomCatalog = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnDeleteImportedData = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnRemoveCustomCatalog = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnGetLatest = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblCatalogInstructions = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcTxtCatalogProgress = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcTxtCatalogDetails = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcGcCatalogs = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcManageCatalogs)).BeginInit();
            this.lcManageCatalogs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcCatalogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCatalogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoCatalogsEnabledCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupManageCatalogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupOptionalCatalogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnAddCustomCatalog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnEditCustomCatalog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnDeleteImportedData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnRemoveCustomCatalog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnGetLatest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblCatalogInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtCatalogProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtCatalogDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcGcCatalogs)).BeginInit();
            this.SuspendLayout();
            // 
            // lcManageCatalogs
            // 
            this.lcManageCatalogs.AllowCustomization = false;
            this.lcManageCatalogs.Controls.Add(this.gcCatalogs);
            this.lcManageCatalogs.Controls.Add(this.txtCatalogDetails);
            this.lcManageCatalogs.Controls.Add(this.txtCatalogProgress);
            this.lcManageCatalogs.Controls.Add(this.btnRemoveCustomCatalog);
            this.lcManageCatalogs.Controls.Add(this.btnEditCustomCatalog);
            this.lcManageCatalogs.Controls.Add(this.btnAddCustomCatalog);
            this.lcManageCatalogs.Controls.Add(this.btnDeleteImportedData);
            this.lcManageCatalogs.Controls.Add(this.btnGetLatest);
            this.lcManageCatalogs.Controls.Add(this.lblCatalogInstructions);
            resources.ApplyResources(this.lcManageCatalogs, "lcManageCatalogs");
            this.lcManageCatalogs.Name = "lcManageCatalogs";
            this.lcManageCatalogs.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcManageCatalogs.Root = this.layoutGroupManageCatalogs;
            // 
            // gcCatalogs
            // 
            resources.ApplyResources(this.gcCatalogs, "gcCatalogs");
            this.gcCatalogs.MainView = this.gvCatalogs;
            this.gcCatalogs.Name = "gcCatalogs";
            this.gcCatalogs.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repoCatalogsEnabledCheck});
            this.gcCatalogs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvCatalogs});
            // 
            // gvCatalogs
            // 
            this.gvCatalogs.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colStatus,
            this.colLicensed});
            this.gvCatalogs.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gvCatalogs.GridControl = this.gcCatalogs;
            this.gvCatalogs.Name = "gvCatalogs";
            this.gvCatalogs.OptionsSelection.MultiSelect = true;
            this.gvCatalogs.OptionsView.BestFitMode = DevExpress.XtraGrid.Views.Grid.GridBestFitMode.Full;
            this.gvCatalogs.OptionsView.ColumnAutoWidth = false;
            this.gvCatalogs.OptionsView.GroupDrawMode = DevExpress.XtraGrid.Views.Grid.GroupDrawMode.Default;
            this.gvCatalogs.OptionsView.ShowGroupPanel = false;
            this.gvCatalogs.OptionsView.ShowIndicator = false;
            this.gvCatalogs.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.GvCatalogsSelectionChanged);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
            this.colName.ImagePadding = 3;
            this.colName.MinWidth = 150;
            this.colName.Name = "colName";
            this.colName.OptionsColumn.ReadOnly = true;
            this.colName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // colStatus
            // 
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
            this.colStatus.ImagePadding = 3;
            this.colStatus.MinWidth = 125;
            this.colStatus.Name = "colStatus";
            this.colStatus.OptionsColumn.ReadOnly = true;
            this.colStatus.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // colLicensed
            // 
            resources.ApplyResources(this.colLicensed, "colLicensed");
            this.colLicensed.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
            this.colLicensed.ImagePadding = 3;
            this.colLicensed.MinWidth = 100;
            this.colLicensed.Name = "colLicensed";
            this.colLicensed.OptionsColumn.ReadOnly = true;
            this.colLicensed.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // repoCatalogsEnabledCheck
            // 
            resources.ApplyResources(this.repoCatalogsEnabledCheck, "repoCatalogsEnabledCheck");
            this.repoCatalogsEnabledCheck.Name = "repoCatalogsEnabledCheck";
            // 
            // txtCatalogDetails
            // 
            resources.ApplyResources(this.txtCatalogDetails, "txtCatalogDetails");
            this.txtCatalogDetails.Name = "txtCatalogDetails";
            this.txtCatalogDetails.StyleController = this.lcManageCatalogs;
            // 
            // txtCatalogProgress
            // 
            resources.ApplyResources(this.txtCatalogProgress, "txtCatalogProgress");
            this.txtCatalogProgress.Name = "txtCatalogProgress";
            this.txtCatalogProgress.StyleController = this.lcManageCatalogs;
            // 
            // btnRemoveCustomCatalog
            // 
            this.btnRemoveCustomCatalog.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnRemoveCustomCatalog, "btnRemoveCustomCatalog");
            this.btnRemoveCustomCatalog.Name = "btnRemoveCustomCatalog";
            this.btnRemoveCustomCatalog.StyleController = this.lcManageCatalogs;
            this.btnRemoveCustomCatalog.Click += new System.EventHandler(this.BtnRemoveCustomCatalogClick);
            // 
            // btnEditCustomCatalog
            // 
            this.btnEditCustomCatalog.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnEditCustomCatalog, "btnEditCustomCatalog");
            this.btnEditCustomCatalog.Name = "btnEditCustomCatalog";
            this.btnEditCustomCatalog.StyleController = this.lcManageCatalogs;
            this.btnEditCustomCatalog.Click += new System.EventHandler(this.BtnEditCustomCatalogClick);
            // 
            // btnAddCustomCatalog
            // 
            this.btnAddCustomCatalog.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnAddCustomCatalog, "btnAddCustomCatalog");
            this.btnAddCustomCatalog.Name = "btnAddCustomCatalog";
            this.btnAddCustomCatalog.StyleController = this.lcManageCatalogs;
            this.btnAddCustomCatalog.Click += new System.EventHandler(this.BtnAddCustomCatalogClick);
            // 
            // btnDeleteImportedData
            // 
            this.btnDeleteImportedData.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnDeleteImportedData, "btnDeleteImportedData");
            this.btnDeleteImportedData.Name = "btnDeleteImportedData";
            this.btnDeleteImportedData.StyleController = this.lcManageCatalogs;
            this.btnDeleteImportedData.Click += new System.EventHandler(this.BtnDeleteImportedDataClick);
            // 
            // btnGetLatest
            // 
            this.btnGetLatest.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnGetLatest, "btnGetLatest");
            this.btnGetLatest.Name = "btnGetLatest";
            this.btnGetLatest.StyleController = this.lcManageCatalogs;
            this.btnGetLatest.Click += new System.EventHandler(this.BtnGetLatestClick);
            // 
            // lblCatalogInstructions
            // 
            resources.ApplyResources(this.lblCatalogInstructions, "lblCatalogInstructions");
            this.lblCatalogInstructions.Name = "lblCatalogInstructions";
            this.lblCatalogInstructions.StyleController = this.lcManageCatalogs;
            // 
            // layoutGroupManageCatalogs
            // 
            resources.ApplyResources(this.layoutGroupManageCatalogs, "layoutGroupManageCatalogs");
            this.layoutGroupManageCatalogs.GroupBordersVisible = false;
            this.layoutGroupManageCatalogs.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutGroupOptionalCatalogs});
            this.layoutGroupManageCatalogs.Name = "layoutGroupManageCatalogs";
            this.layoutGroupManageCatalogs.Size = new System.Drawing.Size(588, 360);
            this.layoutGroupManageCatalogs.TextVisible = false;
            // 
            // layoutGroupOptionalCatalogs
            // 
            resources.ApplyResources(this.layoutGroupOptionalCatalogs, "layoutGroupOptionalCatalogs");
            this.layoutGroupOptionalCatalogs.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcBtnAddCustomCatalog,
            this.lcBtnEditCustomCatalog,
            this.lcBtnDeleteImportedData,
            this.lcBtnRemoveCustomCatalog,
            this.lcBtnGetLatest,
            this.lcLblCatalogInstructions,
            this.lcTxtCatalogProgress,
            this.lcTxtCatalogDetails,
            this.lcGcCatalogs});
            this.layoutGroupOptionalCatalogs.Location = new System.Drawing.Point(0, 0);
            this.layoutGroupOptionalCatalogs.Name = "layoutGroupOptionalCatalogs";
            this.layoutGroupOptionalCatalogs.Size = new System.Drawing.Size(588, 360);
            // 
            // lcBtnAddCustomCatalog
            // 
            this.lcBtnAddCustomCatalog.Control = this.btnAddCustomCatalog;
            this.lcBtnAddCustomCatalog.Location = new System.Drawing.Point(0, 283);
            this.lcBtnAddCustomCatalog.Name = "lcBtnAddCustomCatalog";
            this.lcBtnAddCustomCatalog.Size = new System.Drawing.Size(160, 27);
            resources.ApplyResources(this.lcBtnAddCustomCatalog, "lcBtnAddCustomCatalog");
            this.lcBtnAddCustomCatalog.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lcBtnEditCustomCatalog
            // 
            this.lcBtnEditCustomCatalog.Control = this.btnEditCustomCatalog;
            this.lcBtnEditCustomCatalog.Location = new System.Drawing.Point(160, 283);
            this.lcBtnEditCustomCatalog.Name = "lcBtnEditCustomCatalog";
            this.lcBtnEditCustomCatalog.Size = new System.Drawing.Size(79, 27);
            this.lcBtnEditCustomCatalog.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnEditCustomCatalog.TextVisible = false;
            // 
            // lcBtnDeleteImportedData
            // 
            this.lcBtnDeleteImportedData.Control = this.btnDeleteImportedData;
            this.lcBtnDeleteImportedData.Location = new System.Drawing.Point(160, 256);
            this.lcBtnDeleteImportedData.Name = "lcBtnDeleteImportedData";
            this.lcBtnDeleteImportedData.Size = new System.Drawing.Size(404, 27);
            this.lcBtnDeleteImportedData.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnDeleteImportedData.TextVisible = false;
            // 
            // lcBtnRemoveCustomCatalog
            // 
            this.lcBtnRemoveCustomCatalog.Control = this.btnRemoveCustomCatalog;
            this.lcBtnRemoveCustomCatalog.Location = new System.Drawing.Point(239, 283);
            this.lcBtnRemoveCustomCatalog.Name = "lcBtnRemoveCustomCatalog";
            this.lcBtnRemoveCustomCatalog.Size = new System.Drawing.Size(325, 27);
            this.lcBtnRemoveCustomCatalog.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnRemoveCustomCatalog.TextVisible = false;
            // 
            // lcBtnGetLatest
            // 
            this.lcBtnGetLatest.Control = this.btnGetLatest;
            this.lcBtnGetLatest.Location = new System.Drawing.Point(0, 256);
            this.lcBtnGetLatest.Name = "lcBtnGetLatest";
            this.lcBtnGetLatest.Size = new System.Drawing.Size(160, 27);
            resources.ApplyResources(this.lcBtnGetLatest, "lcBtnGetLatest");
            this.lcBtnGetLatest.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lcLblCatalogInstructions
            // 
            this.lcLblCatalogInstructions.Control = this.lblCatalogInstructions;
            this.lcLblCatalogInstructions.Location = new System.Drawing.Point(0, 0);
            this.lcLblCatalogInstructions.Name = "lcLblCatalogInstructions";
            this.lcLblCatalogInstructions.Size = new System.Drawing.Size(564, 30);
            this.lcLblCatalogInstructions.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblCatalogInstructions.TextVisible = false;
            // 
            // lcTxtCatalogProgress
            // 
            this.lcTxtCatalogProgress.Control = this.txtCatalogProgress;
            this.lcTxtCatalogProgress.Location = new System.Drawing.Point(0, 251);
            this.lcTxtCatalogProgress.Name = "lcTxtCatalogProgress";
            this.lcTxtCatalogProgress.Size = new System.Drawing.Size(564, 5);
            this.lcTxtCatalogProgress.TextSize = new System.Drawing.Size(0, 0);
            this.lcTxtCatalogProgress.TextVisible = false;
            // 
            // lcTxtCatalogDetails
            // 
            this.lcTxtCatalogDetails.Control = this.txtCatalogDetails;
            this.lcTxtCatalogDetails.Location = new System.Drawing.Point(0, 310);
            this.lcTxtCatalogDetails.Name = "lcTxtCatalogDetails";
            this.lcTxtCatalogDetails.Size = new System.Drawing.Size(564, 5);
            this.lcTxtCatalogDetails.TextSize = new System.Drawing.Size(0, 0);
            this.lcTxtCatalogDetails.TextVisible = false;
            // 
            // lcGcCatalogs
            // 
            this.lcGcCatalogs.Control = this.gcCatalogs;
            this.lcGcCatalogs.Location = new System.Drawing.Point(0, 30);
            this.lcGcCatalogs.Name = "lcGcCatalogs";
            this.lcGcCatalogs.Size = new System.Drawing.Size(564, 221);
            this.lcGcCatalogs.TextSize = new System.Drawing.Size(0, 0);
            this.lcGcCatalogs.TextVisible = false;
            // 
            // ManageCatalogs
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lcManageCatalogs);
            resources.ApplyResources(this, "$this");
            this.Name = "ManageCatalogs";
            ((System.ComponentModel.ISupportInitialize)(this.lcManageCatalogs)).EndInit();
            this.lcManageCatalogs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcCatalogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCatalogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoCatalogsEnabledCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupManageCatalogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupOptionalCatalogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnAddCustomCatalog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnEditCustomCatalog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnDeleteImportedData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnRemoveCustomCatalog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnGetLatest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblCatalogInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtCatalogProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtCatalogDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcGcCatalogs)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
