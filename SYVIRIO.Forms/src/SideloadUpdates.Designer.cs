using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    public sealed partial class SideloadUpdates
    {
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SideloadUpdates));
            this.pnlGridControl = new STLayoutControl();
            this.lblFileInfo = new STLabel();
            this.btnSettingsHelp = new STSimpleButton();
            this.lblPatchInfo = new STLabel();
            this.btnCopy = new STSimpleButton();
            this.lblDragInfo = new STLabel();
            this.btnClose = new STSimpleButton();
            this.gridControl = new STGridControl();
            this.gridView = new STGridView();
            this.btnBrowse = new STSimpleButton();
            this.layoutGroupGrid = new STLayoutControlGroup();
            this.lcGridView = new LayoutControlItem();
            this.lcBtnBrowse = new LayoutControlItem();
            this.lcLblDragInfo = new LayoutControlItem();
            this.lcBtnClose = new LayoutControlItem();
            this.lcBtnCopy = new LayoutControlItem();
            this.emptySpaceItem1 = new EmptySpaceItem();
            this.emptySpaceItem2 = new EmptySpaceItem();
            this.layoutControlItem1 = new LayoutControlItem();
            this.emptySpaceItem3 = new EmptySpaceItem();
            this.lcBtnSettingsHelp = new LayoutControlItem();
            this.lcLblFileInfo = new LayoutControlItem();
            ((ISupportInitialize)(this.pnlGridControl)).BeginInit();
            this.pnlGridControl.SuspendLayout();
            ((ISupportInitialize)(this.gridControl)).BeginInit();
            ((ISupportInitialize)(this.gridView)).BeginInit();
            ((ISupportInitialize)(this.layoutGroupGrid)).BeginInit();
            ((ISupportInitialize)(this.lcGridView)).BeginInit();
            ((ISupportInitialize)(this.lcBtnBrowse)).BeginInit();
            ((ISupportInitialize)(this.lcLblDragInfo)).BeginInit();
            ((ISupportInitialize)(this.lcBtnClose)).BeginInit();
            ((ISupportInitialize)(this.lcBtnCopy)).BeginInit();
            ((ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((ISupportInitialize)(this.lcBtnSettingsHelp)).BeginInit();
            ((ISupportInitialize)(this.lcLblFileInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlGridControl
            // 
            this.pnlGridControl.AllowCustomization = false;
            this.pnlGridControl.Controls.Add(this.lblFileInfo);
            this.pnlGridControl.Controls.Add(this.btnSettingsHelp);
            this.pnlGridControl.Controls.Add(this.lblPatchInfo);
            this.pnlGridControl.Controls.Add(this.btnCopy);
            this.pnlGridControl.Controls.Add(this.lblDragInfo);
            this.pnlGridControl.Controls.Add(this.btnClose);
            this.pnlGridControl.Controls.Add(this.gridControl);
            this.pnlGridControl.Controls.Add(this.btnBrowse);
            resources.ApplyResources(this.pnlGridControl, "pnlGridControl");
            this.pnlGridControl.Name = "pnlGridControl";
            this.pnlGridControl.Root = this.layoutGroupGrid;
            // 
            // lblFileInfo
            // 
            resources.ApplyResources(this.lblFileInfo, "lblFileInfo");
            this.lblFileInfo.Name = "lblFileInfo";
            this.lblFileInfo.StyleController = this.pnlGridControl;
            // 
            // btnSettingsHelp
            // 
            this.btnSettingsHelp.ImageOptions.Location = ImageLocation.TopCenter;
            resources.ApplyResources(this.btnSettingsHelp, "btnSettingsHelp");
            this.btnSettingsHelp.Name = "btnSettingsHelp";
            this.btnSettingsHelp.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.btnSettingsHelp.StyleController = this.pnlGridControl;
            this.btnSettingsHelp.Click += this.OnBtnSettingsHelpClick;
            // 
            // lblPatchInfo
            // 
            resources.ApplyResources(this.lblPatchInfo, "lblPatchInfo");
            this.lblPatchInfo.Name = "lblPatchInfo";
            this.lblPatchInfo.StyleController = this.pnlGridControl;
            // 
            // btnCopy
            // 
            resources.ApplyResources(this.btnCopy, "btnCopy");
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.StyleController = this.pnlGridControl;
            this.btnCopy.Click += this.OnBtnCopyClickAsync;
            // 
            // lblDragInfo
            // 
            this.lblDragInfo.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("lblDragInfo.Appearance.FontStyleDelta")));
            this.lblDragInfo.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblDragInfo, "lblDragInfo");
            this.lblDragInfo.Name = "lblDragInfo";
            this.lblDragInfo.StyleController = this.pnlGridControl;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.StyleController = this.pnlGridControl;
            this.btnClose.Click += this.OnBtnCloseClick;
            // 
            // gridControl
            // 
            this.gridControl.AllowDrop = true;
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            this.gridControl.DragDrop += this.OnDragDropAsync;
            this.gridControl.DragEnter += this.OnDragEnter;
            // 
            // gridView
            // 
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
            this.gridView.OptionsMenu.ShowConditionalFormattingItem = true;
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.StyleController = this.pnlGridControl;
            this.btnBrowse.Click += this.OnBtnBrowseClickAsync;
            // 
            // layoutGroupGrid
            // 
            resources.ApplyResources(this.layoutGroupGrid, "layoutGroupGrid");
            this.layoutGroupGrid.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutGroupGrid.GroupBordersVisible = false;
            this.layoutGroupGrid.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcGridView,
            this.lcBtnBrowse,
            this.lcLblDragInfo,
            this.lcBtnClose,
            this.lcBtnCopy,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.layoutControlItem1,
            this.emptySpaceItem3,
            this.lcBtnSettingsHelp,
            this.lcLblFileInfo});
            this.layoutGroupGrid.Name = "layoutGroupGrid";
            this.layoutGroupGrid.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutGroupGrid.Size = new System.Drawing.Size(650, 405);
            this.layoutGroupGrid.TextVisible = false;
            // 
            // lcGridView
            // 
            this.lcGridView.Control = this.gridControl;
            this.lcGridView.Location = new System.Drawing.Point(0, 27);
            this.lcGridView.Name = "lcGridView";
            this.lcGridView.Size = new System.Drawing.Size(640, 324);
            resources.ApplyResources(this.lcGridView, "lcGridView");
            this.lcGridView.TextSize = new System.Drawing.Size(0, 0);
            this.lcGridView.TextVisible = false;
            // 
            // lcBtnBrowse
            // 
            this.lcBtnBrowse.Control = this.btnBrowse;
            this.lcBtnBrowse.Location = new System.Drawing.Point(0, 0);
            this.lcBtnBrowse.Name = "lcBtnBrowse";
            this.lcBtnBrowse.Size = new System.Drawing.Size(91, 27);
            resources.ApplyResources(this.lcBtnBrowse, "lcBtnBrowse");
            this.lcBtnBrowse.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnBrowse.TextVisible = false;
            // 
            // lcLblDragInfo
            // 
            this.lcLblDragInfo.Control = this.lblDragInfo;
            this.lcLblDragInfo.Location = new System.Drawing.Point(103, 0);
            this.lcLblDragInfo.Name = "lcLblDragInfo";
            this.lcLblDragInfo.Size = new System.Drawing.Size(421, 27);
            resources.ApplyResources(this.lcLblDragInfo, "lcLblDragInfo");
            this.lcLblDragInfo.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblDragInfo.TextVisible = false;
            // 
            // lcBtnClose
            // 
            this.lcBtnClose.Control = this.btnClose;
            resources.ApplyResources(this.lcBtnClose, "lcBtnClose");
            this.lcBtnClose.Location = new System.Drawing.Point(549, 368);
            this.lcBtnClose.Name = "lcBtnClose";
            this.lcBtnClose.Size = new System.Drawing.Size(91, 27);
            this.lcBtnClose.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnClose.TextVisible = false;
            // 
            // lcBtnCopy
            // 
            this.lcBtnCopy.Control = this.btnCopy;
            this.lcBtnCopy.Location = new System.Drawing.Point(404, 368);
            this.lcBtnCopy.Name = "lcBtnCopy";
            this.lcBtnCopy.Size = new System.Drawing.Size(145, 27);
            resources.ApplyResources(this.lcBtnCopy, "lcBtnCopy");
            this.lcBtnCopy.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnCopy.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 368);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(404, 27);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(91, 0);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(12, 27);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.lblPatchInfo;
            this.layoutControlItem1.Location = new System.Drawing.Point(464, 351);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(176, 17);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(179, 351);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(285, 17);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcBtnSettingsHelp
            // 
            this.lcBtnSettingsHelp.Control = this.btnSettingsHelp;
            this.lcBtnSettingsHelp.Location = new System.Drawing.Point(524, 0);
            this.lcBtnSettingsHelp.Name = "lcBtnSettingsHelp";
            this.lcBtnSettingsHelp.Size = new System.Drawing.Size(116, 27);
            this.lcBtnSettingsHelp.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnSettingsHelp.TextVisible = false;
            // 
            // lcLblFileInfo
            // 
            this.lcLblFileInfo.Control = this.lblFileInfo;
            resources.ApplyResources(this.lcLblFileInfo, "lcLblFileInfo");
            this.lcLblFileInfo.Location = new System.Drawing.Point(0, 351);
            this.lcLblFileInfo.Name = "lcLblFileInfo";
            this.lcLblFileInfo.Size = new System.Drawing.Size(179, 17);
            this.lcLblFileInfo.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblFileInfo.TextVisible = false;
            // 
            // SideloadUpdates
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlGridControl);
            this.IconOptions.ShowIcon = false;
            this.Name = "SideloadUpdates";
            this.FormClosing += this.OnFormClosing;
            this.DragDrop += this.OnDragDropAsync;
            this.DragEnter += this.OnDragEnter;
            this.KeyDown += this.OnKeyDown;
            ((ISupportInitialize)(this.pnlGridControl)).EndInit();
            this.pnlGridControl.ResumeLayout(false);
            ((ISupportInitialize)(this.gridControl)).EndInit();
            ((ISupportInitialize)(this.gridView)).EndInit();
            ((ISupportInitialize)(this.layoutGroupGrid)).EndInit();
            ((ISupportInitialize)(this.lcGridView)).EndInit();
            ((ISupportInitialize)(this.lcBtnBrowse)).EndInit();
            ((ISupportInitialize)(this.lcLblDragInfo)).EndInit();
            ((ISupportInitialize)(this.lcBtnClose)).EndInit();
            ((ISupportInitialize)(this.lcBtnCopy)).EndInit();
            ((ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((ISupportInitialize)(this.lcBtnSettingsHelp)).EndInit();
            ((ISupportInitialize)(this.lcLblFileInfo)).EndInit();
            this.ResumeLayout(false);
        }

        private IContainer components;
        private STLayoutControl pnlGridControl;
        private STLayoutControlGroup layoutGroupGrid;
        private STSimpleButton btnBrowse;
        private STLabel lblDragInfo;
        private STSimpleButton btnClose;
        private STSimpleButton btnCopy;
        private STGridControl gridControl;
        private STGridView gridView;
        private LayoutControlItem lcGridView;
        private LayoutControlItem lcBtnBrowse;
        private LayoutControlItem lcLblDragInfo;
        private LayoutControlItem lcBtnClose;
        private LayoutControlItem lcBtnCopy;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private STLabel lblPatchInfo;
        private LayoutControlItem layoutControlItem1;
        private EmptySpaceItem emptySpaceItem3;
        private STSimpleButton btnSettingsHelp;
        private LayoutControlItem lcBtnSettingsHelp;
        private STLabel lblFileInfo;
        private LayoutControlItem lcLblFileInfo;
    }
}
