/*
 * Lists update catalogs in a grid where the user turns catalogs on or off, downloads and imports
 * them, deletes their imported data, and adds, edits or removes custom catalogs. The host must
 * call the public PopulateCatalogsAsync first: it stores the enable callback and message box
 * options, loads the collection from the index file, refreshes it from the manifest and binds the
 * grid. Imports run one catalog at a time through ImportCatalogAsync, which disables the host,
 * streams progress into the progress box and rebinds the grid when done. Afterwards the host calls
 * SaveCatalogSettings, which compares each Active flag with the snapshot taken at load.
 */
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.UserControls.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SYVIRIO.UserControls
{
    public partial class ManageCatalogs : UserControl
    {
        /// <summary>
        /// Null until PopulateCatalogsAsync has run. The grid binds a filtered list that holds
        /// these same catalog objects, so changes made through grid rows reach this collection.
        /// </summary>
        private UpdatesCatalogCollection _catalogs;
        /// <summary>
        /// Set by add, edit and remove of custom catalogs, so SaveCatalogSettings reports
        /// CatalogUpdated even when no Active flag differs from its snapshot.
        /// </summary>
        private bool _catalogsChanged;
        /// <summary>
        /// Catalog whose details are shown now; comparing it with SelectedCatalog stops the details
        /// text from being rebuilt when the selection moves within the same row.
        /// </summary>
        private UpdatesCatalog _currentCatalog;
        /// <summary>
        /// Read by OnImportProgress to put the catalog name into progress messages.
        /// </summary>
        private UpdatesCatalog _catalogImporting;
        /// <summary>
        /// While true, selection changes leave the progress box alone so import messages are not
        /// replaced.
        /// </summary>
        private bool _importingCatalog;
        private MessageBoxOptions _messageBoxOptions;
        /// <summary>
        /// Host callback, called with false when an import starts and with true when it ends.
        /// </summary>
        private Action<bool> _parentEnable;
        /// <summary>
        /// True while the grid is rebinding, so OnDataCellValueChanged does not warn about values
        /// the binding itself sets.
        /// </summary>
        private bool _refreshInProcess;

        public ManageCatalogs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Catalog bound to the row of the current cell, or null when there is no current cell.
        /// </summary>
        private UpdatesCatalog SelectedCatalog
        {
            get { return dgCatalogs.CurrentCell != null && dgCatalogs.CurrentCell.RowIndex >= 0 ? (UpdatesCatalog) dgCatalogs.Rows[dgCatalogs.CurrentCell.RowIndex].DataBoundItem : null; }
        }

        /// <summary>
        /// Counts active catalogs across the whole collection, including entries hidden from the
        /// grid; 0 before the collection is loaded.
        /// </summary>
        public int ActiveCount
        {
            get { return _catalogs != null ? _catalogs.Count(cat => cat.Active) : 0; }
        }

        /// <summary>
        /// Must run before any other member, since the import and confirmation paths use
        /// _parentEnable and _messageBoxOptions.
        /// </summary>
        public async Task PopulateCatalogsAsync(Action<bool> parentEnable, MessageBoxOptions messageBoxOptions)
        {
            _parentEnable = parentEnable;
            _messageBoxOptions = messageBoxOptions;

            await PopulateCatalogsAsync(true, Guid.Empty);
        }

        /// <summary>
        /// Walks only the grid rows, so catalogs filtered out of the grid are not compared. The
        /// collection is saved only if some Active flag differs from ActiveWhenLoaded. Example:
        /// nothing toggled but a custom catalog was added gives no save here and still returns
        /// CatalogUpdated.
        /// </summary>
        public ChangeTypes SaveCatalogSettings()
        {
            ChangeTypes changeType = ChangeTypes.None;
            foreach (var rowObj in dgCatalogs.Rows)
            {
                var row = (DataGridViewRow) rowObj;
                var cat = (UpdatesCatalog) row.DataBoundItem;
                if (cat.Active != cat.ActiveWhenLoaded)
                {
                    changeType = ChangeTypes.CatalogUpdated;
                }
            }

            if (changeType == ChangeTypes.CatalogUpdated)
            {
                _catalogs.Save();
            }

            return _catalogsChanged ? ChangeTypes.CatalogUpdated : changeType;
        }

        /// <summary>
        /// Returns false at once for an unlicensed catalog, before any UI change. Because of
        /// ConfigureAwait(false), the code after the first await may run off the UI thread, which
        /// is why every control access below goes through Invoke or InvokeIfRequired.
        /// </summary>
        private async Task<bool> ImportCatalogAsync(UpdatesCatalog catalog)
        {
            if (!catalog.IsLicensed)
            {
                return false;
            }

            bool success = false;

            try
            {
                SetProgressText(string.Empty);

                _importingCatalog = true;
                _catalogImporting = catalog;

                UseWaitCursor = true;
                _parentEnable(false);
                // Already imported catalogs show Updating; others show Downloading.
                catalog.Status = catalog.IsImported ? CatalogStatus.Updating : CatalogStatus.Downloading;
                dgCatalogs.InvokeIfRequired(c => c.Refresh());
                // Removed again in the finally block so a later import of another catalog does not
                // also report through this one.
                catalog.ImportProgress += OnImportProgress;

                SetProgressText(string.Format(CultureInfo.CurrentCulture, Resources.Importing, catalog.Name));

                var status = await catalog.DownloadAndImportOrUpdateAsync(false, false).ConfigureAwait(false);
                // On a bad signature the user is shown the certificate on the UI thread; only if
                // they accept is the download retried with the second flag set. If they decline,
                // or the retry still fails the check, the switch below reports
                // SignatureVerificationFailed.
                if (status == DownloadAndImportStatus.InvalidSignature)
                {
                    if (InvokeRequired ? (bool) Invoke(new Func<UpdatesCatalog, bool>(QuerySignatureValidation), catalog) : QuerySignatureValidation(catalog))
                    {
                        status = await catalog.DownloadAndImportOrUpdateAsync(false, true).ConfigureAwait(false);
                    }
                }

                success = status == DownloadAndImportStatus.Success;
                if (!success)
                {
                    string message;
                    switch (status)
                    {
                        case DownloadAndImportStatus.DownloadError:
                            message = Resources.DownloadFailed;
                            break;
                        case DownloadAndImportStatus.InvalidSignature:
                            message = Resources.SignatureVerificationFailed;
                            break;
                        case DownloadAndImportStatus.InvalidCatalog:
                            message = Resources.InvalidCatalog;
                            break;
                        default:
                            message = Resources.DownloadAndImportFailed;
                            break;
                    }

                    Logging.WriteLog(message);
                    // Appended to the progress text rather than replacing it, so the last progress
                    // line stays visible above the error.
                    txtCatalogProgress.InvokeIfRequired(c => c.Text += Environment.NewLine + message);
                }
            }
            finally
            {
                // Success marks the catalog imported, turns it on and saves at once. Failure sets
                // Status to Unknown without saving.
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

                // With onFormLoad false nothing is reloaded from disk; the grid is rebound from
                // the in-memory collection and the imported catalog is reselected.
                await PopulateCatalogsAsync(false, catalog.Id).ConfigureAwait(false);

                catalog.ImportProgress -= OnImportProgress;

                dgCatalogs.InvokeIfRequired(c => c.Refresh());

                // _importingCatalog is cleared only after the rebind above, so the selection
                // handler fired by reselecting the row does not overwrite the import messages.
                Action restoreUi = () =>
                {
                    UseWaitCursor = false;
                    _importingCatalog = false;

                    _parentEnable(true);
                };
                if (InvokeRequired)
                {
                    Invoke(restoreUi);
                }
                else
                {
                    restoreUi();
                }
            }

            return success;
        }

        /// <summary>
        /// Only catalogs whose status is neither NotImported nor Unavailable count, matching the
        /// rule that enables the button. The confirmation defaults to No.
        /// </summary>
        private async void OnCatalogDeleteClick(object sender, EventArgs e)
        {
            var catalogs = SelectedCatalogs().Where(catalog => catalog.Status != CatalogStatus.NotImported && catalog.Status != CatalogStatus.Unavailable).ToArray();
            if (!catalogs.Any())
            {
                return;
            }

            SetProgressText(string.Empty);

            if (MessageBox.Show(this, Resources.ConfirmDeleteCatalogData, Resources.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, _messageBoxOptions) == DialogResult.Yes)
            {
                foreach (var catalog in catalogs)
                {
                    // File.Delete does not throw when the file is already missing.
                    File.Delete(catalog.ZipFilePath);
                    catalog.Active = false;
                    // Resetting the snapshot along with Active keeps SaveCatalogSettings from
                    // counting this as a user toggle; the change is saved directly below instead.
                    catalog.ActiveWhenLoaded = false;
                    catalog.Status = CatalogStatus.NotImported;
                    catalog.LastImported = new CatalogFileInfo();
                }

                _catalogs.Save();
                await PopulateCatalogsAsync(false, Guid.Empty);
            }
        }

        /// <summary>
        /// Runs on every paint of a row, so a row that becomes unlicensed or loses its import gets
        /// a cleared, greyed, read-only checkbox the next time it is drawn.
        /// </summary>
        private void OnCatalogGridRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                var catalog = (UpdatesCatalog) dgCatalogs.Rows[e.RowIndex].DataBoundItem;
                if (catalog.IsLicensed && catalog.Status != CatalogStatus.NotImported)
                {
                    return;
                }

                DisableCheckBox(e.RowIndex);
            }
        }

        /// <summary>
        /// Cell 0 is the Active checkbox column, the first column added to the grid.
        /// </summary>
        private void DisableCheckBox(int rowIndex)
        {
            var cell = dgCatalogs.Rows[rowIndex].Cells[0];

            var checkBoxCell = cell as DataGridViewCheckBoxCell;
            checkBoxCell.Value = false;
            checkBoxCell.FlatStyle = FlatStyle.Flat;
            checkBoxCell.Style.ForeColor = Color.DarkGray;
            cell.ReadOnly = true;
        }

        /// <summary>
        /// With more than one row selected the details box shows a prompt. With one row the details
        /// are rebuilt only when the catalog changed. The button states are refreshed in every
        /// case.
        /// </summary>
        private void OnCatalogGridSelectionChanged(object sender, EventArgs e)
        {
            var catalogs = SelectedCatalogs();
            var catalogCount = catalogs.Length;
            if (catalogCount > 1)
            {
                txtCatalogDetails.Text = Resources.SelectSingleCatalog;
            }
            else if (_currentCatalog != SelectedCatalog)
            {
                _currentCatalog = SelectedCatalog;
                if (_currentCatalog != null)
                {
                    if (!_importingCatalog)
                    {
                        // Prompts for an import unless the catalog is imported or unavailable;
                        // SetProgressText replaces this with a licensing message for unlicensed
                        // optional or custom catalogs.
                        var message = _currentCatalog.IsImported || _currentCatalog.Status == CatalogStatus.Unavailable ? string.Empty : Resources.ImportCatalogBeforeActivating;
                        SetProgressText(message);
                    }

                    var sb = new StringBuilder();
                    // The TextBox needs CRLF line breaks; the lookbehind turns only a bare LF into
                    // CRLF, so "a\nb\r\nc" becomes "a\r\nb\r\nc" without doubling the existing
                    // one.
                    sb.AppendLine(Regex.Replace(_currentCatalog.Description, "(?<!\r)\n", "\r\n"));

                    if (_currentCatalog.CatalogType != CatalogType.Builtin)
                    {
                        sb.AppendFormat(CultureInfo.CurrentCulture, Resources.URL, _currentCatalog.OriginUri.OriginalString, Environment.NewLine);
                        if (PropertiesController.TestShowCustomPackageDataUrl && _currentCatalog.CustomPackageDataCatalog != null)
                        {
                            sb.AppendFormat(CultureInfo.CurrentCulture, "Custom data " + Resources.URL, _currentCatalog.CustomPackageDataCatalog.OriginUri.OriginalString, Environment.NewLine);
                        }
                    }

                    if (_currentCatalog.IsImported)
                    {
                        var localTime = _currentCatalog.LastImported.Date.ToLocalTime().ToString("G", CultureInfo.CurrentCulture);
                        sb.AppendFormat(CultureInfo.CurrentCulture, Resources.LastImportedDateAndCount, localTime, _currentCatalog.LastImported.Count, Environment.NewLine);

                        // An update is reported when the last known update compares later than the
                        // last import; otherwise only optional catalogs are told they are up to
                        // date.
                        if (_currentCatalog.LastKnownUpdate > _currentCatalog.LastImported)
                        {
                            sb.AppendFormat(CultureInfo.CurrentCulture, Resources.UpdatedCatalogAvailable,
                                            _currentCatalog.LastKnownUpdate.Date.ToLocalTime().ToString("G", CultureInfo.CurrentCulture),
                                            Environment.NewLine);
                        }
                        else if (_currentCatalog.CatalogType == CatalogType.Optional)
                        {
                            sb.AppendLine(Resources.ThisIsTheLatestKnownUpdate);
                        }

                        // A LastChecked equal to the default DateTime means the catalog was never
                        // checked, so no line is written.
                        if (_currentCatalog.LastChecked.ToUniversalTime() != new DateTime().ToUniversalTime())
                        {
                            sb.AppendFormat(CultureInfo.CurrentCulture, Resources.LastChecked,
                                            _currentCatalog.LastChecked.ToLocalTime().ToString("G", CultureInfo.CurrentCulture), Environment.NewLine);
                        }
                    }

                    txtCatalogDetails.Text = sb.ToString().Trim();
                }
            }

            // Each rule matches the filter its click handler applies, so an enabled button always
            // has at least one catalog to act on. Edit needs exactly one selected row holding a
            // licensed user catalog.
            btnAddCustomCatalog.Enabled = Controllers.Licensing.Licensing.IsUserSuppliedCatalogsEnabled;
            btnEditCustomCatalog.Enabled = catalogCount == 1 && _currentCatalog != null && _currentCatalog.IsUserCatalog && _currentCatalog.IsLicensed;
            btnRemoveCustomCatalog.Enabled = catalogs.Any(catalog => catalog.IsUserCatalog);
            btnDeleteImportedData.Enabled = catalogs.Any(catalog => catalog.Status != CatalogStatus.NotImported && catalog.Status != CatalogStatus.Unavailable);
            btnImport.Enabled = catalogs.Any(catalog => catalog.IsLicensed && catalog.Status != CatalogStatus.Unavailable);
        }

        /// <summary>
        /// Selection works by cell, so one row can contribute several cells. Example: cells in rows
        /// 2, 2 and 5 give row indexes 2 and 5 and so two catalogs.
        /// </summary>
        private UpdatesCatalog[] SelectedCatalogs()
        {
            return dgCatalogs.SelectedCells.Cast<DataGridViewCell>().Where(c => c.RowIndex >= 0).Select(c => c.RowIndex).Distinct().Select(index => (UpdatesCatalog) dgCatalogs.Rows[index].DataBoundItem).ToArray();
        }

        /// <summary>
        /// After each import the current progress text is added to the builder, and at the end the
        /// box shows those texts for every catalog in turn.
        /// </summary>
        private async void OnCatalogImportClick(object sender, EventArgs e)
        {
            var catalogs = SelectedCatalogs().Where(catalog => catalog.IsLicensed && catalog.Status != CatalogStatus.Unavailable).ToArray();
            if (!catalogs.Any())
            {
                return;
            }

            var sb = new StringBuilder();
            foreach (var catalog in catalogs)
            {
                // Awaited one at a time because _catalogImporting, the progress box and the host
                // enable state belong to a single import.
                await ImportCatalogAsync(catalog);
                sb.AppendLine(txtCatalogProgress.Text);
            }

            txtCatalogProgress.InvokeIfRequired(c => c.Text = sb.ToString());
        }

        /// <summary>
        /// The dialog edits a new catalog; only on OK is it typed Custom, given empty file info,
        /// added, saved and selected in the rebound grid. On cancel it is dropped.
        /// </summary>
        private void OnCustomCatalogAddClick(object sender, EventArgs e)
        {
            SetProgressText(string.Empty);

            var catalog = new UpdatesCatalog();
            using (var ucd = new UserCatalog(catalog, _catalogs))
            {
                if (ucd.ShowDialog() == DialogResult.OK)
                {
                    catalog.CatalogType = CatalogType.Custom;
                    catalog.LastImported = new CatalogFileInfo();
                    catalog.LastKnownUpdate = new CatalogFileInfo();
                    _catalogs.Add(catalog);
                    _catalogs.Save();
                    RefreshCatalogGrid(catalog.Id);
                    _catalogsChanged = true;
                }
            }
        }

        /// <summary>
        /// Edits the shown catalog in place; its Id is taken before the dialog so the same row can
        /// be reselected after rebinding.
        /// </summary>
        private void OnCustomCatalogEditClick(object sender, EventArgs e)
        {
            SetProgressText(string.Empty);

            if (_currentCatalog != null)
            {
                var catalogId = _currentCatalog.Id;
                using (var ucd = new UserCatalog(_currentCatalog, _catalogs))
                {
                    if (ucd.ShowDialog() == DialogResult.OK)
                    {
                        _catalogs.Save();
                        RefreshCatalogGrid(catalogId);
                        _catalogsChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only user catalogs in the selection are removed. Each loses its zip file if present and
        /// its linked custom package data catalog along with it, then the collection is saved and
        /// the grid rebound with nothing selected.
        /// </summary>
        private async void OnCustomCatalogRemoveClick(object sender, EventArgs e)
        {
            var catalogs = SelectedCatalogs().Where(catalog => catalog.IsUserCatalog).ToArray();
            if (!catalogs.Any())
            {
                return;
            }

            SetProgressText(string.Empty);

            if (MessageBox.Show(this, Resources.ConfirmRemoveUserCatalog, Resources.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, _messageBoxOptions) == DialogResult.Yes)
            {
                foreach (var catalog in catalogs)
                {
                    if (File.Exists(catalog.ZipFilePath))
                    {
                        File.Delete(catalog.ZipFilePath);
                    }

                    if (catalog.CustomPackageDataCatalog != null)
                    {
                        _catalogs.Remove(catalog.CustomPackageDataCatalog);
                    }

                    _catalogs.Remove(catalog);
                }

                _catalogs.Save();
                await PopulateCatalogsAsync(false, Guid.Empty);
                _catalogsChanged = true;
            }
        }

        /// <summary>
        /// When the event carries no error details, the args are filled with a name and percentage
        /// message, and that text replaces the progress box contents.
        /// </summary>
        private void OnImportProgress(object sender, DownloadEventArgs args)
        {
            if (string.IsNullOrEmpty(args.ErrorDetails))
            {
                args.ErrorDetails = string.Format(CultureInfo.CurrentCulture, Resources.DownloadProgress_2, _catalogImporting.Name, args.ProgressPercentage);
            }

            txtCatalogProgress.InvokeIfRequired(c => c.Text = args.ErrorDetails);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            SetProgressText(string.Empty);
        }

        /// <summary>
        /// With onFormLoad true the collection is reloaded from the index file, refreshed from the
        /// manifest, saved, and its Active flags snapshotted. Unlicensed catalogs are turned off on
        /// every call, before the snapshot, so a catalog active on disk but now unlicensed gets a
        /// false snapshot and SaveCatalogSettings does not count its deactivation as a change.
        /// </summary>
        private async Task PopulateCatalogsAsync(bool onFormLoad, Guid catalogId)
        {
            if (onFormLoad)
            {
                _catalogs = new UpdatesCatalogCollection(PropertiesController.CatalogIndexFilePath);

                await _catalogs.DownloadManifestAndUpdateAsync().ConfigureAwait(false);
                _catalogs.Save();
            }

            foreach (var cat in _catalogs.Where(cat => !cat.IsLicensed))
            {
                cat.Active = false;
            }

            if (onFormLoad)
            {
                foreach (var catalog in _catalogs)
                {
                    catalog.ActiveWhenLoaded = catalog.Active;
                }
            }

            // Only the columns defined on the grid are shown; properties of the bound catalogs do
            // not add columns.
            dgCatalogs.AutoGenerateColumns = false;
            RefreshCatalogGrid(catalogId);
        }

        /// <summary>
        /// True only when the user confirms the certificate dialog with OK.
        /// </summary>
        private bool QuerySignatureValidation(UpdatesCatalog catalog)
        {
            using (var cc = new CatalogCertificate(catalog))
            {
                if (cc.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Called from continuations that may run off the UI thread, so the rebind is marshalled
        /// onto the grid's thread.
        /// </summary>
        private void RefreshCatalogGrid(Guid catalogId)
        {
            if (dgCatalogs.InvokeRequired)
            {
                dgCatalogs.Invoke(new Action<Guid>(RefreshCatalogGridA), catalogId);
            }
            else
            {
                RefreshCatalogGridA(catalogId);
            }
        }

        /// <summary>
        /// Setting DataSource to null first makes the grid drop its rows and rebuild them from a
        /// fresh list; catalogs of type CustomUpdateData are never shown.
        /// </summary>
        private void RefreshCatalogGridA(Guid catalogId)
        {
            _refreshInProcess = true;
            dgCatalogs.DataSource = null;
            dgCatalogs.DataSource = _catalogs.Where(cat => cat.CatalogType != CatalogType.CustomUpdateData).ToList();
            flowLayoutPanel8.InvokeIfRequired(c => c.Refresh());
            SetCurrentCatalog(catalogId);
            _refreshInProcess = false;
        }

        /// <summary>
        /// Guid.Empty leaves nothing selected. For a matching row the Name cell becomes current,
        /// and _currentCatalog is cleared first so the direct handler call rebuilds the details and
        /// the button states.
        /// </summary>
        private void SetCurrentCatalog(Guid catalogId)
        {
            dgCatalogs.ClearSelection();

            if (catalogId == Guid.Empty)
            {
                return;
            }

            for (var i = 0; i < dgCatalogs.RowCount; i++)
            {
                var row = dgCatalogs.Rows[i];
                var catalog = (UpdatesCatalog) row.DataBoundItem;
                if (catalog.Id == catalogId)
                {
                    _currentCatalog = null;
                    dgCatalogs.CurrentCell = dgCatalogs[1, i];
                    OnCatalogGridSelectionChanged(null, null);
                    break;
                }
            }
        }

        /// <summary>
        /// For the current catalog, when it is unlicensed and optional or custom, the licensing
        /// message replaces whatever text was passed. Refresh paints the box at once so the text
        /// shows before longer work continues.
        /// </summary>
        private void SetProgressText(string text)
        {
            var msg = text;

            if (_currentCatalog != null && !_currentCatalog.IsLicensed)
            {
                if (_currentCatalog.CatalogType == CatalogType.Optional)
                {
                    msg = Resources.OptionalCatalogsNotLicensed;
                }
                else if (_currentCatalog.CatalogType == CatalogType.Custom)
                {
                    msg = Resources.UserCatalogsNotLicensed;
                }
            }

            txtCatalogProgress.InvokeIfRequired(c =>
                                                {
                                                    c.Text = msg;
                                                    c.Refresh();
                                                });
        }

        /// <summary>
        /// Ending the edit on mouse-up in the checkbox column commits the click, so
        /// CellValueChanged fires immediately instead of when the cell loses focus.
        /// </summary>
        private void OnDataGridCellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                dgCatalogs.EndEdit();
            }
        }

        /// <summary>
        /// Acts only when the current row's catalog was just turned off and no grid row remains
        /// active; the warning is its only effect and the checkbox stays cleared.
        /// </summary>
        private void OnDataCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_refreshInProcess && e.ColumnIndex == 0 && e.RowIndex != -1 && !SelectedCatalog.Active)
            {
                if (!dgCatalogs.Rows.Cast<DataGridViewRow>().Select(row => (UpdatesCatalog) row.DataBoundItem).Any(catalog => catalog.Active))
                {
                    MessageBox.Show(this, Resources.OneCatalogMustBeSelected, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, _messageBoxOptions);
                }
            }
        }
    }
}
