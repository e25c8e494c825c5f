namespace SYVIRIO.Forms.Settings
{
    sealed partial class SettingsLanguages
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsLanguages));
            this.lcSettingsLanguages = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.gcLanguages = new SYVIRIO.UserControls.STControls.STGridControl();
            this.gvLanguages = new SYVIRIO.UserControls.STControls.STGridView();
            this.colLanguage = new SYVIRIO.UserControls.STControls.STGridColumn();
            this.colWsus = new SYVIRIO.UserControls.STControls.STGridColumn();
            this.chkWsusLanguages = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colDisplay = new SYVIRIO.UserControls.STControls.STGridColumn();
            this.chkDisplayLanguages = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.labelConfigureSoftwareUpdatePoint = new SYVIRIO.UserControls.STControls.STLabel();
            this.labelCantConnectToWsus = new SYVIRIO.UserControls.STControls.STLabel();
            this.labelWsusLanguages = new SYVIRIO.UserControls.STControls.STLabel();
            this.rbLanguagesSelected = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbLanguagesBasedOnWsus = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbLanguagesAll = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.labelLanguageInstructions = new SYVIRIO.UserControls.STControls.STLabel();
            this.layoutGroupSettingsLanguages = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcLanguageInstructions = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupLanguageSelection = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcLanguagesAll = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLanguagesBasedOnWsus = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcWsusLanguages = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLanguagesSelected = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcCantConnectToWsus = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcConfigureSoftwareUpdatePoint = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcLanguages = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcSettingsLanguages)).BeginInit();
            this.lcSettingsLanguages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcLanguages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvLanguages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWsusLanguages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDisplayLanguages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbLanguagesSelected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbLanguagesBasedOnWsus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbLanguagesAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSettingsLanguages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLanguageInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupLanguageSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLanguagesAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLanguagesBasedOnWsus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcWsusLanguages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLanguagesSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCantConnectToWsus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcConfigureSoftwareUpdatePoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLanguages)).BeginInit();
            this.SuspendLayout();
            // 
            // lcSettingsLanguages
            // 
            this.lcSettingsLanguages.AllowCustomization = false;
            this.lcSettingsLanguages.Controls.Add(this.gcLanguages);
            this.lcSettingsLanguages.Controls.Add(this.labelConfigureSoftwareUpdatePoint);
            this.lcSettingsLanguages.Controls.Add(this.labelCantConnectToWsus);
            this.lcSettingsLanguages.Controls.Add(this.labelWsusLanguages);
            this.lcSettingsLanguages.Controls.Add(this.rbLanguagesSelected);
            this.lcSettingsLanguages.Controls.Add(this.rbLanguagesBasedOnWsus);
            this.lcSettingsLanguages.Controls.Add(this.rbLanguagesAll);
            this.lcSettingsLanguages.Controls.Add(this.labelLanguageInstructions);
            resources.ApplyResources(this.lcSettingsLanguages, "lcSettingsLanguages");
            this.lcSettingsLanguages.Name = "lcSettingsLanguages";
            this.lcSettingsLanguages.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1185, -1121, 650, 400);
            this.lcSettingsLanguages.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcSettingsLanguages.OptionsView.UseParentAutoScaleFactor = true;
            this.lcSettingsLanguages.Root = this.layoutGroupSettingsLanguages;
            // 
            // gcLanguages
            // 
            this.gcLanguages.DataSource = typeof(SYVIRIO.Controllers.LanguageItem);
            resources.ApplyResources(this.gcLanguages, "gcLanguages");
            this.gcLanguages.MainView = this.gvLanguages;
            this.gcLanguages.Name = "gcLanguages";
            this.gcLanguages.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.chkDisplayLanguages,
            this.chkWsusLanguages});
            this.gcLanguages.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvLanguages});
            // 
            // gvLanguages
            // 
            this.gvLanguages.Appearance.FocusedCell.BackColor = System.Drawing.Color.Transparent;
            this.gvLanguages.Appearance.FocusedCell.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gvLanguages.Appearance.FocusedCell.BackColor2")));
            this.gvLanguages.Appearance.FocusedRow.BackColor = System.Drawing.Color.Transparent;
            this.gvLanguages.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gvLanguages.Appearance.SelectedRow.BackColor = System.Drawing.Color.Transparent;
            this.gvLanguages.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gvLanguages.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colLanguage,
            this.colWsus,
            this.colDisplay});
            this.gvLanguages.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gvLanguages.GridControl = this.gcLanguages;
            this.gvLanguages.Name = "gvLanguages";
            this.gvLanguages.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvLanguages.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gvLanguages.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gvLanguages.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colLanguage, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gvLanguages.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gvLanguages_RowCellStyle);
            // 
            // colLanguage
            // 
            this.colLanguage.AppearanceHeader.Options.UseTextOptions = true;
            this.colLanguage.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colLanguage, "colLanguage");
            this.colLanguage.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
            this.colLanguage.ImagePadding = 3;
            this.colLanguage.MinWidth = 125;
            this.colLanguage.Name = "colLanguage";
            this.colLanguage.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // colWsus
            // 
            this.colWsus.AppearanceHeader.Options.UseTextOptions = true;
            this.colWsus.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colWsus, "colWsus");
            this.colWsus.ColumnEdit = this.chkWsusLanguages;
            this.colWsus.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
            this.colWsus.ImagePadding = 3;
            this.colWsus.MinWidth = 100;
            this.colWsus.Name = "colWsus";
            this.colWsus.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // chkWsusLanguages
            // 
            resources.ApplyResources(this.chkWsusLanguages, "chkWsusLanguages");
            this.chkWsusLanguages.Name = "chkWsusLanguages";
            // 
            // colDisplay
            // 
            this.colDisplay.AppearanceHeader.Options.UseTextOptions = true;
            this.colDisplay.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colDisplay, "colDisplay");
            this.colDisplay.ColumnEdit = this.chkDisplayLanguages;
            this.colDisplay.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
            this.colDisplay.ImagePadding = 3;
            this.colDisplay.MinWidth = 100;
            this.colDisplay.Name = "colDisplay";
            this.colDisplay.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // chkDisplayLanguages
            // 
            resources.ApplyResources(this.chkDisplayLanguages, "chkDisplayLanguages");
            this.chkDisplayLanguages.Name = "chkDisplayLanguages";
            // 
            // labelConfigureSoftwareUpdatePoint
            // 
            resources.ApplyResources(this.labelConfigureSoftwareUpdatePoint, "labelConfigureSoftwareUpdatePoint");
            this.labelConfigureSoftwareUpdatePoint.Name = "labelConfigureSoftwareUpdatePoint";
            this.labelConfigureSoftwareUpdatePoint.StyleController = this.lcSettingsLanguages;
            // 
            // labelCantConnectToWsus
            // 
            this.labelCantConnectToWsus.Appearance.BackColor = System.Drawing.SystemColors.Info;
            this.labelCantConnectToWsus.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.labelCantConnectToWsus, "labelCantConnectToWsus");
            this.labelCantConnectToWsus.Name = "labelCantConnectToWsus";
            this.labelCantConnectToWsus.StyleController = this.lcSettingsLanguages;
            // 
            // labelWsusLanguages
            // 
            resources.ApplyResources(this.labelWsusLanguages, "labelWsusLanguages");
            this.labelWsusLanguages.Name = "labelWsusLanguages";
            this.labelWsusLanguages.StyleController = this.lcSettingsLanguages;
            // 
            // rbLanguagesSelected
            // 
            this.rbLanguagesSelected.CausesValidation = false;
            resources.ApplyResources(this.rbLanguagesSelected, "rbLanguagesSelected");
            this.rbLanguagesSelected.Name = "rbLanguagesSelected";
            this.rbLanguagesSelected.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbLanguagesSelected.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rbLanguagesSelected.Properties.Appearance.Options.UseBackColor = true;
            this.rbLanguagesSelected.Properties.AutoWidth = true;
            this.rbLanguagesSelected.Properties.Caption = resources.GetString("rbLanguagesSelected.Properties.Caption");
            this.rbLanguagesSelected.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            this.rbLanguagesSelected.Properties.RadioGroupIndex = 1;
            this.rbLanguagesSelected.StyleController = this.lcSettingsLanguages;
            this.rbLanguagesSelected.TabStop = false;
            this.rbLanguagesSelected.CheckedChanged += new System.EventHandler(this.OnLanguageRadioButtonChanged);
            // 
            // rbLanguagesBasedOnWsus
            // 
            this.rbLanguagesBasedOnWsus.CausesValidation = false;
            resources.ApplyResources(this.rbLanguagesBasedOnWsus, "rbLanguagesBasedOnWsus");
            this.rbLanguagesBasedOnWsus.Name = "rbLanguagesBasedOnWsus";
            this.rbLanguagesBasedOnWsus.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbLanguagesBasedOnWsus.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rbLanguagesBasedOnWsus.Properties.Appearance.Options.UseBackColor = true;
            this.rbLanguagesBasedOnWsus.Properties.AutoWidth = true;
            this.rbLanguagesBasedOnWsus.Properties.Caption = resources.GetString("rbLanguagesBasedOnWsus.Properties.Caption");
            this.rbLanguagesBasedOnWsus.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            this.rbLanguagesBasedOnWsus.Properties.RadioGroupIndex = 1;
            this.rbLanguagesBasedOnWsus.StyleController = this.lcSettingsLanguages;
            this.rbLanguagesBasedOnWsus.TabStop = false;
            this.rbLanguagesBasedOnWsus.CheckedChanged += new System.EventHandler(this.OnLanguageRadioButtonChanged);
            // 
            // rbLanguagesAll
            // 
            this.rbLanguagesAll.CausesValidation = false;
            resources.ApplyResources(this.rbLanguagesAll, "rbLanguagesAll");
            this.rbLanguagesAll.Name = "rbLanguagesAll";
            this.rbLanguagesAll.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbLanguagesAll.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rbLanguagesAll.Properties.Appearance.Options.UseBackColor = true;
            this.rbLanguagesAll.Properties.AutoWidth = true;
            this.rbLanguagesAll.Properties.Caption = resources.GetString("rbLanguagesAll.Properties.Caption");
            this.rbLanguagesAll.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            this.rbLanguagesAll.Properties.RadioGroupIndex = 1;
            this.rbLanguagesAll.StyleController = this.lcSettingsLanguages;
            this.rbLanguagesAll.TabStop = false;
            this.rbLanguagesAll.CheckedChanged += new System.EventHandler(this.OnLanguageRadioButtonChanged);
            // 
            // labelLanguageInstructions
            // 
            resources.ApplyResources(this.labelLanguageInstructions, "labelLanguageInstructions");
            this.labelLanguageInstructions.Name = "labelLanguageInstructions";
            this.labelLanguageInstructions.StyleController = this.lcSettingsLanguages;
            // 
            // layoutGroupSettingsLanguages
            // 
            resources.ApplyResources(this.layoutGroupSettingsLanguages, "layoutGroupSettingsLanguages");
            this.layoutGroupSettingsLanguages.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupSettingsLanguages.GroupBordersVisible = false;
            this.layoutGroupSettingsLanguages.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLanguageInstructions,
            this.layoutGroupLanguageSelection,
            this.lcCantConnectToWsus,
            this.lcConfigureSoftwareUpdatePoint,
            this.emptySpaceItem1,
            this.lcLanguages});
            this.layoutGroupSettingsLanguages.Name = "Root";
            this.layoutGroupSettingsLanguages.Size = new System.Drawing.Size(557, 491);
            this.layoutGroupSettingsLanguages.TextVisible = false;
            // 
            // lcLanguageInstructions
            // 
            this.lcLanguageInstructions.Control = this.labelLanguageInstructions;
            this.lcLanguageInstructions.Location = new System.Drawing.Point(0, 0);
            this.lcLanguageInstructions.Name = "lcLanguageInstructions";
            this.lcLanguageInstructions.Size = new System.Drawing.Size(537, 30);
            this.lcLanguageInstructions.TextSize = new System.Drawing.Size(0, 0);
            this.lcLanguageInstructions.TextVisible = false;
            // 
            // layoutGroupLanguageSelection
            // 
            resources.ApplyResources(this.layoutGroupLanguageSelection, "layoutGroupLanguageSelection");
            this.layoutGroupLanguageSelection.GroupBordersVisible = false;
            this.layoutGroupLanguageSelection.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLanguagesAll,
            this.lcLanguagesBasedOnWsus,
            this.lcWsusLanguages,
            this.lcLanguagesSelected});
            this.layoutGroupLanguageSelection.Location = new System.Drawing.Point(0, 30);
            this.layoutGroupLanguageSelection.Name = "layoutGroupLanguageSelection";
            this.layoutGroupLanguageSelection.Size = new System.Drawing.Size(537, 89);
            // 
            // lcLanguagesAll
            // 
            this.lcLanguagesAll.Control = this.rbLanguagesAll;
            this.lcLanguagesAll.Location = new System.Drawing.Point(0, 0);
            this.lcLanguagesAll.Name = "lcLanguagesAll";
            this.lcLanguagesAll.Size = new System.Drawing.Size(537, 24);
            this.lcLanguagesAll.TextSize = new System.Drawing.Size(0, 0);
            this.lcLanguagesAll.TextVisible = false;
            // 
            // lcLanguagesBasedOnWsus
            // 
            this.lcLanguagesBasedOnWsus.Control = this.rbLanguagesBasedOnWsus;
            this.lcLanguagesBasedOnWsus.Location = new System.Drawing.Point(0, 24);
            this.lcLanguagesBasedOnWsus.Name = "lcLanguagesBasedOnWsus";
            this.lcLanguagesBasedOnWsus.Size = new System.Drawing.Size(537, 24);
            this.lcLanguagesBasedOnWsus.TextSize = new System.Drawing.Size(0, 0);
            this.lcLanguagesBasedOnWsus.TextVisible = false;
            // 
            // lcWsusLanguages
            // 
            this.lcWsusLanguages.Control = this.labelWsusLanguages;
            this.lcWsusLanguages.Location = new System.Drawing.Point(0, 48);
            this.lcWsusLanguages.Name = "lcWsusLanguages";
            this.lcWsusLanguages.Size = new System.Drawing.Size(537, 17);
            this.lcWsusLanguages.TextSize = new System.Drawing.Size(0, 0);
            this.lcWsusLanguages.TextVisible = false;
            // 
            // lcLanguagesSelected
            // 
            this.lcLanguagesSelected.Control = this.rbLanguagesSelected;
            this.lcLanguagesSelected.Location = new System.Drawing.Point(0, 65);
            this.lcLanguagesSelected.Name = "lcLanguagesSelected";
            this.lcLanguagesSelected.Size = new System.Drawing.Size(537, 24);
            this.lcLanguagesSelected.TextSize = new System.Drawing.Size(0, 0);
            this.lcLanguagesSelected.TextVisible = false;
            // 
            // lcCantConnectToWsus
            // 
            this.lcCantConnectToWsus.Control = this.labelCantConnectToWsus;
            this.lcCantConnectToWsus.Location = new System.Drawing.Point(0, 119);
            this.lcCantConnectToWsus.Name = "lcCantConnectToWsus";
            this.lcCantConnectToWsus.Size = new System.Drawing.Size(537, 30);
            this.lcCantConnectToWsus.TextSize = new System.Drawing.Size(0, 0);
            this.lcCantConnectToWsus.TextVisible = false;
            // 
            // lcConfigureSoftwareUpdatePoint
            // 
            this.lcConfigureSoftwareUpdatePoint.Control = this.labelConfigureSoftwareUpdatePoint;
            this.lcConfigureSoftwareUpdatePoint.Location = new System.Drawing.Point(0, 149);
            this.lcConfigureSoftwareUpdatePoint.Name = "lcConfigureSoftwareUpdatePoint";
            this.lcConfigureSoftwareUpdatePoint.Size = new System.Drawing.Size(537, 17);
            this.lcConfigureSoftwareUpdatePoint.TextSize = new System.Drawing.Size(0, 0);
            this.lcConfigureSoftwareUpdatePoint.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 456);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(537, 15);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcLanguages
            // 
            this.lcLanguages.Control = this.gcLanguages;
            this.lcLanguages.Location = new System.Drawing.Point(0, 166);
            this.lcLanguages.Name = "lcLanguages";
            this.lcLanguages.Size = new System.Drawing.Size(537, 290);
            this.lcLanguages.TextSize = new System.Drawing.Size(0, 0);
            this.lcLanguages.TextVisible = false;
            // 
            // SettingsLanguages
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcSettingsLanguages);
            this.Name = "SettingsLanguages";
            this.Load += new System.EventHandler(this.SettingsLanguagesLoad);
            ((System.ComponentModel.ISupportInitialize)(this.lcSettingsLanguages)).EndInit();
            this.lcSettingsLanguages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcLanguages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvLanguages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWsusLanguages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDisplayLanguages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbLanguagesSelected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbLanguagesBasedOnWsus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbLanguagesAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSettingsLanguages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLanguageInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupLanguageSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLanguagesAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLanguagesBasedOnWsus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcWsusLanguages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLanguagesSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCantConnectToWsus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcConfigureSoftwareUpdatePoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLanguages)).EndInit();
            this.ResumeLayout(false);

        }

        private SYVIRIO.UserControls.STControls.STLayoutControl lcSettingsLanguages;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupSettingsLanguages;
        private SYVIRIO.UserControls.STControls.STLabel labelLanguageInstructions;
        private DevExpress.XtraLayout.LayoutControlItem lcLanguageInstructions;
        private SYVIRIO.UserControls.STControls.STLabel labelWsusLanguages;
        private SYVIRIO.UserControls.STControls.STRadioButton rbLanguagesSelected;
        private SYVIRIO.UserControls.STControls.STRadioButton rbLanguagesBasedOnWsus;
        private SYVIRIO.UserControls.STControls.STRadioButton rbLanguagesAll;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupLanguageSelection;
        private DevExpress.XtraLayout.LayoutControlItem lcLanguagesAll;
        private DevExpress.XtraLayout.LayoutControlItem lcLanguagesBasedOnWsus;
        private DevExpress.XtraLayout.LayoutControlItem lcWsusLanguages;
        private DevExpress.XtraLayout.LayoutControlItem lcLanguagesSelected;
        private SYVIRIO.UserControls.STControls.STLabel labelCantConnectToWsus;
        private DevExpress.XtraLayout.LayoutControlItem lcCantConnectToWsus;
        private SYVIRIO.UserControls.STControls.STLabel labelConfigureSoftwareUpdatePoint;
        private DevExpress.XtraLayout.LayoutControlItem lcConfigureSoftwareUpdatePoint;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private SYVIRIO.UserControls.STControls.STGridControl gcLanguages;
        private SYVIRIO.UserControls.STControls.STGridView gvLanguages;
        private DevExpress.XtraLayout.LayoutControlItem lcLanguages;
        private SYVIRIO.UserControls.STControls.STGridColumn colLanguage;
        private SYVIRIO.UserControls.STControls.STGridColumn colWsus;
        private SYVIRIO.UserControls.STControls.STGridColumn colDisplay;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkDisplayLanguages;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkWsusLanguages;
    }
}
