namespace SYVIRIO.Forms
{
    partial class AutomationSchedulerRecommendedProducts
    {
        private System.ComponentModel.IContainer components = null;
        private UserControls.STControls.STCheckBox chkUseFilter;
        private UserControls.STControls.STComboBox cmbFilters;
        private UserControls.STControls.STLayoutControl lcAutomationSchedulerRecommendedProducts;
        private UserControls.STControls.STLabel lblTaskDescription;
        private UserControls.STControls.STLayoutControlGroup Root;
        private UserControls.STControls.STLayoutControlGroup layoutGoupFiltering;
        private DevExpress.XtraLayout.LayoutControlItem lcChkUseFilter;
        private DevExpress.XtraLayout.LayoutControlItem lcCmbFilters;
        private DevExpress.XtraLayout.LayoutControlItem lcLblTaskDescription;
        private UserControls.STControls.STSimpleButton btnCancel;
        private UserControls.STControls.STSimpleButton btnAdd;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnAdd;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnCancel;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private ScheduleConfiguration scheduleConfiguration;
        private DevExpress.XtraLayout.LayoutControlItem lcScheduleConfiguration;
        private UserControls.STControls.STLabel lblTaskInformation;
        private DevExpress.XtraLayout.LayoutControlItem lcLblTaskInformation;
        private UserControls.STControls.STTextBox txtName;
        private UserControls.STControls.STLayoutControlGroup lgDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtName;
        private UserControls.STControls.STLabel lblAdditionalFiltering;
        private DevExpress.XtraLayout.LayoutControlItem lciLblAdditionalFiltering;
        private UserControls.STControls.STLabel lblFilteringExample;
        private DevExpress.XtraLayout.LayoutControlItem lciLblFilteringExample;
        private UserControls.STControls.STLabel lblPublishOnlyThoseUpdates;
        private DevExpress.XtraLayout.LayoutControlItem lciLlblPublishOnlyThoseUpdates;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomationSchedulerRecommendedProducts));
            this.lcAutomationSchedulerRecommendedProducts = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.lblPublishOnlyThoseUpdates = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblFilteringExample = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblAdditionalFiltering = new SYVIRIO.UserControls.STControls.STLabel();
            this.txtName = new SYVIRIO.UserControls.STControls.STTextBox();
            this.lblTaskInformation = new SYVIRIO.UserControls.STControls.STLabel();
            this.scheduleConfiguration = new SYVIRIO.Forms.ScheduleConfiguration();
            this.btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnAdd = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.lblTaskDescription = new SYVIRIO.UserControls.STControls.STLabel();
            this.chkUseFilter = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.cmbFilters = new SYVIRIO.UserControls.STControls.STComboBox();
            this.Root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.layoutGoupFiltering = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcChkUseFilter = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcCmbFilters = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblAdditionalFiltering = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblFilteringExample = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLlblPublishOnlyThoseUpdates = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnAdd = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcScheduleConfiguration = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblTaskInformation = new DevExpress.XtraLayout.LayoutControlItem();
            this.lgDescription = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcLblTaskDescription = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTxtName = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcAutomationSchedulerRecommendedProducts)).BeginInit();
            this.lcAutomationSchedulerRecommendedProducts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseFilter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFilters.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGoupFiltering)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcChkUseFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCmbFilters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblAdditionalFiltering)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblFilteringExample)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLlblPublishOnlyThoseUpdates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcScheduleConfiguration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblTaskInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblTaskDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtName)).BeginInit();
            this.SuspendLayout();
            // 
            // lcAutomationSchedulerRecommendedProducts
            // 
            this.lcAutomationSchedulerRecommendedProducts.AllowCustomization = false;
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.lblPublishOnlyThoseUpdates);
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.lblFilteringExample);
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.lblAdditionalFiltering);
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.txtName);
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.lblTaskInformation);
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.scheduleConfiguration);
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.btnCancel);
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.btnAdd);
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.lblTaskDescription);
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.chkUseFilter);
            this.lcAutomationSchedulerRecommendedProducts.Controls.Add(this.cmbFilters);
            resources.ApplyResources(this.lcAutomationSchedulerRecommendedProducts, "lcAutomationSchedulerRecommendedProducts");
            this.lcAutomationSchedulerRecommendedProducts.Name = "lcAutomationSchedulerRecommendedProducts";
            this.lcAutomationSchedulerRecommendedProducts.Root = this.Root;
            // 
            // lblPublishOnlyThoseUpdates
            // 
            resources.ApplyResources(this.lblPublishOnlyThoseUpdates, "lblPublishOnlyThoseUpdates");
            this.lblPublishOnlyThoseUpdates.Name = "lblPublishOnlyThoseUpdates";
            this.lblPublishOnlyThoseUpdates.StyleController = this.lcAutomationSchedulerRecommendedProducts;
            // 
            // lblFilteringExample
            // 
            resources.ApplyResources(this.lblFilteringExample, "lblFilteringExample");
            this.lblFilteringExample.Name = "lblFilteringExample";
            this.lblFilteringExample.StyleController = this.lcAutomationSchedulerRecommendedProducts;
            // 
            // lblAdditionalFiltering
            // 
            resources.ApplyResources(this.lblAdditionalFiltering, "lblAdditionalFiltering");
            this.lblAdditionalFiltering.Name = "lblAdditionalFiltering";
            this.lblAdditionalFiltering.StyleController = this.lcAutomationSchedulerRecommendedProducts;
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 120;
            this.txtName.Name = "txtName";
            this.txtName.Properties.MaxLength = 120;
            this.txtName.StyleController = this.lcAutomationSchedulerRecommendedProducts;
            this.txtName.UseSystemPasswordChar = false;
            // 
            // lblTaskInformation
            // 
            resources.ApplyResources(this.lblTaskInformation, "lblTaskInformation");
            this.lblTaskInformation.Name = "lblTaskInformation";
            this.lblTaskInformation.StyleController = this.lcAutomationSchedulerRecommendedProducts;
            // 
            // scheduleConfiguration
            // 
            resources.ApplyResources(this.scheduleConfiguration, "scheduleConfiguration");
            this.scheduleConfiguration.Name = "scheduleConfiguration";
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.StyleController = this.lcAutomationSchedulerRecommendedProducts;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnAdd
            // 
            this.btnAdd.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.StyleController = this.lcAutomationSchedulerRecommendedProducts;
            this.btnAdd.Click += new System.EventHandler(this.BtnAddClickAsync);
            // 
            // lblTaskDescription
            // 
            resources.ApplyResources(this.lblTaskDescription, "lblTaskDescription");
            this.lblTaskDescription.Name = "lblTaskDescription";
            this.lblTaskDescription.StyleController = this.lcAutomationSchedulerRecommendedProducts;
            // 
            // chkUseFilter
            // 
            this.chkUseFilter.AutoSizeInLayoutControl = true;
            this.chkUseFilter.CausesValidation = false;
            resources.ApplyResources(this.chkUseFilter, "chkUseFilter");
            this.chkUseFilter.Name = "chkUseFilter";
            this.chkUseFilter.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkUseFilter.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkUseFilter.Properties.Appearance.Options.UseBackColor = true;
            this.chkUseFilter.Properties.AutoWidth = true;
            this.chkUseFilter.Properties.Caption = resources.GetString("chkUseFilter.Properties.Caption");
            this.chkUseFilter.StyleController = this.lcAutomationSchedulerRecommendedProducts;
            this.chkUseFilter.CheckedChanged += new System.EventHandler(this.ChkUseFilterCheckedChanged);
            // 
            // cmbFilters
            // 
            resources.ApplyResources(this.cmbFilters, "cmbFilters");
            this.cmbFilters.Name = "cmbFilters";
            this.cmbFilters.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.cmbFilters.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbFilters.Properties.Buttons"))))});
            this.cmbFilters.Properties.PopupSizeable = true;
            this.cmbFilters.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbFilters.StyleController = this.lcAutomationSchedulerRecommendedProducts;
            // 
            // Root
            // 
            resources.ApplyResources(this.Root, "Root");
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutGoupFiltering,
            this.lcBtnAdd,
            this.lcBtnCancel,
            this.emptySpaceItem3,
            this.lcScheduleConfiguration,
            this.lcLblTaskInformation,
            this.lgDescription});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(781, 746);
            this.Root.TextVisible = false;
            // 
            // layoutGoupFiltering
            // 
            resources.ApplyResources(this.layoutGoupFiltering, "layoutGoupFiltering");
            this.layoutGoupFiltering.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcChkUseFilter,
            this.lcCmbFilters,
            this.lciLblAdditionalFiltering,
            this.lciLblFilteringExample,
            this.lciLlblPublishOnlyThoseUpdates});
            this.layoutGoupFiltering.Location = new System.Drawing.Point(0, 99);
            this.layoutGoupFiltering.Name = "layoutGoupFiltering";
            this.layoutGoupFiltering.Size = new System.Drawing.Size(761, 150);
            // 
            // lcChkUseFilter
            // 
            this.lcChkUseFilter.Control = this.chkUseFilter;
            this.lcChkUseFilter.Location = new System.Drawing.Point(0, 57);
            this.lcChkUseFilter.Name = "lcChkUseFilter";
            this.lcChkUseFilter.Size = new System.Drawing.Size(737, 24);
            this.lcChkUseFilter.TextSize = new System.Drawing.Size(0, 0);
            this.lcChkUseFilter.TextVisible = false;
            // 
            // lcCmbFilters
            // 
            this.lcCmbFilters.Control = this.cmbFilters;
            resources.ApplyResources(this.lcCmbFilters, "lcCmbFilters");
            this.lcCmbFilters.Location = new System.Drawing.Point(0, 81);
            this.lcCmbFilters.Name = "lcCmbFilters";
            this.lcCmbFilters.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 2, 2, 2);
            this.lcCmbFilters.Size = new System.Drawing.Size(737, 24);
            this.lcCmbFilters.TextSize = new System.Drawing.Size(28, 13);
            // 
            // lciLblAdditionalFiltering
            // 
            this.lciLblAdditionalFiltering.Control = this.lblAdditionalFiltering;
            this.lciLblAdditionalFiltering.Location = new System.Drawing.Point(0, 0);
            this.lciLblAdditionalFiltering.Name = "lciLblAdditionalFiltering";
            this.lciLblAdditionalFiltering.Size = new System.Drawing.Size(737, 17);
            this.lciLblAdditionalFiltering.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblAdditionalFiltering.TextVisible = false;
            // 
            // lciLblFilteringExample
            // 
            this.lciLblFilteringExample.Control = this.lblFilteringExample;
            this.lciLblFilteringExample.Location = new System.Drawing.Point(0, 17);
            this.lciLblFilteringExample.Name = "lciLblFilteringExample";
            this.lciLblFilteringExample.Size = new System.Drawing.Size(737, 17);
            this.lciLblFilteringExample.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblFilteringExample.TextVisible = false;
            // 
            // lciLlblPublishOnlyThoseUpdates
            // 
            this.lciLlblPublishOnlyThoseUpdates.Control = this.lblPublishOnlyThoseUpdates;
            this.lciLlblPublishOnlyThoseUpdates.Location = new System.Drawing.Point(0, 34);
            this.lciLlblPublishOnlyThoseUpdates.Name = "lciLlblPublishOnlyThoseUpdates";
            this.lciLlblPublishOnlyThoseUpdates.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 8, 2);
            this.lciLlblPublishOnlyThoseUpdates.Size = new System.Drawing.Size(737, 23);
            this.lciLlblPublishOnlyThoseUpdates.TextSize = new System.Drawing.Size(0, 0);
            this.lciLlblPublishOnlyThoseUpdates.TextVisible = false;
            // 
            // lcBtnAdd
            // 
            this.lcBtnAdd.Control = this.btnAdd;
            this.lcBtnAdd.Location = new System.Drawing.Point(603, 699);
            this.lcBtnAdd.Name = "lcBtnAdd";
            this.lcBtnAdd.Size = new System.Drawing.Size(79, 27);
            this.lcBtnAdd.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnAdd.TextVisible = false;
            // 
            // lcBtnCancel
            // 
            this.lcBtnCancel.Control = this.btnCancel;
            this.lcBtnCancel.Location = new System.Drawing.Point(682, 699);
            this.lcBtnCancel.Name = "lcBtnCancel";
            this.lcBtnCancel.Size = new System.Drawing.Size(79, 27);
            this.lcBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 699);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(603, 27);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcScheduleConfiguration
            // 
            this.lcScheduleConfiguration.Control = this.scheduleConfiguration;
            this.lcScheduleConfiguration.Location = new System.Drawing.Point(0, 249);
            this.lcScheduleConfiguration.Name = "lcScheduleConfiguration";
            this.lcScheduleConfiguration.Size = new System.Drawing.Size(761, 433);
            this.lcScheduleConfiguration.TextSize = new System.Drawing.Size(0, 0);
            this.lcScheduleConfiguration.TextVisible = false;
            // 
            // lcLblTaskInformation
            // 
            this.lcLblTaskInformation.Control = this.lblTaskInformation;
            this.lcLblTaskInformation.Location = new System.Drawing.Point(0, 682);
            this.lcLblTaskInformation.Name = "lcLblTaskInformation";
            this.lcLblTaskInformation.Size = new System.Drawing.Size(761, 17);
            this.lcLblTaskInformation.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblTaskInformation.TextVisible = false;
            // 
            // lgDescription
            // 
            resources.ApplyResources(this.lgDescription, "lgDescription");
            this.lgDescription.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLblTaskDescription,
            this.lciTxtName});
            this.lgDescription.Location = new System.Drawing.Point(0, 0);
            this.lgDescription.Name = "lgDescription";
            this.lgDescription.Size = new System.Drawing.Size(761, 99);
            // 
            // lcLblTaskDescription
            // 
            this.lcLblTaskDescription.Control = this.lblTaskDescription;
            this.lcLblTaskDescription.Location = new System.Drawing.Point(0, 0);
            this.lcLblTaskDescription.Name = "lcLblTaskDescription";
            this.lcLblTaskDescription.Size = new System.Drawing.Size(737, 30);
            this.lcLblTaskDescription.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblTaskDescription.TextVisible = false;
            // 
            // lciTxtName
            // 
            this.lciTxtName.Control = this.txtName;
            this.lciTxtName.Location = new System.Drawing.Point(0, 30);
            this.lciTxtName.Name = "lciTxtName";
            this.lciTxtName.Size = new System.Drawing.Size(737, 24);
            resources.ApplyResources(this.lciTxtName, "lciTxtName");
            this.lciTxtName.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.lciTxtName.TextSize = new System.Drawing.Size(55, 13);
            this.lciTxtName.TextToControlDistance = 5;
            // 
            // AutomationSchedulerRecommendedProducts
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcAutomationSchedulerRecommendedProducts);
            this.IconOptions.ShowIcon = false;
            this.Name = "AutomationSchedulerRecommendedProducts";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.lcAutomationSchedulerRecommendedProducts)).EndInit();
            this.lcAutomationSchedulerRecommendedProducts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseFilter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFilters.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGoupFiltering)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcChkUseFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCmbFilters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblAdditionalFiltering)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblFilteringExample)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLlblPublishOnlyThoseUpdates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcScheduleConfiguration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblTaskInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblTaskDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtName)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
