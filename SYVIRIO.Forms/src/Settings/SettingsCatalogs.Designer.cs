namespace SYVIRIO.Forms.Settings
{
    using System.ComponentModel ;
    using System.Windows.Forms ;

    using DevExpress.XtraLayout ;
    using SYVIRIO.UserControls.STControls ;

    public sealed partial class SettingsCatalogs
    {
        private IContainer              components ;
        private STLayoutControl         lcSettingsCatalogs ;
        private STLayoutControlGroup    layoutGroupSettingsCatalogs ;
        private ManageCatalogs          manageCatalogs1 ;
        private LayoutControlItem       lcManageCatalogs ;
        private STLabel                 labelRevisionsInformation ;
        private LayoutControlItem       lcRevisionsInformation ;
        private STRadioButton           rbRevisionsPrompt ;
        private STRadioButton           rbRevisionsUpdate ;
        private STRadioButton           rbRevisionsIgnore ;
        private STLayoutControlGroup    layoutGroupMetadataRevisions ;
        private LayoutControlItem       lcRevisionsIgnore ;
        private LayoutControlItem       lcRevisionsUpdate ;
        private LayoutControlItem       lcRevisionsPrompt ;
        private STLabel                 labelAutoRevisionWarning ;
        private LayoutControlItem       lcAutoRevisionWarning ;
        private STLabel                 labelErrorDownloadingCatalogs ;
        private LayoutControlItem       lcErrorDownloadingCatalogs ;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsCatalogs));
            this.lcSettingsCatalogs = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.labelAutoRevisionWarning = new SYVIRIO.UserControls.STControls.STLabel();
            this.rbRevisionsIgnore = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbRevisionsUpdate = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbRevisionsPrompt = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.labelRevisionsInformation = new SYVIRIO.UserControls.STControls.STLabel();
            this.manageCatalogs1 = new SYVIRIO.Forms.ManageCatalogs();
            this.labelErrorDownloadingCatalogs = new SYVIRIO.UserControls.STControls.STLabel();
            this.layoutGroupSettingsCatalogs = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcManageCatalogs = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupMetadataRevisions = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcRevisionsIgnore = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRevisionsUpdate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRevisionsPrompt = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRevisionsInformation = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcAutoRevisionWarning = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcErrorDownloadingCatalogs = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcSettingsCatalogs)).BeginInit();
            this.lcSettingsCatalogs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rbRevisionsIgnore.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRevisionsUpdate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRevisionsPrompt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSettingsCatalogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcManageCatalogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupMetadataRevisions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRevisionsIgnore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRevisionsUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRevisionsPrompt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRevisionsInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcAutoRevisionWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcErrorDownloadingCatalogs)).BeginInit();
            this.SuspendLayout();
            // 
            // lcSettingsCatalogs
            // 
            this.lcSettingsCatalogs.AllowCustomization = false;
            this.lcSettingsCatalogs.Controls.Add(this.labelAutoRevisionWarning);
            this.lcSettingsCatalogs.Controls.Add(this.rbRevisionsIgnore);
            this.lcSettingsCatalogs.Controls.Add(this.rbRevisionsUpdate);
            this.lcSettingsCatalogs.Controls.Add(this.rbRevisionsPrompt);
            this.lcSettingsCatalogs.Controls.Add(this.labelRevisionsInformation);
            this.lcSettingsCatalogs.Controls.Add(this.manageCatalogs1);
            this.lcSettingsCatalogs.Controls.Add(this.labelErrorDownloadingCatalogs);
            resources.ApplyResources(this.lcSettingsCatalogs, "lcSettingsCatalogs");
            this.lcSettingsCatalogs.Name = "lcSettingsCatalogs";
            this.lcSettingsCatalogs.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(647, 173, 828, 568);
            this.lcSettingsCatalogs.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcSettingsCatalogs.OptionsView.UseParentAutoScaleFactor = true;
            this.lcSettingsCatalogs.Root = this.layoutGroupSettingsCatalogs;
            // 
            // labelAutoRevisionWarning
            // 
            resources.ApplyResources(this.labelAutoRevisionWarning, "labelAutoRevisionWarning");
            this.labelAutoRevisionWarning.Name = "labelAutoRevisionWarning";
            this.labelAutoRevisionWarning.StyleController = this.lcSettingsCatalogs;
            // 
            // rbRevisionsIgnore
            // 
            this.rbRevisionsIgnore.CausesValidation = false;
            resources.ApplyResources(this.rbRevisionsIgnore, "rbRevisionsIgnore");
            this.rbRevisionsIgnore.Name = "rbRevisionsIgnore";
            this.rbRevisionsIgnore.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbRevisionsIgnore.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rbRevisionsIgnore.Properties.Appearance.Options.UseBackColor = true;
            this.rbRevisionsIgnore.Properties.AutoWidth = true;
            this.rbRevisionsIgnore.Properties.Caption = resources.GetString("rbRevisionsIgnore.Properties.Caption");
            this.rbRevisionsIgnore.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbRevisionsIgnore.Properties.RadioGroupIndex = 1;
            this.rbRevisionsIgnore.StyleController = this.lcSettingsCatalogs;
            this.rbRevisionsIgnore.TabStop = false;
            // 
            // rbRevisionsUpdate
            // 
            this.rbRevisionsUpdate.CausesValidation = false;
            resources.ApplyResources(this.rbRevisionsUpdate, "rbRevisionsUpdate");
            this.rbRevisionsUpdate.Name = "rbRevisionsUpdate";
            this.rbRevisionsUpdate.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbRevisionsUpdate.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rbRevisionsUpdate.Properties.Appearance.Options.UseBackColor = true;
            this.rbRevisionsUpdate.Properties.AutoWidth = true;
            this.rbRevisionsUpdate.Properties.Caption = resources.GetString("rbRevisionsUpdate.Properties.Caption");
            this.rbRevisionsUpdate.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbRevisionsUpdate.Properties.RadioGroupIndex = 1;
            this.rbRevisionsUpdate.StyleController = this.lcSettingsCatalogs;
            this.rbRevisionsUpdate.TabStop = false;
            // 
            // rbRevisionsPrompt
            // 
            this.rbRevisionsPrompt.CausesValidation = false;
            resources.ApplyResources(this.rbRevisionsPrompt, "rbRevisionsPrompt");
            this.rbRevisionsPrompt.Name = "rbRevisionsPrompt";
            this.rbRevisionsPrompt.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbRevisionsPrompt.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rbRevisionsPrompt.Properties.Appearance.Options.UseBackColor = true;
            this.rbRevisionsPrompt.Properties.AutoWidth = true;
            this.rbRevisionsPrompt.Properties.Caption = resources.GetString("rbRevisionsPrompt.Properties.Caption");
            this.rbRevisionsPrompt.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbRevisionsPrompt.Properties.RadioGroupIndex = 1;
            this.rbRevisionsPrompt.StyleController = this.lcSettingsCatalogs;
            this.rbRevisionsPrompt.TabStop = false;
            // 
            // labelRevisionsInformation
            // 
            resources.ApplyResources(this.labelRevisionsInformation, "labelRevisionsInformation");
            this.labelRevisionsInformation.Name = "labelRevisionsInformation";
            this.labelRevisionsInformation.StyleController = this.lcSettingsCatalogs;
            // 
            // manageCatalogs1
            // 
            resources.ApplyResources(this.manageCatalogs1, "manageCatalogs1");
            this.manageCatalogs1.Name = "manageCatalogs1";
            // 
            // labelErrorDownloadingCatalogs
            // 
            this.labelErrorDownloadingCatalogs.Appearance.BackColor = System.Drawing.SystemColors.Info;
            this.labelErrorDownloadingCatalogs.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.labelErrorDownloadingCatalogs, "labelErrorDownloadingCatalogs");
            this.labelErrorDownloadingCatalogs.Name = "labelErrorDownloadingCatalogs";
            this.labelErrorDownloadingCatalogs.StyleController = this.lcSettingsCatalogs;
            // 
            // layoutGroupSettingsCatalogs
            // 
            resources.ApplyResources(this.layoutGroupSettingsCatalogs, "layoutGroupSettingsCatalogs");
            this.layoutGroupSettingsCatalogs.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupSettingsCatalogs.GroupBordersVisible = false;
            this.layoutGroupSettingsCatalogs.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcManageCatalogs,
            this.layoutGroupMetadataRevisions,
            this.lcErrorDownloadingCatalogs});
            this.layoutGroupSettingsCatalogs.Name = "Root";
            this.layoutGroupSettingsCatalogs.Size = new System.Drawing.Size(600, 620);
            this.layoutGroupSettingsCatalogs.TextVisible = false;
            // 
            // lcManageCatalogs
            // 
            this.lcManageCatalogs.Control = this.manageCatalogs1;
            this.lcManageCatalogs.Location = new System.Drawing.Point(0, 0);
            this.lcManageCatalogs.Name = "lcManageCatalogs";
            this.lcManageCatalogs.Size = new System.Drawing.Size(580, 412);
            this.lcManageCatalogs.TextSize = new System.Drawing.Size(0, 0);
            this.lcManageCatalogs.TextVisible = false;
            // 
            // layoutGroupMetadataRevisions
            // 
            resources.ApplyResources(this.layoutGroupMetadataRevisions, "layoutGroupMetadataRevisions");
            this.layoutGroupMetadataRevisions.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcRevisionsIgnore,
            this.lcRevisionsUpdate,
            this.lcRevisionsPrompt,
            this.lcRevisionsInformation,
            this.lcAutoRevisionWarning});
            this.layoutGroupMetadataRevisions.Location = new System.Drawing.Point(0, 429);
            this.layoutGroupMetadataRevisions.Name = "layoutGroupMetadataRevisions";
            this.layoutGroupMetadataRevisions.Size = new System.Drawing.Size(580, 171);
            // 
            // lcRevisionsIgnore
            // 
            this.lcRevisionsIgnore.Control = this.rbRevisionsIgnore;
            this.lcRevisionsIgnore.Location = new System.Drawing.Point(0, 76);
            this.lcRevisionsIgnore.Name = "lcRevisionsIgnore";
            this.lcRevisionsIgnore.Size = new System.Drawing.Size(556, 23);
            this.lcRevisionsIgnore.TextSize = new System.Drawing.Size(0, 0);
            this.lcRevisionsIgnore.TextVisible = false;
            // 
            // lcRevisionsUpdate
            // 
            this.lcRevisionsUpdate.Control = this.rbRevisionsUpdate;
            this.lcRevisionsUpdate.Location = new System.Drawing.Point(0, 53);
            this.lcRevisionsUpdate.Name = "lcRevisionsUpdate";
            this.lcRevisionsUpdate.Size = new System.Drawing.Size(556, 23);
            this.lcRevisionsUpdate.TextSize = new System.Drawing.Size(0, 0);
            this.lcRevisionsUpdate.TextVisible = false;
            // 
            // lcRevisionsPrompt
            // 
            this.lcRevisionsPrompt.Control = this.rbRevisionsPrompt;
            this.lcRevisionsPrompt.Location = new System.Drawing.Point(0, 30);
            this.lcRevisionsPrompt.Name = "lcRevisionsPrompt";
            this.lcRevisionsPrompt.Size = new System.Drawing.Size(556, 23);
            this.lcRevisionsPrompt.TextSize = new System.Drawing.Size(0, 0);
            this.lcRevisionsPrompt.TextVisible = false;
            // 
            // lcRevisionsInformation
            // 
            this.lcRevisionsInformation.Control = this.labelRevisionsInformation;
            this.lcRevisionsInformation.Location = new System.Drawing.Point(0, 0);
            this.lcRevisionsInformation.Name = "lcRevisionsInformation";
            this.lcRevisionsInformation.Size = new System.Drawing.Size(556, 30);
            this.lcRevisionsInformation.TextSize = new System.Drawing.Size(0, 0);
            this.lcRevisionsInformation.TextVisible = false;
            // 
            // lcAutoRevisionWarning
            // 
            this.lcAutoRevisionWarning.Control = this.labelAutoRevisionWarning;
            this.lcAutoRevisionWarning.Location = new System.Drawing.Point(0, 99);
            this.lcAutoRevisionWarning.Name = "lcAutoRevisionWarning";
            this.lcAutoRevisionWarning.Size = new System.Drawing.Size(556, 30);
            this.lcAutoRevisionWarning.TextSize = new System.Drawing.Size(0, 0);
            this.lcAutoRevisionWarning.TextVisible = false;
            // 
            // lcErrorDownloadingCatalogs
            // 
            this.lcErrorDownloadingCatalogs.Control = this.labelErrorDownloadingCatalogs;
            this.lcErrorDownloadingCatalogs.Location = new System.Drawing.Point(0, 412);
            this.lcErrorDownloadingCatalogs.Name = "lcErrorDownloadingCatalogs";
            this.lcErrorDownloadingCatalogs.Size = new System.Drawing.Size(580, 17);
            this.lcErrorDownloadingCatalogs.TextSize = new System.Drawing.Size(0, 0);
            this.lcErrorDownloadingCatalogs.TextVisible = false;
            this.lcErrorDownloadingCatalogs.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // SettingsCatalogs
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lcSettingsCatalogs);
            resources.ApplyResources(this, "$this");
            this.Name = "SettingsCatalogs";
            ((System.ComponentModel.ISupportInitialize)(this.lcSettingsCatalogs)).EndInit();
            this.lcSettingsCatalogs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rbRevisionsIgnore.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRevisionsUpdate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRevisionsPrompt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSettingsCatalogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcManageCatalogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupMetadataRevisions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRevisionsIgnore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRevisionsUpdate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRevisionsPrompt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRevisionsInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcAutoRevisionWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcErrorDownloadingCatalogs)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
