namespace SYVIRIO.Forms.Settings
{
	partial class SettingsLocalSource
	{
		System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsLocalSource));
			this.lcLocalSource = new SYVIRIO.UserControls.STControls.STLayoutControl();
			this.lblUserSetting = new SYVIRIO.UserControls.STControls.STLabel();
			this.linkOfflineInstructions = new SYVIRIO.UserControls.STControls.STLinkLabel();
			this.lblOfflineInstructions = new SYVIRIO.UserControls.STControls.STLabel();
			this.chkRunDisconnected = new SYVIRIO.UserControls.STControls.STCheckBox();
			this.btnBrowseForLocalSource = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.chkUseLocalSourceFolder = new SYVIRIO.UserControls.STControls.STCheckBox();
			this.txtLocalSourcePath = new SYVIRIO.UserControls.STControls.STTextBox();
			this.lblLocalSourceInstructions = new SYVIRIO.UserControls.STControls.STLabel();
			this.chkCacheAllDownloads = new SYVIRIO.UserControls.STControls.STCheckBox();
			this.layoutGroupLocalSource = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.layoutGroupLocalSourceFolder = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.lcUseLocalSourceFolder = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLocalSourceInstructions = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLocalSourcePath = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBrowseForLocalSource = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcCacheAllDownloads = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblUserSetting = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.layoutGroupOfflineMode = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.lcOfflineInstructions = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcRunDisconnected = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblOfflineInstructions = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
			((System.ComponentModel.ISupportInitialize)(this.lcLocalSource)).BeginInit();
			this.lcLocalSource.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.linkOfflineInstructions.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkRunDisconnected.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkUseLocalSourceFolder.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLocalSourcePath.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCacheAllDownloads.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupLocalSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupLocalSourceFolder)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcUseLocalSourceFolder)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLocalSourceInstructions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLocalSourcePath)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBrowseForLocalSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcCacheAllDownloads)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblUserSetting)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupOfflineMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcOfflineInstructions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcRunDisconnected)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblOfflineInstructions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
			this.SuspendLayout();
			// 
			// lcLocalSource
			// 
			this.lcLocalSource.AllowCustomization = false;
			this.lcLocalSource.Controls.Add(this.lblUserSetting);
			this.lcLocalSource.Controls.Add(this.linkOfflineInstructions);
			this.lcLocalSource.Controls.Add(this.lblOfflineInstructions);
			this.lcLocalSource.Controls.Add(this.chkRunDisconnected);
			this.lcLocalSource.Controls.Add(this.btnBrowseForLocalSource);
			this.lcLocalSource.Controls.Add(this.chkUseLocalSourceFolder);
			this.lcLocalSource.Controls.Add(this.txtLocalSourcePath);
			this.lcLocalSource.Controls.Add(this.lblLocalSourceInstructions);
			this.lcLocalSource.Controls.Add(this.chkCacheAllDownloads);
			resources.ApplyResources(this.lcLocalSource, "lcLocalSource");
			this.lcLocalSource.Name = "lcLocalSource";
			this.lcLocalSource.OptionsView.UseDefaultDragAndDropRendering = false;
			this.lcLocalSource.Root = this.layoutGroupLocalSource;
			// 
			// lblUserSetting
			// 
			this.lblUserSetting.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("lblUserSetting.Appearance.FontStyleDelta")));
			this.lblUserSetting.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.lblUserSetting, "lblUserSetting");
			this.lblUserSetting.Name = "lblUserSetting";
			this.lblUserSetting.StyleController = this.lcLocalSource;
			// 
			// linkOfflineInstructions
			// 
			this.linkOfflineInstructions.CausesValidation = false;
			resources.ApplyResources(this.linkOfflineInstructions, "linkOfflineInstructions");
			this.linkOfflineInstructions.Name = "linkOfflineInstructions";
			this.linkOfflineInstructions.Properties.Appearance.Options.UseBackColor = true;
			this.linkOfflineInstructions.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.linkOfflineInstructions.Properties.ReadOnly = true;
			this.linkOfflineInstructions.StyleController = this.lcLocalSource;
			this.linkOfflineInstructions.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.OnOfflineInstructionsClicked);
			// 
			// lblOfflineInstructions
			// 
			resources.ApplyResources(this.lblOfflineInstructions, "lblOfflineInstructions");
			this.lblOfflineInstructions.Name = "lblOfflineInstructions";
			this.lblOfflineInstructions.StyleController = this.lcLocalSource;
			// 
			// chkRunDisconnected
			// 
			this.chkRunDisconnected.AutoSizeInLayoutControl = true;
			this.chkRunDisconnected.CausesValidation = false;
			resources.ApplyResources(this.chkRunDisconnected, "chkRunDisconnected");
			this.chkRunDisconnected.Name = "chkRunDisconnected";
			this.chkRunDisconnected.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
			this.chkRunDisconnected.Properties.Appearance.Options.UseBackColor = true;
			this.chkRunDisconnected.Properties.AutoWidth = true;
			this.chkRunDisconnected.Properties.Caption = resources.GetString("chkRunDisconnected.Properties.Caption");
			this.chkRunDisconnected.StyleController = this.lcLocalSource;
			// 
			// btnBrowseForLocalSource
			// 
			this.btnBrowseForLocalSource.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnBrowseForLocalSource, "btnBrowseForLocalSource");
			this.btnBrowseForLocalSource.Name = "btnBrowseForLocalSource";
			this.btnBrowseForLocalSource.StyleController = this.lcLocalSource;
			this.btnBrowseForLocalSource.Click += new System.EventHandler(this.OnBrowseForLocalSourceFolderClick);
			// 
			// chkUseLocalSourceFolder
			// 
			this.chkUseLocalSourceFolder.AutoSizeInLayoutControl = true;
			this.chkUseLocalSourceFolder.CausesValidation = false;
			resources.ApplyResources(this.chkUseLocalSourceFolder, "chkUseLocalSourceFolder");
			this.chkUseLocalSourceFolder.Name = "chkUseLocalSourceFolder";
			this.chkUseLocalSourceFolder.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
			this.chkUseLocalSourceFolder.Properties.Appearance.Options.UseBackColor = true;
			this.chkUseLocalSourceFolder.Properties.AutoWidth = true;
			this.chkUseLocalSourceFolder.Properties.Caption = resources.GetString("chkUseLocalSourceFolder.Properties.Caption");
			this.chkUseLocalSourceFolder.StyleController = this.lcLocalSource;
			this.chkUseLocalSourceFolder.CheckedChanged += new System.EventHandler(this.OnLocalSourceChanged);
			// 
			// txtLocalSourcePath
			// 
			resources.ApplyResources(this.txtLocalSourcePath, "txtLocalSourcePath");
			this.txtLocalSourcePath.MaxLength = 219;
			this.txtLocalSourcePath.Name = "txtLocalSourcePath";
			this.txtLocalSourcePath.Properties.MaxLength = 219;
			this.txtLocalSourcePath.StyleController = this.lcLocalSource;
			this.txtLocalSourcePath.UseSystemPasswordChar = false;
			// 
			// lblLocalSourceInstructions
			// 
			resources.ApplyResources(this.lblLocalSourceInstructions, "lblLocalSourceInstructions");
			this.lblLocalSourceInstructions.Name = "lblLocalSourceInstructions";
			this.lblLocalSourceInstructions.StyleController = this.lcLocalSource;
			// 
			// chkCacheAllDownloads
			// 
			this.chkCacheAllDownloads.AutoSizeInLayoutControl = true;
			this.chkCacheAllDownloads.CausesValidation = false;
			resources.ApplyResources(this.chkCacheAllDownloads, "chkCacheAllDownloads");
			this.chkCacheAllDownloads.Name = "chkCacheAllDownloads";
			this.chkCacheAllDownloads.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
			this.chkCacheAllDownloads.Properties.Appearance.Options.UseBackColor = true;
			this.chkCacheAllDownloads.Properties.AutoWidth = true;
			this.chkCacheAllDownloads.Properties.Caption = resources.GetString("chkCacheAllDownloads.Properties.Caption");
			this.chkCacheAllDownloads.StyleController = this.lcLocalSource;
			this.chkCacheAllDownloads.Click += new System.EventHandler(this.OnLocalSourceChanged);
			// 
			// layoutGroupLocalSource
			// 
			resources.ApplyResources(this.layoutGroupLocalSource, "layoutGroupLocalSource");
			this.layoutGroupLocalSource.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.layoutGroupLocalSource.GroupBordersVisible = false;
			this.layoutGroupLocalSource.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.layoutGroupLocalSourceFolder,
			this.emptySpaceItem1,
			this.layoutGroupOfflineMode});
			this.layoutGroupLocalSource.Name = "layoutGroupLocalSource";
			this.layoutGroupLocalSource.Size = new System.Drawing.Size(600, 620);
			this.layoutGroupLocalSource.TextVisible = false;
			// 
			// layoutGroupLocalSourceFolder
			// 
			resources.ApplyResources(this.layoutGroupLocalSourceFolder, "layoutGroupLocalSourceFolder");
			this.layoutGroupLocalSourceFolder.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lcUseLocalSourceFolder,
			this.lcLocalSourceInstructions,
			this.lcLocalSourcePath,
			this.lcBrowseForLocalSource,
			this.lcCacheAllDownloads,
			this.lcLblUserSetting,
			this.emptySpaceItem2});
			this.layoutGroupLocalSourceFolder.Location = new System.Drawing.Point(0, 121);
			this.layoutGroupLocalSourceFolder.Name = "layoutGroupLocalSourceFolder";
			this.layoutGroupLocalSourceFolder.Size = new System.Drawing.Size(580, 164);
			// 
			// lcUseLocalSourceFolder
			// 
			this.lcUseLocalSourceFolder.Control = this.chkUseLocalSourceFolder;
			this.lcUseLocalSourceFolder.Location = new System.Drawing.Point(0, 27);
			this.lcUseLocalSourceFolder.Name = "lcUseLocalSourceFolder";
			this.lcUseLocalSourceFolder.Size = new System.Drawing.Size(556, 24);
			this.lcUseLocalSourceFolder.TextSize = new System.Drawing.Size(0, 0);
			this.lcUseLocalSourceFolder.TextVisible = false;
			// 
			// lcLocalSourceInstructions
			// 
			this.lcLocalSourceInstructions.Control = this.lblLocalSourceInstructions;
			this.lcLocalSourceInstructions.Location = new System.Drawing.Point(0, 51);
			this.lcLocalSourceInstructions.Name = "lcLocalSourceInstructions";
			this.lcLocalSourceInstructions.Size = new System.Drawing.Size(556, 17);
			this.lcLocalSourceInstructions.TextSize = new System.Drawing.Size(0, 0);
			this.lcLocalSourceInstructions.TextVisible = false;
			// 
			// lcLocalSourcePath
			// 
			this.lcLocalSourcePath.Control = this.txtLocalSourcePath;
			this.lcLocalSourcePath.Location = new System.Drawing.Point(0, 68);
			this.lcLocalSourcePath.Name = "lcLocalSourcePath";
			this.lcLocalSourcePath.Size = new System.Drawing.Size(477, 27);
			this.lcLocalSourcePath.TextSize = new System.Drawing.Size(0, 0);
			this.lcLocalSourcePath.TextVisible = false;
			// 
			// lcBrowseForLocalSource
			// 
			this.lcBrowseForLocalSource.Control = this.btnBrowseForLocalSource;
			this.lcBrowseForLocalSource.Location = new System.Drawing.Point(477, 68);
			this.lcBrowseForLocalSource.Name = "lcBrowseForLocalSource";
			this.lcBrowseForLocalSource.Size = new System.Drawing.Size(79, 27);
			this.lcBrowseForLocalSource.TextSize = new System.Drawing.Size(0, 0);
			this.lcBrowseForLocalSource.TextVisible = false;
			// 
			// lcCacheAllDownloads
			// 
			this.lcCacheAllDownloads.Control = this.chkCacheAllDownloads;
			this.lcCacheAllDownloads.Location = new System.Drawing.Point(0, 95);
			this.lcCacheAllDownloads.Name = "lcCacheAllDownloads";
			this.lcCacheAllDownloads.Size = new System.Drawing.Size(556, 24);
			this.lcCacheAllDownloads.TextSize = new System.Drawing.Size(0, 0);
			this.lcCacheAllDownloads.TextVisible = false;
			// 
			// lcLblUserSetting
			// 
			this.lcLblUserSetting.Control = this.lblUserSetting;
			this.lcLblUserSetting.Location = new System.Drawing.Point(0, 0);
			this.lcLblUserSetting.Name = "lcLblUserSetting";
			this.lcLblUserSetting.Size = new System.Drawing.Size(556, 17);
			this.lcLblUserSetting.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblUserSetting.TextVisible = false;
			// 
			// emptySpaceItem2
			// 
			this.emptySpaceItem2.AllowHotTrack = false;
			this.emptySpaceItem2.Location = new System.Drawing.Point(0, 17);
			this.emptySpaceItem2.Name = "emptySpaceItem2";
			this.emptySpaceItem2.Size = new System.Drawing.Size(556, 10);
			this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
			// 
			// layoutGroupOfflineMode
			// 
			resources.ApplyResources(this.layoutGroupOfflineMode, "layoutGroupOfflineMode");
			this.layoutGroupOfflineMode.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lcOfflineInstructions,
			this.lcRunDisconnected,
			this.lcLblOfflineInstructions});
			this.layoutGroupOfflineMode.Location = new System.Drawing.Point(0, 0);
			this.layoutGroupOfflineMode.Name = "layoutGroupOfflineMode";
			this.layoutGroupOfflineMode.Size = new System.Drawing.Size(580, 121);
			// 
			// lcOfflineInstructions
			// 
			this.lcOfflineInstructions.Control = this.linkOfflineInstructions;
			this.lcOfflineInstructions.Location = new System.Drawing.Point(0, 54);
			this.lcOfflineInstructions.Name = "lcOfflineInstructions";
			this.lcOfflineInstructions.Size = new System.Drawing.Size(556, 22);
			this.lcOfflineInstructions.TextSize = new System.Drawing.Size(0, 0);
			this.lcOfflineInstructions.TextVisible = false;
			// 
			// lcRunDisconnected
			// 
			this.lcRunDisconnected.Control = this.chkRunDisconnected;
			this.lcRunDisconnected.Location = new System.Drawing.Point(0, 0);
			this.lcRunDisconnected.Name = "lcRunDisconnected";
			this.lcRunDisconnected.Size = new System.Drawing.Size(556, 24);
			this.lcRunDisconnected.TextSize = new System.Drawing.Size(0, 0);
			this.lcRunDisconnected.TextVisible = false;
			// 
			// lcLblOfflineInstructions
			// 
			this.lcLblOfflineInstructions.Control = this.lblOfflineInstructions;
			this.lcLblOfflineInstructions.Location = new System.Drawing.Point(0, 24);
			this.lcLblOfflineInstructions.Name = "lcLblOfflineInstructions";
			this.lcLblOfflineInstructions.Size = new System.Drawing.Size(556, 30);
			this.lcLblOfflineInstructions.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblOfflineInstructions.TextVisible = false;
			// 
			// emptySpaceItem1
			// 
			this.emptySpaceItem1.AllowHotTrack = false;
			this.emptySpaceItem1.Location = new System.Drawing.Point(0, 285);
			this.emptySpaceItem1.Name = "emptySpaceItem1";
			this.emptySpaceItem1.Size = new System.Drawing.Size(580, 315);
			this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
			// 
			// SettingsLocalSource
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.lcLocalSource);
			resources.ApplyResources(this, "$this");
			this.Name = "SettingsLocalSource";
			this.Load += new System.EventHandler(this.SettingsLocalSourceLoad);
			((System.ComponentModel.ISupportInitialize)(this.lcLocalSource)).EndInit();
			this.lcLocalSource.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.linkOfflineInstructions.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkRunDisconnected.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkUseLocalSourceFolder.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLocalSourcePath.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCacheAllDownloads.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupLocalSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupLocalSourceFolder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcUseLocalSourceFolder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLocalSourceInstructions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLocalSourcePath)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBrowseForLocalSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcCacheAllDownloads)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblUserSetting)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupOfflineMode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcOfflineInstructions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcRunDisconnected)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblOfflineInstructions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
			this.ResumeLayout(false);
		}

		SYVIRIO.UserControls.STControls.STLayoutControl lcLocalSource;
		SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupLocalSource;
		SYVIRIO.UserControls.STControls.STLinkLabel linkOfflineInstructions;
		SYVIRIO.UserControls.STControls.STLabel lblOfflineInstructions;
		SYVIRIO.UserControls.STControls.STCheckBox chkRunDisconnected;
		SYVIRIO.UserControls.STControls.STSimpleButton btnBrowseForLocalSource;
		SYVIRIO.UserControls.STControls.STTextBox txtLocalSourcePath;
		SYVIRIO.UserControls.STControls.STCheckBox chkCacheAllDownloads;
		SYVIRIO.UserControls.STControls.STLabel lblLocalSourceInstructions;
		SYVIRIO.UserControls.STControls.STCheckBox chkUseLocalSourceFolder;
		DevExpress.XtraLayout.LayoutControlItem lcUseLocalSourceFolder;
		DevExpress.XtraLayout.LayoutControlItem lcLocalSourceInstructions;
		DevExpress.XtraLayout.LayoutControlItem lcCacheAllDownloads;
		DevExpress.XtraLayout.LayoutControlItem lcRunDisconnected;
		DevExpress.XtraLayout.LayoutControlItem lcLblOfflineInstructions;
		DevExpress.XtraLayout.LayoutControlItem lcOfflineInstructions;
		DevExpress.XtraLayout.LayoutControlItem lcLocalSourcePath;
		DevExpress.XtraLayout.LayoutControlItem lcBrowseForLocalSource;
		SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupLocalSourceFolder;
		SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupOfflineMode;
		DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
		SYVIRIO.UserControls.STControls.STLabel lblUserSetting;
		DevExpress.XtraLayout.LayoutControlItem lcLblUserSetting;
		DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
	}
}
