#pragma warning disable DX0001 // Layout Hidden Items Problem. Described in https://go.devexpress.com/Detail_898681.aspx

namespace SYVIRIO.Forms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows.Forms;
	using Controllers.UpdateTemplate;
	using DevExpress.Utils;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraLayout;
	using Properties;
	using UserControls;
	using UserControls.STControls;

	public sealed partial class TemplateLibrary : STForm
	{
		private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
		private readonly TemplateLookup _lookup = new TemplateLookup();
		private readonly BindingList<UpdateTemplate> _templates = new BindingList<UpdateTemplate>();
		private Guid? _selectedTemplateId;

		public TemplateLibrary()
		{
			InitializeComponent();
		}

		public Guid? SelectedTemplateId
		{
			get
			{
				return _selectedTemplateId;
			}
		}

		public void ChangeButtonsForAssociate()
		{
			lciBtnAddTemplate.SetVisibility(false);
			lciBtnEditTemplate.SetVisibility(false);
			lciBtnDeleteTemplate.SetVisibility(false);
			lciBtnAssociateTemplate.SetVisibility(true);
			btnClose.Text = Resources.Cancel;
		}

		protected override void LoadLayout()
		{
			templateGrid.SetDefaultAppearance();
		}

		protected override Task OnLoadAsync()
		{
			templateGrid.DataSource = _templates;

			return LoadTemplateLibraryAsync();
		}

		protected override Task OnShownAsync()
		{
			templateGrid.BestFitColumns();

			return Task.CompletedTask;
		}

		private async void btnAddTemplateClick(object sender, EventArgs e)
		{
			using (var editTemplate = new EditTemplate(_lookup))
			{
				editTemplate.ShowDialog(this);
			}

			await LoadTemplateLibraryAsync().ConfigureAwait(true);
		}

		private void btnAssociateTemplateClick(object sender, EventArgs e)
		{
			if (templateGrid.FocusedView is GridView gridView)
			{
				var selectedRows = gridView.GetSelectedRows();
				if (selectedRows.Length > 0)
				{
					var templateIdColumn = gridView.Columns.ColumnByFieldName(nameof(UpdateTemplate.TemplateId));
					var templateId = (Guid)gridView.GetRowCellValue(selectedRows[0], templateIdColumn);
					this._selectedTemplateId = templateId;
				}
			}

			Close();
		}

		private void btnCloseClick(object sender, EventArgs e)
		{
			Close();
		}

		private async void btnEditTemplateClick(object sender, EventArgs e)
		{
			UpdateTemplate template = null;
			if (templateGrid.FocusedView is GridView gridView)
			{
				var selectedRows = gridView.GetSelectedRows();
				if (selectedRows.Length > 0)
				{
					var templateIdColumn = gridView.Columns.ColumnByFieldName(nameof(UpdateTemplate.TemplateId));
					var templateId = (Guid)gridView.GetRowCellValue(selectedRows[0], templateIdColumn);
					template = this._lookup.GetTemplate(templateId);
				}
			}

			if (template is null)
			{
				return;
			}

			using (var editTemplate = new EditTemplate(template, _lookup))
			{
				editTemplate.ShowDialog(this);
			}

			await LoadTemplateLibraryAsync().ConfigureAwait(true);
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			_cancellationTokenSource?.Cancel();
		}

		private void TemplateGridClick(object sender, EventArgs e)
		{
			if ((templateGrid.FocusedView as GridView)?.DataRowCount > 0)
			{
				btnDeleteTemplate.Enabled = true;
				btnEditTemplate.Enabled = true;
			}
		}

		private IContainer components;
		private STGridControl templateGrid;
		private STGridView gridView1;
		private STSimpleButton btnAddTemplate;
		private STSimpleButton btnEditTemplate;
		private STSimpleButton btnDeleteTemplate;
		private STSimpleButton btnClose;
		private GridColumn TemplateName;
		private GridColumn Description;
		private GridColumn LastModified;
		private GridColumn TemplateId;
		private STSimpleButton btnAssociateTemplate;
		private STLayoutControl lcTemplateLibrary;
		private STLayoutControlGroup Root;
		private LayoutControlItem lciTemplateGrid;
		private LayoutControlItem lciBtnAddTemplate;
		private LayoutControlItem lciBtnEditTemplate;
		private LayoutControlItem lciBtnDeleteTemplate;
		private LayoutControlItem lciBtnAssociateTemplate;
		private LayoutControlItem lciBtnClose;
		private EmptySpaceItem emptySpaceItem1;
		private EmptySpaceItem emptySpaceItem2;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.components?.Dispose();
				this._cancellationTokenSource?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateLibrary));
            this.templateGrid = new SYVIRIO.UserControls.STControls.STGridControl();
            this.gridView1 = new SYVIRIO.UserControls.STControls.STGridView();
            this.TemplateName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Description = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LastModified = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TemplateId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnAddTemplate = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.lcTemplateLibrary = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnClose = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnAssociateTemplate = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnDeleteTemplate = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnEditTemplate = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.Root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciTemplateGrid = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnAddTemplate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnEditTemplate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnDeleteTemplate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnAssociateTemplate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnClose = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.templateGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTemplateLibrary)).BeginInit();
            this.lcTemplateLibrary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTemplateGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnAddTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnEditTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnDeleteTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnAssociateTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // templateGrid
            // 
            this.templateGrid.DataSource = typeof(SYVIRIO.Controllers.UpdateTemplate.UpdateTemplate);
            resources.ApplyResources(this.templateGrid, "templateGrid");
            this.templateGrid.MainView = this.gridView1;
            this.templateGrid.Name = "templateGrid";
            this.templateGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            this.templateGrid.Click += new System.EventHandler(this.TemplateGridClick);
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.TemplateName,
            this.Description,
            this.LastModified,
            this.TemplateId});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView1.GridControl = this.templateGrid;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.TemplateName, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // TemplateName
            // 
            resources.ApplyResources(this.TemplateName, "TemplateName");
            this.TemplateName.FieldName = "TemplateName";
            this.TemplateName.Name = "TemplateName";
            this.TemplateName.OptionsColumn.AllowEdit = false;
            this.TemplateName.OptionsColumn.AllowShowHide = false;
            this.TemplateName.OptionsColumn.ReadOnly = true;
            // 
            // Description
            // 
            resources.ApplyResources(this.Description, "Description");
            this.Description.FieldName = "TemplateDescription";
            this.Description.Name = "Description";
            this.Description.OptionsColumn.AllowEdit = false;
            this.Description.OptionsColumn.AllowShowHide = false;
            this.Description.OptionsColumn.ReadOnly = true;
            // 
            // LastModified
            // 
            resources.ApplyResources(this.LastModified, "LastModified");
            this.LastModified.FieldName = "LastModifiedAt";
            this.LastModified.Name = "LastModified";
            // 
            // TemplateId
            // 
            this.TemplateId.FieldName = "TemplateId";
            this.TemplateId.Name = "TemplateId";
            // 
            // btnAddTemplate
            // 
            resources.ApplyResources(this.btnAddTemplate, "btnAddTemplate");
            this.btnAddTemplate.AutoWidthInLayoutControl = true;
            this.btnAddTemplate.Name = "btnAddTemplate";
            this.btnAddTemplate.StyleController = this.lcTemplateLibrary;
            this.btnAddTemplate.Click += new System.EventHandler(this.btnAddTemplateClick);
            // 
            // lcTemplateLibrary
            // 
            this.lcTemplateLibrary.AllowCustomization = false;
            this.lcTemplateLibrary.Controls.Add(this.templateGrid);
            this.lcTemplateLibrary.Controls.Add(this.btnClose);
            this.lcTemplateLibrary.Controls.Add(this.btnAssociateTemplate);
            this.lcTemplateLibrary.Controls.Add(this.btnDeleteTemplate);
            this.lcTemplateLibrary.Controls.Add(this.btnEditTemplate);
            this.lcTemplateLibrary.Controls.Add(this.btnAddTemplate);
            resources.ApplyResources(this.lcTemplateLibrary, "lcTemplateLibrary");
            this.lcTemplateLibrary.Name = "lcTemplateLibrary";
            this.lcTemplateLibrary.Root = this.Root;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.AutoWidthInLayoutControl = true;
            this.btnClose.Name = "btnClose";
            this.btnClose.StyleController = this.lcTemplateLibrary;
            this.btnClose.Click += new System.EventHandler(this.btnCloseClick);
            // 
            // btnAssociateTemplate
            // 
            resources.ApplyResources(this.btnAssociateTemplate, "btnAssociateTemplate");
            this.btnAssociateTemplate.AutoWidthInLayoutControl = true;
            this.btnAssociateTemplate.Name = "btnAssociateTemplate";
            this.btnAssociateTemplate.StyleController = this.lcTemplateLibrary;
            this.btnAssociateTemplate.Click += new System.EventHandler(this.btnAssociateTemplateClick);
            // 
            // btnDeleteTemplate
            // 
            resources.ApplyResources(this.btnDeleteTemplate, "btnDeleteTemplate");
            this.btnDeleteTemplate.AutoWidthInLayoutControl = true;
            this.btnDeleteTemplate.Name = "btnDeleteTemplate";
            this.btnDeleteTemplate.StyleController = this.lcTemplateLibrary;
            this.btnDeleteTemplate.Click += new System.EventHandler(this.btnDeleteTemplateClickAsync);
            // 
            // btnEditTemplate
            // 
            resources.ApplyResources(this.btnEditTemplate, "btnEditTemplate");
            this.btnEditTemplate.AutoWidthInLayoutControl = true;
            this.btnEditTemplate.Name = "btnEditTemplate";
            this.btnEditTemplate.StyleController = this.lcTemplateLibrary;
            this.btnEditTemplate.Click += new System.EventHandler(this.btnEditTemplateClick);
            // 
            // Root
            // 
            resources.ApplyResources(this.Root, "Root");
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciTemplateGrid,
            this.lciBtnAddTemplate,
            this.lciBtnEditTemplate,
            this.lciBtnDeleteTemplate,
            this.lciBtnAssociateTemplate,
            this.lciBtnClose,
            this.emptySpaceItem1,
            this.emptySpaceItem2});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(582, 348);
            this.Root.TextVisible = false;
            // 
            // lciTemplateGrid
            // 
            this.lciTemplateGrid.Control = this.templateGrid;
            this.lciTemplateGrid.Location = new System.Drawing.Point(0, 0);
            this.lciTemplateGrid.Name = "lciTemplateGrid";
            this.lciTemplateGrid.Size = new System.Drawing.Size(562, 290);
            this.lciTemplateGrid.TextSize = new System.Drawing.Size(0, 0);
            this.lciTemplateGrid.TextVisible = false;
            // 
            // lciBtnAddTemplate
            // 
            this.lciBtnAddTemplate.Control = this.btnAddTemplate;
            this.lciBtnAddTemplate.Location = new System.Drawing.Point(0, 301);
            this.lciBtnAddTemplate.Name = "lciBtnAddTemplate";
            this.lciBtnAddTemplate.Size = new System.Drawing.Size(79, 27);
            this.lciBtnAddTemplate.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnAddTemplate.TextVisible = false;
            // 
            // lciBtnEditTemplate
            // 
            this.lciBtnEditTemplate.Control = this.btnEditTemplate;
            this.lciBtnEditTemplate.Location = new System.Drawing.Point(79, 301);
            this.lciBtnEditTemplate.Name = "lciBtnEditTemplate";
            this.lciBtnEditTemplate.Size = new System.Drawing.Size(79, 27);
            this.lciBtnEditTemplate.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnEditTemplate.TextVisible = false;
            // 
            // lciBtnDeleteTemplate
            // 
            this.lciBtnDeleteTemplate.Control = this.btnDeleteTemplate;
            this.lciBtnDeleteTemplate.Location = new System.Drawing.Point(158, 301);
            this.lciBtnDeleteTemplate.Name = "lciBtnDeleteTemplate";
            this.lciBtnDeleteTemplate.Size = new System.Drawing.Size(87, 27);
            this.lciBtnDeleteTemplate.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnDeleteTemplate.TextVisible = false;
            // 
            // lciBtnAssociateTemplate
            // 
            this.lciBtnAssociateTemplate.Control = this.btnAssociateTemplate;
            this.lciBtnAssociateTemplate.Location = new System.Drawing.Point(381, 301);
            this.lciBtnAssociateTemplate.Name = "lciBtnAssociateTemplate";
            this.lciBtnAssociateTemplate.Size = new System.Drawing.Size(102, 27);
            this.lciBtnAssociateTemplate.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnAssociateTemplate.TextVisible = false;
            this.lciBtnAssociateTemplate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // lciBtnClose
            // 
            this.lciBtnClose.Control = this.btnClose;
            this.lciBtnClose.Location = new System.Drawing.Point(483, 301);
            this.lciBtnClose.Name = "lciBtnClose";
            this.lciBtnClose.Size = new System.Drawing.Size(79, 27);
            this.lciBtnClose.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnClose.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(245, 301);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(136, 27);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 290);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(562, 11);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // TemplateLibrary
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcTemplateLibrary);
            this.IconOptions.ShowIcon = false;
            this.Name = "TemplateLibrary";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.templateGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTemplateLibrary)).EndInit();
            this.lcTemplateLibrary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTemplateGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnAddTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnEditTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnDeleteTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnAssociateTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            this.ResumeLayout(false);

		}
	}
}

#pragma warning restore DX0001 // Layout Hidden Items Problem. Described in https://go.devexpress.com/Detail_898681.aspx
