namespace SYVIRIO.Forms
{
    partial class OfflineDownloads
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OfflineDownloads));
            this.lcOfflineDownloads = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnClose = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnViewInFolder = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnCreate = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.lblInstructions = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblFilePath = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblCreateXmlFile = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblExecutingInOfflineMode = new SYVIRIO.UserControls.STControls.STLabel();
            this.layoutGroupOfflineDownloads = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcLblExecutingInOfflineMode = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblCreateXmlFile = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblInstructions = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnCreate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnViewInFolder = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnClose = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcLblFilePath = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcOfflineDownloads)).BeginInit();
            this.lcOfflineDownloads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupOfflineDownloads)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblExecutingInOfflineMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblCreateXmlFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCreate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnViewInFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblFilePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            this.SuspendLayout();
            // 
            // lcOfflineDownloads
            // 
            this.lcOfflineDownloads.AllowCustomization = false;
            resources.ApplyResources(this.lcOfflineDownloads, "lcOfflineDownloads");
            this.lcOfflineDownloads.Controls.Add(this.btnClose);
            this.lcOfflineDownloads.Controls.Add(this.btnViewInFolder);
            this.lcOfflineDownloads.Controls.Add(this.btnCreate);
            this.lcOfflineDownloads.Controls.Add(this.lblInstructions);
            this.lcOfflineDownloads.Controls.Add(this.lblFilePath);
            this.lcOfflineDownloads.Controls.Add(this.lblCreateXmlFile);
            this.lcOfflineDownloads.Controls.Add(this.lblExecutingInOfflineMode);
            this.lcOfflineDownloads.Name = "lcOfflineDownloads";
            this.lcOfflineDownloads.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcOfflineDownloads.Root = this.layoutGroupOfflineDownloads;
            // 
            // btnClose
            // 
            this.btnClose.AutoWidthInLayoutControl = true;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.StyleController = this.lcOfflineDownloads;
            // 
            // btnViewInFolder
            // 
            this.btnViewInFolder.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnViewInFolder, "btnViewInFolder");
            this.btnViewInFolder.Name = "btnViewInFolder";
            this.btnViewInFolder.StyleController = this.lcOfflineDownloads;
            this.btnViewInFolder.Click += new System.EventHandler(this.BtnViewInFolderClicked);
            // 
            // btnCreate
            // 
            this.btnCreate.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnCreate, "btnCreate");
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.StyleController = this.lcOfflineDownloads;
            this.btnCreate.Click += new System.EventHandler(this.OnCreateClicked);
            // 
            // lblInstructions
            // 
            resources.ApplyResources(this.lblInstructions, "lblInstructions");
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.StyleController = this.lcOfflineDownloads;
            // 
            // lblFilePath
            // 
            resources.ApplyResources(this.lblFilePath, "lblFilePath");
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.StyleController = this.lcOfflineDownloads;
            // 
            // lblCreateXmlFile
            // 
            resources.ApplyResources(this.lblCreateXmlFile, "lblCreateXmlFile");
            this.lblCreateXmlFile.Name = "lblCreateXmlFile";
            this.lblCreateXmlFile.StyleController = this.lcOfflineDownloads;
            // 
            // lblExecutingInOfflineMode
            // 
            resources.ApplyResources(this.lblExecutingInOfflineMode, "lblExecutingInOfflineMode");
            this.lblExecutingInOfflineMode.Name = "lblExecutingInOfflineMode";
            this.lblExecutingInOfflineMode.StyleController = this.lcOfflineDownloads;
            // 
            // layoutGroupOfflineDownloads
            // 
            resources.ApplyResources(this.layoutGroupOfflineDownloads, "layoutGroupOfflineDownloads");
            this.layoutGroupOfflineDownloads.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupOfflineDownloads.GroupBordersVisible = false;
            this.layoutGroupOfflineDownloads.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLblExecutingInOfflineMode,
            this.lcLblCreateXmlFile,
            this.lcLblInstructions,
            this.lcBtnCreate,
            this.lcBtnViewInFolder,
            this.lcBtnClose,
            this.emptySpaceItem,
            this.lcLblFilePath,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.emptySpaceItem3});
            this.layoutGroupOfflineDownloads.Name = "layoutGroupOfflineDownloads";
            this.layoutGroupOfflineDownloads.Size = new System.Drawing.Size(550, 266);
            this.layoutGroupOfflineDownloads.TextVisible = false;
            // 
            // lcLblExecutingInOfflineMode
            // 
            this.lcLblExecutingInOfflineMode.Control = this.lblExecutingInOfflineMode;
            this.lcLblExecutingInOfflineMode.Location = new System.Drawing.Point(0, 0);
            this.lcLblExecutingInOfflineMode.Name = "lcLblExecutingInOfflineMode";
            this.lcLblExecutingInOfflineMode.Size = new System.Drawing.Size(530, 30);
            this.lcLblExecutingInOfflineMode.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblExecutingInOfflineMode.TextVisible = false;
            // 
            // lcLblCreateXmlFile
            // 
            this.lcLblCreateXmlFile.Control = this.lblCreateXmlFile;
            this.lcLblCreateXmlFile.Location = new System.Drawing.Point(0, 40);
            this.lcLblCreateXmlFile.Name = "lcLblCreateXmlFile";
            this.lcLblCreateXmlFile.Size = new System.Drawing.Size(451, 27);
            this.lcLblCreateXmlFile.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblCreateXmlFile.TextVisible = false;
            // 
            // lcLblInstructions
            // 
            this.lcLblInstructions.Control = this.lblInstructions;
            this.lcLblInstructions.Location = new System.Drawing.Point(0, 114);
            this.lcLblInstructions.Name = "lcLblInstructions";
            this.lcLblInstructions.Size = new System.Drawing.Size(530, 95);
            this.lcLblInstructions.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblInstructions.TextVisible = false;
            // 
            // lcBtnCreate
            // 
            this.lcBtnCreate.Control = this.btnCreate;
            this.lcBtnCreate.ControlAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.lcBtnCreate.Location = new System.Drawing.Point(451, 40);
            this.lcBtnCreate.Name = "lcBtnCreate";
            this.lcBtnCreate.Size = new System.Drawing.Size(79, 27);
            this.lcBtnCreate.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnCreate.TextVisible = false;
            // 
            // lcBtnViewInFolder
            // 
            this.lcBtnViewInFolder.Control = this.btnViewInFolder;
            this.lcBtnViewInFolder.ControlAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.lcBtnViewInFolder.Location = new System.Drawing.Point(96, 77);
            this.lcBtnViewInFolder.Name = "lcBtnViewInFolder";
            this.lcBtnViewInFolder.Size = new System.Drawing.Size(434, 27);
            this.lcBtnViewInFolder.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnViewInFolder.TextVisible = false;
            // 
            // lcBtnClose
            // 
            this.lcBtnClose.Control = this.btnClose;
            this.lcBtnClose.ControlAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.lcBtnClose.Location = new System.Drawing.Point(0, 219);
            this.lcBtnClose.Name = "lcBtnClose";
            this.lcBtnClose.Size = new System.Drawing.Size(530, 27);
            this.lcBtnClose.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnClose.TextVisible = false;
            // 
            // emptySpaceItem
            // 
            this.emptySpaceItem.AllowHotTrack = false;
            this.emptySpaceItem.Location = new System.Drawing.Point(0, 209);
            this.emptySpaceItem.Name = "emptySpaceItem";
            this.emptySpaceItem.Size = new System.Drawing.Size(530, 10);
            this.emptySpaceItem.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcLblFilePath
            // 
            this.lcLblFilePath.Control = this.lblFilePath;
            this.lcLblFilePath.Location = new System.Drawing.Point(0, 77);
            this.lcLblFilePath.Name = "lcLblFilePath";
            this.lcLblFilePath.Size = new System.Drawing.Size(96, 27);
            this.lcLblFilePath.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblFilePath.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 67);
            this.emptySpaceItem1.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(530, 10);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 30);
            this.emptySpaceItem2.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(530, 10);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 104);
            this.emptySpaceItem3.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(530, 10);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // OfflineDownloads
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcOfflineDownloads);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OfflineDownloads";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Shown += new System.EventHandler(this.OnShown);
            ((System.ComponentModel.ISupportInitialize)(this.lcOfflineDownloads)).EndInit();
            this.lcOfflineDownloads.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupOfflineDownloads)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblExecutingInOfflineMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblCreateXmlFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCreate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnViewInFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblFilePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private SYVIRIO.UserControls.STControls.STLayoutControl lcOfflineDownloads;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupOfflineDownloads;
        private SYVIRIO.UserControls.STControls.STLabel lblExecutingInOfflineMode;
        private DevExpress.XtraLayout.LayoutControlItem lcLblExecutingInOfflineMode;
        private SYVIRIO.UserControls.STControls.STLabel lblCreateXmlFile;
        private DevExpress.XtraLayout.LayoutControlItem lcLblCreateXmlFile;
        private SYVIRIO.UserControls.STControls.STLabel lblFilePath;
        private DevExpress.XtraLayout.LayoutControlItem lcLblFilePath;
        private SYVIRIO.UserControls.STControls.STLabel lblInstructions;
        private DevExpress.XtraLayout.LayoutControlItem lcLblInstructions;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnCreate;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnCreate;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnViewInFolder;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnViewInFolder;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnClose;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnClose;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
    }
}
