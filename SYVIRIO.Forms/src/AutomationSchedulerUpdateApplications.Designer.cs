using System.ComponentModel;
using System.Windows.Forms;

namespace SYVIRIO.Forms
{
    sealed partial class AutomationSchedulerUpdateApplications
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutomationSchedulerUpdateApplications));
            this.lcAutomationSchedulerUpdateApplications = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.txtName = new SYVIRIO.UserControls.STControls.STTextBox();
            this.lblImportIntuneDescription = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblIntuneImportingEnabled = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblSourceFolder = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblImportApplicationInformation = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblTaskInformation = new SYVIRIO.UserControls.STControls.STLabel();
            this.btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnAdd = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.scheduleConfiguration = new SYVIRIO.Forms.ScheduleConfiguration();
            this.lblDescription = new SYVIRIO.UserControls.STControls.STLabel();
            this.Root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciScheduleConfiguration = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnAdd = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblTaskInformation = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lgApplicationInformation = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciLblApplicationInformation = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblSourceFolder = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblIntuneImportingEnabled = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblImportIntuneDescription = new DevExpress.XtraLayout.LayoutControlItem();
            this.lgDescription = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciTxtName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblDescription = new DevExpress.XtraLayout.LayoutControlItem();
            this.lblIntuneCopyright = new SYVIRIO.UserControls.STControls.STLabel();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((ISupportInitialize) (this.lcAutomationSchedulerUpdateApplications)).BeginInit();
            this.lcAutomationSchedulerUpdateApplications.SuspendLayout();
            ((ISupportInitialize) (this.txtName.Properties)).BeginInit();
            ((ISupportInitialize) (this.Root)).BeginInit();
            ((ISupportInitialize) (this.emptySpaceItem1)).BeginInit();
            ((ISupportInitialize) (this.lciScheduleConfiguration)).BeginInit();
            ((ISupportInitialize) (this.lciBtnAdd)).BeginInit();
            ((ISupportInitialize) (this.lciBtnCancel)).BeginInit();
            ((ISupportInitialize) (this.lciLblTaskInformation)).BeginInit();
            ((ISupportInitialize) (this.emptySpaceItem2)).BeginInit();
            ((ISupportInitialize) (this.lgApplicationInformation)).BeginInit();
            ((ISupportInitialize) (this.lciLblApplicationInformation)).BeginInit();
            ((ISupportInitialize) (this.lciLblSourceFolder)).BeginInit();
            ((ISupportInitialize) (this.lciLblIntuneImportingEnabled)).BeginInit();
            ((ISupportInitialize) (this.lciLblImportIntuneDescription)).BeginInit();
            ((ISupportInitialize) (this.lgDescription)).BeginInit();
            ((ISupportInitialize) (this.lciTxtName)).BeginInit();
            ((ISupportInitialize) (this.lciLblDescription)).BeginInit();
            ((ISupportInitialize) (this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // lcAutomationSchedulerUpdateApplications
            // 
            this.lcAutomationSchedulerUpdateApplications.AllowCustomization = false;
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.lblIntuneCopyright);
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.txtName);
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.lblImportIntuneDescription);
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.lblIntuneImportingEnabled);
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.lblSourceFolder);
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.lblImportApplicationInformation);
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.lblTaskInformation);
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.btnCancel);
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.btnAdd);
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.scheduleConfiguration);
            this.lcAutomationSchedulerUpdateApplications.Controls.Add(this.lblDescription);
            resources.ApplyResources(this.lcAutomationSchedulerUpdateApplications, "lcAutomationSchedulerUpdateApplications");
            this.lcAutomationSchedulerUpdateApplications.Name = "lcAutomationSchedulerUpdateApplications";
            this.lcAutomationSchedulerUpdateApplications.Root = this.Root;
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 120;
            this.txtName.Name = "txtName";
            this.txtName.Properties.MaxLength = 120;
            this.txtName.StyleController = this.lcAutomationSchedulerUpdateApplications;
            this.txtName.UseSystemPasswordChar = false;
            // 
            // lblImportIntuneDescription
            // 
            resources.ApplyResources(this.lblImportIntuneDescription, "lblImportIntuneDescription");
            this.lblImportIntuneDescription.Name = "lblImportIntuneDescription";
            this.lblImportIntuneDescription.StyleController = this.lcAutomationSchedulerUpdateApplications;
            // 
            // lblIntuneImportingEnabled
            // 
            resources.ApplyResources(this.lblIntuneImportingEnabled, "lblIntuneImportingEnabled");
            this.lblIntuneImportingEnabled.Name = "lblIntuneImportingEnabled";
            this.lblIntuneImportingEnabled.StyleController = this.lcAutomationSchedulerUpdateApplications;
            // 
            // lblSourceFolder
            // 
            resources.ApplyResources(this.lblSourceFolder, "lblSourceFolder");
            this.lblSourceFolder.Name = "lblSourceFolder";
            this.lblSourceFolder.StyleController = this.lcAutomationSchedulerUpdateApplications;
            // 
            // lblImportApplicationInformation
            // 
            resources.ApplyResources(this.lblImportApplicationInformation, "lblImportApplicationInformation");
            this.lblImportApplicationInformation.Name = "lblImportApplicationInformation";
            this.lblImportApplicationInformation.StyleController = this.lcAutomationSchedulerUpdateApplications;
            // 
            // lblTaskInformation
            // 
            resources.ApplyResources(this.lblTaskInformation, "lblTaskInformation");
            this.lblTaskInformation.Name = "lblTaskInformation";
            this.lblTaskInformation.StyleController = this.lcAutomationSchedulerUpdateApplications;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.StyleController = this.lcAutomationSchedulerUpdateApplications;
            this.btnCancel.Click += this.BtnCancelClick;
            // 
            // btnAdd
            // 
            this.btnAdd.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.StyleController = this.lcAutomationSchedulerUpdateApplications;
            this.btnAdd.Click += this.BtnAddClickAsync;
            // 
            // scheduleConfiguration
            // 
            resources.ApplyResources(this.scheduleConfiguration, "scheduleConfiguration");
            this.scheduleConfiguration.Name = "scheduleConfiguration";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.StyleController = this.lcAutomationSchedulerUpdateApplications;
            // 
            // Root
            // 
            resources.ApplyResources(this.Root, "Root");
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.emptySpaceItem1,
            this.lciScheduleConfiguration,
            this.lciBtnAdd,
            this.lciBtnCancel,
            this.lciLblTaskInformation,
            this.emptySpaceItem2,
            this.lgApplicationInformation,
            this.lgDescription,
            this.layoutControlItem1});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(781, 716);
            this.Root.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(218, 669);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(385, 27);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciScheduleConfiguration
            // 
            this.lciScheduleConfiguration.Control = this.scheduleConfiguration;
            this.lciScheduleConfiguration.Location = new System.Drawing.Point(0, 209);
            this.lciScheduleConfiguration.Name = "lciScheduleConfiguration";
            this.lciScheduleConfiguration.Size = new System.Drawing.Size(761, 433);
            this.lciScheduleConfiguration.TextSize = new System.Drawing.Size(0, 0);
            this.lciScheduleConfiguration.TextVisible = false;
            // 
            // lciBtnAdd
            // 
            this.lciBtnAdd.Control = this.btnAdd;
            this.lciBtnAdd.Location = new System.Drawing.Point(603, 669);
            this.lciBtnAdd.Name = "lciBtnAdd";
            this.lciBtnAdd.Size = new System.Drawing.Size(79, 27);
            this.lciBtnAdd.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnAdd.TextVisible = false;
            // 
            // lciBtnCancel
            // 
            this.lciBtnCancel.Control = this.btnCancel;
            this.lciBtnCancel.Location = new System.Drawing.Point(682, 669);
            this.lciBtnCancel.Name = "lciBtnCancel";
            this.lciBtnCancel.Size = new System.Drawing.Size(79, 27);
            this.lciBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnCancel.TextVisible = false;
            // 
            // lciLblTaskInformation
            // 
            this.lciLblTaskInformation.Control = this.lblTaskInformation;
            this.lciLblTaskInformation.Location = new System.Drawing.Point(0, 652);
            this.lciLblTaskInformation.Name = "lciLblTaskInformation";
            this.lciLblTaskInformation.Size = new System.Drawing.Size(761, 17);
            this.lciLblTaskInformation.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblTaskInformation.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 642);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(761, 10);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lgApplicationInformation
            // 
            resources.ApplyResources(this.lgApplicationInformation, "lgApplicationInformation");
            this.lgApplicationInformation.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciLblApplicationInformation,
            this.lciLblSourceFolder,
            this.lciLblIntuneImportingEnabled,
            this.lciLblImportIntuneDescription});
            this.lgApplicationInformation.Location = new System.Drawing.Point(0, 86);
            this.lgApplicationInformation.Name = "lgApplicationInformation";
            this.lgApplicationInformation.Size = new System.Drawing.Size(761, 123);
            // 
            // lciLblApplicationInformation
            // 
            this.lciLblApplicationInformation.Control = this.lblImportApplicationInformation;
            this.lciLblApplicationInformation.Location = new System.Drawing.Point(0, 0);
            this.lciLblApplicationInformation.Name = "lciLblApplicationInformation";
            this.lciLblApplicationInformation.Size = new System.Drawing.Size(737, 17);
            this.lciLblApplicationInformation.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblApplicationInformation.TextVisible = false;
            // 
            // lciLblSourceFolder
            // 
            this.lciLblSourceFolder.AppearanceItemCaption.FontStyleDelta = ((System.Drawing.FontStyle) (resources.GetObject("lciLblSourceFolder.AppearanceItemCaption.FontStyleDelta")));
            this.lciLblSourceFolder.AppearanceItemCaption.Options.UseFont = true;
            this.lciLblSourceFolder.Control = this.lblSourceFolder;
            this.lciLblSourceFolder.Location = new System.Drawing.Point(0, 34);
            this.lciLblSourceFolder.Name = "lciLblSourceFolder";
            this.lciLblSourceFolder.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 12, 2);
            this.lciLblSourceFolder.Size = new System.Drawing.Size(737, 27);
            resources.ApplyResources(this.lciLblSourceFolder, "lciLblSourceFolder");
            this.lciLblSourceFolder.TextSize = new System.Drawing.Size(143, 13);
            // 
            // lciLblIntuneImportingEnabled
            // 
            this.lciLblIntuneImportingEnabled.AppearanceItemCaption.FontStyleDelta = ((System.Drawing.FontStyle) (resources.GetObject("lciLblIntuneImportingEnabled.AppearanceItemCaption.FontStyleDelta")));
            this.lciLblIntuneImportingEnabled.AppearanceItemCaption.Options.UseFont = true;
            this.lciLblIntuneImportingEnabled.Control = this.lblIntuneImportingEnabled;
            this.lciLblIntuneImportingEnabled.Location = new System.Drawing.Point(0, 61);
            this.lciLblIntuneImportingEnabled.Name = "lciLblIntuneImportingEnabled";
            this.lciLblIntuneImportingEnabled.Size = new System.Drawing.Size(737, 17);
            resources.ApplyResources(this.lciLblIntuneImportingEnabled, "lciLblIntuneImportingEnabled");
            this.lciLblIntuneImportingEnabled.TextSize = new System.Drawing.Size(143, 13);
            // 
            // lciLblImportIntuneDescription
            // 
            this.lciLblImportIntuneDescription.Control = this.lblImportIntuneDescription;
            this.lciLblImportIntuneDescription.Location = new System.Drawing.Point(0, 17);
            this.lciLblImportIntuneDescription.Name = "lciLblImportIntuneDescription";
            this.lciLblImportIntuneDescription.Size = new System.Drawing.Size(737, 17);
            this.lciLblImportIntuneDescription.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblImportIntuneDescription.TextVisible = false;
            // 
            // lgDescription
            // 
            resources.ApplyResources(this.lgDescription, "lgDescription");
            this.lgDescription.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciTxtName,
            this.lciLblDescription});
            this.lgDescription.Location = new System.Drawing.Point(0, 0);
            this.lgDescription.Name = "lgDescription";
            this.lgDescription.Size = new System.Drawing.Size(761, 86);
            // 
            // lciTxtName
            // 
            this.lciTxtName.Control = this.txtName;
            this.lciTxtName.Location = new System.Drawing.Point(0, 17);
            this.lciTxtName.Name = "lciTxtName";
            this.lciTxtName.Size = new System.Drawing.Size(737, 24);
            resources.ApplyResources(this.lciTxtName, "lciTxtName");
            this.lciTxtName.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lciTxtName.TextSize = new System.Drawing.Size(55, 13);
            this.lciTxtName.TextToControlDistance = 5;
            // 
            // lciLblDescription
            // 
            this.lciLblDescription.Control = this.lblDescription;
            this.lciLblDescription.Location = new System.Drawing.Point(0, 0);
            this.lciLblDescription.Name = "lciLblDescription";
            this.lciLblDescription.Size = new System.Drawing.Size(737, 17);
            this.lciLblDescription.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblDescription.TextVisible = false;
            // 
            // lblIntuneCopyright
            // 
            resources.ApplyResources(this.lblIntuneCopyright, "lblIntuneCopyright");
            this.lblIntuneCopyright.Name = "lblIntuneCopyright";
            this.lblIntuneCopyright.StyleController = this.lcAutomationSchedulerUpdateApplications;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.layoutControlItem1.Control = this.lblIntuneCopyright;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 669);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(218, 27);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // AutomationSchedulerUpdateApplications
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcAutomationSchedulerUpdateApplications);
            this.IconOptions.ShowIcon = false;
            this.Name = "AutomationSchedulerUpdateApplications";
            ((ISupportInitialize) (this.lcAutomationSchedulerUpdateApplications)).EndInit();
            this.lcAutomationSchedulerUpdateApplications.ResumeLayout(false);
            ((ISupportInitialize) (this.txtName.Properties)).EndInit();
            ((ISupportInitialize) (this.Root)).EndInit();
            ((ISupportInitialize) (this.emptySpaceItem1)).EndInit();
            ((ISupportInitialize) (this.lciScheduleConfiguration)).EndInit();
            ((ISupportInitialize) (this.lciBtnAdd)).EndInit();
            ((ISupportInitialize) (this.lciBtnCancel)).EndInit();
            ((ISupportInitialize) (this.lciLblTaskInformation)).EndInit();
            ((ISupportInitialize) (this.emptySpaceItem2)).EndInit();
            ((ISupportInitialize) (this.lgApplicationInformation)).EndInit();
            ((ISupportInitialize) (this.lciLblApplicationInformation)).EndInit();
            ((ISupportInitialize) (this.lciLblSourceFolder)).EndInit();
            ((ISupportInitialize) (this.lciLblIntuneImportingEnabled)).EndInit();
            ((ISupportInitialize) (this.lciLblImportIntuneDescription)).EndInit();
            ((ISupportInitialize) (this.lgDescription)).EndInit();
            ((ISupportInitialize) (this.lciTxtName)).EndInit();
            ((ISupportInitialize) (this.lciLblDescription)).EndInit();
            ((ISupportInitialize) (this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcAutomationSchedulerUpdateApplications;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup Root;
        private SYVIRIO.UserControls.STControls.STLabel lblDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciLblDescription;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private ScheduleConfiguration scheduleConfiguration;
        private DevExpress.XtraLayout.LayoutControlItem lciScheduleConfiguration;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnCancel;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnAdd;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnAdd;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnCancel;
        private SYVIRIO.UserControls.STControls.STLabel lblTaskInformation;
        private DevExpress.XtraLayout.LayoutControlItem lciLblTaskInformation;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private SYVIRIO.UserControls.STControls.STLabel lblImportApplicationInformation;
        private DevExpress.XtraLayout.LayoutControlItem lciLblApplicationInformation;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup lgApplicationInformation;
        private SYVIRIO.UserControls.STControls.STLabel lblIntuneImportingEnabled;
        private SYVIRIO.UserControls.STControls.STLabel lblSourceFolder;
        private DevExpress.XtraLayout.LayoutControlItem lciLblSourceFolder;
        private DevExpress.XtraLayout.LayoutControlItem lciLblIntuneImportingEnabled;
        private SYVIRIO.UserControls.STControls.STLabel lblImportIntuneDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciLblImportIntuneDescription;
        private SYVIRIO.UserControls.STControls.STTextBox txtName;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtName;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup lgDescription;
        private SYVIRIO.UserControls.STControls.STLabel lblIntuneCopyright;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
    }
}
