/*
 * Lets the user supply files for updates that have not been downloaded, checks them by hash
 * against the expected packages and copies the matching ones into the local source folder. The
 * constructor asks a SideloadController for one SideloadItem per selected package, binds them to
 * the grid and records the ones not yet downloaded as missing. Browsing or dropping files leads to
 * VerifyFilesAndUpdateGridAsync, which hashes the files through the controller and moves each
 * matched missing item into the verified list. The Copy button copies verified items that are not
 * yet copied, and those successes become SuccessfulSideload. Two flags, set by the enable/disable
 * helpers, decide whether a drag is accepted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using MELRERO.Wsus.Publisher;
using static SYVIRIO.UserControls.Dialogs.TaskDialog;


namespace SYVIRIO.Forms
{
    public sealed partial class SideloadUpdates : STForm
    {
        /// <summary>
        /// Cancelled when the form closes and disposed with it; its token goes to the settings
        /// reload and the hash calculation.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Items whose copy succeeded; they are taken only from verified items, so verified minus
        /// copied is the number still waiting to be copied.
        /// </summary>
        private readonly List<SideloadItem> _copiedPatches = new List<SideloadItem>();
        /// <summary>
        /// Fixed at construction and never updated; it is the "of Y" total in the verified-count
        /// label.
        /// </summary>
        private readonly List<SideloadItem> _missingPatches;
        private readonly Action _openSettings;

        private readonly SettingsData _settingsData;
        private readonly SideloadController _sideloadController;
        private readonly BindingList<SideloadItem> _sideloadItems;
        /// <summary>
        /// Items matched to a supplied file; items are only ever added, never removed.
        /// </summary>
        private readonly List<SideloadItem> _verifiedPatches = new List<SideloadItem>();

        /// <summary>
        /// Set only by DisableControlsLocalSource; it picks what the settings/help button and Alt+H
        /// do and whether drops are accepted.
        /// </summary>
        private bool _localSourceEnabled;
        /// <summary>
        /// True between the two DisableControls calls around hashing or copying, so OnDragEnter
        /// refuses a second drop meanwhile.
        /// </summary>
        private bool _operationInProgress;

        public SideloadUpdates(IList<PackageInfo> selectedPackages, Action openSettings, SettingsData settingsData)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(selectedPackages, nameof(selectedPackages));
            Argument.NotNull(openSettings, nameof(openSettings));

            InitializeComponent();

            _sideloadController = new SideloadController(selectedPackages, settingsData);

            _settingsData = settingsData;
            // Here a non-blank folder path is enough, while CheckLocalSourceEnabledAsync also
            // requires that the folder exists on disk.
            bool useLocalSource = settingsData.UseLocalSourceFolder &&
                                  !string.IsNullOrWhiteSpace(settingsData.LocalSourceFolder);

            _sideloadItems = _sideloadController.MakeSideloadItemList(useLocalSource);
            gridControl.DataSource = _sideloadItems;

            // For example, 5 items with 2 already downloaded give 3 missing items, and the label
            // then reads 0 of 3.
            _missingPatches = _sideloadItems.Where(item => !item.Downloaded).ToList();
            _openSettings = openSettings;
        }

        internal IReadOnlyList<SideloadItem> SuccessfulSideload => _copiedPatches;

        protected override void LoadLayout() => gridControl.SetDefaultAppearance();

        protected override async Task OnShownAsync()
        {
            btnCopy.Enabled = false;
            // The settings object passed in is used as it is; it is reloaded only after the user
            // has opened settings from this form.
            await CheckLocalSourceEnabledAsync(reloadSettings: false).ConfigureAwait(true);
            UpdateVerifiedCount();
            gridControl.BestFitColumns();
        }

        protected override void SetResources()
        {
            SetIcon(Icons.SideloadUpdates);
            Text = Resources.SideloadUpdatesWindowTitle;

            // These lookups rely on the grid having built its columns from the SideloadItem
            // properties when the constructor set DataSource.
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Patch)).VisibleIndex = 0;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.File)).VisibleIndex = 1;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Status)).VisibleIndex = 2;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.DownloadUri)).VisibleIndex = 3;

            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Patch)).Caption = Resources.UpdateCaption;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.File)).Caption = Resources.FileCaption;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Status)).Caption = Resources.StatusCaption;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.DownloadUri)).Caption = Resources.DownloadCaption;

            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Patch)).BestFit();
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Status)).BestFit();
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.DownloadUri)).BestFit();

            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Patch)).OptionsColumn.ReadOnly = true;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.File)).OptionsColumn.ReadOnly = true;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Status)).OptionsColumn.ReadOnly = true;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.DownloadUri)).OptionsColumn.ReadOnly = true;

            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Package)).OptionsColumn.ShowInCustomizationForm =
                false;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Downloaded)).OptionsColumn.ShowInCustomizationForm
                = false;
            // Package, Downloaded and DigestBytes stay bound but hidden; the first two are also
            // kept out of the column customization form.
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Package)).Visible = false;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.Downloaded)).Visible = false;
            gridView.Columns.ColumnByFieldName(nameof(SideloadItem.DigestBytes)).Visible = false;
        }

        /// <summary>
        /// Turns browsing and dropping on when the local source is switched on and its folder
        /// exists; with reloadSettings the settings are read again first (after the settings
        /// dialog was opened from here).
        /// </summary>
        private async Task CheckLocalSourceEnabledAsync(bool reloadSettings)
        {
            if (reloadSettings)
            {
                await _settingsData.LoadAsync(_cancellationTokenSource.Token).ConfigureAwait(true);
            }

            DisableControlsLocalSource(_settingsData.UseLocalSourceFolder &&
                                       System.IO.Directory.Exists(_settingsData.LocalSourceFolder));
        }

        private void DisableControls(bool starting)
        {
            // Copy is enabled only when idle and something verified is still uncopied; for
            // example, 3 verified and 1 copied enable it, while 2 and 2 do not.
            btnCopy.Enabled = !starting && (_verifiedPatches.Count - _copiedPatches.Count) > 0;
            btnBrowse.Enabled = !starting;
            _operationInProgress = starting;
        }

        /// <summary>
        /// The parameter means enabled, despite the method name; true unlocks Browse and drops and
        /// turns the side button into Help.
        /// </summary>
        private void DisableControlsLocalSource(bool enabled)
        {
            btnBrowse.Enabled = enabled;
            lblDragInfo.Text = enabled ? string.Empty : Resources.LocalSourceDisabled;
            btnSettingsHelp.Text = enabled ? Resources.HelpLabel : Resources.OpenSettings;
            // Turning drop off on the grid alone leaves the form's own AllowDrop set, so
            // OnDragEnter also checks the local source state.
            gridControl.AllowDrop = enabled;
            _localSourceEnabled = enabled;

            btnSettingsHelp.SetImage(enabled ? SvgImages.Help : SvgImages.Settings);
        }

        private async void OnBtnBrowseClickAsync(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Title = Resources.SelectFileTitle;
                dialog.Filter = Resources.ExeMsiFilter;
                dialog.FilterIndex = 1;
                dialog.RestoreDirectory = true;
                // Several files can be chosen, and all of them go through a single hashing pass;
                // cancelling the dialog changes nothing.
                dialog.Multiselect = true;

                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                string[] files = dialog.FileNames;

                await VerifyFilesAndUpdateGridAsync(files).ConfigureAwait(true);
            }
        }

        private void OnBtnCloseClick(object sender, EventArgs e)
        {
            // Counts verified files not yet copied; for example, 4 verified and 1 copied ask the
            // user about 3 files before closing.
            int completed = _verifiedPatches.Count - _copiedPatches.Count;

            if (completed > 0)
            {
                var result = ShowStandardButtons(this,
                    Resources.Confirm,
                    string.Format(CultureInfo.CurrentCulture, Resources.ConfirmDiscardWork_1, completed),
                    string.Empty,
                    new[] { TaskDialogButtons.Close, TaskDialogButtons.ContinueWorking },
                    icon: TaskDialogIcon.Warning);

                // Any choice other than Close keeps the dialog open and returns, while Close
                // falls through and closes the form.
                if (!(result is ButtonId.Close))
                {
                    return;
                }
            }

            // OK is returned only when at least one file was copied, so the caller can then read
            // SuccessfulSideload.
            if (_copiedPatches.Count > 0)
            {
                DialogResult = DialogResult.OK;
            }

            Close();
        }

        private async void OnBtnCopyClickAsync(object sender, EventArgs e)
        {
            DisableControls(true);

            // A snapshot array, because _copiedPatches grows inside the loop below.
            var toCopyPatches = _verifiedPatches.Except(_copiedPatches).ToArray();

            BasicWaitForm.ShowForm(this, Resources.PleaseWait,
                string.Format(CultureInfo.CurrentCulture, Resources.CopyingFiles_1,
                    toCopyPatches.Length));

            int failedCopies = 0;
            // Each file has its own try, so a non-critical failure is counted and logged and the
            // loop goes on; a critical exception is rethrown, the finally still closes the wait
            // form, and the steps after it are skipped.
            try
            {
                foreach (SideloadItem patch in toCopyPatches)
                {
                    try
                    {
                        await patch.CopyToLocalSourceAsync().ConfigureAwait(true);
                        patch.Status = Resources.SuccessfullyCopied;
                        _copiedPatches.Add(patch);
                    }
                    catch (Exception ex)
                    {
                        failedCopies++;
                        patch.Status = Resources.CopyFailed;
                        Logging.WriteLog(string.Format(CultureInfo.CurrentCulture,
                            Resources.CopyFailed_1, patch.File));
                        Logging.WriteLog(ex);

                        if (ex.IsCritical())
                        {
                            throw;
                        }
                    }
                }
            }
            finally
            {
                BasicWaitForm.CloseForm();
            }

            // One summary warning is shown for all failed copies instead of one per file.
            if (failedCopies > 0)
            {
                ShowOkWarning(this, Resources.WarningTitle, string.Format(CultureInfo.CurrentCulture,
                    Resources.XFailedToCopy_1, failedCopies), string.Empty);
            }

            DisableControls(false);
        }

        private async void OnBtnSettingsHelpClick(object sender, EventArgs e)
        {
            // When the local source is off, the button opens settings through the callback and
            // then re-reads the settings to re-check the folder; otherwise it only shows help
            // text.
            if (!_localSourceEnabled)
            {
                _openSettings();
                await CheckLocalSourceEnabledAsync(reloadSettings: true).ConfigureAwait(true);
            }
            else
            {
                ShowStandardButtons(this,
                    Resources.HelpLabel,
                    Resources.SideloadUpdatesHelpText,
                    string.Empty,
                    new[] { TaskDialogButtons.Ok },
                    icon: TaskDialogIcon.Information);
            }
        }

        private async void OnDragDropAsync(object sender, DragEventArgs e)
        {
            // FileDrop data is an array of file paths, which go through the same verification as
            // Browse.
            var files = (string[])e.Data.GetData(DataFormats.FileDrop);
            await VerifyFilesAndUpdateGridAsync(files).ConfigureAwait(true);
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // When any check fails, Effect is left unchanged and the drop is not accepted as a
            // copy; this covers the form itself, whose AllowDrop stays on.
            if (e.Data.GetDataPresent(DataFormats.FileDrop)
                && !_operationInProgress
                && _localSourceEnabled)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops a pending settings reload or hash calculation that uses this token.
            _cancellationTokenSource.Cancel();
        }

        private async void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Alt+H is a keyboard path to the settings button's disabled-source action; it does
            // nothing while the local source is on.
            if (e.KeyCode == Keys.H && e.Modifiers == Keys.Alt && !_localSourceEnabled)
            {
                _openSettings();
                await CheckLocalSourceEnabledAsync(reloadSettings: true).ConfigureAwait(true);
            }
        }

        private void UpdateVerifiedCount()
        {
            // For example, 2 verified out of 3 missing gives the label values 2 and 3.
            lblPatchInfo.Text = string.Format(CultureInfo.CurrentCulture, Resources.XofYPatchesVerified_2,
                _verifiedPatches.Count, _missingPatches.Count);
        }

        private async Task VerifyFilesAndUpdateGridAsync(IReadOnlyCollection<string> files)
        {
            // Hashes the given files, then lets the controller try each still-unverified missing
            // item against them, updating status and count for every match.
            Argument.NotNull(files, nameof(files));

            DisableControls(true);
            BasicWaitForm.ShowForm(this, Resources.PleaseWait, Resources.CalculatingFilesHashes);

            try
            {
                await _sideloadController
                    .CalculateFileHashesAsync(files, _cancellationTokenSource.Token).ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                // The token is cancelled only when the form is closing, so the method returns
                // without matching anything or re-enabling controls.
                return;
            }
            finally
            {
                BasicWaitForm.CloseForm();
            }

            // Only missing items that are not yet verified are tried; the snapshot array lets
            // _verifiedPatches change inside the loop.
            foreach (SideloadItem patch in _missingPatches.Except(_verifiedPatches).ToArray())
            {
                if (_sideloadController.LookupAndAssignFile(patch))
                {
                    _verifiedPatches.Add(patch);
                    patch.Status = Resources.FileVerified;
                    UpdateVerifiedCount();
                }
            }

            // Warns when more files were given than the total verified so far and some bound item
            // is still unverified; for example, 3 files dropped with only 2 items verified overall
            // and one left gives the warning.
            if (files.Count > _verifiedPatches.Count &&
                !_sideloadItems.Except(_verifiedPatches).IsEmpty())
            {
                ShowOkWarning(this, Resources.WarningTitle, Resources.FailedToVerify, string.Empty);
            }

            DisableControls(false);
        }

        /// <summary>
        /// Also disposes the cancellation source, which the designer's components container does
        /// not own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _cancellationTokenSource?.Dispose();
                components?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
