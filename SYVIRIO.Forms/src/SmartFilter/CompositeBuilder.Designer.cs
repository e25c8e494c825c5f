namespace SYVIRIO.Forms.SmartFilter
{
    partial class CompositeBuilder
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _cancellationTokenSource?.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompositeBuilder));
            this.filterPickers = new SYVIRIO.Forms.SmartFilter.CompositePickerGroup();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lcCompositeBuilder = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.comboInitialFilter = new SYVIRIO.UserControls.STControls.STComboBox();
            this.lblCopyStatus = new SYVIRIO.UserControls.STControls.STLabel();
            this.btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnSave = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.lblWarning = new SYVIRIO.UserControls.STControls.STLabel();
            this.btnAddFilter = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.txtFilterName = new SYVIRIO.UserControls.STControls.STTextBox();
            this.layoutGroupCompositeBuilder = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcTxtFilterName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnAddFilter = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcLblWarning = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnSave = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcLblCopyStatus = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcCompositePickerGroup = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcCompositeBuilder)).BeginInit();
            this.lcCompositeBuilder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboInitialFilter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilterName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCompositeBuilder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtFilterName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnAddFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblCopyStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCompositePickerGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // filterPickers
            // 
            resources.ApplyResources(this.filterPickers, "filterPickers");
            this.filterPickers.Name = "filterPickers";
            // 
            // lcCompositeBuilder
            // 
            this.lcCompositeBuilder.AllowCustomization = false;
            this.lcCompositeBuilder.Controls.Add(this.comboInitialFilter);
            this.lcCompositeBuilder.Controls.Add(this.filterPickers);
            this.lcCompositeBuilder.Controls.Add(this.lblCopyStatus);
            this.lcCompositeBuilder.Controls.Add(this.btnCancel);
            this.lcCompositeBuilder.Controls.Add(this.btnSave);
            this.lcCompositeBuilder.Controls.Add(this.lblWarning);
            this.lcCompositeBuilder.Controls.Add(this.btnAddFilter);
            this.lcCompositeBuilder.Controls.Add(this.txtFilterName);
            resources.ApplyResources(this.lcCompositeBuilder, "lcCompositeBuilder");
            this.lcCompositeBuilder.Name = "lcCompositeBuilder";
            this.lcCompositeBuilder.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcCompositeBuilder.Root = this.layoutGroupCompositeBuilder;
            // 
            // comboInitialFilter
            // 
            resources.ApplyResources(this.comboInitialFilter, "comboInitialFilter");
            this.comboInitialFilter.Name = "comboInitialFilter";
            this.comboInitialFilter.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.comboInitialFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboInitialFilter.Properties.Buttons"))))});
            this.comboInitialFilter.Properties.DropDownRows = 20;
            this.comboInitialFilter.Properties.PopupSizeable = true;
            this.comboInitialFilter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboInitialFilter.StyleController = this.lcCompositeBuilder;
            // 
            // lblCopyStatus
            // 
            resources.ApplyResources(this.lblCopyStatus, "lblCopyStatus");
            this.lblCopyStatus.Name = "lblCopyStatus";
            this.lblCopyStatus.StyleController = this.lcCompositeBuilder;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidthInLayoutControl = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.StyleController = this.lcCompositeBuilder;
            // 
            // btnSave
            // 
            this.btnSave.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.StyleController = this.lcCompositeBuilder;
            this.btnSave.Click += new System.EventHandler(this.BtnSaveClickAsync);
            // 
            // lblWarning
            // 
            this.lblWarning.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblWarning.Appearance.Font")));
            this.lblWarning.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.StyleController = this.lcCompositeBuilder;
            // 
            // btnAddFilter
            // 
            this.btnAddFilter.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnAddFilter, "btnAddFilter");
            this.btnAddFilter.Name = "btnAddFilter";
            this.btnAddFilter.StyleController = this.lcCompositeBuilder;
            this.btnAddFilter.Click += new System.EventHandler(this.BtnAddClick);
            // 
            // txtFilterName
            // 
            resources.ApplyResources(this.txtFilterName, "txtFilterName");
            this.txtFilterName.MaxLength = 200;
            this.txtFilterName.Name = "txtFilterName";
            this.txtFilterName.Properties.MaxLength = 200;
            this.txtFilterName.StyleController = this.lcCompositeBuilder;
            this.txtFilterName.UseSystemPasswordChar = false;
            // 
            // layoutGroupCompositeBuilder
            // 
            resources.ApplyResources(this.layoutGroupCompositeBuilder, "layoutGroupCompositeBuilder");
            this.layoutGroupCompositeBuilder.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupCompositeBuilder.GroupBordersVisible = false;
            this.layoutGroupCompositeBuilder.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcTxtFilterName,
            this.lcBtnAddFilter,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.lcLblWarning,
            this.lcBtnSave,
            this.lcBtnCancel,
            this.emptySpaceItem3,
            this.lcLblCopyStatus,
            this.lcCompositePickerGroup,
            this.layoutControlItem1});
            this.layoutGroupCompositeBuilder.Name = "layoutGroupCompositeBuilder";
            this.layoutGroupCompositeBuilder.Size = new System.Drawing.Size(798, 498);
            this.layoutGroupCompositeBuilder.TextVisible = false;
            // 
            // lcTxtFilterName
            // 
            this.lcTxtFilterName.Control = this.txtFilterName;
            this.lcTxtFilterName.Location = new System.Drawing.Point(0, 0);
            this.lcTxtFilterName.Name = "lcTxtFilterName";
            this.lcTxtFilterName.Size = new System.Drawing.Size(383, 24);
            resources.ApplyResources(this.lcTxtFilterName, "lcTxtFilterName");
            this.lcTxtFilterName.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lcTxtFilterName.TextSize = new System.Drawing.Size(57, 13);
            this.lcTxtFilterName.TextToControlDistance = 5;
            // 
            // lcBtnAddFilter
            // 
            this.lcBtnAddFilter.Control = this.btnAddFilter;
            this.lcBtnAddFilter.Location = new System.Drawing.Point(699, 24);
            this.lcBtnAddFilter.Name = "lcBtnAddFilter";
            this.lcBtnAddFilter.Size = new System.Drawing.Size(79, 27);
            this.lcBtnAddFilter.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnAddFilter.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(452, 24);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(247, 27);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(383, 0);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(395, 24);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcLblWarning
            // 
            this.lcLblWarning.Control = this.lblWarning;
            this.lcLblWarning.Location = new System.Drawing.Point(0, 434);
            this.lcLblWarning.Name = "lcLblWarning";
            this.lcLblWarning.Size = new System.Drawing.Size(778, 17);
            this.lcLblWarning.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblWarning.TextVisible = false;
            // 
            // lcBtnSave
            // 
            this.lcBtnSave.Control = this.btnSave;
            this.lcBtnSave.Location = new System.Drawing.Point(620, 451);
            this.lcBtnSave.Name = "lcBtnSave";
            this.lcBtnSave.Size = new System.Drawing.Size(79, 27);
            this.lcBtnSave.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnSave.TextVisible = false;
            // 
            // lcBtnCancel
            // 
            this.lcBtnCancel.Control = this.btnCancel;
            this.lcBtnCancel.Location = new System.Drawing.Point(699, 451);
            this.lcBtnCancel.Name = "lcBtnCancel";
            this.lcBtnCancel.Size = new System.Drawing.Size(79, 27);
            this.lcBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(285, 451);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(335, 27);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcLblCopyStatus
            // 
            this.lcLblCopyStatus.Control = this.lblCopyStatus;
            this.lcLblCopyStatus.Location = new System.Drawing.Point(0, 451);
            this.lcLblCopyStatus.Name = "lcLblCopyStatus";
            this.lcLblCopyStatus.Size = new System.Drawing.Size(285, 27);
            this.lcLblCopyStatus.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblCopyStatus.TextVisible = false;
            this.lcLblCopyStatus.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // lcCompositePickerGroup
            // 
            this.lcCompositePickerGroup.Control = this.filterPickers;
            this.lcCompositePickerGroup.Location = new System.Drawing.Point(0, 51);
            this.lcCompositePickerGroup.Name = "lcCompositePickerGroup";
            this.lcCompositePickerGroup.Size = new System.Drawing.Size(778, 383);
            this.lcCompositePickerGroup.TextSize = new System.Drawing.Size(0, 0);
            this.lcCompositePickerGroup.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.comboInitialFilter;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(452, 27);
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.TextSize = new System.Drawing.Size(229, 13);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcCompositeBuilder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompositeBuilder";
            ((System.ComponentModel.ISupportInitialize)(this.lcCompositeBuilder)).EndInit();
            this.lcCompositeBuilder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboInitialFilter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilterName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCompositeBuilder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtFilterName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnAddFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblCopyStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCompositePickerGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private UserControls.STControls.STLayoutControl lcCompositeBuilder;
        private UserControls.STControls.STLayoutControlGroup layoutGroupCompositeBuilder;
        private UserControls.STControls.STTextBox txtFilterName;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtFilterName;
        private UserControls.STControls.STSimpleButton btnAddFilter;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnAddFilter;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private UserControls.STControls.STLabel lblWarning;
        private DevExpress.XtraLayout.LayoutControlItem lcLblWarning;
        private UserControls.STControls.STSimpleButton btnSave;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnSave;
        private UserControls.STControls.STSimpleButton btnCancel;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnCancel;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private UserControls.STControls.STLabel lblCopyStatus;
        private DevExpress.XtraLayout.LayoutControlItem lcLblCopyStatus;
        private CompositePickerGroup filterPickers;
        private DevExpress.XtraLayout.LayoutControlItem lcCompositePickerGroup;
        private UserControls.STControls.STComboBox comboInitialFilter;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
    }
}
