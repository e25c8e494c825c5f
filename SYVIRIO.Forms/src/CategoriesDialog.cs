/*
 * Shows vendor and product categories in a two-level grid and lets the user check them, then
 * subscribe, unsubscribe or delete them and start a synchronization. OnLoad opens the SCCM
 * connection. FormShownAsync then loads the user settings and connects to WSUS. After that,
 * RefreshGrid calls RefreshCategories to load the category list, and rebuilds the vendor rows with
 * their products beneath them. Subscribing or unsubscribing changes IsSubscribed on the
 * categories, writes the changed ones and refreshes the grid. _initialSubscriptions is a snapshot
 * that closing compares against to offer a sync. Report receives progress from the synchronization
 * and rebuilds the grid when it gets status code 1001.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils.Drawing;
using DevExpress.XtraLayout;

using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.ManagementProvider;

using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.Controllers.WQL;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using MELRERO.Wsus.Publisher;

using TaskDialog = SYVIRIO.UserControls.Dialogs.TaskDialog;

namespace SYVIRIO.Forms
	{
	/// <summary>
	/// Implements IProgress&lt;CodedMessage&gt; so the dialog itself can be passed as the progress
	/// sink to StartSynchronizationAsync and MonitorSynchronizationStatusAsync.
	/// </summary>
	public sealed class CategoriesDialog : SmsCustomDialog, IProgress<CodedMessage>
		{
		/// <summary>
		/// One check editor is shared by the master SelectAll column and every detail Select
		/// column, so the single EditValueChanged handler covers both levels.
		/// </summary>
		private readonly RepositoryItemCheckEdit _checkRepository;
		private readonly ISccmConnectionFactory _connectionFactory;

		// holds the IsSubscribed value bound as an argument to a task
		private readonly Dictionary<Guid, bool> _initialSubscriptions;
		/// <summary>
		/// Captured in the constructor, so the dialog must be created on the UI thread; Report uses
		/// it to run RefreshGrid on that thread.
		/// </summary>
		private readonly TaskScheduler _uiTaskScheduler;
		/// <summary>
		/// Bound as the grid data source. RefreshGrid clears and rebuilds it, so Vendor and Product
		/// objects and their check states do not survive a refresh.
		/// </summary>
		private readonly BindingList<Vendor> _vendors;
		private readonly WsusConnectionFactory _wsusFactory;
		/// <summary>
		/// Replaced by each RefreshCategories call; used for grid building, change detection and
		/// the selected-count label.
		/// </summary>
		private IList<Category> _categories;
		private ISccmConnection _sccmConnection;
		private SettingsData _settingsData;
		private IWsusConnection _wsusConnection;
		private IContainer components;
		private STLayoutControl lcCategoriesDialog;
		private STLayoutControlGroup Root;
		private STLabel lblSyncStatus;
		private STSimpleButton btnUnsubscribe;
		private STGridControl gridControl;
		private STGridView masterGrid;
		private LayoutControlItem lcGridControl;
		private STSimpleButton btnClose;
		private STSimpleButton btnStartSync;
		private STSimpleButton btnDelete;
		private STSimpleButton btnSubscribe;
		private STSimpleButton btnRefresh;
		private STLabel lblSyncSelected;
		private LayoutControlItem lcEmptySpace;
		private LayoutControlItem lcLblScyncStatus;
		private LayoutControlItem lcBtnStartSync;
		private EmptySpaceItem emptySpaceItem1;
		private LayoutControlItem lcBtnDelete;
		private LayoutControlItem lcBtnSubscribe;
		private LayoutControlItem lcBtnUnsubscribe;
		private LayoutControlItem lcBtnClose;
		private LayoutControlItem lcBtnRefresh;
		private EmptySpaceItem emptySpaceItem2;
		private STGridView detailPatternGrid;

		/// <summary>
		/// FromCurrentSynchronizationContext throws if there is no synchronization context, which
		/// is one more reason construction belongs on the UI thread.
		/// </summary>
		public CategoriesDialog()
			{
			InitializeComponent();
			_wsusFactory = new WsusConnectionFactory();
			_connectionFactory = new SccmConnectionFactory();
			_vendors = new BindingList<Vendor>();
			_checkRepository = new RepositoryItemCheckEdit();
			_uiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
			_initialSubscriptions = new Dictionary<Guid, bool>();
			}

		protected override void OnShown(EventArgs e)
			{
			base.OnShown(e);

			// We have to do it again since the handles don't get properly sized until after the grid has shown
			gridControl.BestFitColumns();
			}

		/// <summary>
		/// Async void because IProgress.Report returns void. The label update goes through
		/// InvokeIfRequired since reports may arrive off the UI thread. The grid rebuild is queued
		/// on the captured UI scheduler.
		/// </summary>
		public async void Report(CodedMessage value)
			{
			Argument.NotNull(value, nameof(value));
			lblSyncStatus.InvokeIfRequired(c =>
			{
				c.Text = value.Message;
				c.Refresh();
			});

			if(value.StatusCode == 1001)
				{
				// Refresh list of ManagesSoftwareUpdates
				await Task.Factory.StartNew(RefreshGrid, CancellationToken.None, TaskCreationOptions.None, _uiTaskScheduler).ConfigureAwait(true);
				}
			}

		/// <summary>
		/// Returns the categories of vendors with SelectAll set, followed by the categories of
		/// checked products, without removing duplicates. Example: vendor A has SelectAll set and
		/// both of its two products checked, which gives 3 entries, A plus each product.
		/// </summary>
		private List<Category> CheckedCategories()
			{
			var categories = _vendors.Where(item => item.SelectAll)
										.Select(checkedItem => checkedItem.Category).ToList();
			categories.AddRange(_vendors.SelectMany(item => item.Products)
										.Where(productItem => productItem.Select)
										.Select(checkedItem => checkedItem.Category));
			return categories;
			}

		private Product[] CheckedProducts()
			{
			return _vendors.SelectMany(item => item.Products)
							.Where(productItem => productItem.Select).ToArray();
			}

		private Vendor[] CheckedVendors()
			{
			return _vendors.Where(productItem => productItem.SelectAll).ToArray();
			}

		/// <summary>
		/// The close button is not touched, so the dialog can still be closed while an operation
		/// has the other controls disabled.
		/// </summary>
		private void EnableControls(bool enable)
			{
			btnDelete.Enabled = enable;
			btnRefresh.Enabled = enable;
			btnStartSync.Enabled = enable;
			btnSubscribe.Enabled = enable;
			btnUnsubscribe.Enabled = enable;
			gridControl.Enabled = enable;
			}

		// Find vendor and product(s) that are currently not selected and selecting the other(s) will select every product under the vendor or both
		// So we want to add the category of what will be checked to get the self update enabled check, so its NOT self updated in this case. 
		private List<Category> FindRemovableCategories(IList<Category> checkedCategories)
			{
			// Collects categories implied by the checked ones. For a product, if every product of
			// its vendor is selected, the vendor's category is added and SelectAll is set on that
			// vendor as a side effect. For a vendor, all of its product categories are added.
			// Example: vendor A has products P1 and P2, both checked, which adds A twice, once per
			// product, and marks A SelectAll. Vendors are matched by exact ordinal name.
			var addedCategories = new List<Category>();

			foreach(Category category in checkedCategories)
				{
				switch(category.CategoryType)
					{
					case CategoryType.Product:
						Vendor selectedVendor = _vendors.FirstOrDefault(item => string.Equals(item.VendorName, category.Company, StringComparison.Ordinal));
						if(selectedVendor != null)
							{
							bool hasAllProducts = selectedVendor.Products.All(item => item.Select);
							if(hasAllProducts)
								{
								addedCategories.Add(selectedVendor.Category);
								selectedVendor.SelectAll = true;
								}
							}
						break;

					case CategoryType.Vendor:
						Vendor vendor = _vendors.FirstOrDefault(item => string.Equals(item.VendorName, category.Company, StringComparison.Ordinal));

						if(vendor != null)
							{
							addedCategories.AddRange(vendor.Products.Select(item => item.Category));
							}
						break;
					}
				}
			return addedCategories;
			}

		/// <summary>
		/// Async void event handler. e.Cancel is set before the first await, because once the
		/// handler yields the closing decision has already been taken. After a sync the form stays
		/// open and the user must close again.
		/// </summary>
		private async void FormClosingAsync(object sender, FormClosingEventArgs e)
			{
			try
				{
				int count = TotalSubscriptionsChangedCount();
				if(count > 0)
					{
					string caption = string.Format(CultureInfo.CurrentCulture, Resources.SubscriptionsAltered_1, count);
					Logging.WriteLog(caption);

					var synchronizeNow = new TaskDialogButton(ButtonId.Ok, Resources.SynchronizeNow);
					var synchronizeLater = new TaskDialogButton(ButtonId.No, Resources.SynchronizeLater);

					if(TaskDialog.ShowStandardButtons(this, Resources.Confirmation, caption, string.Empty, new[] { synchronizeNow, synchronizeLater }, TaskDialogIcon.Question) == synchronizeNow.Id)
						{
						e.Cancel = true;
						// Snapshots the current IsSubscribed values so that changes made before
						// the sync are not counted again as pending.
						PopulateSubscriptionDictionary(_categories, true);

						await StartSyncAndWaitAsync(_wsusConnection, false).ConfigureAwait(true);

						// The sync may have rebuilt _categories through Report, so the snapshot is
						// retaken from the loaded InitiallySubscribed values.
						PopulateSubscriptionDictionary(_categories, false);
						}
					}
				}
			catch(Exception ex)
				{
				Logging.WriteLog(ex);
				}
			}

		/// <summary>
		/// Order matters here. Settings are needed by ConnectAsync and by the sync calls, the WSUS
		/// connection is needed by RefreshCategories, and the grid columns are configured only
		/// once, after the first load.
		/// </summary>
		private async void FormShownAsync(object sender, EventArgs e)
			{
			try
				{
				_settingsData = await SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None).ConfigureAwait(true);
				}
			catch(Exception ex) when(ex.IsRecoverable())
				{
				Logging.WriteLog(ex);
				ShowMessageDialog(Resources.ErrorAccessingDatabase, Resources.Error);
				Close();
				return;
				}

			// A null connection is treated as failure, and the dialog closes.
			_wsusConnection = await _wsusFactory.ConnectAsync(_settingsData).ConfigureAwait(true);
			if(_wsusConnection == null)
				{
				ShowMessageDialog(Resources.NoWsusConnection, Resources.Error);
				Close();
				return;
				}

			if(RefreshGrid())
				{
				// The snapshot is only taken when the refresh succeeded. Otherwise it stays empty,
				// and the closing check then counts no changes.
				PopulateSubscriptionDictionary(_categories, false);
				}

			InitializeMasterGrid();
			}

		/// <summary>
		/// Compares each category against its loaded InitiallySubscribed value, not against the
		/// _initialSubscriptions snapshot.
		/// </summary>
		private Category[] GetSubscriptionChanges()
			{
			return _categories.Where(item => item.IsSubscribed != item.InitiallySubscribed).ToArray();
			}

		/// <summary>
		/// The field names must match the Vendor property names the grid generates columns from, or
		/// these lookups fail. It is called once, so the EditValueChanged handler is attached once.
		/// </summary>
		private void InitializeMasterGrid()
			{
			gridControl.DataSource = _vendors;

			// on check box value change method
			_checkRepository.EditValueChanged += OnCheckValueChanged;

			// master level
			masterGrid.Columns.ColumnByFieldName("SelectAll").ColumnEdit = _checkRepository;
			masterGrid.Columns.ColumnByFieldName("SelectAll").BestFit();
			masterGrid.Columns.ColumnByFieldName("SelectAll").VisibleIndex = 0;
			masterGrid.Columns.ColumnByFieldName("SelectAll").Caption = Resources.SelectAll;

			masterGrid.Columns.ColumnByFieldName("VendorName").OptionsColumn.ReadOnly = true;
			masterGrid.Columns.ColumnByFieldName("VendorName").VisibleIndex = 1;
			masterGrid.Columns.ColumnByFieldName("VendorName").Caption = Resources.VendorName;

			masterGrid.Columns.ColumnByFieldName("Status").OptionsColumn.ReadOnly = true;
			masterGrid.Columns.ColumnByFieldName("Status").VisibleIndex = 2;
			masterGrid.Columns.ColumnByFieldName("Status").Caption = Resources.Status;

			masterGrid.Columns.ColumnByFieldName("Category").Visible = false;
			masterGrid.Columns.ColumnByFieldName("Category").OptionsColumn.ShowInCustomizationForm = false;

			gridControl.BestFitColumns();
			masterGrid.BestFitColumns();
			}

		private void OnBtnCloseClick(object sender, EventArgs e)
			{
			Close();
			}

		private void OnBtnDeleteClick(object sender, EventArgs e)
			{
			List<Category> checkedCategories = CheckedCategories();
			if(checkedCategories.Count == 0)
				{
				ShowMessageDialog(Resources.NoCategoriesSelected, Resources.Error);
				return;
				}

			// Log the category name and product of the categories to be deleted
			foreach(Category item in checkedCategories)
				{
				StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, string.Format(CultureInfo.InvariantCulture, "CategoryDelete:{0}", item.Name)));
				}

			if(TaskDialog.ShowDeleteCancelWarning(this, Resources.Confirmation, Resources.DeleteCategoriesWarning, string.Empty) != TaskDialogButtons.Delete.Id)
				{
				return;
				}

			// Runs before CheckedVendors below, so a vendor that FindRemovableCategories just
			// marked SelectAll is also given the OnDelete status.
			List<Category> addedCategories = FindRemovableCategories(checkedCategories);
			checkedCategories.AddRange(addedCategories);

			// Only starts the cleanup process with the server name and operation name; the dialog
			// does not wait for its outcome.
			CategoryCleaner.StartAutoPublishProcess(_sccmConnection.ServerName, "cleanupCategories", checkedCategories);
			ShowMessageDialog(Resources.CategoryCleanupStarted, Resources.Confirmation);

			// clear all selected checkboxes
			Vendor[] checkedVendors = CheckedVendors();
			Product[] checkedProducts = CheckedProducts();
			// OnDelete rows are then drawn disabled and refuse editing, through OnCustomDrawCell
			// and the ShowingEditor handlers.
			UpdateSubscriptionStatus(checkedVendors, checkedProducts, SubscriptionStatus.OnDelete);
			UncheckAll();
			}

		private void OnBtnRefreshClick(object sender, EventArgs e)
			{
			RefreshGrid();
			}

		private async void OnBtnStartSyncClick(object sender, EventArgs e)
			{
			bool syncResult = SynchronizeVerificationPrompt();

			if(!syncResult)
				return;

			// The snapshot brackets the sync the same way as in FormClosingAsync: current values
			// before, loaded values after.
			PopulateSubscriptionDictionary(_categories, true);

			await StartSyncAndWaitAsync(_wsusConnection, fullSync: false).ConfigureAwait(true);

			PopulateSubscriptionDictionary(_categories, false);
			}

		private async void OnBtnSubscribeClickAsync(object sender, EventArgs e)
			{
			await SetSubscriptionsAsync(true).ConfigureAwait(true);
			// Runs even when SetSubscriptionsAsync returned early with an error message, so the
			// checks are always cleared afterwards.
			UncheckAll();
			}

		private async void OnBtnUnsubscribeClickAsync(object sender, EventArgs e)
			{
			await SetSubscriptionsAsync(false).ConfigureAwait(true);
			UncheckAll();
			}

		/// <summary>
		/// Attached to the master view and to each expanded detail view. Checking a vendor
		/// propagates to its products before the count is redrawn.
		/// </summary>
		private void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
			{
#pragma warning disable RECS0019 // The same expression on both sides of an operator
			if(string.Equals(e.Column.FieldName, "SelectAll", StringComparison.OrdinalIgnoreCase))
				{
				UpdateCheckboxes((Vendor)masterGrid.GetRow(e.RowHandle));

				UpdateCheckedCount();
				}
			if(string.Equals(e.Column.FieldName, "Select", StringComparison.OrdinalIgnoreCase))
				{
				UpdateCheckedCount();
				}
#pragma warning restore RECS0019 // The same expression on both sides of an operator
			}

		/// <summary>
		/// PostEditor commits the check value immediately, so CellValueChanged fires on the click
		/// instead of when the cell loses focus.
		/// </summary>
		private void OnCheckValueChanged(object sender, EventArgs e)
			{
			(((sender as CheckEdit)?.Parent as GridControl)?.FocusedView as GridView)?.PostEditor();
			}

		/// <summary>
		/// Gives the checkbox a disabled look for new categories and for rows pending deletion,
		/// matching the rows whose editors OnShowDetailEditor and OnShowMasterEditor cancel.
		/// </summary>
		private void OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
			{
			var view = sender as GridView;
			if(view == null)
				return;

			if(string.Equals(e.Column.FieldName, "Select", StringComparison.OrdinalIgnoreCase))
				{
				var productItem = (Product)view.GetRow(e.RowHandle);
				if(productItem.Category.IsNew || productItem.SubscriptionStatus == SubscriptionStatus.OnDelete)
					{
					var viewInfo = ((GridCellInfo)e.Cell).ViewInfo as CheckEditViewInfo;
					if(viewInfo == null)
						return;

					e.DefaultDraw();
					viewInfo.CheckInfo.State = ObjectState.Disabled;
					e.Handled = true;
					}
				}
			else
				{
				if(string.Equals(e.Column.FieldName, "SelectAll", StringComparison.OrdinalIgnoreCase))
					{
					var vendorItem = (Vendor)view.GetRow(e.RowHandle);
					// Vendors expose their status through GetSubscriptionStatus(), while products
					// use a SubscriptionStatus property.
					if(vendorItem.Category.IsNew || vendorItem.GetSubscriptionStatus() == SubscriptionStatus.OnDelete)
						{
						var viewInfo = ((GridCellInfo)e.Cell).ViewInfo as CheckEditViewInfo;
						if(viewInfo == null)
							return;

						e.DefaultDraw();
						viewInfo.CheckInfo.State = ObjectState.Disabled;
						e.Handled = true;
						}
					}
				}
			}

		/// <summary>
		/// Runs before Shown. A missing site or server only logs and shows an error; the dialog
		/// keeps going with the connection object as it is.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
			{
			StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "manageCategories.Open"));
			gridControl.SetDefaultAppearance();

			Icon = Icons.Categories;

#pragma warning disable RECS0019 // The same expression on both sides of an operator
			lblSyncSelected.Text = lblSyncStatus.Text = string.Empty;
#pragma warning restore RECS0019 // The same expression on both sides of an operator

			_sccmConnection = _connectionFactory.GetSccmConnection();
			try
				{
				_sccmConnection.SetSiteAndServer(ConnectionManager);
				}
			catch(KeyNotFoundException ex)
				{
				Logging.WriteLog(ex);
				TaskDialog.ShowOkError(this, Resources.NoSiteServerConnection, ex.Message);
				}
			}

		/// <summary>
		/// Runs on each expansion of a master row and configures that row's detail view. The field
		/// names must match the Product properties.
		/// </summary>
		private void OnMasterRowExpanded(object sender, CustomMasterRowEventArgs e)
			{
			// pass the detail view into the grid
			var detailView = (GridView)masterGrid.GetDetailView(e.RowHandle, 0);

			// detail level
			detailView.Columns.ColumnByFieldName("Select").BestFit();
			detailView.Columns.ColumnByFieldName("Select").ColumnEdit = _checkRepository;
			detailView.Columns.ColumnByFieldName("Name").OptionsColumn.ReadOnly = true;
			detailView.Columns.ColumnByFieldName("Status").OptionsColumn.ReadOnly = true;
			detailView.Columns.ColumnByFieldName("Category").OptionsColumn.ReadOnly = true;
			detailView.Columns.ColumnByFieldName("Category").Visible = false;
			detailView.Columns.ColumnByFieldName("Category").OptionsColumn.ShowInCustomizationForm = false;
			detailView.Columns.ColumnByFieldName("SubscriptionStatus").Visible = false;
			detailView.Columns.ColumnByFieldName("SubscriptionStatus").OptionsColumn.ShowInCustomizationForm = false;

			detailView.CellValueChanged += OnCellValueChanged;
			detailView.ShowingEditor += OnShowDetailEditor;

			detailView.CustomDrawCell += OnCustomDrawCell;

			detailView.Columns.ColumnByFieldName("Select").VisibleIndex = 0;
			detailView.Columns.ColumnByFieldName("Name").VisibleIndex = 1;
			detailView.Columns.ColumnByFieldName("Status").VisibleIndex = 2;
			detailView.Columns.ColumnByFieldName("Select").Caption = Resources.Select;
			detailView.Columns.ColumnByFieldName("Name").Caption = Resources.Name;
			detailView.Columns.ColumnByFieldName("Status").Caption = Resources.Status;
			}

		/// <summary>
		/// Right-click expands the row, and the grid's own toggle then collapses an already
		/// expanded one.
		/// </summary>
		private void OnRowClick(object sender, RowClickEventArgs e)
			{
			if(e.Button == MouseButtons.Right)
				{
				// grid view does not support a collapse method so need to expand and let the toggle collapse it
				masterGrid.ExpandMasterRow(e.RowHandle);
				}
			}

		/// <summary>
		/// Cancels editing when no Product row is focused, when the category is new, or when the
		/// row is pending deletion.
		/// </summary>
		private void OnShowDetailEditor(object sender, CancelEventArgs e)
			{
			var grid = sender as GridView;
			var productItem = grid?.GetFocusedRow() as Product;

			if(productItem == null || productItem.Category.IsNew || productItem.SubscriptionStatus == SubscriptionStatus.OnDelete)
				{
				e.Cancel = true;
				}
			}

		/// <summary>
		/// Same rule as the detail editor, applied to vendor rows.
		/// </summary>
		private void OnShowMasterEditor(object sender, CancelEventArgs e)
			{
			var grid = sender as GridView;
			var vendorItem = grid?.GetFocusedRow() as Vendor;

			if(vendorItem == null || vendorItem.Category.IsNew || vendorItem.GetSubscriptionStatus() == SubscriptionStatus.OnDelete)
				{
				e.Cancel = true;
				}
			}

		/// <summary>
		/// Must run after PopulateVendors, because products are attached to vendors matched by
		/// company name, ignoring case. A product whose company matches no vendor is dropped.
		/// </summary>
		private void PopulateProducts(IEnumerable<Category> categories)
			{
			foreach(Category product in categories.Where(item => item.CategoryType == CategoryType.Product))
				{
				Vendor vendor = _vendors.FirstOrDefault(item => string.Equals(item.VendorName, product.Company, StringComparison.OrdinalIgnoreCase));
				vendor?.Products.Add(new Product(product));
				}
			}

		/// <summary>
		/// Clears, then records one value per category that is neither deleted nor new. With
		/// repopulate set it records the current IsSubscribed, otherwise the loaded
		/// InitiallySubscribed. Dictionary.Add throws if two categories share an Id.
		/// </summary>
		private void PopulateSubscriptionDictionary(IEnumerable<Category> categories, bool repopulate)
			{
			_initialSubscriptions.Clear();
			foreach(var category in categories.Where(item => !item.IsDeleted && !item.IsNew))
				{
				_initialSubscriptions.Add(category.Id, repopulate ? category.IsSubscribed : category.InitiallySubscribed);
				}
			}

		/// <summary>
		/// Appends to _vendors; RefreshGrid clears it first so vendors are not duplicated.
		/// </summary>
		private void PopulateVendors(IEnumerable<Category> categories)
			{
			foreach(Category category in categories.Where(item => item.CategoryType == CategoryType.Vendor))
				{
				_vendors.Add(new Vendor(category));
				}
			}

		// so this thread runs on the UI thread
		private bool RefreshCategories()
			{
			// Disables the controls, loads the subscriptions from SCCM, then adjusts them against
			// the categories that exist in WSUS. On a WQL, connection or SMS failure it shows the
			// message, re-enables only Refresh and returns false. Any other exception is logged
			// and rethrown.
			using(new WaitCursor(this))
				{
				lblSyncSelected.Text = Resources.ConnectingToWsus;
				EnableControls(false);
				try
					{
					lblSyncSelected.Text = Resources.LoadingCategories;
					using(var sccmCommands = new SccmCommands(_sccmConnection))
						{
						_categories = sccmCommands.FindCategorySubscriptions().ToList();
						}

					// the site control file will create the category once the server syncronizes and this will create the first time when all downstream servers are syncronized so no need to worry about this
					WsusSynchronizer.AdjustForNewAndDeletedCategories(_categories, _wsusConnection.CreateAccessor().ExistingCategories());
					}
				catch(WqlQueryException ex)
					{
					lblSyncSelected.Text = ex.Message;
					Logging.WriteLog(ex.Message);
					Logging.WriteLog(ex.InnerException);
					btnRefresh.Enabled = true;
					return false;
					}
				catch(Exception ex)
					{
					// Only connection and SMS exceptions are treated as a lost connection;
					// everything else propagates to the caller.
					if(!(ex is ConnectionException) && !(ex is SmsException))
						{
						Logging.WriteLog(ex);
						throw;
						}

					Logging.WriteLog(Resources.NoWsusConnection);
					lblSyncSelected.Text = Resources.NoWsusConnectionShort;

					btnRefresh.Enabled = true;
					return false;
					}
				// Reached only on success, so after a failure every control except Refresh stays
				// disabled.
				EnableControls(true);
				}
			return true;
			}

		/// <summary>
		/// On failure the vendor list is left as it was and false is returned. Callers use the
		/// result to skip the snapshot or to restore button state.
		/// </summary>
		private bool RefreshGrid()
			{
			// this updates the initial value to the new refreshed value 
			// which is then compared to the current state of the view to 
			// determine which categories are actually changing on Sync

			if(!RefreshCategories())
				{
				return false;
				}

			// Clearing the BindingList notifies the grid, which then shows the rebuilt rows.
			_vendors.Clear();
			PopulateVendors(_categories);
			PopulateProducts(_categories);

			UpdateCheckedCount();

			return true;
			}

		/// <summary>
		/// Does nothing when no category differs from its loaded state. Otherwise it writes only
		/// the changed categories, runs a categories-only WSUS sync and rebuilds the grid. Start
		/// Sync is restored to its earlier enabled state on every path that returns here. Only
		/// WebException is caught; other exceptions reach the async void click handler.
		/// </summary>
		private async Task SetCategoriesAndSynchronizeAsync()
			{
			// get the categories that have changed
			Category[] categoriesChanged = GetSubscriptionChanges();
			if(categoriesChanged.Length == 0)
				{
				return;
				}

			// Log the category name and product of the categories to be changed (subscribed or unsubscribed)
			foreach(Category item in categoriesChanged)
				{
				if(item.InitiallySubscribed == true && item.IsSubscribed == false)
					StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, string.Format(CultureInfo.InvariantCulture, "CategoryUnsubscribe:{0}", item.Name)));
				else if(item.InitiallySubscribed == false && item.IsSubscribed == true)
					StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, string.Format(CultureInfo.InvariantCulture, "CategorySubscribe:{0}", item.Name)));
				}

			// Saved so the button is restored, not simply enabled, whether the method ends in
			// error or success.
			bool originalStateEnabled = btnStartSync.Enabled;
			btnStartSync.Enabled = false;
			using(new WaitCursor(this))
				{
				using(var commands = new SccmCommands(_sccmConnection))
					{
					try
						{
						// set the subscriptions
						commands.SetSubscription(categoriesChanged);

						// verify it syncs the new categories on the server
						await _wsusConnection.CreateSynchronizer().SynchronizeCategoriesOnlyAsync().ConfigureAwait(true);
						}
					catch(System.Net.WebException ex)
						{
						Logging.WriteLog(Resources.SynchronizeFailed_2, ex.GetType(), ex.Message);
						ShowMessageDialog(ex.Message, Resources.Error);
						btnStartSync.Enabled = originalStateEnabled;
						return;
						}

					if(!RefreshGrid())
						{
						btnStartSync.Enabled = originalStateEnabled;
						return;
						}
					btnStartSync.Enabled = originalStateEnabled;
					}
				}
			}

		/// <summary>
		/// Flow: read the checks, keep only vendors and products whose status would change, add
		/// implied categories, set row statuses, flip IsSubscribed, then write and sync. The
		/// controls are disabled for the whole operation and re-enabled on each exit.
		/// </summary>
		private async Task SetSubscriptionsAsync(bool subscribe)
			{
			EnableControls(false);
			List<Category> checkedCategories = CheckedCategories();
			if(checkedCategories == null || checkedCategories.IsEmpty())
				{
				ShowMessageDialog(Resources.NoCategoriesSelected, Resources.Error);
				EnableControls(true);
				return;
				}

			// && binds tighter than ||, so each filter reads (subscribe and not currently
			// subscribed) or (unsubscribe and currently subscribed). Example: subscribing a
			// checked vendor that is CurrentlySubscribed together with a NotCurrentlySubscribed
			// product keeps only the product.
			List<Vendor> checkedVendors = CheckedVendors().Where(item => subscribe && (item.GetSubscriptionStatus() == SubscriptionStatus.NotCurrentlySubscribed) || !subscribe && (item.GetSubscriptionStatus() == SubscriptionStatus.CurrentlySubscribed)).ToList();
			List<Product> checkedProducts = CheckedProducts().Where(item => subscribe && item.SubscriptionStatus == SubscriptionStatus.NotCurrentlySubscribed || !subscribe && (item.SubscriptionStatus == SubscriptionStatus.CurrentlySubscribed)).ToList();

			if(checkedProducts.IsEmpty() && checkedVendors.IsEmpty())
				{
				ShowMessageDialog(Resources.NoValidCategoriesSelected, Resources.Error);
				EnableControls(true);
				return;
				}

			// Adjust for implicit categories
			if(subscribe)
				{
				// For subscribe the user needs to see the sublevel products checked after checking the vendor
				checkedProducts.AddRange(checkedVendors.SelectMany(item => item.Products));

				// On subscribe, every product of a kept vendor gets its status and category
				// changed too, whatever its own status.
				checkedCategories.AddRange(checkedVendors.SelectMany(item => item.Products).Select(item => item.Category));
				}
			else
				{
				foreach(Product product in checkedProducts)
					{
					// On unsubscribe, a product subscribed only through its parent also clears the
					// parent vendor's subscription and adds that vendor to the list, so its status
					// is updated as well.
					UnsubscribeFromParent(checkedVendors, product);
					}
				}

			// deal with changes to vendors and products for undo
			UpdateSubscriptionStatus(checkedVendors, checkedProducts, subscribe ? SubscriptionStatus.OnSubscribe : SubscriptionStatus.OnUnsubscribe);

			// deal with changes to categories
			foreach(Category item in checkedCategories)
				{
				// Includes checked categories dropped by the filters above. Setting them to a
				// value they already have leaves them out of GetSubscriptionChanges.
				item.IsSubscribed = subscribe;
				}

			await SetCategoriesAndSynchronizeAsync().ConfigureAwait(true);

			EnableControls(true);
			}

		/// <summary>
		/// The icon is chosen by comparing the caption with the error resource, so callers signal
		/// an error by passing Resources.Error as the caption.
		/// </summary>
		private void ShowMessageDialog(string message, string caption)
			{
			TaskDialogIcon type = string.Equals(caption, Resources.Error, StringComparison.OrdinalIgnoreCase) ? TaskDialogIcon.Error : TaskDialogIcon.Information;
			TaskDialog.ShowStandardButtons(Form, caption, message, string.Empty, new[] { TaskDialogButtons.Ok }, type);
			}

		/// <summary>
		/// Starts the synchronization under a wait cursor, then monitors it with this dialog as the
		/// progress sink. The outer finally re-enables the controls on every path, including
		/// exceptions from monitoring. A false start result or a WebException ends early without
		/// monitoring.
		/// </summary>
		private async Task StartSyncAndWaitAsync(IWsusConnection wsusConnection, bool fullSync)
			{
			using(var sccmCommands = new SccmCommands(_sccmConnection))
				{
				try
					{
						using(new WaitCursor(this))
						{
						EnableControls(false);

						try
							{
							if(!await sccmCommands.StartSynchronizationAsync(_settingsData, fullSync, this).ConfigureAwait(true))
								{
								EnableControls(true);
								return;
								}
							}
						catch(System.Net.WebException ex)
							{
							Logging.WriteLog(Resources.SynchronizeFailed_2, ex.GetType(), ex.Message);
							lblSyncStatus.Text = Resources.ErrorStartingSync;
							lblSyncStatus.Refresh();
							EnableControls(true);
							return;
							}
						}

					// kick off the monitoring process
					await sccmCommands.MonitorSynchronizationStatusAsync(wsusConnection, _settingsData, this).ConfigureAwait(true);
					}
				finally
					{
					EnableControls(true);
					}
				}
			}

		/// <summary>
		/// Returns true only when the user picks Yes.
		/// </summary>
		private bool SynchronizeVerificationPrompt()
			{
			return TaskDialog.ShowStandardButtons(this, Resources.ManageProductsTitle, Resources.SyncWarning, string.Empty, new[] { TaskDialogButtons.Yes, TaskDialogButtons.No }, TaskDialogIcon.Question) == TaskDialogButtons.Yes.Id;
			}

		/// <summary>
		/// Counts snapshot categories whose current IsSubscribed differs from the recorded value.
		/// Categories absent from the snapshot, such as new or deleted ones, are never counted.
		/// Example: 5 recorded, of which 2 flipped, gives 2.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needs a lot of code for this..")]
		private int TotalSubscriptionsChangedCount()
			{
			// we want to capture the state as it was when the form was first displayed to see
			// if the user has changed anything that will need to be published or they might 
			// want to set it back prior to leaving
			return _categories.Count(item => _initialSubscriptions.ContainsKey(item.Id) && item.IsSubscribed != _initialSubscriptions[item.Id]);
			}

		/// <summary>
		/// Collects the checked items first and then clears them, so clearing does not disturb the
		/// queries.
		/// </summary>
		private void UncheckAll()
			{
			Vendor[] checkedVendors = CheckedVendors();
			Product[] checkedProducts = CheckedProducts();
			foreach(Vendor item in checkedVendors)
				{
				item.SelectAll = false;
				}
			foreach(Product item in checkedProducts)
				{
				item.Select = false;
				}
			}

		// If the category is subscribed and has their parent subscribed, they are implicitly subscribed
		// so uncheck the parent if checked/subscribed
		private void UnsubscribeFromParent(ICollection<Vendor> checkedVendors, Product product)
			{
			// Only a product that is subscribed and also has a subscribed parent triggers the
			// change; the parent's category is changed directly.
			if(product.Category.IsSubscribed && product.Category.IsParentSubscribed)
				{
				Vendor parent = _vendors.FirstOrDefault(item => string.Equals(product.Category.Company, item.VendorName, StringComparison.OrdinalIgnoreCase));
				if(parent != null)
					{
					parent.Category.IsSubscribed = false;
					checkedVendors.Add(parent);
					}
				}
			}

		// go thru the children and check them if the parent is checked
		// dont want to change them if they are new though, so leave them alone in this case
		private static void UpdateCheckboxes(Vendor vendor)
			{
			// Only checking propagates. Example: unchecking vendor A leaves its products checked.
			// New and deleted products are never checked by this method.
			if(!vendor.SelectAll)
				{
				return;
				}

			foreach(Product system in vendor.Products.Where(item => !item.Category.IsDeleted && !item.Category.IsNew))
				{
				system.Select = vendor.SelectAll;
				}
			}

		/// <summary>
		/// The first number may count a vendor and its products separately, as CheckedCategories
		/// does; the second is the total loaded categories.
		/// </summary>
		private void UpdateCheckedCount()
			{
			lblSyncSelected.Text = string.Format(CultureInfo.CurrentCulture, Resources.CategoriesSelected_2, CheckedCategories().Count, _categories.Count);
			}

		/// <summary>
		///		Set checked vendors and products to the state specified
		/// </summary>
		/// <param name="checkedVendors"> Checked vendors </param>
		/// <param name="checkedProducts"> Checked products </param>
		/// <param name="status"> Status to set to </param>
		private static void UpdateSubscriptionStatus(IEnumerable<Vendor> checkedVendors, IEnumerable<Product> checkedProducts, SubscriptionStatus status)
			{
			// Products are updated before vendors, so each vendor's SetStatus runs after its
			// checked products have their new status.
			foreach(Product item in checkedProducts)
				{
				item.SetStatus(status);
				}

			foreach(Vendor item in checkedVendors)
				{
				item.SetStatus(status);
				}
			}

		/// <summary>
		/// The shared check editor is not in the components container, so it is disposed separately
		/// here.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			if(disposing)
				{
				_checkRepository?.Dispose();
				components?.Dispose();
				}

			base.Dispose(disposing);
			}

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer setup. The detail pattern view is the template for the "Level1" relation, the
		/// master view gets the cell, row, drawing, expansion and editor handlers, and the form's
		/// Load, Shown and FormClosing handlers are wired here.
		/// </summary>
		private void InitializeComponent()
			{
			DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoriesDialog));
			this.detailPatternGrid = new SYVIRIO.UserControls.STControls.STGridView();
			this.gridControl = new SYVIRIO.UserControls.STControls.STGridControl();
			this.masterGrid = new SYVIRIO.UserControls.STControls.STGridView();
			this.lcCategoriesDialog = new SYVIRIO.UserControls.STControls.STLayoutControl();
			this.lblSyncSelected = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblSyncStatus = new SYVIRIO.UserControls.STControls.STLabel();
			this.btnDelete = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.btnUnsubscribe = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.btnClose = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.btnRefresh = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.btnSubscribe = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.btnStartSync = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.Root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.lcGridControl = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcEmptySpace = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblScyncStatus = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnStartSync = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.lcBtnDelete = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnSubscribe = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnUnsubscribe = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnClose = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnRefresh = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
			((System.ComponentModel.ISupportInitialize)(this.detailPatternGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.masterGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcCategoriesDialog)).BeginInit();
			this.lcCategoriesDialog.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcGridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcEmptySpace)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblScyncStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnStartSync)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnDelete)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnSubscribe)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnUnsubscribe)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnClose)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnRefresh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
			this.SuspendLayout();
			// 
			// detailPatternGrid
			// 
			this.detailPatternGrid.GridControl = this.gridControl;
			this.detailPatternGrid.Name = "detailPatternGrid";
			// 
			// gridControl
			// 
			gridLevelNode1.LevelTemplate = this.detailPatternGrid;
			gridLevelNode1.RelationName = "Level1";
			this.gridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
			resources.ApplyResources(this.gridControl, "gridControl");
			this.gridControl.MainView = this.masterGrid;
			this.gridControl.Name = "gridControl";
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.masterGrid,
            this.detailPatternGrid});
			// 
			// masterGrid
			// 
			this.masterGrid.GridControl = this.gridControl;
			this.masterGrid.Name = "masterGrid";
			this.masterGrid.OptionsDetail.DetailMode = DevExpress.XtraGrid.Views.Grid.DetailMode.Embedded;
			this.masterGrid.OptionsDetail.ShowDetailTabs = false;
			this.masterGrid.OptionsView.ShowGroupPanel = false;
			this.masterGrid.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnCellValueChanged);
			this.masterGrid.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.OnRowClick);
			this.masterGrid.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
			this.masterGrid.MasterRowExpanded += new DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventHandler(this.OnMasterRowExpanded);
			this.masterGrid.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnShowMasterEditor);
			// 
			// lcCategoriesDialog
			// 
			this.lcCategoriesDialog.AllowCustomization = false;
			this.lcCategoriesDialog.Controls.Add(this.lblSyncSelected);
			this.lcCategoriesDialog.Controls.Add(this.lblSyncStatus);
			this.lcCategoriesDialog.Controls.Add(this.btnDelete);
			this.lcCategoriesDialog.Controls.Add(this.btnUnsubscribe);
			this.lcCategoriesDialog.Controls.Add(this.btnClose);
			this.lcCategoriesDialog.Controls.Add(this.btnRefresh);
			this.lcCategoriesDialog.Controls.Add(this.btnSubscribe);
			this.lcCategoriesDialog.Controls.Add(this.btnStartSync);
			this.lcCategoriesDialog.Controls.Add(this.gridControl);
			resources.ApplyResources(this.lcCategoriesDialog, "lcCategoriesDialog");
			this.lcCategoriesDialog.Name = "lcCategoriesDialog";
			this.lcCategoriesDialog.Root = this.Root;
			// 
			// lblSyncSelected
			// 
			resources.ApplyResources(this.lblSyncSelected, "lblSyncSelected");
			this.lblSyncSelected.Name = "lblSyncSelected";
			this.lblSyncSelected.StyleController = this.lcCategoriesDialog;
			// 
			// lblSyncStatus
			// 
			resources.ApplyResources(this.lblSyncStatus, "lblSyncStatus");
			this.lblSyncStatus.Name = "lblSyncStatus";
			this.lblSyncStatus.StyleController = this.lcCategoriesDialog;
			// 
			// btnDelete
			// 
			this.btnDelete.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.StyleController = this.lcCategoriesDialog;
			this.btnDelete.Click += new System.EventHandler(this.OnBtnDeleteClick);
			// 
			// btnUnsubscribe
			// 
			this.btnUnsubscribe.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnUnsubscribe, "btnUnsubscribe");
			this.btnUnsubscribe.Name = "btnUnsubscribe";
			this.btnUnsubscribe.StyleController = this.lcCategoriesDialog;
			this.btnUnsubscribe.Click += new System.EventHandler(this.OnBtnUnsubscribeClickAsync);
			// 
			// btnClose
			// 
			this.btnClose.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.StyleController = this.lcCategoriesDialog;
			this.btnClose.Click += new System.EventHandler(this.OnBtnCloseClick);
			// 
			// btnRefresh
			// 
			this.btnRefresh.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.StyleController = this.lcCategoriesDialog;
			this.btnRefresh.Click += new System.EventHandler(this.OnBtnRefreshClick);
			// 
			// btnSubscribe
			// 
			this.btnSubscribe.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnSubscribe, "btnSubscribe");
			this.btnSubscribe.Name = "btnSubscribe";
			this.btnSubscribe.StyleController = this.lcCategoriesDialog;
			this.btnSubscribe.Click += new System.EventHandler(this.OnBtnSubscribeClickAsync);
			// 
			// btnStartSync
			// 
			this.btnStartSync.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnStartSync, "btnStartSync");
			this.btnStartSync.Name = "btnStartSync";
			this.btnStartSync.StyleController = this.lcCategoriesDialog;
			this.btnStartSync.Click += new System.EventHandler(this.OnBtnStartSyncClick);
			// 
			// Root
			// 
			resources.ApplyResources(this.Root, "Root");
			this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
			this.Root.GroupBordersVisible = false;
			this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcGridControl,
            this.lcEmptySpace,
            this.lcLblScyncStatus,
            this.lcBtnStartSync,
            this.emptySpaceItem1,
            this.lcBtnDelete,
            this.lcBtnSubscribe,
            this.lcBtnUnsubscribe,
            this.lcBtnClose,
            this.lcBtnRefresh,
            this.emptySpaceItem2});
			this.Root.Name = "Root";
			this.Root.Size = new System.Drawing.Size(624, 441);
			this.Root.TextVisible = false;
			// 
			// lcGridControl
			// 
			this.lcGridControl.Control = this.gridControl;
			this.lcGridControl.Location = new System.Drawing.Point(0, 0);
			this.lcGridControl.Name = "lcGridControl";
			this.lcGridControl.Size = new System.Drawing.Size(604, 333);
			this.lcGridControl.TextSize = new System.Drawing.Size(0, 0);
			this.lcGridControl.TextVisible = false;
			// 
			// lcEmptySpace
			// 
			this.lcEmptySpace.Control = this.lblSyncSelected;
			this.lcEmptySpace.Location = new System.Drawing.Point(0, 333);
			this.lcEmptySpace.Name = "lcEmptySpace";
			this.lcEmptySpace.Size = new System.Drawing.Size(604, 17);
			this.lcEmptySpace.TextSize = new System.Drawing.Size(0, 0);
			this.lcEmptySpace.TextVisible = false;
			// 
			// lcLblScyncStatus
			// 
			this.lcLblScyncStatus.Control = this.lblSyncStatus;
			this.lcLblScyncStatus.Location = new System.Drawing.Point(0, 377);
			this.lcLblScyncStatus.Name = "lcLblScyncStatus";
			this.lcLblScyncStatus.Size = new System.Drawing.Size(604, 17);
			this.lcLblScyncStatus.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblScyncStatus.TextVisible = false;
			// 
			// lcBtnStartSync
			// 
			this.lcBtnStartSync.Control = this.btnStartSync;
			this.lcBtnStartSync.Location = new System.Drawing.Point(0, 394);
			this.lcBtnStartSync.Name = "lcBtnStartSync";
			this.lcBtnStartSync.Size = new System.Drawing.Size(79, 27);
			this.lcBtnStartSync.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnStartSync.TextVisible = false;
			// 
			// emptySpaceItem1
			// 
			this.emptySpaceItem1.AllowHotTrack = false;
			this.emptySpaceItem1.Location = new System.Drawing.Point(158, 350);
			this.emptySpaceItem1.Name = "emptySpaceItem1";
			this.emptySpaceItem1.Size = new System.Drawing.Size(367, 27);
			this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
			// 
			// lcBtnDelete
			// 
			this.lcBtnDelete.Control = this.btnDelete;
			this.lcBtnDelete.Location = new System.Drawing.Point(525, 350);
			this.lcBtnDelete.Name = "lcBtnDelete";
			this.lcBtnDelete.Size = new System.Drawing.Size(79, 27);
			this.lcBtnDelete.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnDelete.TextVisible = false;
			// 
			// lcBtnSubscribe
			// 
			this.lcBtnSubscribe.Control = this.btnSubscribe;
			this.lcBtnSubscribe.Location = new System.Drawing.Point(0, 350);
			this.lcBtnSubscribe.Name = "lcBtnSubscribe";
			this.lcBtnSubscribe.Size = new System.Drawing.Size(79, 27);
			this.lcBtnSubscribe.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnSubscribe.TextVisible = false;
			// 
			// lcBtnUnsubscribe
			// 
			this.lcBtnUnsubscribe.Control = this.btnUnsubscribe;
			this.lcBtnUnsubscribe.Location = new System.Drawing.Point(79, 350);
			this.lcBtnUnsubscribe.Name = "lcBtnUnsubscribe";
			this.lcBtnUnsubscribe.Size = new System.Drawing.Size(79, 27);
			this.lcBtnUnsubscribe.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnUnsubscribe.TextVisible = false;
			// 
			// lcBtnClose
			// 
			this.lcBtnClose.Control = this.btnClose;
			this.lcBtnClose.Location = new System.Drawing.Point(525, 394);
			this.lcBtnClose.Name = "lcBtnClose";
			this.lcBtnClose.Size = new System.Drawing.Size(79, 27);
			this.lcBtnClose.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnClose.TextVisible = false;
			// 
			// lcBtnRefresh
			// 
			this.lcBtnRefresh.Control = this.btnRefresh;
			this.lcBtnRefresh.Location = new System.Drawing.Point(446, 394);
			this.lcBtnRefresh.Name = "lcBtnRefresh";
			this.lcBtnRefresh.Size = new System.Drawing.Size(79, 27);
			this.lcBtnRefresh.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnRefresh.TextVisible = false;
			// 
			// emptySpaceItem2
			// 
			this.emptySpaceItem2.AllowHotTrack = false;
			this.emptySpaceItem2.Location = new System.Drawing.Point(79, 394);
			this.emptySpaceItem2.Name = "emptySpaceItem2";
			this.emptySpaceItem2.Size = new System.Drawing.Size(367, 27);
			this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
			// 
			// CategoriesDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lcCategoriesDialog);
			this.MinimizeBox = true;
			this.Name = "CategoriesDialog";
			this.ShowInTaskbar = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormClosingAsync);
			this.Load += new System.EventHandler(this.OnLoad);
			this.Shown += new System.EventHandler(this.FormShownAsync);
			((System.ComponentModel.ISupportInitialize)(this.detailPatternGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.masterGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcCategoriesDialog)).EndInit();
			this.lcCategoriesDialog.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcGridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcEmptySpace)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblScyncStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnStartSync)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnDelete)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnSubscribe)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnUnsubscribe)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnClose)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnRefresh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
			this.ResumeLayout(false);

			}

		#endregion
		}
	}
