namespace SYVIRIO.Forms.Settings
{
    using System.ComponentModel;
    using System.Drawing;
    using SYVIRIO.UserControls.STControls;

    /// <summary>
    /// The welcome page of the settings wizard.
    /// </summary>
    public sealed partial class SettingsWelcome
    {       
        #region Variables

        /// <summary>
        /// A container for the SCCMUpdatesPublisher UI.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// LayoutControl for grouping display values.
        /// </summary>
        private STLayoutControl lcWelcome;

        /// <summary>
        /// Root layout element.
        /// </summary>
        private STLayoutControlGroup layoutGroupWelcome;

        /// <summary>
        /// Label for welcoming the user.
        /// </summary>
        private STLabel lblWelcomeToProduct;

        /// <summary>
        /// Layout element for the welcome label.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lcWelcomeToProduct;

        /// <summary>
        /// Space element.
        /// </summary>
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;

        /// <summary>
        /// Label describing STSCCMUP's purpose in third-party update management.
        /// </summary>
        private STLabel lblManageThirdPartyUpdates;

        /// <summary>
        /// Layout element for the Manage third-Party Updates label.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lcManageThirdPartyUpdates;

        /// <summary>
        /// Label to inform the user that STSCCMUP will guide the user through various setup steps.
        /// </summary>
        private STLabel lblStepThroughWizard;

        /// <summary>
        /// Layout element for the Step Through Wizard label.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lcStepThroughWizard;

        /// <summary>
        /// Label to inform the user that STSCCMUP must have access to a primary WSUS server.
        /// </summary>
        private STLabel lblSpecifyPrimaryWsusServer;

        /// <summary>
        /// Layout element for the Specify Primary WSUS Server label.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lcSpecifyPrimaryWsusServer;

        /// <summary>
        /// Label to inform the user that STSCCMUP will install and configure WSUS.
        /// </summary>
        private STLabel lblConfigureWsus;

        /// <summary>
        /// Layout element for the Configure WSUS lable.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lcConfigureWsus;

        /// <summary>
        /// Label to inform the user that a code-signing certificate must be available to operate SCCM Updates Publisher.
        /// </summary>
        private STLabel lblGenerateCodeSigningCert;

        /// <summary>
        /// Layout element for the Generate Code Signing Certificate label.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lcGenerateCodeSigningCert;

        /// <summary>
        /// Label to inform the users that the certificate will be installed on all required computers.
        /// </summary>
        private STLabel lblDistributeCert;

        /// <summary>
        /// Layout element for the Distribute Code Signing Certificate label.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lcDistributeCert;

        /// <summary>
        /// Label instructing users as to where they may find more information.
        /// </summary>
        private STLabel lblMoreInformation;

        /// <summary>
        /// Layout element for the MoreInformation Label.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lcMoreInformation;

        /// <summary>
        /// Link label providing a link to the online documentation.
        /// </summary>
        private STLinkLabel lnkMoreInformationUrl;

        /// <summary>
        /// Layout element for the MoreInformationUrl label.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lcMoreInformationUrl;

        /// <summary>
        /// Label instructing users to request a trial key to view Update Publishing options.
        /// </summary>
        private STLabel lblRequestTrialKey;

        /// <summary>
        /// Layout element for lblRequestTrialKey.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lcRequestTrialKey;

        /// <summary>
        /// Layout element for blank space between the More Information link and the Request Trial Key label.
        /// </summary>
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;

        #endregion

        #region Private Method

        /// <summary>
        /// Clean up any resources being used on the page.
        /// </summary>
        /// <param name="disposing">Indicates whether the user wishes to dispose of all resources used by the instance of the page.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize resources needed for the UI.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsWelcome));
            lcWelcome = new UserControls.STControls.STLayoutControl();
            lblRequestTrialKey = new STLabel();
            lblWelcomeToProduct = new STLabel();
            lnkMoreInformationUrl = new STLinkLabel();
            lblManageThirdPartyUpdates = new STLabel();
            lblMoreInformation = new STLabel();
            lblStepThroughWizard = new STLabel();
            lblDistributeCert = new STLabel();
            lblSpecifyPrimaryWsusServer = new STLabel();
            lblGenerateCodeSigningCert = new STLabel();
            lblConfigureWsus = new STLabel();
            layoutGroupWelcome = new UserControls.STControls.STLayoutControlGroup();
            lcWelcomeToProduct = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcManageThirdPartyUpdates = new DevExpress.XtraLayout.LayoutControlItem();
            lcStepThroughWizard = new DevExpress.XtraLayout.LayoutControlItem();
            lcSpecifyPrimaryWsusServer = new DevExpress.XtraLayout.LayoutControlItem();
            lcConfigureWsus = new DevExpress.XtraLayout.LayoutControlItem();
            lcGenerateCodeSigningCert = new DevExpress.XtraLayout.LayoutControlItem();
            lcDistributeCert = new DevExpress.XtraLayout.LayoutControlItem();
            lcMoreInformation = new DevExpress.XtraLayout.LayoutControlItem();
            lcMoreInformationUrl = new DevExpress.XtraLayout.LayoutControlItem();
            lcRequestTrialKey = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(lcWelcome)).BeginInit();
            lcWelcome.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(lnkMoreInformationUrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutGroupWelcome)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcWelcomeToProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcManageThirdPartyUpdates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcStepThroughWizard)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcSpecifyPrimaryWsusServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcConfigureWsus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcGenerateCodeSigningCert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcDistributeCert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcMoreInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcMoreInformationUrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcRequestTrialKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem10)).BeginInit();
            SuspendLayout();
            // 
            // lcWelcome
            // 
            lcWelcome.AllowCustomization = false;
            lcWelcome.Controls.Add(lblRequestTrialKey);
            lcWelcome.Controls.Add(lblWelcomeToProduct);
            lcWelcome.Controls.Add(lnkMoreInformationUrl);
            lcWelcome.Controls.Add(lblManageThirdPartyUpdates);
            lcWelcome.Controls.Add(lblMoreInformation);
            lcWelcome.Controls.Add(lblStepThroughWizard);
            lcWelcome.Controls.Add(lblDistributeCert);
            lcWelcome.Controls.Add(lblSpecifyPrimaryWsusServer);
            lcWelcome.Controls.Add(lblGenerateCodeSigningCert);
            lcWelcome.Controls.Add(lblConfigureWsus);
            resources.ApplyResources(lcWelcome, "lcWelcome");
            lcWelcome.Name = "lcWelcome";
            lcWelcome.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(-650, 321, 650, 400);
            lcWelcome.OptionsView.UseDefaultDragAndDropRendering = false;
            lcWelcome.Root = layoutGroupWelcome;
            // 
            // lblRequestTrialKey
            // 
            resources.ApplyResources(lblRequestTrialKey, "lblRequestTrialKey");
            lblRequestTrialKey.Name = "lblRequestTrialKey";
            lblRequestTrialKey.StyleController = lcWelcome;
            // 
            // lblWelcomeToProduct
            // 
            lblWelcomeToProduct.Appearance.Font = (System.Drawing.Font) resources.GetObject("lblWelcomeToProduct.Appearance.Font");
            lblWelcomeToProduct.Appearance.Options.UseFont = true;
            resources.ApplyResources(lblWelcomeToProduct, "lblWelcomeToProduct");
            lblWelcomeToProduct.Name = "lblWelcomeToProduct";
            lblWelcomeToProduct.StyleController = lcWelcome;
            // 
            // lnkMoreInformationUrl
            // 
            lnkMoreInformationUrl.CausesValidation = false;
            resources.ApplyResources(lnkMoreInformationUrl, "lnkMoreInformationUrl");
            lnkMoreInformationUrl.Name = "lnkMoreInformationUrl";
            lnkMoreInformationUrl.Properties.Appearance.Options.UseBackColor = true;
            lnkMoreInformationUrl.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            lnkMoreInformationUrl.Properties.ReadOnly = true;
            lnkMoreInformationUrl.StyleController = lcWelcome;
            lnkMoreInformationUrl.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(LnkMoreInformationUrlOpenLink);
            // 
            // lblManageThirdPartyUpdates
            // 
            resources.ApplyResources(lblManageThirdPartyUpdates, "lblManageThirdPartyUpdates");
            lblManageThirdPartyUpdates.Name = "lblManageThirdPartyUpdates";
            lblManageThirdPartyUpdates.StyleController = lcWelcome;
            // 
            // lblMoreInformation
            // 
            resources.ApplyResources(lblMoreInformation, "lblMoreInformation");
            lblMoreInformation.Name = "lblMoreInformation";
            lblMoreInformation.StyleController = lcWelcome;
            // 
            // lblStepThroughWizard
            // 
            resources.ApplyResources(lblStepThroughWizard, "lblStepThroughWizard");
            lblStepThroughWizard.Name = "lblStepThroughWizard";
            lblStepThroughWizard.StyleController = lcWelcome;
            // 
            // lblDistributeCert
            // 
            resources.ApplyResources(lblDistributeCert, "lblDistributeCert");
            lblDistributeCert.Name = "lblDistributeCert";
            lblDistributeCert.StyleController = lcWelcome;
            // 
            // lblSpecifyPrimaryWsusServer
            // 
            resources.ApplyResources(lblSpecifyPrimaryWsusServer, "lblSpecifyPrimaryWsusServer");
            lblSpecifyPrimaryWsusServer.Name = "lblSpecifyPrimaryWsusServer";
            lblSpecifyPrimaryWsusServer.StyleController = lcWelcome;
            // 
            // lblGenerateCodeSigningCert
            // 
            resources.ApplyResources(lblGenerateCodeSigningCert, "lblGenerateCodeSigningCert");
            lblGenerateCodeSigningCert.Name = "lblGenerateCodeSigningCert";
            lblGenerateCodeSigningCert.StyleController = lcWelcome;
            // 
            // lblConfigureWsus
            // 
            resources.ApplyResources(lblConfigureWsus, "lblConfigureWsus");
            lblConfigureWsus.Name = "lblConfigureWsus";
            lblConfigureWsus.StyleController = lcWelcome;
            // 
            // layoutGroupWelcome
            // 
            resources.ApplyResources(layoutGroupWelcome, "layoutGroupWelcome");
            layoutGroupWelcome.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupWelcome.GroupBordersVisible = false;
            layoutGroupWelcome.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            lcWelcomeToProduct,
            emptySpaceItem1,
            lcManageThirdPartyUpdates,
            lcStepThroughWizard,
            lcSpecifyPrimaryWsusServer,
            lcConfigureWsus,
            lcGenerateCodeSigningCert,
            lcDistributeCert,
            lcMoreInformation,
            lcMoreInformationUrl,
            lcRequestTrialKey,
            emptySpaceItem10});
            layoutGroupWelcome.Name = "layoutGroupWelcome";
            layoutGroupWelcome.Size = new System.Drawing.Size(600, 620);
            layoutGroupWelcome.TextVisible = false;
            // 
            // lcWelcomeToProduct
            // 
            lcWelcomeToProduct.Control = lblWelcomeToProduct;
            lcWelcomeToProduct.Location = new System.Drawing.Point(0, 0);
            lcWelcomeToProduct.Name = "lcWelcomeToProduct";
            lcWelcomeToProduct.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 14);
            lcWelcomeToProduct.Size = new System.Drawing.Size(580, 30);
            lcWelcomeToProduct.TextSize = new System.Drawing.Size(0, 0);
            lcWelcomeToProduct.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(0, 223);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(580, 377);
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcManageThirdPartyUpdates
            // 
            lcManageThirdPartyUpdates.Control = lblManageThirdPartyUpdates;
            lcManageThirdPartyUpdates.Location = new System.Drawing.Point(0, 30);
            lcManageThirdPartyUpdates.Name = "lcManageThirdPartyUpdates";
            lcManageThirdPartyUpdates.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 14);
            lcManageThirdPartyUpdates.Size = new System.Drawing.Size(580, 29);
            lcManageThirdPartyUpdates.TextSize = new System.Drawing.Size(0, 0);
            lcManageThirdPartyUpdates.TextVisible = false;
            // 
            // lcStepThroughWizard
            // 
            lcStepThroughWizard.Control = lblStepThroughWizard;
            lcStepThroughWizard.Location = new System.Drawing.Point(0, 59);
            lcStepThroughWizard.Name = "lcStepThroughWizard";
            lcStepThroughWizard.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 14);
            lcStepThroughWizard.Size = new System.Drawing.Size(580, 29);
            lcStepThroughWizard.TextSize = new System.Drawing.Size(0, 0);
            lcStepThroughWizard.TextVisible = false;
            // 
            // lcSpecifyPrimaryWsusServer
            // 
            lcSpecifyPrimaryWsusServer.Control = lblSpecifyPrimaryWsusServer;
            lcSpecifyPrimaryWsusServer.Location = new System.Drawing.Point(0, 88);
            lcSpecifyPrimaryWsusServer.Name = "lcSpecifyPrimaryWsusServer";
            lcSpecifyPrimaryWsusServer.Size = new System.Drawing.Size(580, 17);
            lcSpecifyPrimaryWsusServer.TextSize = new System.Drawing.Size(0, 0);
            lcSpecifyPrimaryWsusServer.TextVisible = false;
            // 
            // lcConfigureWsus
            // 
            lcConfigureWsus.Control = lblConfigureWsus;
            lcConfigureWsus.Location = new System.Drawing.Point(0, 105);
            lcConfigureWsus.Name = "lcConfigureWsus";
            lcConfigureWsus.Size = new System.Drawing.Size(580, 17);
            lcConfigureWsus.TextSize = new System.Drawing.Size(0, 0);
            lcConfigureWsus.TextVisible = false;
            // 
            // lcGenerateCodeSigningCert
            // 
            lcGenerateCodeSigningCert.Control = lblGenerateCodeSigningCert;
            lcGenerateCodeSigningCert.Location = new System.Drawing.Point(0, 122);
            lcGenerateCodeSigningCert.Name = "lcGenerateCodeSigningCert";
            lcGenerateCodeSigningCert.Size = new System.Drawing.Size(580, 17);
            lcGenerateCodeSigningCert.TextSize = new System.Drawing.Size(0, 0);
            lcGenerateCodeSigningCert.TextVisible = false;
            // 
            // lcDistributeCert
            // 
            lcDistributeCert.Control = lblDistributeCert;
            lcDistributeCert.Location = new System.Drawing.Point(0, 139);
            lcDistributeCert.Name = "lcDistributeCert";
            lcDistributeCert.Size = new System.Drawing.Size(580, 17);
            lcDistributeCert.TextSize = new System.Drawing.Size(0, 0);
            lcDistributeCert.TextVisible = false;
            // 
            // lcMoreInformation
            // 
            lcMoreInformation.Control = lblMoreInformation;
            lcMoreInformation.Location = new System.Drawing.Point(0, 156);
            lcMoreInformation.Name = "lcMoreInformation";
            lcMoreInformation.Size = new System.Drawing.Size(580, 17);
            lcMoreInformation.TextSize = new System.Drawing.Size(0, 0);
            lcMoreInformation.TextVisible = false;
            // 
            // lcMoreInformationUrl
            // 
            lcMoreInformationUrl.Control = lnkMoreInformationUrl;
            lcMoreInformationUrl.Location = new System.Drawing.Point(0, 173);
            lcMoreInformationUrl.MaxSize = new System.Drawing.Size(0, 22);
            lcMoreInformationUrl.MinSize = new System.Drawing.Size(91, 18);
            lcMoreInformationUrl.Name = "lcMoreInformationUrl";
            lcMoreInformationUrl.Size = new System.Drawing.Size(580, 22);
            lcMoreInformationUrl.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            lcMoreInformationUrl.TextSize = new System.Drawing.Size(0, 0);
            lcMoreInformationUrl.TextVisible = false;
            // 
            // lcRequestTrialKey
            // 
            lcRequestTrialKey.Control = lblRequestTrialKey;
            lcRequestTrialKey.Location = new System.Drawing.Point(0, 206);
            lcRequestTrialKey.Name = "lcRequestTrialKey";
            lcRequestTrialKey.Size = new System.Drawing.Size(580, 17);
            lcRequestTrialKey.TextSize = new System.Drawing.Size(0, 0);
            lcRequestTrialKey.TextVisible = false;
            // 
            // emptySpaceItem10
            // 
            emptySpaceItem10.AllowHotTrack = false;
            emptySpaceItem10.Location = new System.Drawing.Point(0, 195);
            emptySpaceItem10.Name = "emptySpaceItem10";
            emptySpaceItem10.Size = new System.Drawing.Size(580, 11);
            emptySpaceItem10.TextSize = new System.Drawing.Size(0, 0);
            // 
            // SettingsWelcome
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(lcWelcome);
            resources.ApplyResources(this, "$this");
            Name = "SettingsWelcome";
            ((System.ComponentModel.ISupportInitialize)(lcWelcome)).EndInit();
            lcWelcome.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(lnkMoreInformationUrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutGroupWelcome)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcWelcomeToProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcManageThirdPartyUpdates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcStepThroughWizard)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcSpecifyPrimaryWsusServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcConfigureWsus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcGenerateCodeSigningCert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcDistributeCert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcMoreInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcMoreInformationUrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcRequestTrialKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem10)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
