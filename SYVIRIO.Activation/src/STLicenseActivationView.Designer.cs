using System;
using System.ComponentModel;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Activation{
    sealed partial class STLicenseActivationView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing){
            if (disposing && (components != null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(STLicenseActivationView));
            this.gdKeys = new SYVIRIO.Activation.STLicenseActivationGrid();
            this.gvKeys = new SYVIRIO.UserControls.STControls.STGridView();
            this.colKey = new SYVIRIO.UserControls.STControls.STGridColumn();
            this.colStatus = new SYVIRIO.UserControls.STControls.STGridColumn();
            this.colExpirationDate = new SYVIRIO.UserControls.STControls.STGridColumn();
            this.colActivationState = new SYVIRIO.UserControls.STControls.STGridColumn();
            this.bm = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.miExportToCsv = new DevExpress.XtraBars.BarButtonItem();
            this.cm = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gdKeys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvKeys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cm)).BeginInit();
            this.SuspendLayout();
            // 
            // gdKeys
            // 
            resources.ApplyResources(this.gdKeys, "gdKeys");
            this.gdKeys.MainView = this.gvKeys;
            this.gdKeys.Name = "gdKeys";
            this.gdKeys.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvKeys});
            // 
            // gvKeys
            // 
            this.gvKeys.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colKey,
            this.colStatus,
            this.colExpirationDate,
            this.colActivationState});
            this.gvKeys.GridControl = this.gdKeys;
            this.gvKeys.Name = "gvKeys";
            this.gvKeys.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvKeys.OptionsView.ShowGroupPanel = false;
            this.gvKeys.OptionsView.ShowIndicator = false;
            this.gvKeys.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.GvKeysCustomDrawCell);
            this.gvKeys.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.GvKeysSelectionChanged);
            this.gvKeys.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GvKeysMouseUp);
            this.gvKeys.RowCountChanged += new System.EventHandler(this.GvKeyRowCountChanged);
            // 
            // colKey
            // 
            resources.ApplyResources(this.colKey, "colKey");
            this.colKey.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.Alphabetical;
            this.colKey.ImagePadding = 3;
            this.colKey.Name = "colKey";
            this.colKey.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colStatus
            // 
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.Alphabetical;
            this.colStatus.ImagePadding = 3;
            this.colStatus.Name = "colStatus";
            this.colStatus.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colExpirationDate
            // 
            resources.ApplyResources(this.colExpirationDate, "colExpirationDate");
            this.colExpirationDate.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.Alphabetical;
            this.colExpirationDate.ImagePadding = 3;
            this.colExpirationDate.Name = "colExpirationDate";
            this.colExpirationDate.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colActivationState
            // 
            resources.ApplyResources(this.colActivationState, "colActivationState");
            this.colActivationState.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.Alphabetical;
            this.colActivationState.ImagePadding = 3;
            this.colActivationState.Name = "colActivationState";
            this.colActivationState.OptionsColumn.ShowInCustomizationForm = false;
            this.colActivationState.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // bm
            // 
            this.bm.DockControls.Add(this.barDockControlTop);
            this.bm.DockControls.Add(this.barDockControlBottom);
            this.bm.DockControls.Add(this.barDockControlLeft);
            this.bm.DockControls.Add(this.barDockControlRight);
            this.bm.Form = this;
            this.bm.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.miExportToCsv});
            this.bm.MaxItemId = 1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.bm;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.bm;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.bm;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.bm;
            // 
            // miExportToCsv
            // 
            resources.ApplyResources(this.miExportToCsv, "miExportToCsv");
            this.miExportToCsv.Id = 0;
            this.miExportToCsv.Name = "miExportToCsv";
            this.miExportToCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.MiExportToCsvClick);
            // 
            // cm
            // 
            this.cm.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miExportToCsv)});
            this.cm.Manager = this.bm;
            this.cm.Name = "cm";
            // 
            // STLicenseActivationView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gdKeys);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "STLicenseActivationView";
            ((System.ComponentModel.ISupportInitialize)(this.gdKeys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvKeys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cm)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private STLicenseActivationGrid gdKeys;
        private STGridView gvKeys;
        private STGridColumn colKey;
        private STGridColumn colStatus;
        private STGridColumn colExpirationDate;
        private STGridColumn colActivationState;
        private BarManager bm;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem miExportToCsv;
        private PopupMenu cm;
    }
}
