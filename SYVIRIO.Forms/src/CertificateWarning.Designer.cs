namespace SYVIRIO.Forms
{
    partial class CertificateWarning
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateWarning));
            this.lcCertificateWarning = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.comboWarnAgain = new SYVIRIO.UserControls.STControls.STComboBox();
            this.btOk = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.lblWarnAgain = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblWsusExpiration = new SYVIRIO.UserControls.STControls.STLabel();
            this.picWarningIcon = new DevExpress.XtraEditors.PictureEdit();
            this.layoutGroupCertificateWarning = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcPicWarningIcon = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblWsusExpiration = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblWarnAgain = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcBtOk = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcComboWarnAgain = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcCertificateWarning)).BeginInit();
            this.lcCertificateWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboWarnAgain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWarningIcon.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCertificateWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcPicWarningIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblWsusExpiration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblWarnAgain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcComboWarnAgain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            this.SuspendLayout();
            // 
            // lcCertificateWarning
            // 
            this.lcCertificateWarning.AllowCustomization = false;
            this.lcCertificateWarning.Controls.Add(this.comboWarnAgain);
            this.lcCertificateWarning.Controls.Add(this.btOk);
            this.lcCertificateWarning.Controls.Add(this.lblWarnAgain);
            this.lcCertificateWarning.Controls.Add(this.lblWsusExpiration);
            this.lcCertificateWarning.Controls.Add(this.picWarningIcon);
            resources.ApplyResources(this.lcCertificateWarning, "lcCertificateWarning");
            this.lcCertificateWarning.Name = "lcCertificateWarning";
            this.lcCertificateWarning.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcCertificateWarning.Root = this.layoutGroupCertificateWarning;
            // 
            // comboWarnAgain
            // 
            resources.ApplyResources(this.comboWarnAgain, "comboWarnAgain");
            this.comboWarnAgain.Name = "comboWarnAgain";
            this.comboWarnAgain.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.comboWarnAgain.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboWarnAgain.Properties.Buttons"))))});
            this.comboWarnAgain.Properties.PopupSizeable = true;
            this.comboWarnAgain.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboWarnAgain.StyleController = this.lcCertificateWarning;
            // 
            // btOk
            // 
            this.btOk.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.StyleController = this.lcCertificateWarning;
            this.btOk.Click += new System.EventHandler(this.OnOkClicked);
            // 
            // lblWarnAgain
            // 
            resources.ApplyResources(this.lblWarnAgain, "lblWarnAgain");
            this.lblWarnAgain.Name = "lblWarnAgain";
            this.lblWarnAgain.StyleController = this.lcCertificateWarning;
            // 
            // lblWsusExpiration
            // 
            resources.ApplyResources(this.lblWsusExpiration, "lblWsusExpiration");
            this.lblWsusExpiration.Name = "lblWsusExpiration";
            this.lblWsusExpiration.StyleController = this.lcCertificateWarning;
            // 
            // picWarningIcon
            // 
            resources.ApplyResources(this.picWarningIcon, "picWarningIcon");
            this.picWarningIcon.Name = "picWarningIcon";
            this.picWarningIcon.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picWarningIcon.Properties.Appearance.Options.UseBackColor = true;
            this.picWarningIcon.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picWarningIcon.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.picWarningIcon.StyleController = this.lcCertificateWarning;
            // 
            // layoutGroupCertificateWarning
            // 
            resources.ApplyResources(this.layoutGroupCertificateWarning, "layoutGroupCertificateWarning");
            this.layoutGroupCertificateWarning.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupCertificateWarning.GroupBordersVisible = false;
            this.layoutGroupCertificateWarning.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcPicWarningIcon,
            this.lcLblWsusExpiration,
            this.lcLblWarnAgain,
            this.emptySpaceItem1,
            this.lcBtOk,
            this.emptySpaceItem2,
            this.lcComboWarnAgain,
            this.emptySpaceItem3});
            this.layoutGroupCertificateWarning.Name = "layoutGroupCertificateWarning";
            this.layoutGroupCertificateWarning.Size = new System.Drawing.Size(413, 143);
            this.layoutGroupCertificateWarning.TextVisible = false;
            // 
            // lcPicWarningIcon
            // 
            this.lcPicWarningIcon.Control = this.picWarningIcon;
            this.lcPicWarningIcon.Location = new System.Drawing.Point(0, 0);
            this.lcPicWarningIcon.Name = "lcPicWarningIcon";
            this.lcPicWarningIcon.Size = new System.Drawing.Size(39, 77);
            this.lcPicWarningIcon.TextSize = new System.Drawing.Size(0, 0);
            this.lcPicWarningIcon.TextVisible = false;
            // 
            // lcLblWsusExpiration
            // 
            this.lcLblWsusExpiration.Control = this.lblWsusExpiration;
            this.lcLblWsusExpiration.Location = new System.Drawing.Point(39, 0);
            this.lcLblWsusExpiration.Name = "lcLblWsusExpiration";
            this.lcLblWsusExpiration.Size = new System.Drawing.Size(354, 43);
            this.lcLblWsusExpiration.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblWsusExpiration.TextVisible = false;
            // 
            // lcLblWarnAgain
            // 
            this.lcLblWarnAgain.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcLblWarnAgain.Control = this.lblWarnAgain;
            this.lcLblWarnAgain.Location = new System.Drawing.Point(39, 53);
            this.lcLblWarnAgain.Name = "lcLblWarnAgain";
            this.lcLblWarnAgain.Size = new System.Drawing.Size(125, 24);
            this.lcLblWarnAgain.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblWarnAgain.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(294, 53);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(99, 24);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcBtOk
            // 
            this.lcBtOk.Control = this.btOk;
            resources.ApplyResources(this.lcBtOk, "lcBtOk");
            this.lcBtOk.Location = new System.Drawing.Point(0, 96);
            this.lcBtOk.Name = "lcBtOk";
            this.lcBtOk.Size = new System.Drawing.Size(393, 27);
            this.lcBtOk.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtOk.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 77);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(393, 19);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcComboWarnAgain
            // 
            this.lcComboWarnAgain.Control = this.comboWarnAgain;
            this.lcComboWarnAgain.Location = new System.Drawing.Point(164, 53);
            this.lcComboWarnAgain.Name = "lcComboWarnAgain";
            this.lcComboWarnAgain.Size = new System.Drawing.Size(130, 24);
            this.lcComboWarnAgain.TextSize = new System.Drawing.Size(0, 0);
            this.lcComboWarnAgain.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(39, 43);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(354, 10);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // CertificateWarning
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.lcCertificateWarning);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CertificateWarning";
            ((System.ComponentModel.ISupportInitialize)(this.lcCertificateWarning)).EndInit();
            this.lcCertificateWarning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboWarnAgain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWarningIcon.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCertificateWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcPicWarningIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblWsusExpiration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblWarnAgain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcComboWarnAgain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            this.ResumeLayout(false);
        }

        private SYVIRIO.UserControls.STControls.STLayoutControl lcCertificateWarning;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupCertificateWarning;
        private DevExpress.XtraEditors.PictureEdit picWarningIcon;
        private DevExpress.XtraLayout.LayoutControlItem lcPicWarningIcon;
        private SYVIRIO.UserControls.STControls.STLabel lblWsusExpiration;
        private DevExpress.XtraLayout.LayoutControlItem lcLblWsusExpiration;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private SYVIRIO.UserControls.STControls.STLabel lblWarnAgain;
        private DevExpress.XtraLayout.LayoutControlItem lcLblWarnAgain;
        private SYVIRIO.UserControls.STControls.STSimpleButton btOk;
        private DevExpress.XtraLayout.LayoutControlItem lcBtOk;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private SYVIRIO.UserControls.STControls.STComboBox comboWarnAgain;
        private DevExpress.XtraLayout.LayoutControlItem lcComboWarnAgain;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
    }
}
