namespace SYVIRIO.Forms
{
    partial class ScheduleConfiguration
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleConfiguration));
            this.lcScheduleConfiguration = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.runAsSettings = new SYVIRIO.Forms.RunAsSettings();
            this.schedulePicker = new SYVIRIO.Forms.SchedulePicker();
            this.softwareUpdateGroupSelector = new SYVIRIO.Forms.SoftwareUpdateGroupSelector();
            this.chkPublishMetadataOnly = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkRunDisconnected = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkApplyRevisions = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkSynchronize = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.Root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciRunAsSettings = new DevExpress.XtraLayout.LayoutControlItem();
            this.lgSchedulePicker = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciSchedulePicker = new DevExpress.XtraLayout.LayoutControlItem();
            this.lgOptions = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciChkPublishMetadataOnly = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciChkSynchronize = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciSoftwareUpdateGroupSelector = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciChkRunDisconnected = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciChkApplyRevisions = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ttRunDisconnected = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.lcScheduleConfiguration)).BeginInit();
            this.lcScheduleConfiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkPublishMetadataOnly.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRunDisconnected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplyRevisions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSynchronize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRunAsSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgSchedulePicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSchedulePicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkPublishMetadataOnly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkSynchronize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSoftwareUpdateGroupSelector)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkRunDisconnected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkApplyRevisions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // lcScheduleConfiguration
            // 
            this.lcScheduleConfiguration.AllowCustomization = false;
            this.lcScheduleConfiguration.Controls.Add(this.runAsSettings);
            this.lcScheduleConfiguration.Controls.Add(this.schedulePicker);
            this.lcScheduleConfiguration.Controls.Add(this.softwareUpdateGroupSelector);
            this.lcScheduleConfiguration.Controls.Add(this.chkPublishMetadataOnly);
            this.lcScheduleConfiguration.Controls.Add(this.chkRunDisconnected);
            this.lcScheduleConfiguration.Controls.Add(this.chkApplyRevisions);
            this.lcScheduleConfiguration.Controls.Add(this.chkSynchronize);
            resources.ApplyResources(this.lcScheduleConfiguration, "lcScheduleConfiguration");
            this.lcScheduleConfiguration.Name = "lcScheduleConfiguration";
            this.lcScheduleConfiguration.Root = this.Root;
            // 
            // runAsSettings
            // 
            resources.ApplyResources(this.runAsSettings, "runAsSettings");
            this.runAsSettings.Name = "runAsSettings";
            // 
            // schedulePicker
            // 
            resources.ApplyResources(this.schedulePicker, "schedulePicker");
            this.schedulePicker.Name = "schedulePicker";
            // 
            // softwareUpdateGroupSelector
            // 
            this.softwareUpdateGroupSelector.IsAllChecked = false;
            this.softwareUpdateGroupSelector.IsDoNotChecked = true;
            this.softwareUpdateGroupSelector.IsNewChecked = false;
            resources.ApplyResources(this.softwareUpdateGroupSelector, "softwareUpdateGroupSelector");
            this.softwareUpdateGroupSelector.Name = "softwareUpdateGroupSelector";
            // 
            // chkPublishMetadataOnly
            // 
            resources.ApplyResources(this.chkPublishMetadataOnly, "chkPublishMetadataOnly");
            this.chkPublishMetadataOnly.AutoSizeInLayoutControl = true;
            this.chkPublishMetadataOnly.CausesValidation = false;
            this.chkPublishMetadataOnly.Name = "chkPublishMetadataOnly";
            this.chkPublishMetadataOnly.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkPublishMetadataOnly.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkPublishMetadataOnly.Properties.Appearance.Options.UseBackColor = true;
            this.chkPublishMetadataOnly.Properties.AutoWidth = true;
            this.chkPublishMetadataOnly.Properties.Caption = resources.GetString("chkPublishMetadataOnly.Properties.Caption");
            this.chkPublishMetadataOnly.StyleController = this.lcScheduleConfiguration;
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
            this.chkRunDisconnected.StyleController = this.lcScheduleConfiguration;
            // 
            // chkApplyRevisions
            // 
            this.chkApplyRevisions.AutoSizeInLayoutControl = true;
            this.chkApplyRevisions.CausesValidation = false;
            resources.ApplyResources(this.chkApplyRevisions, "chkApplyRevisions");
            this.chkApplyRevisions.Name = "chkApplyRevisions";
            this.chkApplyRevisions.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkApplyRevisions.Properties.Appearance.Options.UseBackColor = true;
            this.chkApplyRevisions.Properties.AutoWidth = true;
            this.chkApplyRevisions.Properties.Caption = resources.GetString("chkApplyRevisions.Properties.Caption");
            this.chkApplyRevisions.StyleController = this.lcScheduleConfiguration;
            // 
            // chkSynchronize
            // 
            this.chkSynchronize.AutoSizeInLayoutControl = true;
            this.chkSynchronize.CausesValidation = false;
            resources.ApplyResources(this.chkSynchronize, "chkSynchronize");
            this.chkSynchronize.Name = "chkSynchronize";
            this.chkSynchronize.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkSynchronize.Properties.Appearance.Options.UseBackColor = true;
            this.chkSynchronize.Properties.AutoWidth = true;
            this.chkSynchronize.Properties.Caption = resources.GetString("chkSynchronize.Properties.Caption");
            this.chkSynchronize.StyleController = this.lcScheduleConfiguration;
            // 
            // Root
            // 
            resources.ApplyResources(this.Root, "Root");
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciRunAsSettings,
            this.lgSchedulePicker,
            this.lgOptions});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(735, 429);
            this.Root.TextVisible = false;
            // 
            // lciRunAsSettings
            // 
            this.lciRunAsSettings.Control = this.runAsSettings;
            this.lciRunAsSettings.Location = new System.Drawing.Point(415, 179);
            this.lciRunAsSettings.Name = "lciRunAsSettings";
            this.lciRunAsSettings.Size = new System.Drawing.Size(320, 250);
            this.lciRunAsSettings.TextSize = new System.Drawing.Size(0, 0);
            this.lciRunAsSettings.TextVisible = false;
            // 
            // lgSchedulePicker
            // 
            resources.ApplyResources(this.lgSchedulePicker, "lgSchedulePicker");
            this.lgSchedulePicker.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciSchedulePicker});
            this.lgSchedulePicker.Location = new System.Drawing.Point(0, 179);
            this.lgSchedulePicker.Name = "lgSchedulePicker";
            this.lgSchedulePicker.Size = new System.Drawing.Size(415, 250);
            // 
            // lciSchedulePicker
            // 
            this.lciSchedulePicker.Control = this.schedulePicker;
            this.lciSchedulePicker.Location = new System.Drawing.Point(0, 0);
            this.lciSchedulePicker.Name = "lciSchedulePicker";
            this.lciSchedulePicker.Size = new System.Drawing.Size(391, 205);
            this.lciSchedulePicker.TextSize = new System.Drawing.Size(0, 0);
            this.lciSchedulePicker.TextVisible = false;
            // 
            // lgOptions
            // 
            resources.ApplyResources(this.lgOptions, "lgOptions");
            this.lgOptions.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciChkPublishMetadataOnly,
            this.lciChkSynchronize,
            this.lciSoftwareUpdateGroupSelector,
            this.lciChkRunDisconnected,
            this.lciChkApplyRevisions,
            this.emptySpaceItem1});
            this.lgOptions.Location = new System.Drawing.Point(0, 0);
            this.lgOptions.Name = "lgOptions";
            this.lgOptions.Size = new System.Drawing.Size(735, 179);
            // 
            // lciChkPublishMetadataOnly
            // 
            this.lciChkPublishMetadataOnly.Control = this.chkPublishMetadataOnly;
            this.lciChkPublishMetadataOnly.Location = new System.Drawing.Point(0, 72);
            this.lciChkPublishMetadataOnly.Name = "lciChkPublishMetadataOnly";
            this.lciChkPublishMetadataOnly.Size = new System.Drawing.Size(232, 62);
            this.lciChkPublishMetadataOnly.TextSize = new System.Drawing.Size(0, 0);
            this.lciChkPublishMetadataOnly.TextVisible = false;
            // 
            // lciChkSynchronize
            // 
            this.lciChkSynchronize.Control = this.chkSynchronize;
            this.lciChkSynchronize.Location = new System.Drawing.Point(0, 48);
            this.lciChkSynchronize.Name = "lciChkSynchronize";
            this.lciChkSynchronize.Size = new System.Drawing.Size(232, 24);
            this.lciChkSynchronize.TextSize = new System.Drawing.Size(0, 0);
            this.lciChkSynchronize.TextVisible = false;
            // 
            // lciSoftwareUpdateGroupSelector
            // 
            this.lciSoftwareUpdateGroupSelector.Control = this.softwareUpdateGroupSelector;
            this.lciSoftwareUpdateGroupSelector.Location = new System.Drawing.Point(232, 0);
            this.lciSoftwareUpdateGroupSelector.Name = "lciSoftwareUpdateGroupSelector";
            this.lciSoftwareUpdateGroupSelector.Size = new System.Drawing.Size(479, 124);
            this.lciSoftwareUpdateGroupSelector.TextSize = new System.Drawing.Size(0, 0);
            this.lciSoftwareUpdateGroupSelector.TextVisible = false;
            // 
            // lciChkRunDisconnected
            // 
            this.lciChkRunDisconnected.Control = this.chkRunDisconnected;
            this.lciChkRunDisconnected.Location = new System.Drawing.Point(0, 0);
            this.lciChkRunDisconnected.Name = "lciChkRunDisconnected";
            this.lciChkRunDisconnected.Size = new System.Drawing.Size(232, 24);
            this.lciChkRunDisconnected.TextSize = new System.Drawing.Size(0, 0);
            this.lciChkRunDisconnected.TextVisible = false;
            // 
            // lciChkApplyRevisions
            // 
            this.lciChkApplyRevisions.Control = this.chkApplyRevisions;
            this.lciChkApplyRevisions.Location = new System.Drawing.Point(0, 24);
            this.lciChkApplyRevisions.Name = "lciChkApplyRevisions";
            this.lciChkApplyRevisions.Size = new System.Drawing.Size(232, 24);
            this.lciChkApplyRevisions.TextSize = new System.Drawing.Size(0, 0);
            this.lciChkApplyRevisions.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(232, 124);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(479, 10);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // ScheduleConfiguration
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcScheduleConfiguration);
            this.Name = "ScheduleConfiguration";
            ((System.ComponentModel.ISupportInitialize)(this.lcScheduleConfiguration)).EndInit();
            this.lcScheduleConfiguration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkPublishMetadataOnly.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRunDisconnected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplyRevisions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSynchronize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRunAsSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgSchedulePicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSchedulePicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lgOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkPublishMetadataOnly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkSynchronize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSoftwareUpdateGroupSelector)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkRunDisconnected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkApplyRevisions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private UserControls.STControls.STLayoutControl lcScheduleConfiguration;
        private UserControls.STControls.STLayoutControlGroup Root;
        public RunAsSettings runAsSettings;
        private DevExpress.XtraLayout.LayoutControlItem lciRunAsSettings;
        private SchedulePicker schedulePicker;
        private UserControls.STControls.STLayoutControlGroup lgSchedulePicker;
        private DevExpress.XtraLayout.LayoutControlItem lciSchedulePicker;
        private UserControls.STControls.STCheckBox chkRunDisconnected;
        private UserControls.STControls.STCheckBox chkApplyRevisions;
        private UserControls.STControls.STCheckBox chkSynchronize;
        private DevExpress.XtraLayout.LayoutControlItem lciChkRunDisconnected;
        private DevExpress.XtraLayout.LayoutControlItem lciChkApplyRevisions;
        private DevExpress.XtraLayout.LayoutControlItem lciChkSynchronize;
        private UserControls.STControls.STCheckBox chkPublishMetadataOnly;
        private DevExpress.XtraLayout.LayoutControlItem lciChkPublishMetadataOnly;
        private SoftwareUpdateGroupSelector softwareUpdateGroupSelector;
        private UserControls.STControls.STLayoutControlGroup lgOptions;
        private DevExpress.XtraLayout.LayoutControlItem lciSoftwareUpdateGroupSelector;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.Utils.ToolTipController ttRunDisconnected;
    }
}
