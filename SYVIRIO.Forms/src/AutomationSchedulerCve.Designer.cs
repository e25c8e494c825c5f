using System.ComponentModel;
using System.Windows.Forms;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    partial class AutomationSchedulerCve
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The token source is disposed with the form, so nothing may use its token after the
            // form is disposed.
            if (disposing)
            {
                _cancellationTokenSource?.Dispose();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomationSchedulerCve));
            this.lcAutomationSchedulerCve = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.lblFiltering = new SYVIRIO.UserControls.STControls.STLabel();
            this.txtName = new SYVIRIO.UserControls.STControls.STTextBox();
            this.scheduleConfiguration = new SYVIRIO.Forms.ScheduleConfiguration();
            this.lblTaskInformation = new SYVIRIO.UserControls.STControls.STLabel();
            this.btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnAdd = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.cmbFilters = new SYVIRIO.UserControls.STControls.STComboBox();
            this.chkUseCustomFilter = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkUseRecommendedProducts = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.lblAdditionalFiltering = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblFolderInstructions = new SYVIRIO.UserControls.STControls.STLabel();
            this.btnBrowse = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.txtCveSourceFolder = new SYVIRIO.UserControls.STControls.STTextBox();
            this.lblFormInstructions = new SYVIRIO.UserControls.STControls.STLabel();
            this.Root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lgAdditionalFiltering = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciLblAdditionalFiltering = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciChkUseRecommendedProducts = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciChkUseCustomFilter = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciCmbFilter = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblFiltering = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnAdd = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciTaskInformation = new DevExpress.XtraLayout.LayoutControlItem();
            this.lgCveSourceFolder = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciLblFolderInstructions = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTxtCveSourceFolder = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnBrowse = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciScheduleConfiguration = new DevExpress.XtraLayout.LayoutControlItem();
            this.lgDescription = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciLblFormInstructions = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTxtName = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcAutomationSchedulerCve)).BeginInit();
            this.lcAutomationSchedulerCve.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFilters.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseCustomFilter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseRecommendedProducts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCveSourceFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgAdditionalFiltering)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblAdditionalFiltering)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkUseRecommendedProducts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkUseCustomFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCmbFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblFiltering)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTaskInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgCveSourceFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblFolderInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtCveSourceFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScheduleConfiguration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblFormInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtName)).BeginInit();
            this.SuspendLayout();
            // 
            // lcAutomationSchedulerCve
            // 
            this.lcAutomationSchedulerCve.AllowCustomization = false;
            this.lcAutomationSchedulerCve.Controls.Add(this.lblFiltering);
            this.lcAutomationSchedulerCve.Controls.Add(this.txtName);
            this.lcAutomationSchedulerCve.Controls.Add(this.scheduleConfiguration);
            this.lcAutomationSchedulerCve.Controls.Add(this.lblTaskInformation);
            this.lcAutomationSchedulerCve.Controls.Add(this.btnCancel);
            this.lcAutomationSchedulerCve.Controls.Add(this.btnAdd);
            this.lcAutomationSchedulerCve.Controls.Add(this.cmbFilters);
            this.lcAutomationSchedulerCve.Controls.Add(this.chkUseCustomFilter);
            this.lcAutomationSchedulerCve.Controls.Add(this.chkUseRecommendedProducts);
            this.lcAutomationSchedulerCve.Controls.Add(this.lblAdditionalFiltering);
            this.lcAutomationSchedulerCve.Controls.Add(this.lblFolderInstructions);
            this.lcAutomationSchedulerCve.Controls.Add(this.btnBrowse);
            this.lcAutomationSchedulerCve.Controls.Add(this.txtCveSourceFolder);
            this.lcAutomationSchedulerCve.Controls.Add(this.lblFormInstructions);
            resources.ApplyResources(this.lcAutomationSchedulerCve, "lcAutomationSchedulerCve");
            this.lcAutomationSchedulerCve.Name = "lcAutomationSchedulerCve";
            this.lcAutomationSchedulerCve.Root = this.Root;
            // 
            // lblFiltering
            // 
            resources.ApplyResources(this.lblFiltering, "lblFiltering");
            this.lblFiltering.Name = "lblFiltering";
            this.lblFiltering.StyleController = this.lcAutomationSchedulerCve;
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 120;
            this.txtName.Name = "txtName";
            this.txtName.Properties.MaxLength = 120;
            this.txtName.StyleController = this.lcAutomationSchedulerCve;
            this.txtName.UseSystemPasswordChar = false;
            // 
            // scheduleConfiguration
            // 
            resources.ApplyResources(this.scheduleConfiguration, "scheduleConfiguration");
            this.scheduleConfiguration.Name = "scheduleConfiguration";
            // 
            // lblTaskInformation
            // 
            resources.ApplyResources(this.lblTaskInformation, "lblTaskInformation");
            this.lblTaskInformation.Name = "lblTaskInformation";
            this.lblTaskInformation.StyleController = this.lcAutomationSchedulerCve;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.StyleController = this.lcAutomationSchedulerCve;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnAdd
            // 
            this.btnAdd.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.StyleController = this.lcAutomationSchedulerCve;
            this.btnAdd.Click += new System.EventHandler(this.BtnAddClickAsync);
            // 
            // cmbFilters
            // 
            resources.ApplyResources(this.cmbFilters, "cmbFilters");
            this.cmbFilters.Name = "cmbFilters";
            this.cmbFilters.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.cmbFilters.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbFilters.Properties.Buttons")))),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cmbFilters.Properties.PopupSizeable = true;
            this.cmbFilters.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbFilters.StyleController = this.lcAutomationSchedulerCve;
            // 
            // chkUseCustomFilter
            // 
            this.chkUseCustomFilter.AutoSizeInLayoutControl = true;
            this.chkUseCustomFilter.CausesValidation = false;
            resources.ApplyResources(this.chkUseCustomFilter, "chkUseCustomFilter");
            this.chkUseCustomFilter.Name = "chkUseCustomFilter";
            this.chkUseCustomFilter.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkUseCustomFilter.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkUseCustomFilter.Properties.Appearance.Options.UseBackColor = true;
            this.chkUseCustomFilter.Properties.AutoWidth = true;
            this.chkUseCustomFilter.Properties.Caption = resources.GetString("chkUseCustomFilter.Properties.Caption");
            this.chkUseCustomFilter.StyleController = this.lcAutomationSchedulerCve;
            this.chkUseCustomFilter.CheckedChanged += new System.EventHandler(this.CheckUseCustomFilterChanged);
            // 
            // chkUseRecommendedProducts
            // 
            this.chkUseRecommendedProducts.AutoSizeInLayoutControl = true;
            this.chkUseRecommendedProducts.CausesValidation = false;
            resources.ApplyResources(this.chkUseRecommendedProducts, "chkUseRecommendedProducts");
            this.chkUseRecommendedProducts.Name = "chkUseRecommendedProducts";
            this.chkUseRecommendedProducts.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkUseRecommendedProducts.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkUseRecommendedProducts.Properties.Appearance.Options.UseBackColor = true;
            this.chkUseRecommendedProducts.Properties.AutoWidth = true;
            this.chkUseRecommendedProducts.Properties.Caption = resources.GetString("chkUseRecommendedProducts.Properties.Caption");
            this.chkUseRecommendedProducts.StyleController = this.lcAutomationSchedulerCve;
            // 
            // lblAdditionalFiltering
            // 
            resources.ApplyResources(this.lblAdditionalFiltering, "lblAdditionalFiltering");
            this.lblAdditionalFiltering.Name = "lblAdditionalFiltering";
            this.lblAdditionalFiltering.StyleController = this.lcAutomationSchedulerCve;
            // 
            // lblFolderInstructions
            // 
            resources.ApplyResources(this.lblFolderInstructions, "lblFolderInstructions");
            this.lblFolderInstructions.Name = "lblFolderInstructions";
            this.lblFolderInstructions.StyleController = this.lcAutomationSchedulerCve;
            // 
            // btnBrowse
            // 
            this.btnBrowse.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.StyleController = this.lcAutomationSchedulerCve;
            this.btnBrowse.Click += new System.EventHandler(this.BtnBrowseClick);
            // 
            // txtCveSourceFolder
            // 
            resources.ApplyResources(this.txtCveSourceFolder, "txtCveSourceFolder");
            this.txtCveSourceFolder.MaxLength = 0;
            this.txtCveSourceFolder.Name = "txtCveSourceFolder";
            this.txtCveSourceFolder.StyleController = this.lcAutomationSchedulerCve;
            this.txtCveSourceFolder.UseSystemPasswordChar = false;
            // 
            // lblFormInstructions
            // 
            resources.ApplyResources(this.lblFormInstructions, "lblFormInstructions");
            this.lblFormInstructions.Name = "lblFormInstructions";
            this.lblFormInstructions.StyleController = this.lcAutomationSchedulerCve;
            // 
            // Root
            // 
            resources.ApplyResources(this.Root, "Root");
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lgAdditionalFiltering,
            this.lciBtnAdd,
            this.lciBtnCancel,
            this.emptySpaceItem2,
            this.lciTaskInformation,
            this.lgCveSourceFolder,
            this.lciScheduleConfiguration,
            this.lgDescription});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(781, 842);
            this.Root.TextVisible = false;
            // 
            // lgAdditionalFiltering
            // 
            resources.ApplyResources(this.lgAdditionalFiltering, "lgAdditionalFiltering");
            this.lgAdditionalFiltering.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciLblAdditionalFiltering,
            this.lciChkUseRecommendedProducts,
            this.lciChkUseCustomFilter,
            this.lciCmbFilter,
            this.lciLblFiltering});
            this.lgAdditionalFiltering.Location = new System.Drawing.Point(0, 188);
            this.lgAdditionalFiltering.Name = "lgAdditionalFiltering";
            this.lgAdditionalFiltering.Size = new System.Drawing.Size(761, 157);
            // 
            // lciLblAdditionalFiltering
            // 
            this.lciLblAdditionalFiltering.Control = this.lblAdditionalFiltering;
            this.lciLblAdditionalFiltering.Location = new System.Drawing.Point(0, 17);
            this.lciLblAdditionalFiltering.Name = "lciLblAdditionalFiltering";
            this.lciLblAdditionalFiltering.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 8, 2);
            this.lciLblAdditionalFiltering.Size = new System.Drawing.Size(737, 23);
            this.lciLblAdditionalFiltering.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblAdditionalFiltering.TextVisible = false;
            // 
            // lciChkUseRecommendedProducts
            // 
            this.lciChkUseRecommendedProducts.Control = this.chkUseRecommendedProducts;
            this.lciChkUseRecommendedProducts.Location = new System.Drawing.Point(0, 40);
            this.lciChkUseRecommendedProducts.Name = "lciChkUseRecommendedProducts";
            this.lciChkUseRecommendedProducts.Size = new System.Drawing.Size(737, 24);
            this.lciChkUseRecommendedProducts.TextSize = new System.Drawing.Size(0, 0);
            this.lciChkUseRecommendedProducts.TextVisible = false;
            // 
            // lciChkUseCustomFilter
            // 
            this.lciChkUseCustomFilter.Control = this.chkUseCustomFilter;
            this.lciChkUseCustomFilter.Location = new System.Drawing.Point(0, 64);
            this.lciChkUseCustomFilter.Name = "lciChkUseCustomFilter";
            this.lciChkUseCustomFilter.Size = new System.Drawing.Size(737, 24);
            this.lciChkUseCustomFilter.TextSize = new System.Drawing.Size(0, 0);
            this.lciChkUseCustomFilter.TextVisible = false;
            // 
            // lciCmbFilter
            // 
            this.lciCmbFilter.Control = this.cmbFilters;
            this.lciCmbFilter.Location = new System.Drawing.Point(0, 88);
            this.lciCmbFilter.Name = "lciCmbFilter";
            this.lciCmbFilter.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 2, 2, 2);
            this.lciCmbFilter.Size = new System.Drawing.Size(737, 24);
            resources.ApplyResources(this.lciCmbFilter, "lciCmbFilter");
            this.lciCmbFilter.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AlignWithControl;
            this.lciCmbFilter.TextSize = new System.Drawing.Size(28, 13);
            this.lciCmbFilter.TextToControlDistance = 5;
            // 
            // lciLblFiltering
            // 
            this.lciLblFiltering.Control = this.lblFiltering;
            this.lciLblFiltering.Location = new System.Drawing.Point(0, 0);
            this.lciLblFiltering.Name = "lciLblFiltering";
            this.lciLblFiltering.Size = new System.Drawing.Size(737, 17);
            this.lciLblFiltering.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblFiltering.TextVisible = false;
            // 
            // lciBtnAdd
            // 
            this.lciBtnAdd.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lciBtnAdd.Control = this.btnAdd;
            this.lciBtnAdd.Location = new System.Drawing.Point(603, 795);
            this.lciBtnAdd.Name = "lciBtnAdd";
            this.lciBtnAdd.Size = new System.Drawing.Size(79, 27);
            this.lciBtnAdd.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnAdd.TextVisible = false;
            // 
            // lciBtnCancel
            // 
            this.lciBtnCancel.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lciBtnCancel.Control = this.btnCancel;
            this.lciBtnCancel.Location = new System.Drawing.Point(682, 795);
            this.lciBtnCancel.Name = "lciBtnCancel";
            this.lciBtnCancel.Size = new System.Drawing.Size(79, 27);
            this.lciBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 795);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(603, 27);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciTaskInformation
            // 
            this.lciTaskInformation.Control = this.lblTaskInformation;
            this.lciTaskInformation.Location = new System.Drawing.Point(0, 778);
            this.lciTaskInformation.Name = "lciTaskInformation";
            this.lciTaskInformation.Size = new System.Drawing.Size(761, 17);
            this.lciTaskInformation.TextSize = new System.Drawing.Size(0, 0);
            this.lciTaskInformation.TextVisible = false;
            // 
            // lgCveSourceFolder
            // 
            resources.ApplyResources(this.lgCveSourceFolder, "lgCveSourceFolder");
            this.lgCveSourceFolder.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciLblFolderInstructions,
            this.lciTxtCveSourceFolder,
            this.lciBtnBrowse});
            this.lgCveSourceFolder.Location = new System.Drawing.Point(0, 99);
            this.lgCveSourceFolder.Name = "lgCveSourceFolder";
            this.lgCveSourceFolder.Size = new System.Drawing.Size(761, 89);
            // 
            // lciLblFolderInstructions
            // 
            this.lciLblFolderInstructions.Control = this.lblFolderInstructions;
            this.lciLblFolderInstructions.Location = new System.Drawing.Point(0, 0);
            this.lciLblFolderInstructions.Name = "lciLblFolderInstructions";
            this.lciLblFolderInstructions.Size = new System.Drawing.Size(737, 17);
            this.lciLblFolderInstructions.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblFolderInstructions.TextVisible = false;
            // 
            // lciTxtCveSourceFolder
            // 
            this.lciTxtCveSourceFolder.ContentVertAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lciTxtCveSourceFolder.Control = this.txtCveSourceFolder;
            this.lciTxtCveSourceFolder.Location = new System.Drawing.Point(0, 17);
            this.lciTxtCveSourceFolder.Name = "lciTxtCveSourceFolder";
            this.lciTxtCveSourceFolder.Size = new System.Drawing.Size(658, 27);
            resources.ApplyResources(this.lciTxtCveSourceFolder, "lciTxtCveSourceFolder");
            this.lciTxtCveSourceFolder.TextSize = new System.Drawing.Size(68, 13);
            // 
            // lciBtnBrowse
            // 
            this.lciBtnBrowse.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lciBtnBrowse.Control = this.btnBrowse;
            this.lciBtnBrowse.Location = new System.Drawing.Point(658, 17);
            this.lciBtnBrowse.Name = "lciBtnBrowse";
            this.lciBtnBrowse.Size = new System.Drawing.Size(79, 27);
            this.lciBtnBrowse.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnBrowse.TextVisible = false;
            // 
            // lciScheduleConfiguration
            // 
            this.lciScheduleConfiguration.Control = this.scheduleConfiguration;
            this.lciScheduleConfiguration.Location = new System.Drawing.Point(0, 345);
            this.lciScheduleConfiguration.Name = "lciScheduleConfiguration";
            this.lciScheduleConfiguration.Size = new System.Drawing.Size(761, 433);
            this.lciScheduleConfiguration.TextSize = new System.Drawing.Size(0, 0);
            this.lciScheduleConfiguration.TextVisible = false;
            // 
            // lgDescription
            // 
            resources.ApplyResources(this.lgDescription, "lgDescription");
            this.lgDescription.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciLblFormInstructions,
            this.lciTxtName});
            this.lgDescription.Location = new System.Drawing.Point(0, 0);
            this.lgDescription.Name = "lgDescription";
            this.lgDescription.Size = new System.Drawing.Size(761, 99);
            // 
            // lciLblFormInstructions
            // 
            this.lciLblFormInstructions.Control = this.lblFormInstructions;
            this.lciLblFormInstructions.Location = new System.Drawing.Point(0, 0);
            this.lciLblFormInstructions.Name = "lciLblFormInstructions";
            this.lciLblFormInstructions.Size = new System.Drawing.Size(737, 30);
            this.lciLblFormInstructions.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblFormInstructions.TextVisible = false;
            // 
            // lciTxtName
            // 
            this.lciTxtName.Control = this.txtName;
            this.lciTxtName.Location = new System.Drawing.Point(0, 30);
            this.lciTxtName.Name = "lciTxtName";
            this.lciTxtName.Size = new System.Drawing.Size(737, 24);
            resources.ApplyResources(this.lciTxtName, "lciTxtName");
            this.lciTxtName.TextSize = new System.Drawing.Size(68, 13);
            // 
            // AutomationSchedulerCve
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcAutomationSchedulerCve);
            this.IconOptions.ShowIcon = false;
            this.Name = "AutomationSchedulerCve";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.lcAutomationSchedulerCve)).EndInit();
            this.lcAutomationSchedulerCve.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFilters.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseCustomFilter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseRecommendedProducts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCveSourceFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgAdditionalFiltering)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblAdditionalFiltering)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkUseRecommendedProducts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkUseCustomFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCmbFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblFiltering)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTaskInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgCveSourceFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblFolderInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtCveSourceFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScheduleConfiguration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblFormInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtName)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private STLayoutControl lcAutomationSchedulerCve;
        private STLayoutControlGroup Root;
        private STLabel lblFormInstructions;
        private DevExpress.XtraLayout.LayoutControlItem lciLblFormInstructions;
        private STTextBox txtCveSourceFolder;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtCveSourceFolder;
        private STCheckBox chkUseRecommendedProducts;
        private STLabel lblAdditionalFiltering;
        private STLabel lblFolderInstructions;
        private STSimpleButton btnBrowse;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnBrowse;
        private DevExpress.XtraLayout.LayoutControlItem lciLblFolderInstructions;
        private DevExpress.XtraLayout.LayoutControlItem lciLblAdditionalFiltering;
        private DevExpress.XtraLayout.LayoutControlItem lciChkUseRecommendedProducts;
        private STComboBox cmbFilters;
        private STCheckBox chkUseCustomFilter;
        private DevExpress.XtraLayout.LayoutControlItem lciChkUseCustomFilter;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbFilter;
        private STLayoutControlGroup lgAdditionalFiltering;
        private STSimpleButton btnCancel;
        private STSimpleButton btnAdd;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnAdd;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnCancel;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private STLabel lblTaskInformation;
        private DevExpress.XtraLayout.LayoutControlItem lciTaskInformation;
        private STLayoutControlGroup lgCveSourceFolder;
        private SYVIRIO.Forms.ScheduleConfiguration scheduleConfiguration;
        private DevExpress.XtraLayout.LayoutControlItem lciScheduleConfiguration;
        private STTextBox txtName;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtName;
        private STLayoutControlGroup lgDescription;
        private STLabel lblFiltering;
        private DevExpress.XtraLayout.LayoutControlItem lciLblFiltering;
    }
}
