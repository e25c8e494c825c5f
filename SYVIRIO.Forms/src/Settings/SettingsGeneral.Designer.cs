namespace SYVIRIO.Forms.Settings
{
    partial class SettingsGeneral
    {
        private System.ComponentModel.IContainer components;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcGeneral;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupGeneral;
        private SYVIRIO.UserControls.STControls.STCheckBox chkIsSecure;
        private SYVIRIO.UserControls.STControls.STTextBox txtWSUSServer;
        private SYVIRIO.UserControls.STControls.STComboBox cmbServerPort;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnTestWsusConnection;
        private DevExpress.XtraLayout.LayoutControlItem lcIsSecure;
        private DevExpress.XtraLayout.LayoutControlItem lcWSUSServer;
        private DevExpress.XtraLayout.LayoutControlItem lcServerPort;
        private DevExpress.XtraLayout.LayoutControlItem lcTestWsusConnection;
        private SYVIRIO.UserControls.STControls.STLabel txtSslRecommendation;
        private DevExpress.XtraLayout.LayoutControlItem lcSslRecommendation;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupWsusServer;
        private SYVIRIO.UserControls.STControls.STLabel txtCertificateInfo;
        private DevExpress.XtraLayout.LayoutControlItem lcCertificateInfo;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnCreate;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnAdd;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnExportCertificate;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupWsusSigningCertificate;
        private DevExpress.XtraLayout.LayoutControlItem lcCreate;
        private DevExpress.XtraLayout.LayoutControlItem lcAdd;
        private DevExpress.XtraLayout.LayoutControlItem lcExportCertificate;
        private SYVIRIO.UserControls.CertificateInformation certificateInformation;
        private DevExpress.XtraLayout.LayoutControlItem lcCertificateInformation;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnTestTimeStamp;
        private SYVIRIO.UserControls.STControls.STTextBox txtTimestampServer;
        private SYVIRIO.UserControls.STControls.STCheckBox chkUseTimestamp;
        private DevExpress.XtraLayout.LayoutControlItem lcUseTimestamp;
        private DevExpress.XtraLayout.LayoutControlItem lcTestTimestamp;
        private DevExpress.XtraLayout.LayoutControlItem lcTimestampServer;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupCurrentCertificate;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupSigningTimestamp;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupCertificateButtons;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsGeneral));
            this.lcGeneral = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnTestTimeStamp = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.txtTimestampServer = new SYVIRIO.UserControls.STControls.STTextBox();
            this.certificateInformation = new SYVIRIO.UserControls.CertificateInformation();
            this.chkUseTimestamp = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkIsSecure = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.txtWSUSServer = new SYVIRIO.UserControls.STControls.STTextBox();
            this.cmbServerPort = new SYVIRIO.UserControls.STControls.STComboBox();
            this.btnCreate = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnAdd = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnTestWsusConnection = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnExportCertificate = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.txtSslRecommendation = new SYVIRIO.UserControls.STControls.STLabel();
            this.txtCertificateInfo = new SYVIRIO.UserControls.STControls.STLabel();
            this.layoutGroupGeneral = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.layoutGroupWsusServer = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcSslRecommendation = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcIsSecure = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcTestWsusConnection = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcServerPort = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcWSUSServer = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutGroupWsusSigningCertificate = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcCertificateInfo = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupCurrentCertificate = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcCertificateInformation = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutGroupCertificateButtons = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcAdd = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcExportCertificate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcCreate = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupSigningTimestamp = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcUseTimestamp = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcTimestampServer = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcTestTimestamp = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcGeneral)).BeginInit();
            this.lcGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTimestampServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseTimestamp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIsSecure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWSUSServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbServerPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupGeneral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupWsusServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcSslRecommendation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcIsSecure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTestWsusConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcServerPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcWSUSServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupWsusSigningCertificate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCertificateInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCurrentCertificate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCertificateInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCertificateButtons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcExportCertificate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCreate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSigningTimestamp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcUseTimestamp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTimestampServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTestTimestamp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            this.SuspendLayout();
            // 
            // lcGeneral
            // 
            this.lcGeneral.AllowCustomization = false;
            this.lcGeneral.Controls.Add(this.btnTestTimeStamp);
            this.lcGeneral.Controls.Add(this.txtTimestampServer);
            this.lcGeneral.Controls.Add(this.certificateInformation);
            this.lcGeneral.Controls.Add(this.chkUseTimestamp);
            this.lcGeneral.Controls.Add(this.chkIsSecure);
            this.lcGeneral.Controls.Add(this.txtWSUSServer);
            this.lcGeneral.Controls.Add(this.cmbServerPort);
            this.lcGeneral.Controls.Add(this.btnCreate);
            this.lcGeneral.Controls.Add(this.btnAdd);
            this.lcGeneral.Controls.Add(this.btnTestWsusConnection);
            this.lcGeneral.Controls.Add(this.btnExportCertificate);
            this.lcGeneral.Controls.Add(this.txtSslRecommendation);
            this.lcGeneral.Controls.Add(this.txtCertificateInfo);
            resources.ApplyResources(this.lcGeneral, "lcGeneral");
            this.lcGeneral.Name = "lcGeneral";
            this.lcGeneral.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(815, 341, 650, 400);
            this.lcGeneral.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcGeneral.OptionsView.UseParentAutoScaleFactor = true;
            this.lcGeneral.Root = this.layoutGroupGeneral;
            // 
            // btnTestTimeStamp
            // 
            this.btnTestTimeStamp.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnTestTimeStamp, "btnTestTimeStamp");
            this.btnTestTimeStamp.Name = "btnTestTimeStamp";
            this.btnTestTimeStamp.StyleController = this.lcGeneral;
            this.btnTestTimeStamp.Click += new System.EventHandler(this.OnTestTimeStampClick);
            // 
            // txtTimestampServer
            // 
            resources.ApplyResources(this.txtTimestampServer, "txtTimestampServer");
            this.txtTimestampServer.MaxLength = 200;
            this.txtTimestampServer.Name = "txtTimestampServer";
            this.txtTimestampServer.Properties.MaxLength = 200;
            this.txtTimestampServer.StyleController = this.lcGeneral;
            this.txtTimestampServer.UseSystemPasswordChar = false;
            this.txtTimestampServer.EditValueChanged += new System.EventHandler(this.TxtTimestampServerTextChanged);
            // 
            // certificateInformation
            // 
            resources.ApplyResources(this.certificateInformation, "certificateInformation");
            this.certificateInformation.Name = "certificateInformation";
            this.certificateInformation.ViewButtonEnabled = true;
            // 
            // chkUseTimestamp
            // 
            this.chkUseTimestamp.AutoSizeInLayoutControl = true;
            this.chkUseTimestamp.CausesValidation = false;
            resources.ApplyResources(this.chkUseTimestamp, "chkUseTimestamp");
            this.chkUseTimestamp.Name = "chkUseTimestamp";
            this.chkUseTimestamp.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkUseTimestamp.Properties.Appearance.Options.UseBackColor = true;
            this.chkUseTimestamp.Properties.AutoWidth = true;
            this.chkUseTimestamp.Properties.Caption = resources.GetString("chkUseTimestamp.Properties.Caption");
            this.chkUseTimestamp.StyleController = this.lcGeneral;
            this.chkUseTimestamp.CheckedChanged += new System.EventHandler(this.ChkUseTimestampCheckedChanged);
            // 
            // chkIsSecure
            // 
            this.chkIsSecure.AutoSizeInLayoutControl = true;
            this.chkIsSecure.CausesValidation = false;
            resources.ApplyResources(this.chkIsSecure, "chkIsSecure");
            this.chkIsSecure.Name = "chkIsSecure";
            this.chkIsSecure.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkIsSecure.Properties.Appearance.Options.UseBackColor = true;
            this.chkIsSecure.Properties.AutoWidth = true;
            this.chkIsSecure.Properties.Caption = resources.GetString("chkIsSecure.Properties.Caption");
            this.chkIsSecure.StyleController = this.lcGeneral;
            this.chkIsSecure.CheckedChanged += new System.EventHandler(this.OnIsSecureCheckedChanged);
            // 
            // txtWSUSServer
            // 
            resources.ApplyResources(this.txtWSUSServer, "txtWSUSServer");
            this.txtWSUSServer.MaxLength = 200;
            this.txtWSUSServer.Name = "txtWSUSServer";
            this.txtWSUSServer.Properties.MaxLength = 200;
            this.txtWSUSServer.StyleController = this.lcGeneral;
            this.txtWSUSServer.UseSystemPasswordChar = false;
            // 
            // cmbServerPort
            // 
            resources.ApplyResources(this.cmbServerPort, "cmbServerPort");
            this.cmbServerPort.Name = "cmbServerPort";
            this.cmbServerPort.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cmbServerPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbServerPort.Properties.Buttons"))))});
            this.cmbServerPort.Properties.PopupSizeable = true;
            this.cmbServerPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbServerPort.StyleController = this.lcGeneral;
            this.cmbServerPort.SelectedValueChanged += new System.EventHandler(this.OnServerPortSelectedValueChanged);
            // 
            // btnCreate
            // 
            this.btnCreate.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnCreate, "btnCreate");
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.StyleController = this.lcGeneral;
            this.btnCreate.Click += new System.EventHandler(this.BtnCreateClick);
            // 
            // btnAdd
            // 
            this.btnAdd.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.StyleController = this.lcGeneral;
            this.btnAdd.Click += new System.EventHandler(this.BtnImportClick);
            // 
            // btnTestWsusConnection
            // 
            this.btnTestWsusConnection.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnTestWsusConnection, "btnTestWsusConnection");
            this.btnTestWsusConnection.Name = "btnTestWsusConnection";
            this.btnTestWsusConnection.StyleController = this.lcGeneral;
            this.btnTestWsusConnection.Click += new System.EventHandler(this.BtnTestWsusConnectionClick);
            // 
            // btnExportCertificate
            // 
            this.btnExportCertificate.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnExportCertificate, "btnExportCertificate");
            this.btnExportCertificate.Name = "btnExportCertificate";
            this.btnExportCertificate.StyleController = this.lcGeneral;
            this.btnExportCertificate.Click += new System.EventHandler(this.BtnExportClick);
            // 
            // txtSslRecommendation
            // 
            this.txtSslRecommendation.Appearance.BackColor = System.Drawing.SystemColors.Info;
            this.txtSslRecommendation.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.txtSslRecommendation, "txtSslRecommendation");
            this.txtSslRecommendation.Name = "txtSslRecommendation";
            this.txtSslRecommendation.StyleController = this.lcGeneral;
            // 
            // txtCertificateInfo
            // 
            resources.ApplyResources(this.txtCertificateInfo, "txtCertificateInfo");
            this.txtCertificateInfo.Name = "txtCertificateInfo";
            this.txtCertificateInfo.StyleController = this.lcGeneral;
            // 
            // layoutGroupGeneral
            // 
            resources.ApplyResources(this.layoutGroupGeneral, "layoutGroupGeneral");
            this.layoutGroupGeneral.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupGeneral.GroupBordersVisible = false;
            this.layoutGroupGeneral.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutGroupWsusServer,
            this.layoutGroupWsusSigningCertificate,
            this.layoutGroupSigningTimestamp,
            this.emptySpaceItem4});
            this.layoutGroupGeneral.Name = "Root";
            this.layoutGroupGeneral.Size = new System.Drawing.Size(600, 620);
            this.layoutGroupGeneral.TextVisible = false;
            // 
            // layoutGroupWsusServer
            // 
            resources.ApplyResources(this.layoutGroupWsusServer, "layoutGroupWsusServer");
            this.layoutGroupWsusServer.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcSslRecommendation,
            this.lcIsSecure,
            this.lcTestWsusConnection,
            this.lcServerPort,
            this.lcWSUSServer,
            this.emptySpaceItem1});
            this.layoutGroupWsusServer.Location = new System.Drawing.Point(0, 0);
            this.layoutGroupWsusServer.Name = "layoutGroupWsusServer";
            this.layoutGroupWsusServer.Size = new System.Drawing.Size(580, 161);
            // 
            // lcSslRecommendation
            // 
            this.lcSslRecommendation.Control = this.txtSslRecommendation;
            this.lcSslRecommendation.Location = new System.Drawing.Point(0, 99);
            this.lcSslRecommendation.Name = "lcSslRecommendation";
            this.lcSslRecommendation.Size = new System.Drawing.Size(556, 17);
            this.lcSslRecommendation.TextSize = new System.Drawing.Size(0, 0);
            this.lcSslRecommendation.TextVisible = false;
            // 
            // lcIsSecure
            // 
            this.lcIsSecure.Control = this.chkIsSecure;
            this.lcIsSecure.Location = new System.Drawing.Point(0, 75);
            this.lcIsSecure.Name = "lcIsSecure";
            this.lcIsSecure.Size = new System.Drawing.Size(556, 24);
            this.lcIsSecure.TextSize = new System.Drawing.Size(0, 0);
            this.lcIsSecure.TextVisible = false;
            // 
            // lcTestWsusConnection
            // 
            this.lcTestWsusConnection.Control = this.btnTestWsusConnection;
            this.lcTestWsusConnection.Location = new System.Drawing.Point(0, 48);
            this.lcTestWsusConnection.Name = "lcTestWsusConnection";
            this.lcTestWsusConnection.Size = new System.Drawing.Size(556, 27);
            this.lcTestWsusConnection.TextSize = new System.Drawing.Size(0, 0);
            this.lcTestWsusConnection.TextVisible = false;
            // 
            // lcServerPort
            // 
            this.lcServerPort.Control = this.cmbServerPort;
            this.lcServerPort.Location = new System.Drawing.Point(0, 24);
            this.lcServerPort.Name = "lcServerPort";
            this.lcServerPort.Size = new System.Drawing.Size(277, 24);
            resources.ApplyResources(this.lcServerPort, "lcServerPort");
            this.lcServerPort.TextSize = new System.Drawing.Size(36, 13);
            // 
            // lcWSUSServer
            // 
            this.lcWSUSServer.Control = this.txtWSUSServer;
            this.lcWSUSServer.Location = new System.Drawing.Point(0, 0);
            this.lcWSUSServer.Name = "lcWSUSServer";
            this.lcWSUSServer.Size = new System.Drawing.Size(556, 24);
            resources.ApplyResources(this.lcWSUSServer, "lcWSUSServer");
            this.lcWSUSServer.TextSize = new System.Drawing.Size(36, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(277, 24);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(279, 24);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutGroupWsusSigningCertificate
            // 
            resources.ApplyResources(this.layoutGroupWsusSigningCertificate, "layoutGroupWsusSigningCertificate");
            this.layoutGroupWsusSigningCertificate.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcCertificateInfo,
            this.layoutGroupCurrentCertificate,
            this.emptySpaceItem3,
            this.layoutGroupCertificateButtons});
            this.layoutGroupWsusSigningCertificate.Location = new System.Drawing.Point(0, 161);
            this.layoutGroupWsusSigningCertificate.Name = "layoutGroupWsusSigningCertificate";
            this.layoutGroupWsusSigningCertificate.Size = new System.Drawing.Size(580, 306);
            // 
            // lcCertificateInfo
            // 
            this.lcCertificateInfo.Control = this.txtCertificateInfo;
            this.lcCertificateInfo.Location = new System.Drawing.Point(0, 0);
            this.lcCertificateInfo.Name = "lcCertificateInfo";
            this.lcCertificateInfo.Size = new System.Drawing.Size(556, 69);
            this.lcCertificateInfo.TextSize = new System.Drawing.Size(0, 0);
            this.lcCertificateInfo.TextVisible = false;
            // 
            // layoutGroupCurrentCertificate
            // 
            resources.ApplyResources(this.layoutGroupCurrentCertificate, "layoutGroupCurrentCertificate");
            this.layoutGroupCurrentCertificate.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcCertificateInformation});
            this.layoutGroupCurrentCertificate.Location = new System.Drawing.Point(0, 106);
            this.layoutGroupCurrentCertificate.Name = "layoutGroupCurrentCertificate";
            this.layoutGroupCurrentCertificate.Size = new System.Drawing.Size(556, 155);
            // 
            // lcCertificateInformation
            // 
            this.lcCertificateInformation.Control = this.certificateInformation;
            this.lcCertificateInformation.FillControlToClientArea = false;
            this.lcCertificateInformation.Location = new System.Drawing.Point(0, 0);
            this.lcCertificateInformation.Name = "lcCertificateInformation";
            this.lcCertificateInformation.Size = new System.Drawing.Size(532, 110);
            this.lcCertificateInformation.TextSize = new System.Drawing.Size(0, 0);
            this.lcCertificateInformation.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 69);
            this.emptySpaceItem3.MaxSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.ShowInCustomizationForm = false;
            this.emptySpaceItem3.Size = new System.Drawing.Size(556, 10);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutGroupCertificateButtons
            // 
            resources.ApplyResources(this.layoutGroupCertificateButtons, "layoutGroupCertificateButtons");
            this.layoutGroupCertificateButtons.GroupBordersVisible = false;
            this.layoutGroupCertificateButtons.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcAdd,
            this.lcExportCertificate,
            this.lcCreate});
            this.layoutGroupCertificateButtons.Location = new System.Drawing.Point(0, 79);
            this.layoutGroupCertificateButtons.Name = "layoutGroupCertificateButtons";
            this.layoutGroupCertificateButtons.Size = new System.Drawing.Size(556, 27);
            // 
            // lcAdd
            // 
            this.lcAdd.Control = this.btnAdd;
            this.lcAdd.Location = new System.Drawing.Point(79, 0);
            this.lcAdd.Name = "lcAdd";
            this.lcAdd.Size = new System.Drawing.Size(79, 27);
            this.lcAdd.TextSize = new System.Drawing.Size(0, 0);
            this.lcAdd.TextVisible = false;
            // 
            // lcExportCertificate
            // 
            this.lcExportCertificate.Control = this.btnExportCertificate;
            this.lcExportCertificate.Location = new System.Drawing.Point(0, 0);
            this.lcExportCertificate.Name = "lcExportCertificate";
            this.lcExportCertificate.Size = new System.Drawing.Size(79, 27);
            this.lcExportCertificate.TextSize = new System.Drawing.Size(0, 0);
            this.lcExportCertificate.TextVisible = false;
            // 
            // lcCreate
            // 
            this.lcCreate.Control = this.btnCreate;
            this.lcCreate.Location = new System.Drawing.Point(158, 0);
            this.lcCreate.Name = "lcCreate";
            this.lcCreate.Size = new System.Drawing.Size(398, 27);
            this.lcCreate.TextSize = new System.Drawing.Size(0, 0);
            this.lcCreate.TextVisible = false;
            // 
            // layoutGroupSigningTimestamp
            // 
            resources.ApplyResources(this.layoutGroupSigningTimestamp, "layoutGroupSigningTimestamp");
            this.layoutGroupSigningTimestamp.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcUseTimestamp,
            this.lcTimestampServer,
            this.lcTestTimestamp});
            this.layoutGroupSigningTimestamp.Location = new System.Drawing.Point(0, 467);
            this.layoutGroupSigningTimestamp.Name = "layoutGroupSigningTimestamp";
            this.layoutGroupSigningTimestamp.Size = new System.Drawing.Size(580, 120);
            // 
            // lcUseTimestamp
            // 
            this.lcUseTimestamp.Control = this.chkUseTimestamp;
            this.lcUseTimestamp.Location = new System.Drawing.Point(0, 0);
            this.lcUseTimestamp.Name = "lcUseTimestamp";
            this.lcUseTimestamp.Size = new System.Drawing.Size(556, 24);
            this.lcUseTimestamp.TextSize = new System.Drawing.Size(0, 0);
            this.lcUseTimestamp.TextVisible = false;
            // 
            // lcTimestampServer
            // 
            this.lcTimestampServer.Control = this.txtTimestampServer;
            this.lcTimestampServer.Location = new System.Drawing.Point(0, 24);
            this.lcTimestampServer.Name = "lcTimestampServer";
            this.lcTimestampServer.Size = new System.Drawing.Size(556, 24);
            resources.ApplyResources(this.lcTimestampServer, "lcTimestampServer");
            this.lcTimestampServer.TextSize = new System.Drawing.Size(36, 13);
            // 
            // lcTestTimestamp
            // 
            this.lcTestTimestamp.Control = this.btnTestTimeStamp;
            this.lcTestTimestamp.Location = new System.Drawing.Point(0, 48);
            this.lcTestTimestamp.Name = "lcTestTimestamp";
            this.lcTestTimestamp.Size = new System.Drawing.Size(556, 27);
            this.lcTestTimestamp.TextSize = new System.Drawing.Size(0, 0);
            this.lcTestTimestamp.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 587);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(580, 13);
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // SettingsGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lcGeneral);
            resources.ApplyResources(this, "$this");
            this.Name = "SettingsGeneral";
            this.Load += new System.EventHandler(this.SettingsGeneralLoad);
            ((System.ComponentModel.ISupportInitialize)(this.lcGeneral)).EndInit();
            this.lcGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtTimestampServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseTimestamp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIsSecure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWSUSServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbServerPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupWsusServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcSslRecommendation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcIsSecure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTestWsusConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcServerPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcWSUSServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupWsusSigningCertificate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCertificateInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCurrentCertificate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCertificateInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCertificateButtons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcExportCertificate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcCreate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSigningTimestamp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcUseTimestamp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTimestampServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTestTimestamp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
