/*
 * Reads a file the user picks, pulls CVE identifiers out of it, and splits them into CVEs that map
 * to updates in the catalog passed to the constructor and CVEs with no matching update, each shown
 * in its own grid. The browse button, Enter in the path box and leaving the path box all lead to
 * ProcessCveFile, which resets the grids, reads the file, builds the CVE-to-update lookup on first
 * use, builds the rows and refreshes the grids and status label. The status label and
 * UniqueUpdateIds are recomputed from the rows the updates grid currently shows, so column filters
 * change what a caller receives. The select button closes the dialog with OK only when at least
 * one update ID is present, after which the caller reads UniqueUpdateIds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using MELRERO.Wsus.Publisher;
using TelemetryCategory = SYVIRIO.Controllers.ProductImprovement.TelemetryCategory;

namespace SYVIRIO.Forms {
    public sealed class CveDialog : UserControls.STControls.STForm {
        /// <summary>
        /// Caller-supplied catalog, used both to build the CVE lookup and to turn package IDs from
        /// that lookup back into packages.
        /// </summary>
        private readonly IReadOnlyCollection<PackageInfo> _catalogUpdates;
        /// <summary>
        /// View whose row context menu was opened last; Copy acts on it, and it stays null until a
        /// row menu has been shown.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView _activeGrid;
        /// <summary>
        /// Distinct update IDs of the rows visible in the updates grid, rewritten by each
        /// UpdateStatusLabel call; null until the first file is processed.
        /// </summary>
        private Guid[] _uniqueUpdateIds;
        /// <summary>
        /// Built once, on the first file that yields CVEs, and reused for every later file because
        /// the catalog does not change while the dialog is open.
        /// </summary>
        private Dictionary<string, IList<Guid>> _updatesByCve;

        public CveDialog(IReadOnlyCollection<PackageInfo> catalogUpdates) {
            _catalogUpdates = catalogUpdates;
            InitializeComponent();
        }

        /// <summary>
        /// Null until a file has been processed; callers read it after the dialog returns OK.
        /// </summary>
        public IReadOnlyCollection<Guid> UniqueUpdateIds { get => _uniqueUpdateIds; }

        protected override void LoadLayout() {
            gridNoUpdates.SetDefaultAppearance();
            gridUpdates.SetDefaultAppearance();
        }

        /// <summary>
        /// Column widths are fitted once the form is visible; there is no asynchronous work, so a
        /// completed task is returned.
        /// </summary>
        protected override Task OnShownAsync() {
            gridNoUpdates.BestFitColumns();
            gridUpdates.BestFitColumns();

            return Task.CompletedTask;
        }

        #region Event handlers

        /// <summary>
        /// When the text box holds an existing folder, the dialog opens there; otherwise it
        /// restores its previous directory. Cancelling leaves the path and grids untouched.
        /// </summary>
        private void ChooseFile() {
            using(var dlg = new OpenFileDialog()) {
                dlg.Title = Properties.Resources.SelectFileWithCVEs;
                dlg.Filter = Properties.Resources.CveFileFilters;
                // FilterIndex is one-based, so the third entry of the resource filter string is
                // preselected.
                dlg.FilterIndex = 3;

                if (PathTextIsFolder()) {
                    dlg.InitialDirectory = txtFilePath.Text;
                }
                else {
                    dlg.RestoreDirectory = true;
                }

                if(dlg.ShowDialog(this) != DialogResult.OK) {
                    return;
                }

                txtFilePath.Text = dlg.FileName;
            }

            // Runs only after a file was chosen, and only after the dialog has been disposed.
            ProcessCveFile();
        }

        /// <summary>
        /// Lazy build; later calls keep the existing map.
        /// </summary>
        private void CreateCatalogUpdatesByCve() {
            if (_updatesByCve == null) {
                _updatesByCve = SYVIRIO.Controllers.Cve.UpdatesByCve(_catalogUpdates);
            }
        }

        /// <summary>
        /// Each CVE found in the map gives one row per mapped package ID that is present in the
        /// catalog; IDs missing from the catalog are dropped. A CVE that is in the map but whose
        /// packages are all missing goes into neither list. For example, CVE A mapping to two
        /// catalog IDs gives two rows, and CVE B absent from the map goes into the no-updates list.
        /// The catalog search is linear, so the cost grows with CVEs times mapped IDs times catalog
        /// size.
        /// </summary>
        [SuppressMessage("Globalization", "CA1303: Do not pass literals as localized parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Globalization", "CA1305: Specify IFormatProvider")]
        private (IList<CveRelatedPackage> updatesData, IList<string> noUpdatesData) CreateViewData(IEnumerable<string> cveIds) {
            var cvesExistWithUpdates = new List<CveRelatedPackage>();
            var cvesExistNoUpdates = new List<string>();
            foreach (string id in cveIds) {
                if (_updatesByCve.TryGetValue(id, out IList<Guid> packageIds)) {
                    foreach (Guid packageId in packageIds) {
                        PackageInfo updatePackage =
                            _catalogUpdates.FirstOrDefault(pkg => pkg.UniqueId == packageId);
                        if (updatePackage != null) {
                            cvesExistWithUpdates.Add(new CveRelatedPackage(id, updatePackage));
                        }
                    }
                }
                else {
                    cvesExistNoUpdates.Add(id);
                }
            }

            return (cvesExistWithUpdates, cvesExistNoUpdates);
        }

        /// <summary>
        /// DataRowCount counts only the data rows that pass the current filter, and data row
        /// handles run from 0 to DataRowCount - 1, so group rows are skipped and the result follows
        /// the filter. The cast throws if a row is not of type T.
        /// </summary>
        private static List<T> GetFilteredData<T>(BaseView view) {
            var data = new List<T>();
            for (var i = 0; i < view.DataRowCount; i++) {
                data.Add((T)view.GetRow(i));
            }

            return data;
        }

        #endregion

        #region Controls event handlers

        private void OnBtnChooseFileClick(object sender, EventArgs e) {
            ChooseFile();
        }

        /// <summary>
        /// Enter on a folder opens the browse dialog there. Any other text, including an empty box,
        /// is processed as a file, and a missing file is reported as an error.
        /// </summary>
        private void OnFilePathKeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                if (PathTextIsFolder()) {
                    ChooseFile();
                }
                else {
                    ProcessCveFile();
                }
            }
        }

        /// <summary>
        /// An empty box is ignored on leave; otherwise this follows the same folder-or-file choice
        /// as Enter.
        /// </summary>
        private void OnFilePathLeave(object sender, EventArgs e) {
            if (btnClose.Focused) {
                // The user pressed the close button, which subsequently fires the Leave event for this control before 
                // closing us, so skip processing the file.
                return;
            }

            if (!string.IsNullOrEmpty(txtFilePath.Text)) {
                if (PathTextIsFolder()) {
                    ChooseFile();
                }
                else {
                    ProcessCveFile();
                }
            }
        }

        /// <summary>
        /// Both grids are made read-only with no row indicator, and any design-time status text is
        /// cleared.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e) {
            var gridUpdatesView = gridUpdates.MainGridView;
            gridUpdatesView.OptionsBehavior.Editable = false;
            gridUpdatesView.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridUpdatesView.OptionsView.ShowIndicator = false;

            // Don't try to automatically resize column widths; it makes the scrollbars wiggle too much
            gridUpdatesView.OptionsView.ColumnAutoWidth = false;

            var gridNoUpdatesView = gridNoUpdates.MainGridView;
            gridNoUpdatesView.OptionsBehavior.Editable = false;
            gridNoUpdatesView.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridNoUpdatesView.OptionsView.ShowIndicator = false;

            // Don't try to automatically resize column widths; it makes the scrollbars wiggle too much
            gridNoUpdatesView.OptionsView.ColumnAutoWidth = false;

            lblStatus.Text = string.Empty;
        }

        /// <summary>
        /// Selects every row of the grid whose menu was opened before copying, so the copy covers
        /// the whole grid rather than only the user's selection. Does nothing if no row menu has
        /// been opened.
        /// </summary>
        private void OnGridBtnCopyClick(object sender, EventArgs e) {
            _activeGrid?.SelectAll();
            _activeGrid?.CopyToClipboard();
        }

        /// <summary>
        /// Best-fits the single column, then, unless a horizontal scrollbar is showing, stretches
        /// it to the grid width minus two borders and the vertical scrollbar if one is visible. For
        /// example, a width of 300 with a border width of 1 and a scrollbar of 17 gives 300 - 2 -
        /// 17 = 281. It returns early while no data is bound. UpdateView also calls it directly
        /// with null arguments, so it must not use sender or e.
        /// </summary>
        private void OnGridNoUpdatesSizeChanged(object sender, EventArgs e) {
            if (gridNoUpdates.DataSource == null) {
                return;
            }

            var gridView = gridNoUpdates.MainGridView;
            gridView.BestFitColumns();
            var view = gridView.GetViewInfo() as GridViewInfo;
            if (view == null || view.HScrollBarPresence == ScrollBarPresence.Visible) {
                return;
            }

            int scrollbarWidth = view.VScrollBarPresence == ScrollBarPresence.Visible 
                ? SystemInformation.VerticalScrollBarWidth 
                : 0;
            int colWidthMinusExtras = gridNoUpdates.Width - 
                (SystemInformation.BorderSize.Width * 2) - 
                scrollbarWidth;
            gridView.Columns[0].Width = colWidthMinusExtras;
        }

        /// <summary>
        /// Both grids share this handler; only row menus are replaced, and other menu types keep
        /// their standard items. Recording the sender makes Copy target the grid that was
        /// right-clicked.
        /// </summary>
        private void OnGridPopupMenuShowing(object sender, PopupMenuShowingEventArgs e) {
            if (e.MenuType != GridMenuType.Row) {
                return;
            }

            _activeGrid = sender as GridView;

            // Remove standard GridView menu items
            e.Menu.Items.Clear();
            
            // Provide an item that copies the selected grid rows to the system clipboard
            e.Menu.Items.Add(new DXMenuItem(Properties.Resources.BtnCopyLabel, OnGridBtnCopyClick));
        }

        /// <summary>
        /// Only the updates view raises this; a filter change rebuilds the ID list and counts from
        /// the rows left visible.
        /// </summary>
        private void OnGridUpdatesViewColumnFilterChanged(object sender, EventArgs e) {
            UpdateStatusLabel();
        }

        /// <summary>
        /// Guards against an empty ID list because a filter can hide every row while the button
        /// stays enabled.
        /// </summary>
        private void OnSelectInMainGridClicked(object sender, EventArgs e) {
            if (_uniqueUpdateIds == null || _uniqueUpdateIds.Length == 0) {
                return;
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.UI, "cveDialog.AddUpdatesToMainView"));

            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        /// <summary>
        /// True only for non-blank text that names an existing directory; a path that is not a
        /// valid directory yields false.
        /// </summary>
        [SuppressMessage("Globalization", "CA1303: Do not pass literals as localized parameters")]
        private bool PathTextIsFolder() =>
                !string.IsNullOrWhiteSpace(txtFilePath.Text) &&
                Directory.Exists(txtFilePath.Text);

        /// <summary>
        /// Resets first so that a failed read leaves empty grids and a disabled select button. The
        /// wait cursor lasts until the method returns, and an empty CVE set ends the work before
        /// the catalog map is built.
        /// </summary>
        [SuppressMessage("Globalization", "CA1303: Do not pass literals as localized parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Globalization", "CA1305: Specify IFormatProvider")]
        private void ProcessCveFile() {
            ResetControls();

            using var waitCursor = new WaitCursor(this);
            ISet<string> cvesInFile = ReadCveFile();
            if (cvesInFile.Count == 0) {
                // No valid CVEs found inside file
                ShowError(string.Format(CultureInfo.CurrentCulture, Properties.Resources.NoCvesFound_1, txtFilePath.Text));
                return;
            }

            CreateCatalogUpdatesByCve();
            (IList<CveRelatedPackage> updates, IList<string> noUpdates) = CreateViewData(cvesInFile);
            UpdateView(updates, noUpdates);
        }

        /// <summary>
        /// A missing path produces a wildcard message if it contains ? or *, and otherwise a
        /// not-found message. Reading is delegated to FindCves. Access, I/O and argument exceptions
        /// become an error message and an empty set, while any other exception propagates to the
        /// caller.
        /// </summary>
        [SuppressMessage("Globalization", "CA1303: Do not pass literals as localized parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Globalization", "CA1305: Specify IFormatProvider")]
        private ISet<string> ReadCveFile() {
            // Read known CVEs, if there's an issue then inform the user
            try {
                if (!File.Exists(txtFilePath.Text)) {
                    string errMessage = txtFilePath.Text.IndexOfAny("?*".ToCharArray()) != -1
                        ? Properties.Resources.WildCardsNotSupported
                        : string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileNotFound_1, txtFilePath.Text);
                    ShowError(errMessage);
                    return new HashSet<string>();
                }

                using (FileStream fStream = File.OpenRead(txtFilePath.Text)) {
                    return Controllers.Cve.FindCves(fStream);
                }
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException || ex is ArgumentException) {
                ShowError(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorReadingFile_2, txtFilePath.Text, ex.Message));
                return new HashSet<string>();
            }
        }

        /// <summary>
        /// Clearing the data sources also makes the no-updates resize handler return early until
        /// new data is bound.
        /// </summary>
        private void ResetControls() {
            SetDataSources(null, null);

            lblStatus.Text = string.Empty;
            btnSelectInMainGrid.Enabled = false;
        }

        /// <summary>
        /// Null clears a grid. Non-null update rows are grouped by the first column with every
        /// group expanded, so all rows stay visible, and then widths are fitted. Tab settings are
        /// reapplied on both grids so that Tab moves focus out of the grid instead of between
        /// cells.
        /// </summary>
        private void SetDataSources(IEnumerable updates, IEnumerable noUpdates) {
            gridUpdates.DataSource = updates;
            if (updates != null) {
                ColumnView gridUpdatesColumnView = (ColumnView)gridUpdates.MainView;
                var gridUpdatesView = gridUpdates.MainGridView;
                gridUpdatesColumnView.Columns[0].GroupIndex = 0;
                gridUpdatesView.ExpandAllGroups();
                gridUpdatesView.BestFitColumns();

                // Grids were reset, so reset their behavior
                gridUpdatesColumnView.OptionsBehavior.FocusLeaveOnTab = true;
                gridUpdatesView.OptionsNavigation.UseTabKey = false;
            }

            gridNoUpdates.DataSource = noUpdates;
            if (noUpdates != null) {
                // Grids were reset, so reset their behaviors

                ColumnView gridNoUpdatesColumnView = (ColumnView)gridNoUpdates.MainView;
                var gridNoUpdatesView = gridNoUpdates.MainGridView;
                gridNoUpdatesColumnView.OptionsBehavior.FocusLeaveOnTab = true;
                gridNoUpdatesView.OptionsNavigation.UseTabKey = false;
            }
        }

        /// <summary>
        /// Each column's name with its first three characters removed selects its caption, so a
        /// name such as colTitle yields Title. Any name not listed throws InvalidDataException, so
        /// a new property on the row type needs a case here. The no-updates grid has a single
        /// column, which is captioned and sorted ascending.
        /// </summary>
        [SuppressMessage("Globalization", "CA1304: Specify CultureInfo")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Globalization", "CA1303: Do not pass literals as localized parameters")]
        private void SetLocalizedColumnHeaders() {
            foreach (GridColumn column in ((ColumnView)gridUpdates.MainView).Columns) {
                switch (column.Name.Substring(3)) {
                    case "CveId":
                        column.Caption = Properties.ColumnResources.CVEID;
                        break;
                    case "Title":
                        column.Caption = Properties.ColumnResources.Title;
                        break;
                    case "Vendor":
                        column.Caption = Properties.ColumnResources.Vendor;
                        break;
                    case "Product":
                        column.Caption = Properties.ColumnResources.Product;
                        break;
                    case "Language":
                        column.Caption = Properties.ColumnResources.Languages;
                        break;
                    case "Published":
                        column.Caption = Properties.ColumnResources.Published;
                        break;
                    case "IsSuperseded":
                        column.Caption = Properties.ColumnResources.IsSuperseded;
                        break;
                    case "Severity":
                        column.Caption = Properties.ColumnResources.Severity;
                        break;
                    case "UniqueId":
                        column.Caption = Properties.ColumnResources.UpdateId;
                        break;
                    default:
                        throw new InvalidDataException(Properties.Resources.UnexpectedColumnHeader);
                }
            }

            var gridNoUpdatesColumnView = (ColumnView)gridNoUpdates.MainView;
            gridNoUpdatesColumnView.Columns[0].Caption = Properties.ColumnResources.CVEID;
            gridNoUpdatesColumnView.Columns[0].SortOrder = ColumnSortOrder.Ascending;
        }

        private void ShowError(string msg) {
            TaskDialog.ShowOkError(this, msg);
        }

        /// <summary>
        /// Counts distinct update IDs and CVEs across the visible rows; for example, the rows
        /// (A,u1), (A,u2) and (B,u1) give 2 updates and 2 CVEs. The button is only ever enabled
        /// here; disabling it is left to ResetControls.
        /// </summary>
        [SuppressMessage("Globalization", "CA1303: Do not pass literals as localized parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Globalization", "CA1305: Specify IFormatProvider")]
        private void UpdateStatusLabel() {
            var gridView = gridUpdates.MainView as ColumnView;
            List<CveRelatedPackage> records = GetFilteredData<CveRelatedPackage>(gridView);

            _uniqueUpdateIds = (from pkg in records select pkg.UniqueId).Distinct().ToArray();

            int uniqueCves = (from pkg in records select pkg.CveId).Distinct().Count();

            if (_uniqueUpdateIds.Length > 0) {
                lblStatus.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.CveStatusSummary_2, _uniqueUpdateIds.Length, uniqueCves);
                btnSelectInMainGrid.Enabled = true;
            }
            else {
                lblStatus.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.NoUpdatesRelatedToCves);
            }
        }

        /// <summary>
        /// Binding must come before captioning and sizing, because those steps read the grid
        /// columns. The resize handler is called directly because binding new data need not change
        /// the grid size.
        /// </summary>
        private void UpdateView(IEnumerable<CveRelatedPackage> cveRelatedPackages, IEnumerable<string> cvesNoUpdates) {
            SetDataSources(cveRelatedPackages, cvesNoUpdates);

            SetLocalizedColumnHeaders();
            OnGridNoUpdatesSizeChanged(null, null);
            UpdateStatusLabel();
        }

        #region Window generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both grids share the popup handler, but only the updates view raises filter-change
        /// events. btnClose returns Cancel and is the form's CancelButton, so Escape closes the
        /// dialog the same way.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CveDialog));

            this.gridUpdates = new SYVIRIO.UserControls.STControls.STGridControl();
            this.gridUpdatesView = new SYVIRIO.UserControls.STControls.STGridView();
            this.gridNoUpdates = new SYVIRIO.UserControls.STControls.STGridControl();
            this.gridNoUpdatesView = new SYVIRIO.UserControls.STControls.STGridView();
            this.lblUpdates = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblNoUpdates = new SYVIRIO.UserControls.STControls.STLabel();
            this.lcCveDialog = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.lblStatus = new SYVIRIO.UserControls.STControls.STLabel();
            this.btnSelectInMainGrid = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnClose = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnChooseFile = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.txtFilePath = new SYVIRIO.UserControls.STControls.STTextBox();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.layoutGroupCveDialog = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcFilePath = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcClose = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcContainerControl1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcSelectInMainGrid = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcStatus = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcChooseFile = new DevExpress.XtraLayout.LayoutControlItem();

            ((System.ComponentModel.ISupportInitialize)this.splitContainerControl1).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridUpdates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridUpdatesView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridNoUpdates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridNoUpdatesView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCveDialog)).BeginInit();
            this.lcCveDialog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCveDialog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFilePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcContainerControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcSelectInMainGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcChooseFile)).BeginInit();
            this.SuspendLayout();

            // 
            // splitContainerControl1
            // 
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.CaptionLocation = DevExpress.Utils.Locations.Top;
            this.splitContainerControl1.Panel1.Controls.Add(this.lblUpdates);
            this.splitContainerControl1.Panel1.Controls.Add(this.gridUpdates);
            this.splitContainerControl1.Panel1.MinSize = 100;
            resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.CaptionLocation = DevExpress.Utils.Locations.Top;
            this.splitContainerControl1.Panel2.Controls.Add(this.lblNoUpdates);
            this.splitContainerControl1.Panel2.Controls.Add(this.gridNoUpdates);
            this.splitContainerControl1.Panel2.MinSize = 100;
            resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
            this.splitContainerControl1.SplitterPosition = 196;

            // 
            // lblUpdates
            // 
            resources.ApplyResources(this.lblUpdates, "lblUpdates");
            this.lblUpdates.Name = "lblUpdates";

            // 
            // gridUpdates
            // 
            resources.ApplyResources(this.gridUpdates, "gridUpdates");
            this.gridUpdates.MainView = this.gridUpdatesView;
            this.gridUpdates.Name = "gridUpdates";
            this.gridUpdates.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridUpdatesView });
            // 
            // gridUpdatesView
            // 
            this.gridUpdatesView.GridControl = this.gridUpdates;
            this.gridUpdatesView.Name = "gridUpdatesView";
            this.gridUpdatesView.OptionsSelection.MultiSelect = true;
            this.gridUpdatesView.OptionsView.ShowGroupPanel = false;
            this.gridUpdatesView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.OnGridPopupMenuShowing);
            this.gridUpdatesView.ColumnFilterChanged += new System.EventHandler(this.OnGridUpdatesViewColumnFilterChanged);

            // 
            // lblNoUpdates
            // 
            resources.ApplyResources(this.lblNoUpdates, "lblNoUpdates");
            this.lblNoUpdates.Name = "lblNoUpdates";

            // 
            // gridNoUpdates
            // 
            resources.ApplyResources(this.gridNoUpdates, "gridNoUpdates");
            this.gridNoUpdates.MainView = this.gridNoUpdatesView;
            this.gridNoUpdates.Name = "gridNoUpdates";
            this.gridNoUpdates.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {this.gridNoUpdatesView});
            this.gridNoUpdates.SizeChanged += new System.EventHandler(this.OnGridNoUpdatesSizeChanged);
            // 
            // gridNoUpdatesView
            // 
            this.gridNoUpdatesView.GridControl = this.gridNoUpdates;
            this.gridNoUpdatesView.Name = "gridNoUpdatesView";
            this.gridNoUpdatesView.OptionsSelection.MultiSelect = true;
            this.gridNoUpdatesView.OptionsView.ColumnAutoWidth = false;
            this.gridNoUpdatesView.OptionsView.ShowGroupPanel = false;
            this.gridNoUpdatesView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.OnGridPopupMenuShowing);

            // 
            // lcCveDialog
            // 
            this.lcCveDialog.AllowCustomization = false;
            this.lcCveDialog.Controls.Add(this.txtFilePath);
            this.lcCveDialog.Controls.Add(this.btnChooseFile);
            this.lcCveDialog.Controls.Add(this.splitContainerControl1);
            this.lcCveDialog.Controls.Add(this.lblStatus);
            this.lcCveDialog.Controls.Add(this.btnSelectInMainGrid);
            this.lcCveDialog.Controls.Add(this.btnClose);
            resources.ApplyResources(this.lcCveDialog, "lcCveDialog");
            this.lcCveDialog.Name = "lcCveDialog";
            this.lcCveDialog.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(-774, 292, 650, 577);
            this.lcCveDialog.OptionsFocus.EnableAutoTabOrder = false;
            this.lcCveDialog.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcCveDialog.Root = this.layoutGroupCveDialog;

            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.StyleController = this.lcCveDialog;

            // 
            // btnSelectInMainGrid
            // 
            this.btnSelectInMainGrid.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnSelectInMainGrid, "btnSelectInMainGrid");
            this.btnSelectInMainGrid.Name = "btnSelectInMainGrid";
            this.btnSelectInMainGrid.StyleController = this.lcCveDialog;
            this.btnSelectInMainGrid.Click += new System.EventHandler(this.OnSelectInMainGridClicked);
            // 
            // btnClose
            // 
            this.btnClose.AutoWidthInLayoutControl = true;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.StyleController = this.lcCveDialog;
            // 
            // btnChooseFile
            // 
            this.btnChooseFile.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnChooseFile, "btnChooseFile");
            this.btnChooseFile.Name = "btnChooseFile";
            this.btnChooseFile.StyleController = this.lcCveDialog;
            this.btnChooseFile.Click += new System.EventHandler(this.OnBtnChooseFileClick);
            // 
            // txtFilePath
            // 
            resources.ApplyResources(this.txtFilePath, "txtFilePath");
            this.txtFilePath.MaxLength = 200;
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Properties.MaxLength = 200;
            this.txtFilePath.StyleController = this.lcCveDialog;
            this.txtFilePath.UseSystemPasswordChar = false;
            this.txtFilePath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnFilePathKeyDown);
            this.txtFilePath.Leave += new EventHandler(OnFilePathLeave);
            // 
            // layoutGroupCveDialog
            // 
            resources.ApplyResources(this.layoutGroupCveDialog, "layoutGroupCveDialog");
            this.layoutGroupCveDialog.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupCveDialog.GroupBordersVisible = false;
            this.layoutGroupCveDialog.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { this.lcFilePath, this.lcClose, this.emptySpaceItem2, this.lcContainerControl1, this.lcSelectInMainGrid, this.lcStatus, this.emptySpaceItem1, this.lcChooseFile });
            this.layoutGroupCveDialog.Name = "layoutGroupCveDialog";
            this.layoutGroupCveDialog.Size = new System.Drawing.Size(716, 493);
            this.layoutGroupCveDialog.TextVisible = false;
            // 
            // lcFilePath
            // 
            this.lcFilePath.Control = this.txtFilePath;
            this.lcFilePath.Location = new System.Drawing.Point(0, 0);
            this.lcFilePath.Name = "lcFilePath";
            this.lcFilePath.Size = new System.Drawing.Size(617, 27);
            resources.ApplyResources(this.lcFilePath, "lcFilePath");
            this.lcFilePath.TextSize = new System.Drawing.Size(70, 13);
            //
            // lcStatus
            //
            this.lcStatus.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.lcStatus.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcStatus.Control = this.lblStatus;
            resources.ApplyResources(this.lcStatus, "lcStatus");
            this.lcStatus.Location = new System.Drawing.Point(0, 446);
            this.lcStatus.Name = "lcStatus";
            this.lcStatus.Size = new System.Drawing.Size(87, 27);
            this.lcStatus.TextSize = new System.Drawing.Size(0, 0);
            this.lcStatus.TextVisible = false;
            this.lcStatus.TrimClientAreaToControl = false;
            // 
            // lcClose
            // 
            this.lcClose.Control = this.btnClose;
            this.lcClose.Location = new System.Drawing.Point(617, 446);
            this.lcClose.Name = "lcClose";
            this.lcClose.Size = new System.Drawing.Size(79, 27);
            this.lcClose.TextSize = new System.Drawing.Size(0, 0);
            this.lcClose.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 436);
            this.emptySpaceItem2.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(696, 10);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcContainerControl1
            // 
            this.lcContainerControl1.Control = this.splitContainerControl1;
            this.lcContainerControl1.Location = new System.Drawing.Point(0, 27);
            this.lcContainerControl1.Name = "lcContainerControl1";
            this.lcContainerControl1.Size = new System.Drawing.Size(696, 409);
            this.lcContainerControl1.TextSize = new System.Drawing.Size(0, 0);
            this.lcContainerControl1.TextVisible = false;
            // 
            // lcSelectInMainGrid
            // 
            this.lcSelectInMainGrid.Control = this.btnSelectInMainGrid;
            this.lcSelectInMainGrid.Location = new System.Drawing.Point(428, 446);
            this.lcSelectInMainGrid.Name = "lcSelectInMainGrid";
            this.lcSelectInMainGrid.Size = new System.Drawing.Size(189, 27);
            this.lcSelectInMainGrid.TextSize = new System.Drawing.Size(0, 0);
            this.lcSelectInMainGrid.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(87, 446);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(341, 27);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcChooseFile
            // 
            this.lcChooseFile.Control = this.btnChooseFile;
            this.lcChooseFile.Location = new System.Drawing.Point(617, 0);
            this.lcChooseFile.Name = "lcChooseFile";
            this.lcChooseFile.Size = new System.Drawing.Size(79, 27);
            this.lcChooseFile.TextSize = new System.Drawing.Size(0, 0);
            this.lcChooseFile.TextVisible = false;

            // 
            // CveDialog
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.lcCveDialog);
            this.IconOptions.ShowIcon = false;
            this.MinimizeBox = false;
            this.Name = "CveDialog";
            this.Shown += new System.EventHandler(this.OnFormShown);
        
            ((System.ComponentModel.ISupportInitialize)this.splitContainerControl1).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridUpdates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridUpdatesView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridNoUpdates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridNoUpdatesView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCveDialog)).EndInit();
            this.lcCveDialog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCveDialog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFilePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcContainerControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcSelectInMainGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcChooseFile)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        private System.ComponentModel.IContainer components;
        private STGridControl gridUpdates;
        private STGridView gridUpdatesView;
        private STSimpleButton btnClose;
        private STGridControl gridNoUpdates;
        private STGridView gridNoUpdatesView;
        private STLabel lblUpdates;
        private STLabel lblNoUpdates;
        private SplitContainerControl splitContainerControl1;
        private STLayoutControl lcCveDialog;
        private STLabel lblStatus;
        private STSimpleButton btnSelectInMainGrid;
        private STSimpleButton btnChooseFile;
        private STTextBox txtFilePath;
        private LayoutControlItem lcFilePath;
        private LayoutControlItem lcChooseFile;
        private LayoutControlItem lcStatus;
        private EmptySpaceItem emptySpaceItem1;
        private LayoutControlItem lcClose;
        private EmptySpaceItem emptySpaceItem2;
        private LayoutControlItem lcContainerControl1;
        private LayoutControlItem lcSelectInMainGrid;
        private STLayoutControlGroup layoutGroupCveDialog;
    }
}
