using SYVIRIO.UserControls;

namespace SYVIRIO.Forms.Settings
{
    partial class SettingsLicense
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private SYVIRIO.UserControls.STControls.STLayoutControl lcLicense;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupLicense;
        private SYVIRIO.UserControls.STControls.STLabel lblLicensing;
        private DevExpress.XtraLayout.LayoutControlItem lcLicensing;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnActivateLicense;
        private DevExpress.XtraLayout.LayoutControlItem lcActivateLicense;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsLicense));
            this.lcLicense = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnActivateLicense = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.lblLicensing = new SYVIRIO.UserControls.STControls.STLabel();
            this.layoutGroupLicense = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcLicensing = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcActivateLicense = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcLicense)).BeginInit();
            this.lcLicense.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupLicense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLicensing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcActivateLicense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // lcLicense
            // 
            this.lcLicense.AllowCustomization = false;
            this.lcLicense.Controls.Add(this.btnActivateLicense);
            this.lcLicense.Controls.Add(this.lblLicensing);
            resources.ApplyResources(this.lcLicense, "lcLicense");
            this.lcLicense.Name = "lcLicense";
            this.lcLicense.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcLicense.OptionsView.UseParentAutoScaleFactor = true;
            this.lcLicense.Root = this.layoutGroupLicense;
            // 
            // btnActivateLicense
            // 
            this.btnActivateLicense.AutoWidthInLayoutControl = true;
            this.btnActivateLicense.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            resources.ApplyResources(this.btnActivateLicense, "btnActivateLicense");
            this.btnActivateLicense.Name = "btnActivateLicense";
            this.btnActivateLicense.StyleController = this.lcLicense;
            this.btnActivateLicense.Click += OnActivateLicenseClick;
            // 
            // lblLicensing
            // 
            resources.ApplyResources(this.lblLicensing, "lblLicensing");
            this.lblLicensing.Name = "lblLicensing";
            this.lblLicensing.StyleController = this.lcLicense;
            // 
            // layoutGroupLicense
            // 
            resources.ApplyResources(this.layoutGroupLicense, "layoutGroupLicense");
            this.layoutGroupLicense.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutGroupLicense.GroupBordersVisible = false;
            this.layoutGroupLicense.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLicensing,
            this.emptySpaceItem1,
            this.lcActivateLicense,
            this.emptySpaceItem2});
            this.layoutGroupLicense.Name = "layoutGroupLicense";
            this.layoutGroupLicense.Size = new System.Drawing.Size(600, 620);
            this.layoutGroupLicense.TextVisible = false;
            // 
            // lcLicensing
            // 
            this.lcLicensing.Control = this.lblLicensing;
            this.lcLicensing.Location = new System.Drawing.Point(0, 0);
            this.lcLicensing.Name = "lcLicensing";
            this.lcLicensing.Size = new System.Drawing.Size(580, 17);
            this.lcLicensing.TextSize = new System.Drawing.Size(0, 0);
            this.lcLicensing.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 50);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(580, 550);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcActivateLicense
            // 
            this.lcActivateLicense.Control = this.btnActivateLicense;
            this.lcActivateLicense.Location = new System.Drawing.Point(0, 27);
            this.lcActivateLicense.Name = "lcActivateLicense";
            this.lcActivateLicense.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.lcActivateLicense.Size = new System.Drawing.Size(580, 23);
            this.lcActivateLicense.TextSize = new System.Drawing.Size(0, 0);
            this.lcActivateLicense.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 17);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(580, 10);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // SettingsLicense
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lcLicense);
            resources.ApplyResources(this, "$this");
            this.Name = "SettingsLicense";
            ((System.ComponentModel.ISupportInitialize)(this.lcLicense)).EndInit();
            this.lcLicense.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupLicense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLicensing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcActivateLicense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
