/*
 * Scans the SCCM clients for installed software, works out which products from the given packages
 * are recommended, and shows both lists in two grids. The user ticks products and creates filters,
 * which are saved in order: the recommended-products filter, an optional latest filter, then a
 * composite that refers to the first by name. Only the composite is passed to the refresh
 * callback. The recommended list stays null until loading finishes, and a single cancellation
 * source, cancelled when the form closes, stops both loading and saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Products;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms.SmartFilter;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Forms
{
    public sealed partial class InventoryScan : STForm
    {
        /// <summary>
        /// Cancelled when the form closes, so scans and saves still running stop with the dialog.
        /// Disposed only in Dispose, after closing.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Only the connection and the callback are checked for null; the package collection,
        /// filters controller and commands factory are stored as given. The fields are assigned
        /// before InitializeComponent builds the controls.
        /// </summary>
        public InventoryScan(IReadOnlyCollection<PackageInfo> packageInfo,
            ISmartFiltersController smartFiltersController, Action<SmartFilterGroup> refreshCallback,
            ISccmCommandsFactory commandsFactory, ISccmConnection sccmConnection)
        {
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            Argument.NotNull(refreshCallback, nameof(refreshCallback));

            _packageInfo = packageInfo;
            _smartFiltersController = smartFiltersController;
            _callback = refreshCallback;
            _commandsFactory = commandsFactory;
            _sccmConnection = sccmConnection;
            this.InitializeComponent();
        }

        /// <summary>
        /// Applies the shared default grid appearance to both grids before any data is bound.
        /// </summary>
        protected override void LoadLayout()
        {
            gdInstalledSoftware.SetDefaultAppearance();
            gdRecommendedProducts.SetDefaultAppearance();
        }

        /// <summary>
        /// Loading runs once the form is shown. The data comes from two scans, and the grids are
        /// bound only when both have finished.
        /// </summary>
        protected override async Task OnShownAsync()
        {
            try
            {
                // Case-insensitive so names that differ only in casing count as one installed
                // entry.
                var installed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                // The returned list feeds only the installed-software grid. The recommendation
                // step uses the shared name set instead.
                List<InstalledClientSoftware> installedSoftware = await ProductRecommender
                    .GetAllSoftwareOnClientsAsync(installed, _commandsFactory, _sccmConnection,
                        _cancellationTokenSource.Token).ConfigureAwait(true);

                // Must run after the client scan, because that scan fills the shared "installed"
                // set that this call reads.
                _recommendedProducts = await ProductRecommender
                    .GetRecommendedProductsFromPackagesAsync(_packageInfo, installed, _cancellationTokenSource.Token)
                    .ConfigureAwait(true);

                // Data sources and column fitting are set through SendAsync, so the grids are only
                // touched by that path.
                await SendAsync(() =>
                {
                    gdInstalledSoftware.DataSource = installedSoftware;
                    gdRecommendedProducts.DataSource = _recommendedProducts;
                    gdInstalledSoftware.BestFitColumns();
                    gdRecommendedProducts.BestFitColumns();
                }).ConfigureAwait(true);
            }
            catch (OperationCanceledException oce)
            {
                // Cancellation is logged and not rethrown, so the grids stay unbound and
                // _recommendedProducts stays null. Any other exception is not caught here, but the
                // finally block still runs first.
                Logging.WriteLog(oce.Message);
            }
            finally 
            {
                // Runs even after cancellation, so the busy indicator always stops and the create
                // button matches the product list.
                ToggleUIWhileLoading(true);
            }
        }

        /// <summary>
        /// Columns are bound by property name, so each string must match a property on the bound
        /// item type. A name that matches nothing leaves that column empty without raising an
        /// error.
        /// </summary>
        protected override void SetResources()
        {
            colDisplayName.FieldName = "DisplayName";
            colPublisher.FieldName = "Publisher";
            colVersion.FieldName = "Version";
            colProductId.FieldName = "ProductId";

            // Bound to the editable Selected flag; the create handler reads the ticked rows from
            // this flag.
            colInclude.FieldName = "Selected";
            // The product-name column reuses DisplayName from the recommended items, the same
            // property name that the installed grid uses.
            colProductName.FieldName = "DisplayName";
            colVendor.FieldName = "Vendor";
        }

        /// <summary>
        /// Passing true ends loading: the create button and the "no updates" label are set from the
        /// product list, and the busy indicator stops. Passing false starts the busy indicator.
        /// </summary>
        protected override void ToggleUIWhileLoading(bool enabled)
        {
            // Once the dialog is cancelled, its controls are left alone.
            if (Canceled)
            {
                return;
            }

            if (enabled)
            {
                ToggleAllowCreateFilter();
                StopBusyIndicator();
            }
            else
            {
                StartBusyIndicator();
            }
        }

        #region Events

        /// <summary>
        /// Closing raises FormClosing, whose handler cancels the token for any scan or save still
        /// running.
        /// </summary>
        private void BtnCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        private async void BtnCreateFilterClickAsync(object sender, EventArgs e)
        {
            // Null until the load sets it, so a click before the load finishes would throw here;
            // the button stays disabled until then.
            if (_recommendedProducts.Count == 0)
            {
                return;
            }

            // Rows are chosen by their Selected flag, not by grid selection. If no row is ticked,
            // an empty name list is still passed to the factory.
            List<string> selectedProducts = _recommendedProducts.Where(x => x.Selected).Select(x => x.DisplayName)
                .ToList();
            // One timestamp is shared by the products filter and the composite, so both filters
            // carry the same build time.
            var builtDate = DateTime.Now;
            var newFilter =
                SmartFilterGroupFactory.BuildRecommendedProductsFilter(
                    selectedProducts, builtDate);

            // Each save must succeed before the next runs; a failure leaves the dialog open and
            // the callback is not called.
            if (!await TrySaveFilterAsync(newFilter, _cancellationTokenSource.Token)
                .ConfigureAwait(true))
            {
                return;
            }

            // May be null, in which case this filter is skipped and the composite is still built.
            SmartFilterGroup product =
                SmartFilterGroupFactory.BuildLatestFilter(_smartFiltersController);
            // The latest filter is saved between the products filter and the composite. If its
            // save fails, the composite is never built.
            if (product != null
                && !await TrySaveFilterAsync(product, _cancellationTokenSource.Token).ConfigureAwait(true))
            {
                return;
            }

            // The composite refers to the products filter by name, so the products filter has to
            // be saved first.
            SmartFilterGroup composite =
                SmartFilterGroupFactory.BuildRecommendedUpdatesFilter(
                    builtDate, newFilter.Name);

            if (!await TrySaveFilterAsync(composite, _cancellationTokenSource.Token).ConfigureAwait(true))
            {
                return;
            }

            // Only the composite goes back to the caller, and only after all saves succeeded.
            _callback(composite);
            // Closing after the callback raises FormClosing and cancels the token, which no longer
            // affects anything because every save has finished.
            Close();
        }

        private void BtnDeselectAllProductsClick(object sender, EventArgs e)
        {
            UncheckAllProducts();
            // The grid is refreshed by hand after Selected is changed on every item.
            gvRecommendedProducts.RefreshData();
        }

        /// <summary>
        /// After setting the flags in code, the view is refreshed so the checkboxes show the new
        /// values.
        /// </summary>
        private void BtnSelectAllProductsClick(object sender, EventArgs e)
        {
            CheckAllProducts();
            gvRecommendedProducts.RefreshData();
        }

        /// <summary>
        /// Sets every Selected flag to true. Before loading finishes the list is null, so nothing
        /// happens.
        /// </summary>
        private void CheckAllProducts()
        {
            foreach (RecommendedProduct product in _recommendedProducts ?? Enumerable.Empty<RecommendedProduct>())
            {
                product.Selected = true;
            }
        }

        /// <summary>
        /// Only cancels the token; the source itself is disposed later in Dispose.
        /// </summary>
        private void InventoryScanFormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels scans or saves that are still running; their cancellation is caught in
            // OnShownAsync and logged.
            _cancellationTokenSource?.Cancel();
        }

        #endregion

        /// <summary>
        /// Saves the filter as the filter dialogs do: a database failure is offered again over this dialog.
        /// </summary>
        private Task<bool> TrySaveFilterAsync(SmartFilterGroup filter, CancellationToken cancellationToken)
        {
            // A new FilterBuilderBaseController is created for each save, built from the filter's
            // own group types. The three filters saved by the create handler can therefore use
            // different builders.
            return FilterDialogs.TrySaveFilterAsync(this, new FilterBuilderBaseController(_smartFiltersController, filter.FilterGroupTypes), filter, cancellationToken);
        }

        /// <summary>
        /// This runs only from ToggleUIWhileLoading(true) at the end of loading. Ticking or
        /// unticking rows does not re-run it, so the button stays enabled even when no row is
        /// ticked.
        /// </summary>
        private void ToggleAllowCreateFilter()
        {
            // Null before loading finishes and empty when nothing matched; both cases show the "no
            // updates" label and disable creation.
            if (_recommendedProducts?.Any() == true)
            {
                lcLblNoUpdatesFound.SetVisibility(false);
                btnCreateFilter.Enabled = true;
            }
            else
            {
                lcLblNoUpdatesFound.SetVisibility(true);
                btnCreateFilter.Enabled = false;
            }
        }

        /// <summary>
        /// The mirror of CheckAllProducts: it clears every Selected flag and does nothing while the
        /// list is null.
        /// </summary>
        private void UncheckAllProducts()
        {
            foreach (RecommendedProduct product in _recommendedProducts ?? Enumerable.Empty<RecommendedProduct>())
            {
                product.Selected = false;
            }
        }

        #region Disposable

        /// <summary>
        /// Managed resources are released only when disposing is true; the base class then disposes
        /// the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposed here and not at closing, because pending awaits may still observe the
                // token after the form closes.
                _cancellationTokenSource?.Dispose();
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Builds the layout, the grids and the handler wiring for the four buttons and
        /// FormClosing. The installed grid is sorted ascending by display name. The recommended
        /// grid edits colInclude through a check editor that shows a null value as unchecked. The
        /// "no updates" label starts hidden until ToggleAllowCreateFilter shows it.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(InventoryScan));
            lcInventoryScan = new STLayoutControl();
            btnDeselectAllProducts = new STSimpleButton();
            btnSelectAllProducts = new STSimpleButton();
            lblInstructions2 = new STLabel();
            lblInstructions1 = new STLabel();
            lblNoUpdatesFound = new STLabel();
            btnCreateFilter = new STSimpleButton();
            gdInstalledSoftware = new STGridControl();
            gvInstalledSoftware = new STGridView();
            colDisplayName = new GridColumn();
            colPublisher = new GridColumn();
            colVersion = new GridColumn();
            colProductId = new GridColumn();
            gdRecommendedProducts = new STGridControl();
            gvRecommendedProducts = new STGridView();
            colInclude = new STGridColumn();
            chkIncludeRecommendedProducts = new RepositoryItemCheckEdit();
            colProductName = new STGridColumn();
            colVendor = new STGridColumn();
            btnCancel = new SimpleButton();
            grpInventoryScan = new STLayoutControlGroup();
            lcGdRecommendedProducts = new LayoutControlItem();
            lcGdInstalledSoftware = new LayoutControlItem();
            lcBtnCreateFilter = new LayoutControlItem();
            lcBtnCancel = new LayoutControlItem();
            splitterItem1 = new SplitterItem();
            lcLblNoUpdatesFound = new LayoutControlItem();
            lcLblInstructions1 = new LayoutControlItem();
            emptySpaceItem2 = new EmptySpaceItem();
            lcLblInstructions2 = new LayoutControlItem();
            lcBtnSelectAllProducts = new LayoutControlItem();
            lcBtnDeselectAllProducts = new LayoutControlItem();
            emptySpaceItem1 = new EmptySpaceItem();
            ((ISupportInitialize)lcInventoryScan).BeginInit();
            lcInventoryScan.SuspendLayout();
            ((ISupportInitialize)gdInstalledSoftware).BeginInit();
            ((ISupportInitialize)gvInstalledSoftware).BeginInit();
            ((ISupportInitialize)gdRecommendedProducts).BeginInit();
            ((ISupportInitialize)gvRecommendedProducts).BeginInit();
            ((ISupportInitialize)chkIncludeRecommendedProducts).BeginInit();
            ((ISupportInitialize)grpInventoryScan).BeginInit();
            ((ISupportInitialize)lcGdRecommendedProducts).BeginInit();
            ((ISupportInitialize)lcGdInstalledSoftware).BeginInit();
            ((ISupportInitialize)lcBtnCreateFilter).BeginInit();
            ((ISupportInitialize)lcBtnCancel).BeginInit();
            ((ISupportInitialize)splitterItem1).BeginInit();
            ((ISupportInitialize)lcLblNoUpdatesFound).BeginInit();
            ((ISupportInitialize)lcLblInstructions1).BeginInit();
            ((ISupportInitialize)emptySpaceItem2).BeginInit();
            ((ISupportInitialize)lcLblInstructions2).BeginInit();
            ((ISupportInitialize)lcBtnSelectAllProducts).BeginInit();
            ((ISupportInitialize)lcBtnDeselectAllProducts).BeginInit();
            ((ISupportInitialize)emptySpaceItem1).BeginInit();
            SuspendLayout();
            // lcInventoryScan
            lcInventoryScan.AllowCustomization = false;
            lcInventoryScan.Controls.Add(btnDeselectAllProducts);
            lcInventoryScan.Controls.Add(btnSelectAllProducts);
            lcInventoryScan.Controls.Add(lblInstructions2);
            lcInventoryScan.Controls.Add(lblInstructions1);
            lcInventoryScan.Controls.Add(lblNoUpdatesFound);
            lcInventoryScan.Controls.Add(btnCreateFilter);
            lcInventoryScan.Controls.Add(gdInstalledSoftware);
            lcInventoryScan.Controls.Add(gdRecommendedProducts);
            lcInventoryScan.Controls.Add(btnCancel);
            resources.ApplyResources(lcInventoryScan, "lcInventoryScan");
            lcInventoryScan.Name = "lcInventoryScan";
            lcInventoryScan.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(1203, 369, 650, 400);
            lcInventoryScan.OptionsView.UseDefaultDragAndDropRendering = false;
            lcInventoryScan.Root = grpInventoryScan;
            // btnDeselectAllProducts
            resources.ApplyResources(btnDeselectAllProducts, "btnDeselectAllProducts");
            btnDeselectAllProducts.Name = "btnDeselectAllProducts";
            btnDeselectAllProducts.StyleController = lcInventoryScan;
            btnDeselectAllProducts.Click += BtnDeselectAllProductsClick;
            // btnSelectAllProducts
            resources.ApplyResources(btnSelectAllProducts, "btnSelectAllProducts");
            btnSelectAllProducts.Name = "btnSelectAllProducts";
            btnSelectAllProducts.StyleController = lcInventoryScan;
            btnSelectAllProducts.Click += BtnSelectAllProductsClick;
            // lblInstructions2
            resources.ApplyResources(lblInstructions2, "lblInstructions2");
            lblInstructions2.Name = "lblInstructions2";
            lblInstructions2.StyleController = lcInventoryScan;
            // lblInstructions1
            resources.ApplyResources(lblInstructions1, "lblInstructions1");
            lblInstructions1.Name = "lblInstructions1";
            lblInstructions1.StyleController = lcInventoryScan;
            // lblNoUpdatesFound
            resources.ApplyResources(lblNoUpdatesFound, "lblNoUpdatesFound");
            lblNoUpdatesFound.Name = "lblNoUpdatesFound";
            lblNoUpdatesFound.StyleController = lcInventoryScan;
            // btnCreateFilter
            resources.ApplyResources(btnCreateFilter, "btnCreateFilter");
            btnCreateFilter.AutoWidthInLayoutControl = true;
            btnCreateFilter.Name = "btnCreateFilter";
            btnCreateFilter.StyleController = lcInventoryScan;
            btnCreateFilter.Click += BtnCreateFilterClickAsync;
            // gdInstalledSoftware
            resources.ApplyResources(gdInstalledSoftware, "gdInstalledSoftware");
            gdInstalledSoftware.MainView = gvInstalledSoftware;
            gdInstalledSoftware.Name = "gdInstalledSoftware";
            gdInstalledSoftware.ViewCollection.AddRange(new BaseView[] { gvInstalledSoftware });
            // gvInstalledSoftware
            gvInstalledSoftware.Columns.AddRange(new GridColumn[] { colDisplayName, colPublisher, colVersion, colProductId });
            gvInstalledSoftware.FocusRectStyle = DrawFocusRectStyle.None;
            gvInstalledSoftware.GridControl = gdInstalledSoftware;
            gvInstalledSoftware.GroupCount = 1;
            gvInstalledSoftware.Name = "gvInstalledSoftware";
            gvInstalledSoftware.OptionsSelection.EnableAppearanceFocusedCell = false;
            gvInstalledSoftware.OptionsSelection.EnableAppearanceFocusedRow = false;
            gvInstalledSoftware.OptionsSelection.EnableAppearanceHideSelection = false;
            gvInstalledSoftware.OptionsView.ShowGroupPanel = false;
            gvInstalledSoftware.OptionsView.ShowIndicator = false;
            gvInstalledSoftware.SortInfo.AddRange(new[] { new GridColumnSortInfo(colDisplayName, ColumnSortOrder.Ascending) });
            // colDisplayName
            resources.ApplyResources(colDisplayName, "colDisplayName");
            colDisplayName.Name = "colDisplayName";
            colDisplayName.OptionsColumn.AllowEdit = false;
            // colPublisher
            resources.ApplyResources(colPublisher, "colPublisher");
            colPublisher.Name = "colPublisher";
            colPublisher.OptionsColumn.AllowEdit = false;
            // colVersion
            resources.ApplyResources(colVersion, "colVersion");
            colVersion.Name = "colVersion";
            colVersion.OptionsColumn.AllowEdit = false;
            // colProductId
            resources.ApplyResources(colProductId, "colProductId");
            colProductId.Name = "colProductId";
            colProductId.OptionsColumn.AllowEdit = false;
            // gdRecommendedProducts
            resources.ApplyResources(gdRecommendedProducts, "gdRecommendedProducts");
            gdRecommendedProducts.MainView = gvRecommendedProducts;
            gdRecommendedProducts.Name = "gdRecommendedProducts";
            gdRecommendedProducts.RepositoryItems.AddRange(new RepositoryItem[] { chkIncludeRecommendedProducts });
            gdRecommendedProducts.ViewCollection.AddRange(new BaseView[] { gvRecommendedProducts });
            // gvRecommendedProducts
            gvRecommendedProducts.Columns.AddRange(new GridColumn[] { colInclude, colProductName, colVendor });
            gvRecommendedProducts.FocusRectStyle = DrawFocusRectStyle.None;
            gvRecommendedProducts.GridControl = gdRecommendedProducts;
            gvRecommendedProducts.Name = "gvRecommendedProducts";
            gvRecommendedProducts.OptionsSelection.EnableAppearanceFocusedCell = false;
            gvRecommendedProducts.OptionsSelection.EnableAppearanceFocusedRow = false;
            gvRecommendedProducts.OptionsSelection.EnableAppearanceHideSelection = false;
            gvRecommendedProducts.OptionsView.ShowIndicator = false;
            // colInclude
            colInclude.AppearanceHeader.Options.UseTextOptions = true;
            colInclude.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(colInclude, "colInclude");
            colInclude.ColumnEdit = chkIncludeRecommendedProducts;
            colInclude.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
            colInclude.ImagePadding = 3;
            colInclude.MinWidth = 80;
            colInclude.Name = "colInclude";
            colInclude.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // chkIncludeRecommendedProducts
            chkIncludeRecommendedProducts.Name = "chkIncludeRecommendedProducts";
            chkIncludeRecommendedProducts.NullStyle = StyleIndeterminate.Unchecked;
            // colProductName
            resources.ApplyResources(colProductName, "colProductName");
            colProductName.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
            colProductName.ImagePadding = 3;
            colProductName.MinWidth = 200;
            colProductName.Name = "colProductName";
            colProductName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // colVendor
            resources.ApplyResources(colVendor, "colVendor");
            colVendor.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
            colVendor.ImagePadding = 3;
            colVendor.MinWidth = 175;
            colVendor.Name = "colVendor";
            colVendor.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // btnCancel
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.AutoWidthInLayoutControl = true;
            btnCancel.Name = "btnCancel";
            btnCancel.StyleController = lcInventoryScan;
            btnCancel.Click += BtnCancelClick;
            // grpInventoryScan
            resources.ApplyResources(grpInventoryScan, "grpInventoryScan");
            grpInventoryScan.EnableIndentsWithoutBorders = DefaultBoolean.True;
            grpInventoryScan.GroupBordersVisible = false;
            grpInventoryScan.Items.AddRange(new BaseLayoutItem[]
            {
                lcGdRecommendedProducts, lcGdInstalledSoftware, lcBtnCreateFilter, lcBtnCancel, splitterItem1,
                lcLblNoUpdatesFound, lcLblInstructions1, emptySpaceItem2, lcLblInstructions2, lcBtnSelectAllProducts,
                lcBtnDeselectAllProducts, emptySpaceItem1
            });
            grpInventoryScan.Name = "grpInventoryScan";
            grpInventoryScan.Size = new Size(751, 568);
            grpInventoryScan.TextVisible = false;
            // lcGdRecommendedProducts
            lcGdRecommendedProducts.Control = gdRecommendedProducts;
            lcGdRecommendedProducts.Location = new Point(0, 292);
            lcGdRecommendedProducts.Name = "lcGdRecommendedProducts";
            lcGdRecommendedProducts.Size = new Size(731, 212);
            resources.ApplyResources(lcGdRecommendedProducts, "lcGdRecommendedProducts");
            lcGdRecommendedProducts.TextLocation = Locations.Top;
            lcGdRecommendedProducts.TextSize = new Size(134, 13);
            // lcGdInstalledSoftware
            lcGdInstalledSoftware.Control = gdInstalledSoftware;
            lcGdInstalledSoftware.Location = new Point(0, 34);
            lcGdInstalledSoftware.Name = "lcGdInstalledSoftware";
            lcGdInstalledSoftware.Size = new Size(731, 248);
            resources.ApplyResources(lcGdInstalledSoftware, "lcGdInstalledSoftware");
            lcGdInstalledSoftware.TextLocation = Locations.Top;
            lcGdInstalledSoftware.TextSize = new Size(134, 13);
            // lcBtnCreateFilter
            lcBtnCreateFilter.Control = btnCreateFilter;
            lcBtnCreateFilter.Location = new Point(550, 521);
            lcBtnCreateFilter.Name = "lcBtnCreateFilter";
            lcBtnCreateFilter.Size = new Size(102, 27);
            lcBtnCreateFilter.TextSize = new Size(0, 0);
            lcBtnCreateFilter.TextVisible = false;
            // lcBtnCancel
            lcBtnCancel.Control = btnCancel;
            lcBtnCancel.Location = new Point(652, 521);
            lcBtnCancel.Name = "lcBtnCancel";
            lcBtnCancel.Size = new Size(79, 27);
            lcBtnCancel.TextSize = new Size(0, 0);
            lcBtnCancel.TextVisible = false;
            // splitterItem1
            splitterItem1.AllowHotTrack = true;
            splitterItem1.Location = new Point(0, 282);
            splitterItem1.Name = "splitterItem1";
            splitterItem1.ShowSplitGlyph = DefaultBoolean.True;
            splitterItem1.Size = new Size(731, 10);
            // lcLblNoUpdatesFound
            lcLblNoUpdatesFound.Control = lblNoUpdatesFound;
            lcLblNoUpdatesFound.Location = new Point(0, 504);
            lcLblNoUpdatesFound.Name = "lcLblNoUpdatesFound";
            lcLblNoUpdatesFound.Size = new Size(731, 17);
            lcLblNoUpdatesFound.TextSize = new Size(0, 0);
            lcLblNoUpdatesFound.TextVisible = false;
            lcLblNoUpdatesFound.Visibility = LayoutVisibility.Never;
            // lcLblInstructions1
            lcLblInstructions1.Control = lblInstructions1;
            lcLblInstructions1.Location = new Point(314, 0);
            lcLblInstructions1.Name = "lcLblInstructions1";
            lcLblInstructions1.Size = new Size(417, 17);
            lcLblInstructions1.TextSize = new Size(0, 0);
            lcLblInstructions1.TextVisible = false;
            // emptySpaceItem2
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new Point(0, 0);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new Size(314, 34);
            emptySpaceItem2.TextSize = new Size(0, 0);
            // lcLblInstructions2
            lcLblInstructions2.Control = lblInstructions2;
            lcLblInstructions2.Location = new Point(314, 17);
            lcLblInstructions2.Name = "lcLblInstructions2";
            lcLblInstructions2.Size = new Size(417, 17);
            lcLblInstructions2.TextSize = new Size(0, 0);
            lcLblInstructions2.TextVisible = false;
            // lcBtnSelectAllProducts
            lcBtnSelectAllProducts.Control = btnSelectAllProducts;
            lcBtnSelectAllProducts.Location = new Point(0, 521);
            lcBtnSelectAllProducts.Name = "lcBtnSelectAllProducts";
            lcBtnSelectAllProducts.Size = new Size(79, 27);
            lcBtnSelectAllProducts.TextSize = new Size(0, 0);
            lcBtnSelectAllProducts.TextVisible = false;
            // lcBtnDeselectAllProducts
            lcBtnDeselectAllProducts.Control = btnDeselectAllProducts;
            lcBtnDeselectAllProducts.Location = new Point(79, 521);
            lcBtnDeselectAllProducts.Name = "lcBtnDeselectAllProducts";
            lcBtnDeselectAllProducts.Size = new Size(86, 27);
            lcBtnDeselectAllProducts.TextSize = new Size(0, 0);
            lcBtnDeselectAllProducts.TextVisible = false;
            // emptySpaceItem1
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new Point(165, 521);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new Size(385, 27);
            emptySpaceItem1.TextSize = new Size(0, 0);
            // InventoryScan
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lcInventoryScan);
            IconOptions.ShowIcon = false;
            Name = "InventoryScan";
            FormClosing += InventoryScanFormClosing;
            ((ISupportInitialize)lcInventoryScan).EndInit();
            lcInventoryScan.ResumeLayout(false);
            ((ISupportInitialize)gdInstalledSoftware).EndInit();
            ((ISupportInitialize)gvInstalledSoftware).EndInit();
            ((ISupportInitialize)gdRecommendedProducts).EndInit();
            ((ISupportInitialize)gvRecommendedProducts).EndInit();
            ((ISupportInitialize)chkIncludeRecommendedProducts).EndInit();
            ((ISupportInitialize)grpInventoryScan).EndInit();
            ((ISupportInitialize)lcGdRecommendedProducts).EndInit();
            ((ISupportInitialize)lcGdInstalledSoftware).EndInit();
            ((ISupportInitialize)lcBtnCreateFilter).EndInit();
            ((ISupportInitialize)lcBtnCancel).EndInit();
            ((ISupportInitialize)splitterItem1).EndInit();
            ((ISupportInitialize)lcLblNoUpdatesFound).EndInit();
            ((ISupportInitialize)lcLblInstructions1).EndInit();
            ((ISupportInitialize)emptySpaceItem2).EndInit();
            ((ISupportInitialize)lcLblInstructions2).EndInit();
            ((ISupportInitialize)lcBtnSelectAllProducts).EndInit();
            ((ISupportInitialize)lcBtnDeselectAllProducts).EndInit();
            ((ISupportInitialize)emptySpaceItem1).EndInit();
            ResumeLayout(false);
        }

        #region Fields

        /// <summary>
        /// Called at most once, with the composite filter, and only after every save has succeeded.
        /// </summary>
        private readonly Action<SmartFilterGroup> _callback;
        private readonly ISccmCommandsFactory _commandsFactory;
        private readonly IReadOnlyCollection<PackageInfo> _packageInfo;
        private readonly ISccmConnection _sccmConnection;
        private readonly ISmartFiltersController _smartFiltersController;
        /// <summary>
        /// Null until OnShownAsync assigns it, and it stays null if loading is cancelled. Every
        /// reader checks for null, except the create handler, which depends on its button being
        /// disabled.
        /// </summary>
        private BindingList<RecommendedProduct> _recommendedProducts;
        private IContainer components;
        private STLayoutControl lcInventoryScan;
        private STLayoutControlGroup grpInventoryScan;
        private STGridControl gdRecommendedProducts;
        private STGridView gvRecommendedProducts;
        private LayoutControlItem lcGdRecommendedProducts;
        private STGridControl gdInstalledSoftware;
        private STGridView gvInstalledSoftware;
        private LayoutControlItem lcGdInstalledSoftware;
        private STSimpleButton btnCreateFilter;
        private LayoutControlItem lcBtnCreateFilter;
        private GridColumn colProductId;
        private GridColumn colPublisher;
        private GridColumn colDisplayName;
        private GridColumn colVersion;
        private SimpleButton btnCancel;
        private LayoutControlItem lcBtnCancel;
        private SplitterItem splitterItem1;
        private STLabel lblNoUpdatesFound;
        private LayoutControlItem lcLblNoUpdatesFound;
        private STLabel lblInstructions1;
        private LayoutControlItem lcLblInstructions1;
        private EmptySpaceItem emptySpaceItem2;
        private STLabel lblInstructions2;
        private LayoutControlItem lcLblInstructions2;
        private EmptySpaceItem emptySpaceItem1;
        private RepositoryItemCheckEdit chkIncludeRecommendedProducts;
        private STGridColumn colInclude;
        private STGridColumn colProductName;
        private STSimpleButton btnSelectAllProducts;
        private LayoutControlItem lcBtnSelectAllProducts;
        private STSimpleButton btnDeselectAllProducts;
        private LayoutControlItem lcBtnDeselectAllProducts;
        private STGridColumn colVendor;

        #endregion
    }
}
