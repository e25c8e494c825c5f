namespace SYVIRIO.Forms
{
    public sealed partial class RunAsSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunAsSettings));
            this.lcRunAsSettings = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.txtProxyPassword = new SYVIRIO.UserControls.STControls.STPasswordBox();
            this.txtPassword = new SYVIRIO.UserControls.STControls.STPasswordBox();
            this.chkUseProxy = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.rbDifferentProxyCredentials = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbUseRunAsForProxy = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.txtProxyUserName = new SYVIRIO.UserControls.STControls.STTextBox();
            this.lblUseProxyTabCredentials = new SYVIRIO.UserControls.STControls.STLabel();
            this.txtUserName = new SYVIRIO.UserControls.STControls.STTextBox();
            this.rbDifferentUser = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbLoggedOnUser = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.layoutGroupRunAsSettings = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.layoutGroupProxy = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcProxyPassword = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcProxyUserName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupRunAsProxyUser = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcDifferentProxyCredentials = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcUseRunAsForProxy = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupUsernamePassword = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcUseProxyTabCredentials = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcPassword = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcUserName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupRunAsUser = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcDifferentUser = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLoggedOnUser = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunAsSettings)).BeginInit();
            this.lcRunAsSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseProxy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbDifferentProxyCredentials.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbUseRunAsForProxy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbDifferentUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbLoggedOnUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRunAsSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupProxy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcProxyPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcProxyUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRunAsProxyUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcDifferentProxyCredentials)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcUseRunAsForProxy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupUsernamePassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcUseProxyTabCredentials)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRunAsUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcDifferentUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLoggedOnUser)).BeginInit();
            this.SuspendLayout();
            // 
            // lcRunAsSettings
            // 
            this.lcRunAsSettings.AllowCustomization = false;
            this.lcRunAsSettings.Controls.Add(this.txtProxyPassword);
            this.lcRunAsSettings.Controls.Add(this.txtPassword);
            this.lcRunAsSettings.Controls.Add(this.chkUseProxy);
            this.lcRunAsSettings.Controls.Add(this.rbDifferentProxyCredentials);
            this.lcRunAsSettings.Controls.Add(this.rbUseRunAsForProxy);
            this.lcRunAsSettings.Controls.Add(this.txtProxyUserName);
            this.lcRunAsSettings.Controls.Add(this.lblUseProxyTabCredentials);
            this.lcRunAsSettings.Controls.Add(this.txtUserName);
            this.lcRunAsSettings.Controls.Add(this.rbDifferentUser);
            this.lcRunAsSettings.Controls.Add(this.rbLoggedOnUser);
            resources.ApplyResources(this.lcRunAsSettings, "lcRunAsSettings");
            this.lcRunAsSettings.Name = "lcRunAsSettings";
            this.lcRunAsSettings.OptionsFocus.EnableAutoTabOrder = false;
            this.lcRunAsSettings.Root = this.layoutGroupRunAsSettings;
            // 
            // txtProxyPassword
            // 
            resources.ApplyResources(this.txtProxyPassword, "txtProxyPassword");
            this.txtProxyPassword.Name = "txtProxyPassword";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            // 
            // chkUseProxy
            // 
            this.chkUseProxy.AutoSizeInLayoutControl = true;
            this.chkUseProxy.CausesValidation = false;
            resources.ApplyResources(this.chkUseProxy, "chkUseProxy");
            this.chkUseProxy.Name = "chkUseProxy";
            this.chkUseProxy.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkUseProxy.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkUseProxy.Properties.Appearance.Options.UseBackColor = true;
            this.chkUseProxy.Properties.AutoWidth = true;
            this.chkUseProxy.Properties.Caption = resources.GetString("chkUseProxy.Properties.Caption");
            this.chkUseProxy.StyleController = this.lcRunAsSettings;
            // 
            // rbDifferentProxyCredentials
            // 
            this.rbDifferentProxyCredentials.AutoSizeInLayoutControl = true;
            this.rbDifferentProxyCredentials.CausesValidation = false;
            resources.ApplyResources(this.rbDifferentProxyCredentials, "rbDifferentProxyCredentials");
            this.rbDifferentProxyCredentials.Name = "rbDifferentProxyCredentials";
            this.rbDifferentProxyCredentials.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbDifferentProxyCredentials.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rbDifferentProxyCredentials.Properties.Appearance.Options.UseBackColor = true;
            this.rbDifferentProxyCredentials.Properties.AutoWidth = true;
            this.rbDifferentProxyCredentials.Properties.Caption = resources.GetString("rbDifferentProxyCredentials.Properties.Caption");
            this.rbDifferentProxyCredentials.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            this.rbDifferentProxyCredentials.Properties.RadioGroupIndex = 2;
            this.rbDifferentProxyCredentials.StyleController = this.lcRunAsSettings;
            this.rbDifferentProxyCredentials.TabStop = false;
            // 
            // rbUseRunAsForProxy
            // 
            this.rbUseRunAsForProxy.AutoSizeInLayoutControl = true;
            this.rbUseRunAsForProxy.CausesValidation = false;
            resources.ApplyResources(this.rbUseRunAsForProxy, "rbUseRunAsForProxy");
            this.rbUseRunAsForProxy.Name = "rbUseRunAsForProxy";
            this.rbUseRunAsForProxy.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbUseRunAsForProxy.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rbUseRunAsForProxy.Properties.Appearance.Options.UseBackColor = true;
            this.rbUseRunAsForProxy.Properties.AutoWidth = true;
            this.rbUseRunAsForProxy.Properties.Caption = resources.GetString("rbUseRunAsForProxy.Properties.Caption");
            this.rbUseRunAsForProxy.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            this.rbUseRunAsForProxy.Properties.RadioGroupIndex = 2;
            this.rbUseRunAsForProxy.StyleController = this.lcRunAsSettings;
            this.rbUseRunAsForProxy.TabStop = false;
            // 
            // txtProxyUserName
            // 
            resources.ApplyResources(this.txtProxyUserName, "txtProxyUserName");
            this.txtProxyUserName.MaxLength = 200;
            this.txtProxyUserName.Name = "txtProxyUserName";
            this.txtProxyUserName.Properties.MaxLength = 200;
            this.txtProxyUserName.StyleController = this.lcRunAsSettings;
            this.txtProxyUserName.UseSystemPasswordChar = false;
            // 
            // lblUseProxyTabCredentials
            // 
            resources.ApplyResources(this.lblUseProxyTabCredentials, "lblUseProxyTabCredentials");
            this.lblUseProxyTabCredentials.Name = "lblUseProxyTabCredentials";
            this.lblUseProxyTabCredentials.StyleController = this.lcRunAsSettings;
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.MaxLength = 200;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Properties.MaxLength = 200;
            this.txtUserName.StyleController = this.lcRunAsSettings;
            this.txtUserName.UseSystemPasswordChar = false;
            // 
            // rbDifferentUser
            // 
            this.rbDifferentUser.AutoSizeInLayoutControl = true;
            this.rbDifferentUser.CausesValidation = false;
            resources.ApplyResources(this.rbDifferentUser, "rbDifferentUser");
            this.rbDifferentUser.Name = "rbDifferentUser";
            this.rbDifferentUser.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbDifferentUser.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rbDifferentUser.Properties.Appearance.Options.UseBackColor = true;
            this.rbDifferentUser.Properties.AutoWidth = true;
            this.rbDifferentUser.Properties.Caption = resources.GetString("rbDifferentUser.Properties.Caption");
            this.rbDifferentUser.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            this.rbDifferentUser.Properties.RadioGroupIndex = 1;
            this.rbDifferentUser.StyleController = this.lcRunAsSettings;
            this.rbDifferentUser.TabStop = false;
            // 
            // rbLoggedOnUser
            // 
            this.rbLoggedOnUser.AutoSizeInLayoutControl = true;
            this.rbLoggedOnUser.CausesValidation = false;
            resources.ApplyResources(this.rbLoggedOnUser, "rbLoggedOnUser");
            this.rbLoggedOnUser.Name = "rbLoggedOnUser";
            this.rbLoggedOnUser.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbLoggedOnUser.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rbLoggedOnUser.Properties.Appearance.Options.UseBackColor = true;
            this.rbLoggedOnUser.Properties.AutoWidth = true;
            this.rbLoggedOnUser.Properties.Caption = resources.GetString("rbLoggedOnUser.Properties.Caption");
            this.rbLoggedOnUser.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            this.rbLoggedOnUser.Properties.RadioGroupIndex = 1;
            this.rbLoggedOnUser.StyleController = this.lcRunAsSettings;
            this.rbLoggedOnUser.TabStop = false;
            // 
            // layoutGroupRunAsSettings
            // 
            resources.ApplyResources(this.layoutGroupRunAsSettings, "layoutGroupRunAsSettings");
            this.layoutGroupRunAsSettings.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupRunAsSettings.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutGroupProxy,
            this.layoutGroupUsernamePassword});
            this.layoutGroupRunAsSettings.Name = "Root";
            this.layoutGroupRunAsSettings.Padding = new DevExpress.XtraLayout.Utils.Padding(9, 9, 0, 9);
            this.layoutGroupRunAsSettings.Size = new System.Drawing.Size(333, 242);
            // 
            // layoutGroupProxy
            // 
            resources.ApplyResources(this.layoutGroupProxy, "layoutGroupProxy");
            this.layoutGroupProxy.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutGroupProxy.GroupBordersVisible = false;
            this.layoutGroupProxy.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcProxyPassword,
            this.lcProxyUserName,
            this.layoutControlItem1,
            this.layoutGroupRunAsProxyUser});
            this.layoutGroupProxy.Location = new System.Drawing.Point(0, 108);
            this.layoutGroupProxy.Name = "layoutGroupProxy";
            this.layoutGroupProxy.Size = new System.Drawing.Size(313, 102);
            // 
            // lcProxyPassword
            // 
            this.lcProxyPassword.Control = this.txtProxyPassword;
            this.lcProxyPassword.Location = new System.Drawing.Point(0, 75);
            this.lcProxyPassword.Name = "lcProxyPassword";
            this.lcProxyPassword.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 2, 2, 2);
            this.lcProxyPassword.Size = new System.Drawing.Size(313, 27);
            resources.ApplyResources(this.lcProxyPassword, "lcProxyPassword");
            this.lcProxyPassword.TextSize = new System.Drawing.Size(50, 13);
            // 
            // lcProxyUserName
            // 
            this.lcProxyUserName.Control = this.txtProxyUserName;
            this.lcProxyUserName.Location = new System.Drawing.Point(0, 48);
            this.lcProxyUserName.Name = "lcProxyUserName";
            this.lcProxyUserName.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 2, 2, 2);
            this.lcProxyUserName.Size = new System.Drawing.Size(313, 27);
            resources.ApplyResources(this.lcProxyUserName, "lcProxyUserName");
            this.lcProxyUserName.TextSize = new System.Drawing.Size(50, 13);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.chkUseProxy;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(313, 24);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutGroupRunAsProxyUser
            // 
            resources.ApplyResources(this.layoutGroupRunAsProxyUser, "layoutGroupRunAsProxyUser");
            this.layoutGroupRunAsProxyUser.GroupBordersVisible = false;
            this.layoutGroupRunAsProxyUser.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcDifferentProxyCredentials,
            this.lcUseRunAsForProxy});
            this.layoutGroupRunAsProxyUser.Location = new System.Drawing.Point(0, 24);
            this.layoutGroupRunAsProxyUser.Name = "layoutGroupRunAsProxyUser";
            this.layoutGroupRunAsProxyUser.Size = new System.Drawing.Size(313, 24);
            // 
            // lcDifferentProxyCredentials
            // 
            this.lcDifferentProxyCredentials.Control = this.rbDifferentProxyCredentials;
            this.lcDifferentProxyCredentials.Location = new System.Drawing.Point(100, 0);
            this.lcDifferentProxyCredentials.Name = "lcDifferentProxyCredentials";
            this.lcDifferentProxyCredentials.Size = new System.Drawing.Size(213, 24);
            this.lcDifferentProxyCredentials.TextSize = new System.Drawing.Size(0, 0);
            this.lcDifferentProxyCredentials.TextVisible = false;
            // 
            // lcUseRunAsForProxy
            // 
            this.lcUseRunAsForProxy.Control = this.rbUseRunAsForProxy;
            this.lcUseRunAsForProxy.Location = new System.Drawing.Point(0, 0);
            this.lcUseRunAsForProxy.Name = "lcUseRunAsForProxy";
            this.lcUseRunAsForProxy.Size = new System.Drawing.Size(100, 24);
            this.lcUseRunAsForProxy.TextSize = new System.Drawing.Size(0, 0);
            this.lcUseRunAsForProxy.TextVisible = false;
            // 
            // layoutGroupUsernamePassword
            // 
            resources.ApplyResources(this.layoutGroupUsernamePassword, "layoutGroupUsernamePassword");
            this.layoutGroupUsernamePassword.GroupBordersVisible = false;
            this.layoutGroupUsernamePassword.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcUseProxyTabCredentials,
            this.lcPassword,
            this.lcUserName,
            this.layoutGroupRunAsUser});
            this.layoutGroupUsernamePassword.Location = new System.Drawing.Point(0, 0);
            this.layoutGroupUsernamePassword.Name = "layoutGroupUsernamePassword";
            this.layoutGroupUsernamePassword.Size = new System.Drawing.Size(313, 108);
            // 
            // lcUseProxyTabCredentials
            // 
            this.lcUseProxyTabCredentials.Control = this.lblUseProxyTabCredentials;
            this.lcUseProxyTabCredentials.Location = new System.Drawing.Point(0, 78);
            this.lcUseProxyTabCredentials.Name = "lcUseProxyTabCredentials";
            this.lcUseProxyTabCredentials.Size = new System.Drawing.Size(313, 30);
            this.lcUseProxyTabCredentials.TextSize = new System.Drawing.Size(0, 0);
            this.lcUseProxyTabCredentials.TextVisible = false;
            // 
            // lcPassword
            // 
            this.lcPassword.Control = this.txtPassword;
            this.lcPassword.Location = new System.Drawing.Point(0, 51);
            this.lcPassword.Name = "lcPassword";
            this.lcPassword.Size = new System.Drawing.Size(313, 27);
            resources.ApplyResources(this.lcPassword, "lcPassword");
            this.lcPassword.TextSize = new System.Drawing.Size(50, 13);
            // 
            // lcUserName
            // 
            this.lcUserName.Control = this.txtUserName;
            this.lcUserName.Location = new System.Drawing.Point(0, 24);
            this.lcUserName.Name = "lcUserName";
            this.lcUserName.Size = new System.Drawing.Size(313, 27);
            resources.ApplyResources(this.lcUserName, "lcUserName");
            this.lcUserName.TextSize = new System.Drawing.Size(50, 13);
            // 
            // layoutGroupRunAsUser
            // 
            resources.ApplyResources(this.layoutGroupRunAsUser, "layoutGroupRunAsUser");
            this.layoutGroupRunAsUser.GroupBordersVisible = false;
            this.layoutGroupRunAsUser.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2,
            this.lcDifferentUser});
            this.layoutGroupRunAsUser.Location = new System.Drawing.Point(0, 0);
            this.layoutGroupRunAsUser.Name = "layoutGroupRunAsUser";
            this.layoutGroupRunAsUser.Size = new System.Drawing.Size(313, 24);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.rbLoggedOnUser;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(101, 24);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // lcDifferentUser
            // 
            this.lcDifferentUser.Control = this.rbDifferentUser;
            this.lcDifferentUser.Location = new System.Drawing.Point(101, 0);
            this.lcDifferentUser.Name = "lcDifferentUser";
            this.lcDifferentUser.Size = new System.Drawing.Size(212, 24);
            this.lcDifferentUser.TextSize = new System.Drawing.Size(0, 0);
            this.lcDifferentUser.TextVisible = false;
            // 
            // lcLoggedOnUser
            // 
            this.lcLoggedOnUser.Control = this.rbLoggedOnUser;
            this.lcLoggedOnUser.Location = new System.Drawing.Point(0, 0);
            this.lcLoggedOnUser.Name = "lcLoggedOnUser";
            this.lcLoggedOnUser.Size = new System.Drawing.Size(225, 23);
            this.lcLoggedOnUser.TextSize = new System.Drawing.Size(0, 0);
            this.lcLoggedOnUser.TextVisible = false;
            // 
            // RunAsSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcRunAsSettings);
            this.Name = "RunAsSettings";
            ((System.ComponentModel.ISupportInitialize)(this.lcRunAsSettings)).EndInit();
            this.lcRunAsSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkUseProxy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbDifferentProxyCredentials.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbUseRunAsForProxy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbDifferentUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbLoggedOnUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRunAsSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupProxy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcProxyPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcProxyUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRunAsProxyUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcDifferentProxyCredentials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcUseRunAsForProxy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupUsernamePassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcUseProxyTabCredentials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRunAsUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcDifferentUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLoggedOnUser)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private SYVIRIO.UserControls.STControls.STLayoutControl lcRunAsSettings;
        private SYVIRIO.UserControls.STControls.STTextBox txtUserName;
        private SYVIRIO.UserControls.STControls.STRadioButton rbDifferentUser;
        private SYVIRIO.UserControls.STControls.STRadioButton rbLoggedOnUser;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupRunAsSettings;
        private SYVIRIO.UserControls.STControls.STLabel lblUseProxyTabCredentials;
        private SYVIRIO.UserControls.STControls.STRadioButton rbDifferentProxyCredentials;
        private SYVIRIO.UserControls.STControls.STRadioButton rbUseRunAsForProxy;
        private SYVIRIO.UserControls.STControls.STTextBox txtProxyUserName;
        private DevExpress.XtraLayout.LayoutControlItem lcProxyUserName;
        private SYVIRIO.UserControls.STControls.STCheckBox chkUseProxy;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem lcLoggedOnUser;
        private SYVIRIO.UserControls.STControls.STPasswordBox txtPassword;
        private SYVIRIO.UserControls.STControls.STPasswordBox txtProxyPassword;
        private DevExpress.XtraLayout.LayoutControlItem lcProxyPassword;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupProxy;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem lcDifferentUser;
        private DevExpress.XtraLayout.LayoutControlItem lcUserName;
        private DevExpress.XtraLayout.LayoutControlItem lcUseProxyTabCredentials;
        private DevExpress.XtraLayout.LayoutControlItem lcPassword;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupUsernamePassword;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupRunAsUser;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupRunAsProxyUser;
        private DevExpress.XtraLayout.LayoutControlItem lcDifferentProxyCredentials;
        private DevExpress.XtraLayout.LayoutControlItem lcUseRunAsForProxy;
    }
}
