namespace SYVIRIO.Forms.Settings
{
    partial class SettingsApplicationManagement
    {
        private System.ComponentModel.IContainer components;

        private SYVIRIO.UserControls.STControls.STLayoutControl lcApplicationManagement;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup Root;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupApplicationSourceFolder;
        private SYVIRIO.UserControls.STControls.STLabel lblApplicationSourceFolder;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnBrowse;
        private SYVIRIO.UserControls.STControls.STTextBox txtFilePath;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtFilePath;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnBrowse;
        private DevExpress.XtraLayout.LayoutControlItem lcLblApplicationSourceFolder;
        private SYVIRIO.UserControls.STControls.STCheckBox chkUseIntune;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupIntune;
        private SYVIRIO.UserControls.STControls.STTextBox txtApplicationId;
        private SYVIRIO.UserControls.STControls.STTextBox txtTenantDomain;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnTestConnection;
        private DevExpress.XtraLayout.LayoutControlItem lcChkUseIntune;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtTenantDomain;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtApplicationId;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnTestConnection;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private SYVIRIO.UserControls.STControls.STPasswordBox pbClientSecret;
        private DevExpress.XtraLayout.LayoutControlItem lcPbClientSecret;
        private SYVIRIO.UserControls.STControls.STLabel lblIntuneCopyright;
        private DevExpress.XtraLayout.LayoutControlItem lcLblIntuneCopyright;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsApplicationManagement));
            this.lcApplicationManagement = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.pbClientSecret = new SYVIRIO.UserControls.STControls.STPasswordBox();
            this.btnTestConnection = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.txtApplicationId = new SYVIRIO.UserControls.STControls.STTextBox();
            this.txtTenantDomain = new SYVIRIO.UserControls.STControls.STTextBox();
            this.chkUseIntune = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.lblApplicationSourceFolder = new SYVIRIO.UserControls.STControls.STLabel();
            this.btnBrowse = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.txtFilePath = new SYVIRIO.UserControls.STControls.STTextBox();
            this.Root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.layoutGroupApplicationSourceFolder = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcTxtFilePath = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnBrowse = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblApplicationSourceFolder = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupIntune = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcChkUseIntune = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcTxtTenantDomain = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcTxtApplicationId = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnTestConnection = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcPbClientSecret = new DevExpress.XtraLayout.LayoutControlItem();
            this.lblIntuneCopyright = new SYVIRIO.UserControls.STControls.STLabel();
            this.lcLblIntuneCopyright = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcApplicationManagement)).BeginInit();
            this.lcApplicationManagement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClientSecret.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtApplicationId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTenantDomain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseIntune.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupApplicationSourceFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtFilePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblApplicationSourceFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupIntune)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcChkUseIntune)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtTenantDomain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtApplicationId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnTestConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcPbClientSecret)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblIntuneCopyright)).BeginInit();
            this.SuspendLayout();
            // 
            // lcApplicationManagement
            // 
            this.lcApplicationManagement.AllowCustomization = false;
            this.lcApplicationManagement.Controls.Add(this.lblIntuneCopyright);
            this.lcApplicationManagement.Controls.Add(this.pbClientSecret);
            this.lcApplicationManagement.Controls.Add(this.btnTestConnection);
            this.lcApplicationManagement.Controls.Add(this.txtApplicationId);
            this.lcApplicationManagement.Controls.Add(this.txtTenantDomain);
            this.lcApplicationManagement.Controls.Add(this.chkUseIntune);
            this.lcApplicationManagement.Controls.Add(this.lblApplicationSourceFolder);
            this.lcApplicationManagement.Controls.Add(this.btnBrowse);
            this.lcApplicationManagement.Controls.Add(this.txtFilePath);
            resources.ApplyResources(this.lcApplicationManagement, "lcApplicationManagement");
            this.lcApplicationManagement.Name = "lcApplicationManagement";
            this.lcApplicationManagement.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(647, 328, 650, 400);
            this.lcApplicationManagement.Root = this.Root;
            // 
            // pbClientSecret
            // 
            resources.ApplyResources(this.pbClientSecret, "pbClientSecret");
            this.pbClientSecret.Name = "pbClientSecret";
            this.pbClientSecret.Properties.PasswordChar = '●';
            this.pbClientSecret.StyleController = this.lcApplicationManagement;
            // 
            // btnTestConnection
            // 
            resources.ApplyResources(this.btnTestConnection, "btnTestConnection");
            this.btnTestConnection.Name = "btnTestConnection";
            this.btnTestConnection.StyleController = this.lcApplicationManagement;
            this.btnTestConnection.Click += new System.EventHandler(this.BtnTestConnectionClickAsync);
            // 
            // txtApplicationId
            // 
            resources.ApplyResources(this.txtApplicationId, "txtApplicationId");
            this.txtApplicationId.MaxLength = 0;
            this.txtApplicationId.Name = "txtApplicationId";
            this.txtApplicationId.StyleController = this.lcApplicationManagement;
            this.txtApplicationId.UseSystemPasswordChar = false;
            // 
            // txtTenantDomain
            // 
            resources.ApplyResources(this.txtTenantDomain, "txtTenantDomain");
            this.txtTenantDomain.MaxLength = 0;
            this.txtTenantDomain.Name = "txtTenantDomain";
            this.txtTenantDomain.StyleController = this.lcApplicationManagement;
            this.txtTenantDomain.UseSystemPasswordChar = false;
            // 
            // chkUseIntune
            // 
            this.chkUseIntune.AutoSizeInLayoutControl = true;
            this.chkUseIntune.CausesValidation = false;
            resources.ApplyResources(this.chkUseIntune, "chkUseIntune");
            this.chkUseIntune.Name = "chkUseIntune";
            this.chkUseIntune.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkUseIntune.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkUseIntune.Properties.Appearance.Options.UseBackColor = true;
            this.chkUseIntune.Properties.AutoWidth = true;
            this.chkUseIntune.Properties.Caption = resources.GetString("chkUseIntune.Properties.Caption");
            this.chkUseIntune.StyleController = this.lcApplicationManagement;
            this.chkUseIntune.CheckedChanged += new System.EventHandler(this.ChkUseIntuneCheckedChanged);
            // 
            // lblApplicationSourceFolder
            // 
            resources.ApplyResources(this.lblApplicationSourceFolder, "lblApplicationSourceFolder");
            this.lblApplicationSourceFolder.Name = "lblApplicationSourceFolder";
            this.lblApplicationSourceFolder.StyleController = this.lcApplicationManagement;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.StyleController = this.lcApplicationManagement;
            this.btnBrowse.Click += new System.EventHandler(this.BtnBrowseClick);
            // 
            // txtFilePath
            // 
            resources.ApplyResources(this.txtFilePath, "txtFilePath");
            this.txtFilePath.MaxLength = 0;
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.StyleController = this.lcApplicationManagement;
            this.txtFilePath.UseSystemPasswordChar = false;
            // 
            // Root
            // 
            resources.ApplyResources(this.Root, "Root");
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutGroupApplicationSourceFolder,
            this.layoutGroupIntune});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(560, 310);
            this.Root.TextVisible = false;
            // 
            // layoutGroupApplicationSourceFolder
            // 
            resources.ApplyResources(this.layoutGroupApplicationSourceFolder, "layoutGroupApplicationSourceFolder");
            this.layoutGroupApplicationSourceFolder.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcTxtFilePath,
            this.lcBtnBrowse,
            this.lcLblApplicationSourceFolder});
            this.layoutGroupApplicationSourceFolder.Location = new System.Drawing.Point(0, 0);
            this.layoutGroupApplicationSourceFolder.Name = "layoutGroupApplicationSourceFolder";
            this.layoutGroupApplicationSourceFolder.Size = new System.Drawing.Size(540, 89);
            // 
            // lcTxtFilePath
            // 
            this.lcTxtFilePath.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcTxtFilePath.Control = this.txtFilePath;
            this.lcTxtFilePath.Location = new System.Drawing.Point(0, 17);
            this.lcTxtFilePath.Name = "lcTxtFilePath";
            this.lcTxtFilePath.Size = new System.Drawing.Size(437, 27);
            resources.ApplyResources(this.lcTxtFilePath, "lcTxtFilePath");
            this.lcTxtFilePath.TextSize = new System.Drawing.Size(0, 0);
            this.lcTxtFilePath.TextVisible = false;
            // 
            // lcBtnBrowse
            // 
            this.lcBtnBrowse.Control = this.btnBrowse;
            this.lcBtnBrowse.Location = new System.Drawing.Point(437, 17);
            this.lcBtnBrowse.Name = "lcBtnBrowse";
            this.lcBtnBrowse.Size = new System.Drawing.Size(79, 27);
            this.lcBtnBrowse.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnBrowse.TextVisible = false;
            // 
            // lcLblApplicationSourceFolder
            // 
            this.lcLblApplicationSourceFolder.Control = this.lblApplicationSourceFolder;
            this.lcLblApplicationSourceFolder.Location = new System.Drawing.Point(0, 0);
            this.lcLblApplicationSourceFolder.Name = "lcLblApplicationSourceFolder";
            this.lcLblApplicationSourceFolder.Size = new System.Drawing.Size(516, 17);
            this.lcLblApplicationSourceFolder.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblApplicationSourceFolder.TextVisible = false;
            // 
            // layoutGroupIntune
            // 
            resources.ApplyResources(this.layoutGroupIntune, "layoutGroupIntune");
            this.layoutGroupIntune.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcChkUseIntune,
            this.lcTxtTenantDomain,
            this.lcTxtApplicationId,
            this.lcBtnTestConnection,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.lcPbClientSecret,
            this.lcLblIntuneCopyright});
            this.layoutGroupIntune.Location = new System.Drawing.Point(0, 89);
            this.layoutGroupIntune.Name = "layoutGroupIntune";
            this.layoutGroupIntune.Size = new System.Drawing.Size(540, 201);
            // 
            // lcChkUseIntune
            // 
            this.lcChkUseIntune.Control = this.chkUseIntune;
            this.lcChkUseIntune.Location = new System.Drawing.Point(0, 0);
            this.lcChkUseIntune.Name = "lcChkUseIntune";
            this.lcChkUseIntune.Size = new System.Drawing.Size(516, 24);
            this.lcChkUseIntune.TextSize = new System.Drawing.Size(0, 0);
            this.lcChkUseIntune.TextVisible = false;
            // 
            // lcTxtTenantDomain
            // 
            this.lcTxtTenantDomain.Control = this.txtTenantDomain;
            this.lcTxtTenantDomain.Location = new System.Drawing.Point(0, 24);
            this.lcTxtTenantDomain.Name = "lcTxtTenantDomain";
            this.lcTxtTenantDomain.Size = new System.Drawing.Size(516, 24);
            resources.ApplyResources(this.lcTxtTenantDomain, "lcTxtTenantDomain");
            this.lcTxtTenantDomain.TextSize = new System.Drawing.Size(75, 13);
            // 
            // lcTxtApplicationId
            // 
            this.lcTxtApplicationId.Control = this.txtApplicationId;
            this.lcTxtApplicationId.Location = new System.Drawing.Point(0, 48);
            this.lcTxtApplicationId.Name = "lcTxtApplicationId";
            this.lcTxtApplicationId.Size = new System.Drawing.Size(516, 24);
            resources.ApplyResources(this.lcTxtApplicationId, "lcTxtApplicationId");
            this.lcTxtApplicationId.TextSize = new System.Drawing.Size(75, 13);
            // 
            // lcBtnTestConnection
            // 
            this.lcBtnTestConnection.Control = this.btnTestConnection;
            this.lcBtnTestConnection.Location = new System.Drawing.Point(428, 96);
            this.lcBtnTestConnection.Name = "lcBtnTestConnection";
            this.lcBtnTestConnection.Size = new System.Drawing.Size(88, 27);
            this.lcBtnTestConnection.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnTestConnection.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 123);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(516, 33);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(218, 96);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(210, 27);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcPbClientSecret
            // 
            this.lcPbClientSecret.Control = this.pbClientSecret;
            this.lcPbClientSecret.Location = new System.Drawing.Point(0, 72);
            this.lcPbClientSecret.Name = "lcPbClientSecret";
            this.lcPbClientSecret.Size = new System.Drawing.Size(516, 24);
            resources.ApplyResources(this.lcPbClientSecret, "lcPbClientSecret");
            this.lcPbClientSecret.TextSize = new System.Drawing.Size(75, 13);
            // 
            // lblIntuneCopyright
            // 
            resources.ApplyResources(this.lblIntuneCopyright, "lblIntuneCopyright");
            this.lblIntuneCopyright.Name = "lblIntuneCopyright";
            this.lblIntuneCopyright.StyleController = this.lcApplicationManagement;
            // 
            // lcLblIntuneCopyright
            // 
            this.lcLblIntuneCopyright.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcLblIntuneCopyright.Control = this.lblIntuneCopyright;
            this.lcLblIntuneCopyright.Location = new System.Drawing.Point(0, 96);
            this.lcLblIntuneCopyright.Name = "lcLblIntuneCopyright";
            this.lcLblIntuneCopyright.Size = new System.Drawing.Size(218, 27);
            this.lcLblIntuneCopyright.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblIntuneCopyright.TextVisible = false;
            // 
            // SettingsApplicationManagement
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lcApplicationManagement);
            resources.ApplyResources(this, "$this");
            this.Name = "SettingsApplicationManagement";
            this.Load += new System.EventHandler(this.SettingsApplicationManagementLoad);
            ((System.ComponentModel.ISupportInitialize)(this.lcApplicationManagement)).EndInit();
            this.lcApplicationManagement.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClientSecret.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtApplicationId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTenantDomain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseIntune.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupApplicationSourceFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtFilePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblApplicationSourceFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupIntune)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcChkUseIntune)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtTenantDomain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtApplicationId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnTestConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcPbClientSecret)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblIntuneCopyright)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
