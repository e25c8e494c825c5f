using SYVIRIO.UserControls.STControls;
using System;
using System.ComponentModel;

namespace SYVIRIO.Forms
{
    public partial class AutomationSchedulerCustom
    {
        private IContainer components;
        private STLayoutControl lcAutomationSchedulerCustom;
        private STLabel lblTaskInformation;
        private STLayoutControlGroup root;
        private DevExpress.XtraLayout.LayoutControlItem lciLblTaskInformation;
        private STSimpleButton btnCancel;
        private STSimpleButton btnAdd;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnAdd;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnCancel;
        private STTextBox txtName;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private ScheduleConfiguration scheduleConfiguration;
        private DevExpress.XtraLayout.LayoutControlItem lciScheduleConfiguration;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtName;
        private STLabel lblDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciLblDescription;
        private STComboBox cmbFilters;
        private STCheckBox chkAutoPublish;
        private STLayoutControlGroup lgFiltering;
        private DevExpress.XtraLayout.LayoutControlItem lciChkAutoPublish;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbFilter;
        private STLayoutControlGroup lgDescription;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomationSchedulerCustom));
            this.lcAutomationSchedulerCustom = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.cmbFilters = new SYVIRIO.UserControls.STControls.STComboBox();
            this.chkAutoPublish = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.lblDescription = new SYVIRIO.UserControls.STControls.STLabel();
            this.scheduleConfiguration = new SYVIRIO.Forms.ScheduleConfiguration();
            this.txtName = new SYVIRIO.UserControls.STControls.STTextBox();
            this.btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnAdd = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.lblTaskInformation = new SYVIRIO.UserControls.STControls.STLabel();
            this.root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciBtnAdd = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciScheduleConfiguration = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblTaskInformation = new DevExpress.XtraLayout.LayoutControlItem();
            this.lgFiltering = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciChkAutoPublish = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciCmbFilter = new DevExpress.XtraLayout.LayoutControlItem();
            this.lgDescription = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciTxtName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblDescription = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcAutomationSchedulerCustom)).BeginInit();
            this.lcAutomationSchedulerCustom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFilters.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoPublish.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScheduleConfiguration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblTaskInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgFiltering)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkAutoPublish)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCmbFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblDescription)).BeginInit();
            this.SuspendLayout();
            // 
            // lcAutomationSchedulerCustom
            // 
            resources.ApplyResources(this.lcAutomationSchedulerCustom, "lcAutomationSchedulerCustom");
            this.lcAutomationSchedulerCustom.AllowCustomization = false;
            this.lcAutomationSchedulerCustom.Controls.Add(this.cmbFilters);
            this.lcAutomationSchedulerCustom.Controls.Add(this.chkAutoPublish);
            this.lcAutomationSchedulerCustom.Controls.Add(this.lblDescription);
            this.lcAutomationSchedulerCustom.Controls.Add(this.scheduleConfiguration);
            this.lcAutomationSchedulerCustom.Controls.Add(this.txtName);
            this.lcAutomationSchedulerCustom.Controls.Add(this.btnCancel);
            this.lcAutomationSchedulerCustom.Controls.Add(this.btnAdd);
            this.lcAutomationSchedulerCustom.Controls.Add(this.lblTaskInformation);
            this.lcAutomationSchedulerCustom.Name = "lcAutomationSchedulerCustom";
            this.lcAutomationSchedulerCustom.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcAutomationSchedulerCustom.Root = this.root;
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
            this.cmbFilters.StyleController = this.lcAutomationSchedulerCustom;
            // 
            // chkAutoPublish
            // 
            resources.ApplyResources(this.chkAutoPublish, "chkAutoPublish");
            this.chkAutoPublish.AutoSizeInLayoutControl = true;
            this.chkAutoPublish.CausesValidation = false;
            this.chkAutoPublish.Name = "chkAutoPublish";
            this.chkAutoPublish.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkAutoPublish.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkAutoPublish.Properties.Appearance.Options.UseBackColor = true;
            this.chkAutoPublish.Properties.AutoWidth = true;
            this.chkAutoPublish.Properties.Caption = resources.GetString("chkAutoPublish.Properties.Caption");
            this.chkAutoPublish.StyleController = this.lcAutomationSchedulerCustom;
            this.chkAutoPublish.CheckedChanged += new System.EventHandler(this.OnAutoPublishCheckedChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.StyleController = this.lcAutomationSchedulerCustom;
            // 
            // scheduleConfiguration
            // 
            resources.ApplyResources(this.scheduleConfiguration, "scheduleConfiguration");
            this.scheduleConfiguration.Name = "scheduleConfiguration";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 120;
            this.txtName.Name = "txtName";
            this.txtName.Properties.MaxLength = 120;
            this.txtName.StyleController = this.lcAutomationSchedulerCustom;
            this.txtName.UseSystemPasswordChar = false;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.AutoWidthInLayoutControl = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.StyleController = this.lcAutomationSchedulerCustom;
            this.btnCancel.Click += new System.EventHandler(this.OnCancelClicked);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.AutoWidthInLayoutControl = true;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.StyleController = this.lcAutomationSchedulerCustom;
            this.btnAdd.Click += new System.EventHandler(this.OnOkClicked);
            // 
            // lblTaskInformation
            // 
            resources.ApplyResources(this.lblTaskInformation, "lblTaskInformation");
            this.lblTaskInformation.Name = "lblTaskInformation";
            this.lblTaskInformation.StyleController = this.lcAutomationSchedulerCustom;
            // 
            // root
            // 
            resources.ApplyResources(this.root, "root");
            this.root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.root.GroupBordersVisible = false;
            this.root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciBtnAdd,
            this.lciBtnCancel,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.lciScheduleConfiguration,
            this.lciLblTaskInformation,
            this.lgFiltering,
            this.lgDescription});
            this.root.Name = "root";
            this.root.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 10, 6, 6);
            this.root.Size = new System.Drawing.Size(781, 678);
            this.root.TextVisible = false;
            // 
            // lciBtnAdd
            // 
            this.lciBtnAdd.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lciBtnAdd.Control = this.btnAdd;
            this.lciBtnAdd.Location = new System.Drawing.Point(603, 639);
            this.lciBtnAdd.Name = "lciBtnAdd";
            this.lciBtnAdd.Size = new System.Drawing.Size(79, 27);
            this.lciBtnAdd.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnAdd.TextVisible = false;
            // 
            // lciBtnCancel
            // 
            this.lciBtnCancel.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lciBtnCancel.Control = this.btnCancel;
            this.lciBtnCancel.Location = new System.Drawing.Point(682, 639);
            this.lciBtnCancel.Name = "lciBtnCancel";
            this.lciBtnCancel.Size = new System.Drawing.Size(79, 27);
            this.lciBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 612);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(761, 10);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 639);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(603, 27);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciScheduleConfiguration
            // 
            this.lciScheduleConfiguration.Control = this.scheduleConfiguration;
            this.lciScheduleConfiguration.Location = new System.Drawing.Point(0, 183);
            this.lciScheduleConfiguration.Name = "lciScheduleConfiguration";
            this.lciScheduleConfiguration.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.lciScheduleConfiguration.Size = new System.Drawing.Size(761, 429);
            this.lciScheduleConfiguration.TextSize = new System.Drawing.Size(0, 0);
            this.lciScheduleConfiguration.TextVisible = false;
            // 
            // lciLblTaskInformation
            // 
            this.lciLblTaskInformation.Control = this.lblTaskInformation;
            this.lciLblTaskInformation.Location = new System.Drawing.Point(0, 622);
            this.lciLblTaskInformation.Name = "lciLblTaskInformation";
            this.lciLblTaskInformation.Size = new System.Drawing.Size(761, 17);
            this.lciLblTaskInformation.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblTaskInformation.TextVisible = false;
            // 
            // lgFiltering
            // 
            resources.ApplyResources(this.lgFiltering, "lgFiltering");
            this.lgFiltering.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciChkAutoPublish,
            this.lciCmbFilter});
            this.lgFiltering.Location = new System.Drawing.Point(0, 86);
            this.lgFiltering.Name = "lgFiltering";
            this.lgFiltering.Padding = new DevExpress.XtraLayout.Utils.Padding(11, 11, 11, 11);
            this.lgFiltering.Size = new System.Drawing.Size(761, 97);
            // 
            // lciChkAutoPublish
            // 
            this.lciChkAutoPublish.Control = this.chkAutoPublish;
            this.lciChkAutoPublish.Location = new System.Drawing.Point(0, 0);
            this.lciChkAutoPublish.Name = "lciChkAutoPublish";
            this.lciChkAutoPublish.Size = new System.Drawing.Size(733, 24);
            this.lciChkAutoPublish.TextSize = new System.Drawing.Size(0, 0);
            this.lciChkAutoPublish.TextVisible = false;
            // 
            // lciCmbFilter
            // 
            this.lciCmbFilter.Control = this.cmbFilters;
            this.lciCmbFilter.Location = new System.Drawing.Point(0, 24);
            this.lciCmbFilter.Name = "lciCmbFilter";
            this.lciCmbFilter.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 2, 2, 2);
            this.lciCmbFilter.Size = new System.Drawing.Size(733, 24);
            resources.ApplyResources(this.lciCmbFilter, "lciCmbFilter");
            this.lciCmbFilter.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lciCmbFilter.TextSize = new System.Drawing.Size(28, 13);
            this.lciCmbFilter.TextToControlDistance = 5;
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
            this.lciTxtName.TextSize = new System.Drawing.Size(55, 13);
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
            // AutomationSchedulerCustom
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lcAutomationSchedulerCustom);
            this.IconOptions.ShowIcon = false;
            this.MinimizeBox = false;
            this.Name = "AutomationSchedulerCustom";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.lcAutomationSchedulerCustom)).EndInit();
            this.lcAutomationSchedulerCustom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbFilters.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoPublish.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScheduleConfiguration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblTaskInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgFiltering)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkAutoPublish)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCmbFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblDescription)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
