using DevExpress.XtraEditors;

namespace SYVIRIO.Forms
{
    sealed partial class EditDeploymentProfile
    {
        private System.ComponentModel.IContainer components;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnCancel;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnSave;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup Root;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcEditDeploymentProfile;
        private SYVIRIO.UserControls.STControls.STTabControl tcEditDeploymentProfile;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnCancel;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnSave;
        private DevExpress.XtraLayout.LayoutControlItem lcTcEditDeploymentProfile;
        private DevExpress.XtraTab.XtraTabPage tabAlerts;
        private DevExpress.XtraTab.XtraTabPage tabBehavior;
        private DevExpress.XtraTab.XtraTabPage tabGeneral;
        private SYVIRIO.UserControls.STControls.STCheckBox chkAllowMetered;
        private SYVIRIO.UserControls.STControls.STCheckBox chkDisableOMAlerts;
        private SYVIRIO.UserControls.STControls.STCheckBox chkDownloadFromMicrosoft;
        private SYVIRIO.UserControls.STControls.STCheckBox chkGenerateCMAlert;
        private SYVIRIO.UserControls.STControls.STCheckBox chkInstallAfterDeadline;
        private SYVIRIO.UserControls.STControls.STCheckBox chkOMAlertOnFailure;
        private SYVIRIO.UserControls.STControls.STCheckBox chkRestartAfterDeadline;
        private SYVIRIO.UserControls.STControls.STCheckBox chkSuppressRestartServers;
        private SYVIRIO.UserControls.STControls.STCheckBox chkSuppressRestartWorkstations;
        private SYVIRIO.UserControls.STControls.STCheckBox chkWakeOnLan;
        private SYVIRIO.UserControls.STControls.STComboBox cmbCollection;
        private SYVIRIO.UserControls.STControls.STComboBox cmbDeadlineUnits;
        private SYVIRIO.UserControls.STControls.STComboBox cmbDeploymentOptions;
        private SYVIRIO.UserControls.STControls.STComboBox cmbDeploymentOptionsDefault;
        private SYVIRIO.UserControls.STControls.STComboBox cmbDeploymentType;
        private SYVIRIO.UserControls.STControls.STComboBox cmbDetailLevel;
        private SYVIRIO.UserControls.STControls.STComboBox cmbNotifications;
        private SYVIRIO.UserControls.STControls.STComboBox cmbUseUtc;
        private SYVIRIO.UserControls.STControls.STLabel lblAllowAtDeadline;
        private SYVIRIO.UserControls.STControls.STLabel lblBehavior;
        private SYVIRIO.UserControls.STControls.STLabel lblBoundaryGroup;
        private SYVIRIO.UserControls.STControls.STLabel lblBoundaryGroupUnavailable;
        private SYVIRIO.UserControls.STControls.STLabel lblCMAlerts;
        private SYVIRIO.UserControls.STControls.STLabel lblCompliance;
        private SYVIRIO.UserControls.STControls.STLabel lblDetailLevel;
        private SYVIRIO.UserControls.STControls.STLabel lblDownloadBehavior;
        private SYVIRIO.UserControls.STControls.STLabel lblInstructions;
        private SYVIRIO.UserControls.STControls.STLabel lblNotifications;
        private SYVIRIO.UserControls.STControls.STLabel lblOMAlerts;
        private SYVIRIO.UserControls.STControls.STLabel lblPostDeadline;
        private SYVIRIO.UserControls.STControls.STLabel lblPreDeadline;
        private SYVIRIO.UserControls.STControls.STLabel lblSuppressRestart;
        private SYVIRIO.UserControls.STControls.STLabel lblUseUtc;
        private SYVIRIO.UserControls.STControls.STNumericUpDown numCompliance;
        private SYVIRIO.UserControls.STControls.STNumericUpDown numDeadlineTime;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcAlerts;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcBehavior;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup lcgAlerts;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup lcgBehavior;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup lcgGeneral;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcGeneral;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbCollection;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbDeadlineUnits;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbDeploymentType;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbNotifications;
        private DevExpress.XtraLayout.LayoutControlItem lciChkAllowMetered;
        private DevExpress.XtraLayout.LayoutControlItem lciChkDisableOMAlerts;
        private DevExpress.XtraLayout.LayoutControlItem lciChkOMAlertOnFailure;
        private DevExpress.XtraLayout.LayoutControlItem lciChkInstallAfterDeadline;
        private DevExpress.XtraLayout.LayoutControlItem lciLblDetailLevel;
        private DevExpress.XtraLayout.LayoutControlItem lciGenerateCMAlert;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbDetailLevel;
        private DevExpress.XtraLayout.LayoutControlItem lciChkRestartAfterDeadline;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbUseUtc;
        private DevExpress.XtraLayout.LayoutControlItem lciLblAllowAtDeadline;
        private DevExpress.XtraLayout.LayoutControlItem lciChkDownloadFromMicrosoft;
        private DevExpress.XtraLayout.LayoutControlItem lciLblBehavior;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbDeploymentOptions;
        private DevExpress.XtraLayout.LayoutControlItem lciChkSuppressRestartServers;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbDeploymentOptionsDefault;
        private DevExpress.XtraLayout.LayoutControlItem lciLblPreDeadline;
        private DevExpress.XtraLayout.LayoutControlItem lciNumDeadlineTime;
        private DevExpress.XtraLayout.LayoutControlItem lciChkSuppressRestartWorkstations;
        private DevExpress.XtraLayout.LayoutControlItem lciLblPostDeadline;
        private DevExpress.XtraLayout.LayoutControlItem lciNumCompliance;
        private DevExpress.XtraLayout.LayoutControlItem lciLblCompliance;
        private DevExpress.XtraLayout.LayoutControlItem lciLblCMAlerts;
        private DevExpress.XtraLayout.LayoutControlItem lciLblOMAlerts;
        private DevExpress.XtraLayout.LayoutControlItem lciChkWakeOnLan;
        private DevExpress.XtraLayout.LayoutControlItem lciLblInstructions;
        private DevExpress.XtraLayout.LayoutControlItem lciLblNotifications;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciLblSuppressRestart;
        private DevExpress.XtraLayout.LayoutControlItem lciLblUseUtc;
        private DevExpress.XtraLayout.LayoutControlItem lciLblBoundaryGroup;
        private DevExpress.XtraLayout.LayoutControlItem lciLblBoundaryGroupUnavailable;
        private DevExpress.XtraLayout.LayoutControlItem lciLblDownloadBehavior;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem17;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem19;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem23;
        private DevExpress.XtraTab.XtraTabPage tabDownloads;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcDownloads;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup stLayoutControlGroup1;
        private SYVIRIO.UserControls.STControls.STTextBox txtDescription;
        private SYVIRIO.UserControls.STControls.STTextBox txtName;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtName;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditDeploymentProfile));
            lcEditDeploymentProfile = new SYVIRIO.UserControls.STControls.STLayoutControl();
            btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnSave = new SYVIRIO.UserControls.STControls.STSimpleButton();
            tcEditDeploymentProfile = new SYVIRIO.UserControls.STControls.STTabControl();
            tabGeneral = new DevExpress.XtraTab.XtraTabPage();
            lcGeneral = new SYVIRIO.UserControls.STControls.STLayoutControl();
            txtName = new SYVIRIO.UserControls.STControls.STTextBox();
            cmbDetailLevel = new SYVIRIO.UserControls.STControls.STComboBox();
            lblDetailLevel = new SYVIRIO.UserControls.STControls.STLabel();
            chkWakeOnLan = new SYVIRIO.UserControls.STControls.STCheckBox();
            cmbDeploymentType = new SYVIRIO.UserControls.STControls.STComboBox();
            cmbCollection = new SYVIRIO.UserControls.STControls.STComboBox();
            txtDescription = new SYVIRIO.UserControls.STControls.STTextBox();
            lblInstructions = new SYVIRIO.UserControls.STControls.STLabel();
            lcgGeneral = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lciLblInstructions = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciTxtDescription = new DevExpress.XtraLayout.LayoutControlItem();
            lciCmbCollection = new DevExpress.XtraLayout.LayoutControlItem();
            lciCmbDeploymentType = new DevExpress.XtraLayout.LayoutControlItem();
            lciChkWakeOnLan = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblDetailLevel = new DevExpress.XtraLayout.LayoutControlItem();
            lciCmbDetailLevel = new DevExpress.XtraLayout.LayoutControlItem();
            lciTxtName = new DevExpress.XtraLayout.LayoutControlItem();
            tabBehavior = new DevExpress.XtraTab.XtraTabPage();
            lcBehavior = new SYVIRIO.UserControls.STControls.STLayoutControl();
            chkSuppressRestartWorkstations = new SYVIRIO.UserControls.STControls.STCheckBox();
            chkSuppressRestartServers = new SYVIRIO.UserControls.STControls.STCheckBox();
            lblSuppressRestart = new SYVIRIO.UserControls.STControls.STLabel();
            chkRestartAfterDeadline = new SYVIRIO.UserControls.STControls.STCheckBox();
            chkInstallAfterDeadline = new SYVIRIO.UserControls.STControls.STCheckBox();
            lblAllowAtDeadline = new SYVIRIO.UserControls.STControls.STLabel();
            cmbNotifications = new SYVIRIO.UserControls.STControls.STComboBox();
            lblNotifications = new SYVIRIO.UserControls.STControls.STLabel();
            cmbUseUtc = new SYVIRIO.UserControls.STControls.STComboBox();
            lblUseUtc = new SYVIRIO.UserControls.STControls.STLabel();
            lblBehavior = new SYVIRIO.UserControls.STControls.STLabel();
            lcgBehavior = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lciLblBehavior = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciLblUseUtc = new DevExpress.XtraLayout.LayoutControlItem();
            lciCmbUseUtc = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblNotifications = new DevExpress.XtraLayout.LayoutControlItem();
            lciCmbNotifications = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblAllowAtDeadline = new DevExpress.XtraLayout.LayoutControlItem();
            lciChkInstallAfterDeadline = new DevExpress.XtraLayout.LayoutControlItem();
            lciChkRestartAfterDeadline = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblSuppressRestart = new DevExpress.XtraLayout.LayoutControlItem();
            lciChkSuppressRestartServers = new DevExpress.XtraLayout.LayoutControlItem();
            lciChkSuppressRestartWorkstations = new DevExpress.XtraLayout.LayoutControlItem();
            tabAlerts = new DevExpress.XtraTab.XtraTabPage();
            lcAlerts = new SYVIRIO.UserControls.STControls.STLayoutControl();
            chkOMAlertOnFailure = new SYVIRIO.UserControls.STControls.STCheckBox();
            chkDisableOMAlerts = new SYVIRIO.UserControls.STControls.STCheckBox();
            lblOMAlerts = new SYVIRIO.UserControls.STControls.STLabel();
            lblPreDeadline = new SYVIRIO.UserControls.STControls.STLabel();
            lblPostDeadline = new SYVIRIO.UserControls.STControls.STLabel();
            cmbDeadlineUnits = new SYVIRIO.UserControls.STControls.STComboBox();
            numDeadlineTime = new SYVIRIO.UserControls.STControls.STNumericUpDown();
            lblCompliance = new SYVIRIO.UserControls.STControls.STLabel();
            numCompliance = new SYVIRIO.UserControls.STControls.STNumericUpDown();
            chkGenerateCMAlert = new SYVIRIO.UserControls.STControls.STCheckBox();
            lblCMAlerts = new SYVIRIO.UserControls.STControls.STLabel();
            lcgAlerts = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lciLblCMAlerts = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem17 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciGenerateCMAlert = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem19 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciNumCompliance = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblCompliance = new DevExpress.XtraLayout.LayoutControlItem();
            lciNumDeadlineTime = new DevExpress.XtraLayout.LayoutControlItem();
            lciCmbDeadlineUnits = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblPostDeadline = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblPreDeadline = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblOMAlerts = new DevExpress.XtraLayout.LayoutControlItem();
            lciChkDisableOMAlerts = new DevExpress.XtraLayout.LayoutControlItem();
            lciChkOMAlertOnFailure = new DevExpress.XtraLayout.LayoutControlItem();
            tabDownloads = new DevExpress.XtraTab.XtraTabPage();
            lcDownloads = new SYVIRIO.UserControls.STControls.STLayoutControl();
            chkAllowMetered = new SYVIRIO.UserControls.STControls.STCheckBox();
            chkDownloadFromMicrosoft = new SYVIRIO.UserControls.STControls.STCheckBox();
            lblDownloadBehavior = new SYVIRIO.UserControls.STControls.STLabel();
            cmbDeploymentOptionsDefault = new SYVIRIO.UserControls.STControls.STComboBox();
            lblBoundaryGroupUnavailable = new SYVIRIO.UserControls.STControls.STLabel();
            cmbDeploymentOptions = new SYVIRIO.UserControls.STControls.STComboBox();
            lblBoundaryGroup = new SYVIRIO.UserControls.STControls.STLabel();
            stLayoutControlGroup1 = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lciLblBoundaryGroup = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem23 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciCmbDeploymentOptions = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblBoundaryGroupUnavailable = new DevExpress.XtraLayout.LayoutControlItem();
            lciCmbDeploymentOptionsDefault = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblDownloadBehavior = new DevExpress.XtraLayout.LayoutControlItem();
            lciChkDownloadFromMicrosoft = new DevExpress.XtraLayout.LayoutControlItem();
            lciChkAllowMetered = new DevExpress.XtraLayout.LayoutControlItem();
            Root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcTcEditDeploymentProfile = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnSave = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)lcEditDeploymentProfile).BeginInit();
            lcEditDeploymentProfile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)tcEditDeploymentProfile).BeginInit();
            tcEditDeploymentProfile.SuspendLayout();
            tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcGeneral).BeginInit();
            lcGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbDetailLevel.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkWakeOnLan.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbDeploymentType.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbCollection.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtDescription.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgGeneral).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblInstructions).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciTxtDescription).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbCollection).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbDeploymentType).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciChkWakeOnLan).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblDetailLevel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbDetailLevel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciTxtName).BeginInit();
            tabBehavior.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcBehavior).BeginInit();
            lcBehavior.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)chkSuppressRestartWorkstations.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkSuppressRestartServers.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkRestartAfterDeadline.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkInstallAfterDeadline.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbNotifications.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbUseUtc.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgBehavior).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblBehavior).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem8).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblUseUtc).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbUseUtc).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblNotifications).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbNotifications).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblAllowAtDeadline).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciChkInstallAfterDeadline).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciChkRestartAfterDeadline).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblSuppressRestart).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciChkSuppressRestartServers).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciChkSuppressRestartWorkstations).BeginInit();
            tabAlerts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcAlerts).BeginInit();
            lcAlerts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)chkOMAlertOnFailure.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableOMAlerts.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbDeadlineUnits.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numDeadlineTime.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numCompliance.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkGenerateCMAlert.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgAlerts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblCMAlerts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem17).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciGenerateCMAlert).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem19).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciNumCompliance).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblCompliance).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciNumDeadlineTime).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbDeadlineUnits).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblPostDeadline).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblPreDeadline).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblOMAlerts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciChkDisableOMAlerts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciChkOMAlertOnFailure).BeginInit();
            tabDownloads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcDownloads).BeginInit();
            lcDownloads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)chkAllowMetered.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkDownloadFromMicrosoft.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbDeploymentOptionsDefault.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbDeploymentOptions.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)stLayoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblBoundaryGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem23).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbDeploymentOptions).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblBoundaryGroupUnavailable).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbDeploymentOptionsDefault).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLblDownloadBehavior).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciChkDownloadFromMicrosoft).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciChkAllowMetered).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTcEditDeploymentProfile).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnSave).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnCancel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
            SuspendLayout();
            // 
            // lcEditDeploymentProfile
            // 
            resources.ApplyResources(lcEditDeploymentProfile, "lcEditDeploymentProfile");
            lcEditDeploymentProfile.AllowCustomization = false;
            lcEditDeploymentProfile.Controls.Add(btnCancel);
            lcEditDeploymentProfile.Controls.Add(btnSave);
            lcEditDeploymentProfile.Controls.Add(tcEditDeploymentProfile);
            lcEditDeploymentProfile.Name = "lcEditDeploymentProfile";
            lcEditDeploymentProfile.Root = Root;
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.StyleController = lcEditDeploymentProfile;
            btnCancel.AutoWidthInLayoutControl = true;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += BtnCancelClick;
            // 
            // btnSave
            // 
            resources.ApplyResources(btnSave, "btnSave");
            btnSave.StyleController = lcEditDeploymentProfile;
            btnSave.AutoWidthInLayoutControl = true;
            btnSave.Name = "btnSave";
            btnSave.Click += BtnSaveClick;
            // 
            // tcEditDeploymentProfile
            // 
            resources.ApplyResources(tcEditDeploymentProfile, "tcEditDeploymentProfile");
            tcEditDeploymentProfile.SelectedTabPage = tabGeneral;
            tcEditDeploymentProfile.Name = "tcEditDeploymentProfile";
            tcEditDeploymentProfile.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { tabGeneral, tabBehavior, tabAlerts, tabDownloads });
            // 
            // tabGeneral
            // 
            tabGeneral.Controls.Add(lcGeneral);
            tabGeneral.Name = "tabGeneral";
            resources.ApplyResources(tabGeneral, "tabGeneral");
            // 
            // lcGeneral
            // 
            resources.ApplyResources(lcGeneral, "lcGeneral");
            lcGeneral.AllowCustomization = false;
            lcGeneral.Controls.Add(txtName);
            lcGeneral.Controls.Add(cmbDetailLevel);
            lcGeneral.Controls.Add(lblDetailLevel);
            lcGeneral.Controls.Add(chkWakeOnLan);
            lcGeneral.Controls.Add(cmbDeploymentType);
            lcGeneral.Controls.Add(cmbCollection);
            lcGeneral.Controls.Add(txtDescription);
            lcGeneral.Controls.Add(lblInstructions);
            lcGeneral.Name = "lcGeneral";
            lcGeneral.Root = lcgGeneral;
            // 
            // txtName
            // 
            resources.ApplyResources(txtName, "txtName");
            txtName.StyleController = lcGeneral;
            txtName.MaxLength = 0;
            txtName.Name = "txtName";
            txtName.UseSystemPasswordChar = false;
            // 
            // cmbDetailLevel
            // 
            resources.ApplyResources(cmbDetailLevel, "cmbDetailLevel");
            cmbDetailLevel.StyleController = lcGeneral;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbDetailLevel.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbDetailLevel.Properties).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbDetailLevel.Properties.Buttons")))) });
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbDetailLevel.Properties).PopupSizeable = true;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbDetailLevel.Properties).TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbDetailLevel.Name = "cmbDetailLevel";
            // 
            // lblDetailLevel
            // 
            resources.ApplyResources(lblDetailLevel, "lblDetailLevel");
            lblDetailLevel.StyleController = lcGeneral;
            lblDetailLevel.Name = "lblDetailLevel";
            // 
            // chkWakeOnLan
            // 
            resources.ApplyResources(chkWakeOnLan, "chkWakeOnLan");
            chkWakeOnLan.StyleController = lcGeneral;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)chkWakeOnLan.Properties).AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkWakeOnLan.Properties)).Appearance.BackColor = System.Drawing.Color.Transparent;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkWakeOnLan.Properties)).Appearance.Options.UseBackColor = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkWakeOnLan.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkWakeOnLan.Properties).Caption = resources.GetString("chkWakeOnLan.Properties.Caption");
            chkWakeOnLan.Name = "chkWakeOnLan";
            chkWakeOnLan.AutoSizeInLayoutControl = true;
            chkWakeOnLan.CausesValidation = false;
            // 
            // cmbDeploymentType
            // 
            resources.ApplyResources(cmbDeploymentType, "cmbDeploymentType");
            cmbDeploymentType.StyleController = lcGeneral;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbDeploymentType.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbDeploymentType.Properties).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbDeploymentType.Properties.Buttons")))) });
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbDeploymentType.Properties).PopupSizeable = true;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbDeploymentType.Properties).TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbDeploymentType.Name = "cmbDeploymentType";
            // 
            // cmbCollection
            // 
            resources.ApplyResources(cmbCollection, "cmbCollection");
            cmbCollection.StyleController = lcGeneral;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbCollection.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbCollection.Properties).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbCollection.Properties.Buttons")))) });
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbCollection.Properties).PopupSizeable = true;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbCollection.Properties).TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbCollection.Name = "cmbCollection";
            // 
            // txtDescription
            // 
            resources.ApplyResources(txtDescription, "txtDescription");
            txtDescription.StyleController = lcGeneral;
            txtDescription.MaxLength = 0;
            txtDescription.Name = "txtDescription";
            txtDescription.UseSystemPasswordChar = false;
            // 
            // lblInstructions
            // 
            resources.ApplyResources(lblInstructions, "lblInstructions");
            lblInstructions.StyleController = lcGeneral;
            lblInstructions.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            lblInstructions.Name = "lblInstructions";
            // 
            // lcgGeneral
            // 
            resources.ApplyResources(lcgGeneral, "lcgGeneral");
            lcgGeneral.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            lcgGeneral.GroupBordersVisible = false;
            lcgGeneral.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciLblInstructions, emptySpaceItem2, lciTxtDescription, lciCmbCollection, lciCmbDeploymentType, lciChkWakeOnLan, lciLblDetailLevel, lciCmbDetailLevel, lciTxtName });
            lcgGeneral.Name = "lcgGeneral";
            lcgGeneral.Size = new System.Drawing.Size(768, 393);
            lcgGeneral.TextVisible = false;
            // 
            // lciLblInstructions
            // 
            lciLblInstructions.Control = lblInstructions;
            lciLblInstructions.Location = new System.Drawing.Point(0, 0);
            lciLblInstructions.Name = "lciLblInstructions";
            lciLblInstructions.Size = new System.Drawing.Size(748, 17);
            lciLblInstructions.TextSize = new System.Drawing.Size(0, 0);
            lciLblInstructions.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new System.Drawing.Point(0, 208);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new System.Drawing.Size(748, 165);
            emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciTxtDescription
            // 
            lciTxtDescription.Control = txtDescription;
            resources.ApplyResources(lciTxtDescription, "lciTxtDescription");
            lciTxtDescription.Location = new System.Drawing.Point(0, 51);
            lciTxtDescription.Name = "lciTxtDescription";
            lciTxtDescription.Size = new System.Drawing.Size(748, 24);
            lciTxtDescription.TextSize = new System.Drawing.Size(88, 13);
            // 
            // lciCmbCollection
            // 
            lciCmbCollection.Control = cmbCollection;
            resources.ApplyResources(lciCmbCollection, "lciCmbCollection");
            lciCmbCollection.Location = new System.Drawing.Point(0, 75);
            lciCmbCollection.Name = "lciCmbCollection";
            lciCmbCollection.Size = new System.Drawing.Size(748, 24);
            lciCmbCollection.TextSize = new System.Drawing.Size(88, 13);
            // 
            // lciCmbDeploymentType
            // 
            lciCmbDeploymentType.Control = cmbDeploymentType;
            resources.ApplyResources(lciCmbDeploymentType, "lciCmbDeploymentType");
            lciCmbDeploymentType.Location = new System.Drawing.Point(0, 99);
            lciCmbDeploymentType.Name = "lciCmbDeploymentType";
            lciCmbDeploymentType.Size = new System.Drawing.Size(748, 34);
            lciCmbDeploymentType.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 10, 0);
            lciCmbDeploymentType.TextSize = new System.Drawing.Size(88, 13);
            // 
            // lciChkWakeOnLan
            // 
            lciChkWakeOnLan.Control = chkWakeOnLan;
            lciChkWakeOnLan.Location = new System.Drawing.Point(0, 133);
            lciChkWakeOnLan.Name = "lciChkWakeOnLan";
            lciChkWakeOnLan.Size = new System.Drawing.Size(748, 24);
            lciChkWakeOnLan.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciChkWakeOnLan.TextSize = new System.Drawing.Size(0, 0);
            lciChkWakeOnLan.TextVisible = false;
            // 
            // lciLblDetailLevel
            // 
            lciLblDetailLevel.Control = lblDetailLevel;
            lciLblDetailLevel.Location = new System.Drawing.Point(0, 157);
            lciLblDetailLevel.Name = "lciLblDetailLevel";
            lciLblDetailLevel.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 12, 2);
            lciLblDetailLevel.Size = new System.Drawing.Size(748, 27);
            lciLblDetailLevel.TextSize = new System.Drawing.Size(0, 0);
            lciLblDetailLevel.TextVisible = false;
            // 
            // lciCmbDetailLevel
            // 
            lciCmbDetailLevel.Control = cmbDetailLevel;
            resources.ApplyResources(lciCmbDetailLevel, "lciCmbDetailLevel");
            lciCmbDetailLevel.Location = new System.Drawing.Point(0, 184);
            lciCmbDetailLevel.Name = "lciCmbDetailLevel";
            lciCmbDetailLevel.Size = new System.Drawing.Size(748, 24);
            lciCmbDetailLevel.TextSize = new System.Drawing.Size(88, 13);
            // 
            // lciTxtName
            // 
            lciTxtName.Control = txtName;
            resources.ApplyResources(lciTxtName, "lciTxtName");
            lciTxtName.Location = new System.Drawing.Point(0, 17);
            lciTxtName.Name = "lciTxtName";
            lciTxtName.Size = new System.Drawing.Size(748, 34);
            lciTxtName.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 10, 0);
            lciTxtName.TextSize = new System.Drawing.Size(88, 13);
            // 
            // tabBehavior
            // 
            tabBehavior.Controls.Add(lcBehavior);
            tabBehavior.Name = "tabBehavior";
            resources.ApplyResources(tabBehavior, "tabBehavior");
            // 
            // lcBehavior
            // 
            resources.ApplyResources(lcBehavior, "lcBehavior");
            lcBehavior.AllowCustomization = false;
            lcBehavior.Controls.Add(chkSuppressRestartWorkstations);
            lcBehavior.Controls.Add(chkSuppressRestartServers);
            lcBehavior.Controls.Add(lblSuppressRestart);
            lcBehavior.Controls.Add(chkRestartAfterDeadline);
            lcBehavior.Controls.Add(chkInstallAfterDeadline);
            lcBehavior.Controls.Add(lblAllowAtDeadline);
            lcBehavior.Controls.Add(cmbNotifications);
            lcBehavior.Controls.Add(lblNotifications);
            lcBehavior.Controls.Add(cmbUseUtc);
            lcBehavior.Controls.Add(lblUseUtc);
            lcBehavior.Controls.Add(lblBehavior);
            lcBehavior.Name = "lcBehavior";
            lcBehavior.Root = lcgBehavior;
            // 
            // chkSuppressRestartWorkstations
            // 
            resources.ApplyResources(chkSuppressRestartWorkstations, "chkSuppressRestartWorkstations");
            chkSuppressRestartWorkstations.StyleController = lcBehavior;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)chkSuppressRestartWorkstations.Properties).AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkSuppressRestartWorkstations.Properties)).Appearance.BackColor = System.Drawing.Color.Transparent;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkSuppressRestartWorkstations.Properties)).Appearance.Options.UseBackColor = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkSuppressRestartWorkstations.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkSuppressRestartWorkstations.Properties).Caption = resources.GetString("chkSuppressRestartWorkstations.Properties.Caption");
            chkSuppressRestartWorkstations.Name = "chkSuppressRestartWorkstations";
            chkSuppressRestartWorkstations.AutoSizeInLayoutControl = true;
            chkSuppressRestartWorkstations.CausesValidation = false;
            // 
            // chkSuppressRestartServers
            // 
            resources.ApplyResources(chkSuppressRestartServers, "chkSuppressRestartServers");
            chkSuppressRestartServers.StyleController = lcBehavior;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)chkSuppressRestartServers.Properties).AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkSuppressRestartServers.Properties)).Appearance.BackColor = System.Drawing.Color.Transparent;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkSuppressRestartServers.Properties)).Appearance.Options.UseBackColor = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkSuppressRestartServers.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkSuppressRestartServers.Properties).Caption = resources.GetString("chkSuppressRestartServers.Properties.Caption");
            chkSuppressRestartServers.Name = "chkSuppressRestartServers";
            chkSuppressRestartServers.AutoSizeInLayoutControl = true;
            chkSuppressRestartServers.CausesValidation = false;
            // 
            // lblSuppressRestart
            // 
            resources.ApplyResources(lblSuppressRestart, "lblSuppressRestart");
            lblSuppressRestart.StyleController = lcBehavior;
            lblSuppressRestart.Name = "lblSuppressRestart";
            // 
            // chkRestartAfterDeadline
            // 
            resources.ApplyResources(chkRestartAfterDeadline, "chkRestartAfterDeadline");
            chkRestartAfterDeadline.StyleController = lcBehavior;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)chkRestartAfterDeadline.Properties).AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkRestartAfterDeadline.Properties)).Appearance.BackColor = System.Drawing.Color.Transparent;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkRestartAfterDeadline.Properties)).Appearance.Options.UseBackColor = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkRestartAfterDeadline.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkRestartAfterDeadline.Properties).Caption = resources.GetString("chkRestartAfterDeadline.Properties.Caption");
            chkRestartAfterDeadline.Name = "chkRestartAfterDeadline";
            chkRestartAfterDeadline.AutoSizeInLayoutControl = true;
            chkRestartAfterDeadline.CausesValidation = false;
            // 
            // chkInstallAfterDeadline
            // 
            resources.ApplyResources(chkInstallAfterDeadline, "chkInstallAfterDeadline");
            chkInstallAfterDeadline.StyleController = lcBehavior;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)chkInstallAfterDeadline.Properties).AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkInstallAfterDeadline.Properties)).Appearance.BackColor = System.Drawing.Color.Transparent;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkInstallAfterDeadline.Properties)).Appearance.Options.UseBackColor = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkInstallAfterDeadline.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkInstallAfterDeadline.Properties).Caption = resources.GetString("chkInstallAfterDeadline.Properties.Caption");
            chkInstallAfterDeadline.Name = "chkInstallAfterDeadline";
            chkInstallAfterDeadline.AutoSizeInLayoutControl = true;
            chkInstallAfterDeadline.CausesValidation = false;
            // 
            // lblAllowAtDeadline
            // 
            resources.ApplyResources(lblAllowAtDeadline, "lblAllowAtDeadline");
            lblAllowAtDeadline.StyleController = lcBehavior;
            lblAllowAtDeadline.Name = "lblAllowAtDeadline";
            // 
            // cmbNotifications
            // 
            resources.ApplyResources(cmbNotifications, "cmbNotifications");
            cmbNotifications.StyleController = lcBehavior;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbNotifications.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbNotifications.Properties).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbNotifications.Properties.Buttons")))) });
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbNotifications.Properties).PopupSizeable = true;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbNotifications.Properties).TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbNotifications.Name = "cmbNotifications";
            // 
            // lblNotifications
            // 
            resources.ApplyResources(lblNotifications, "lblNotifications");
            lblNotifications.StyleController = lcBehavior;
            lblNotifications.Name = "lblNotifications";
            // 
            // cmbUseUtc
            // 
            resources.ApplyResources(cmbUseUtc, "cmbUseUtc");
            cmbUseUtc.StyleController = lcBehavior;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbUseUtc.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbUseUtc.Properties).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbUseUtc.Properties.Buttons")))) });
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbUseUtc.Properties).PopupSizeable = true;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbUseUtc.Properties).TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbUseUtc.Name = "cmbUseUtc";
            // 
            // lblUseUtc
            // 
            resources.ApplyResources(lblUseUtc, "lblUseUtc");
            lblUseUtc.StyleController = lcBehavior;
            lblUseUtc.Name = "lblUseUtc";
            // 
            // lblBehavior
            // 
            resources.ApplyResources(lblBehavior, "lblBehavior");
            lblBehavior.StyleController = lcBehavior;
            lblBehavior.Name = "lblBehavior";
            // 
            // lcgBehavior
            // 
            resources.ApplyResources(lcgBehavior, "lcgBehavior");
            lcgBehavior.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            lcgBehavior.GroupBordersVisible = false;
            lcgBehavior.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciLblBehavior, emptySpaceItem8, lciLblUseUtc, lciCmbUseUtc, lciLblNotifications, lciCmbNotifications, lciLblAllowAtDeadline, lciChkInstallAfterDeadline, lciChkRestartAfterDeadline, lciLblSuppressRestart, lciChkSuppressRestartServers, lciChkSuppressRestartWorkstations });
            lcgBehavior.Name = "lcgBehavior";
            lcgBehavior.Size = new System.Drawing.Size(767, 391);
            lcgBehavior.TextVisible = false;
            // 
            // lciLblBehavior
            // 
            lciLblBehavior.Control = lblBehavior;
            lciLblBehavior.Location = new System.Drawing.Point(0, 0);
            lciLblBehavior.Name = "lciLblBehavior";
            lciLblBehavior.Size = new System.Drawing.Size(747, 17);
            lciLblBehavior.TextSize = new System.Drawing.Size(0, 0);
            lciLblBehavior.TextVisible = false;
            // 
            // emptySpaceItem8
            // 
            emptySpaceItem8.AllowHotTrack = false;
            emptySpaceItem8.Location = new System.Drawing.Point(0, 269);
            emptySpaceItem8.Name = "emptySpaceItem8";
            emptySpaceItem8.Size = new System.Drawing.Size(747, 102);
            emptySpaceItem8.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciLblUseUtc
            // 
            lciLblUseUtc.Control = lblUseUtc;
            lciLblUseUtc.Location = new System.Drawing.Point(0, 17);
            lciLblUseUtc.Name = "lciLblUseUtc";
            lciLblUseUtc.Padding = new DevExpress.XtraLayout.Utils.Padding();
            lciLblUseUtc.Size = new System.Drawing.Size(747, 27);
            lciLblUseUtc.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 10, 0);
            lciLblUseUtc.TextVisible = false;
            // 
            // lciCmbUseUtc
            // 
            lciCmbUseUtc.Control = cmbUseUtc;
            resources.ApplyResources(lciCmbUseUtc, "lciCmbUseUtc");
            lciCmbUseUtc.Location = new System.Drawing.Point(0, 44);
            lciCmbUseUtc.Name = "lciCmbUseUtc";
            lciCmbUseUtc.Size = new System.Drawing.Size(747, 24);
            lciCmbUseUtc.TextSize = new System.Drawing.Size(73, 13);
            // 
            // lciLblNotifications
            // 
            lciLblNotifications.Control = lblNotifications;
            lciLblNotifications.Location = new System.Drawing.Point(0, 68);
            lciLblNotifications.Name = "lciLblNotifications";
            lciLblNotifications.Padding = new DevExpress.XtraLayout.Utils.Padding();
            lciLblNotifications.Size = new System.Drawing.Size(747, 27);
            lciLblNotifications.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 10, 0);
            lciLblNotifications.TextVisible = false;
            // 
            // lciCmbNotifications
            // 
            lciCmbNotifications.Control = cmbNotifications;
            resources.ApplyResources(lciCmbNotifications, "lciCmbNotifications");
            lciCmbNotifications.Location = new System.Drawing.Point(0, 95);
            lciCmbNotifications.Name = "lciCmbNotifications";
            lciCmbNotifications.Size = new System.Drawing.Size(747, 24);
            lciCmbNotifications.TextSize = new System.Drawing.Size(73, 13);
            // 
            // lciLblAllowAtDeadline
            // 
            lciLblAllowAtDeadline.Control = lblAllowAtDeadline;
            lciLblAllowAtDeadline.Location = new System.Drawing.Point(0, 119);
            lciLblAllowAtDeadline.Name = "lciLblAllowAtDeadline";
            lciLblAllowAtDeadline.Padding = new DevExpress.XtraLayout.Utils.Padding();
            lciLblAllowAtDeadline.Size = new System.Drawing.Size(747, 27);
            lciLblAllowAtDeadline.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 10, 0);
            lciLblAllowAtDeadline.TextVisible = false;
            // 
            // lciChkInstallAfterDeadline
            // 
            lciChkInstallAfterDeadline.Control = chkInstallAfterDeadline;
            lciChkInstallAfterDeadline.Location = new System.Drawing.Point(0, 146);
            lciChkInstallAfterDeadline.Name = "lciChkInstallAfterDeadline";
            lciChkInstallAfterDeadline.Size = new System.Drawing.Size(747, 24);
            lciChkInstallAfterDeadline.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciChkInstallAfterDeadline.TextSize = new System.Drawing.Size(0, 0);
            lciChkInstallAfterDeadline.TextVisible = false;
            // 
            // lciChkRestartAfterDeadline
            // 
            lciChkRestartAfterDeadline.Control = chkRestartAfterDeadline;
            lciChkRestartAfterDeadline.Location = new System.Drawing.Point(0, 170);
            lciChkRestartAfterDeadline.Name = "lciChkRestartAfterDeadline";
            lciChkRestartAfterDeadline.Size = new System.Drawing.Size(747, 24);
            lciChkRestartAfterDeadline.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciChkRestartAfterDeadline.TextSize = new System.Drawing.Size(0, 0);
            lciChkRestartAfterDeadline.TextVisible = false;
            // 
            // lciLblSuppressRestart
            // 
            lciLblSuppressRestart.Control = lblSuppressRestart;
            lciLblSuppressRestart.Location = new System.Drawing.Point(0, 194);
            lciLblSuppressRestart.Name = "lciLblSuppressRestart";
            lciLblSuppressRestart.Padding = new DevExpress.XtraLayout.Utils.Padding();
            lciLblSuppressRestart.Size = new System.Drawing.Size(747, 27);
            lciLblSuppressRestart.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 10, 0);
            lciLblSuppressRestart.TextVisible = false;
            // 
            // lciChkSuppressRestartServers
            // 
            lciChkSuppressRestartServers.Control = chkSuppressRestartServers;
            lciChkSuppressRestartServers.Location = new System.Drawing.Point(0, 221);
            lciChkSuppressRestartServers.Name = "lciChkSuppressRestartServers";
            lciChkSuppressRestartServers.Size = new System.Drawing.Size(747, 24);
            lciChkSuppressRestartServers.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciChkSuppressRestartServers.TextSize = new System.Drawing.Size(0, 0);
            lciChkSuppressRestartServers.TextVisible = false;
            // 
            // lciChkSuppressRestartWorkstations
            // 
            lciChkSuppressRestartWorkstations.Control = chkSuppressRestartWorkstations;
            lciChkSuppressRestartWorkstations.Location = new System.Drawing.Point(0, 245);
            lciChkSuppressRestartWorkstations.Name = "lciChkSuppressRestartWorkstations";
            lciChkSuppressRestartWorkstations.Size = new System.Drawing.Size(747, 24);
            lciChkSuppressRestartWorkstations.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciChkSuppressRestartWorkstations.TextSize = new System.Drawing.Size(0, 0);
            lciChkSuppressRestartWorkstations.TextVisible = false;
            // 
            // tabAlerts
            // 
            tabAlerts.Controls.Add(lcAlerts);
            tabAlerts.Name = "tabAlerts";
            resources.ApplyResources(tabAlerts, "tabAlerts");
            // 
            // lcAlerts
            // 
            resources.ApplyResources(lcAlerts, "lcAlerts");
            lcAlerts.AllowCustomization = false;
            lcAlerts.Controls.Add(chkOMAlertOnFailure);
            lcAlerts.Controls.Add(chkDisableOMAlerts);
            lcAlerts.Controls.Add(lblOMAlerts);
            lcAlerts.Controls.Add(lblPreDeadline);
            lcAlerts.Controls.Add(lblPostDeadline);
            lcAlerts.Controls.Add(cmbDeadlineUnits);
            lcAlerts.Controls.Add(numDeadlineTime);
            lcAlerts.Controls.Add(lblCompliance);
            lcAlerts.Controls.Add(numCompliance);
            lcAlerts.Controls.Add(chkGenerateCMAlert);
            lcAlerts.Controls.Add(lblCMAlerts);
            lcAlerts.Name = "lcAlerts";
            lcAlerts.Root = lcgAlerts;
            // 
            // chkOMAlertOnFailure
            // 
            resources.ApplyResources(chkOMAlertOnFailure, "chkOMAlertOnFailure");
            chkOMAlertOnFailure.StyleController = lcAlerts;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)chkOMAlertOnFailure.Properties).AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkOMAlertOnFailure.Properties)).Appearance.BackColor = System.Drawing.Color.Transparent;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkOMAlertOnFailure.Properties)).Appearance.Options.UseBackColor = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkOMAlertOnFailure.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkOMAlertOnFailure.Properties).Caption = resources.GetString("chkOMAlertOnFailure.Properties.Caption");
            chkOMAlertOnFailure.Name = "chkOMAlertOnFailure";
            chkOMAlertOnFailure.AutoSizeInLayoutControl = true;
            chkOMAlertOnFailure.CausesValidation = false;
            // 
            // chkDisableOMAlerts
            // 
            resources.ApplyResources(chkDisableOMAlerts, "chkDisableOMAlerts");
            chkDisableOMAlerts.StyleController = lcAlerts;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)chkDisableOMAlerts.Properties).AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkDisableOMAlerts.Properties)).Appearance.BackColor = System.Drawing.Color.Transparent;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkDisableOMAlerts.Properties)).Appearance.Options.UseBackColor = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkDisableOMAlerts.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkDisableOMAlerts.Properties).Caption = resources.GetString("chkDisableOMAlerts.Properties.Caption");
            chkDisableOMAlerts.Name = "chkDisableOMAlerts";
            chkDisableOMAlerts.AutoSizeInLayoutControl = true;
            chkDisableOMAlerts.CausesValidation = false;
            // 
            // lblOMAlerts
            // 
            resources.ApplyResources(lblOMAlerts, "lblOMAlerts");
            lblOMAlerts.StyleController = lcAlerts;
            lblOMAlerts.Name = "lblOMAlerts";
            // 
            // lblPreDeadline
            // 
            resources.ApplyResources(lblPreDeadline, "lblPreDeadline");
            lblPreDeadline.StyleController = lcAlerts;
            lblPreDeadline.Name = "lblPreDeadline";
            // 
            // lblPostDeadline
            // 
            resources.ApplyResources(lblPostDeadline, "lblPostDeadline");
            lblPostDeadline.StyleController = lcAlerts;
            lblPostDeadline.Name = "lblPostDeadline";
            // 
            // cmbDeadlineUnits
            // 
            resources.ApplyResources(cmbDeadlineUnits, "cmbDeadlineUnits");
            cmbDeadlineUnits.StyleController = lcAlerts;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbDeadlineUnits.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbDeadlineUnits.Properties).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbDeadlineUnits.Properties.Buttons")))) });
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbDeadlineUnits.Properties).PopupSizeable = true;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbDeadlineUnits.Properties).TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbDeadlineUnits.Name = "cmbDeadlineUnits";
            // 
            // numDeadlineTime
            // 
            resources.ApplyResources(numDeadlineTime, "numDeadlineTime");
            numDeadlineTime.StyleController = lcAlerts;
            ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)numDeadlineTime.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)numDeadlineTime.Properties).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("numDeadlineTime.Properties.Buttons")))) });
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(numDeadlineTime.Properties)).EditValueChangedDelay = 3000;
            numDeadlineTime.Properties.IsFloatValue = false;
            ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)numDeadlineTime.Properties).Mask.EditMask = resources.GetString("numDeadlineTime.Properties.Mask.EditMask");
            numDeadlineTime.Name = "numDeadlineTime";
            numDeadlineTime.Value = 1d;
            // 
            // lblCompliance
            // 
            resources.ApplyResources(lblCompliance, "lblCompliance");
            lblCompliance.Name = "lblCompliance";
            lblCompliance.StyleController = lcAlerts;
            // 
            // numCompliance
            // 
            resources.ApplyResources(numCompliance, "numCompliance");
            numCompliance.StyleController = lcAlerts;
            ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)numCompliance.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)numCompliance.Properties).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("numCompliance.Properties.Buttons")))) });
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(numCompliance.Properties)).EditValueChangedDelay = 3000;
            numCompliance.Properties.IsFloatValue = false;
            ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)numCompliance.Properties).Mask.EditMask = resources.GetString("numCompliance.Properties.Mask.EditMask");
            numCompliance.Name = "numCompliance";
            numCompliance.Value = 95d;
            // 
            // chkGenerateCMAlert
            // 
            resources.ApplyResources(chkGenerateCMAlert, "chkGenerateCMAlert");
            chkGenerateCMAlert.StyleController = lcAlerts;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)chkGenerateCMAlert.Properties).AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkGenerateCMAlert.Properties)).Appearance.BackColor = System.Drawing.Color.Transparent;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkGenerateCMAlert.Properties)).Appearance.Options.UseBackColor = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkGenerateCMAlert.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkGenerateCMAlert.Properties).Caption = resources.GetString("chkGenerateCMAlert.Properties.Caption");
            chkGenerateCMAlert.Name = "chkGenerateCMAlert";
            chkGenerateCMAlert.AutoSizeInLayoutControl = true;
            chkGenerateCMAlert.CausesValidation = false;
            // 
            // lblCMAlerts
            // 
            resources.ApplyResources(lblCMAlerts, "lblCMAlerts");
            lblCMAlerts.StyleController = lcAlerts;
            lblCMAlerts.Name = "lblCMAlerts";
            // 
            // lcgAlerts
            // 
            resources.ApplyResources(lcgAlerts, "lcgAlerts");
            lcgAlerts.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            lcgAlerts.GroupBordersVisible = false;
            lcgAlerts.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciLblCMAlerts, emptySpaceItem17, lciGenerateCMAlert, emptySpaceItem19, lciNumCompliance, lciLblCompliance, lciNumDeadlineTime, lciCmbDeadlineUnits, lciLblPostDeadline, lciLblPreDeadline, lciLblOMAlerts, lciChkDisableOMAlerts, lciChkOMAlertOnFailure });
            lcgAlerts.Name = "lcgAlerts";
            lcgAlerts.Size = new System.Drawing.Size(764, 391);
            lcgAlerts.TextVisible = false;
            // 
            // lciLblCMAlerts
            // 
            lciLblCMAlerts.Control = lblCMAlerts;
            lciLblCMAlerts.Location = new System.Drawing.Point(0, 0);
            lciLblCMAlerts.Name = "lciLblCMAlerts";
            lciLblCMAlerts.Size = new System.Drawing.Size(744, 17);
            lciLblCMAlerts.TextSize = new System.Drawing.Size(0, 0);
            lciLblCMAlerts.TextVisible = false;
            // 
            // emptySpaceItem17
            // 
            emptySpaceItem17.AllowHotTrack = false;
            emptySpaceItem17.Location = new System.Drawing.Point(0, 140);
            emptySpaceItem17.Name = "emptySpaceItem17";
            emptySpaceItem17.Size = new System.Drawing.Size(744, 231);
            emptySpaceItem17.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciGenerateCMAlert
            // 
            lciGenerateCMAlert.Control = chkGenerateCMAlert;
            lciGenerateCMAlert.Location = new System.Drawing.Point(0, 17);
            lciGenerateCMAlert.Name = "lciGenerateCMAlert";
            lciGenerateCMAlert.Size = new System.Drawing.Size(285, 24);
            lciGenerateCMAlert.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciGenerateCMAlert.TextSize = new System.Drawing.Size(0, 0);
            lciGenerateCMAlert.TextVisible = false;
            // 
            // emptySpaceItem19
            // 
            emptySpaceItem19.AllowHotTrack = false;
            emptySpaceItem19.Location = new System.Drawing.Point(434, 17);
            emptySpaceItem19.Name = "emptySpaceItem19";
            emptySpaceItem19.Size = new System.Drawing.Size(310, 48);
            emptySpaceItem19.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciNumCompliance
            // 
            lciNumCompliance.Control = numCompliance;
            lciNumCompliance.Location = new System.Drawing.Point(285, 17);
            lciNumCompliance.Name = "lciNumCompliance";
            lciNumCompliance.Size = new System.Drawing.Size(83, 24);
            lciNumCompliance.TextSize = new System.Drawing.Size(0, 0);
            lciNumCompliance.TextVisible = false;
            // 
            // lciLblCompliance
            // 
            lciLblCompliance.Control = lblCompliance;
            lciLblCompliance.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lciLblCompliance.Location = new System.Drawing.Point(368, 17);
            lciLblCompliance.Name = "lciLblCompliance";
            lciLblCompliance.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 4, 0);
            lciLblCompliance.Size = new System.Drawing.Size(66, 24);
            lciLblCompliance.TextSize = new System.Drawing.Size(0, 0);
            lciLblCompliance.TextVisible = false;
            // 
            // lciNumDeadlineTime
            // 
            lciNumDeadlineTime.Control = numDeadlineTime;
            lciNumDeadlineTime.Location = new System.Drawing.Point(40, 41);
            lciNumDeadlineTime.Name = "lciNumDeadlineTime";
            lciNumDeadlineTime.Size = new System.Drawing.Size(58, 24);
            lciNumDeadlineTime.TextSize = new System.Drawing.Size(0, 0);
            lciNumDeadlineTime.TextVisible = false;
            // 
            // lciCmbDeadlineUnits
            // 
            lciCmbDeadlineUnits.Control = cmbDeadlineUnits;
            lciCmbDeadlineUnits.Location = new System.Drawing.Point(98, 41);
            lciCmbDeadlineUnits.Name = "lciCmbDeadlineUnits";
            lciCmbDeadlineUnits.Size = new System.Drawing.Size(191, 24);
            lciCmbDeadlineUnits.TextSize = new System.Drawing.Size(0, 0);
            lciCmbDeadlineUnits.TextVisible = false;
            // 
            // lciLblPostDeadline
            // 
            lciLblPostDeadline.Control = lblPostDeadline;
            lciLblPostDeadline.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lciLblPostDeadline.Location = new System.Drawing.Point(289, 41);
            lciLblPostDeadline.Name = "lciLblPostDeadline";
            lciLblPostDeadline.Size = new System.Drawing.Size(145, 24);
            lciLblPostDeadline.TextSize = new System.Drawing.Size(0, 0);
            lciLblPostDeadline.TextVisible = false;
            // 
            // lciLblPreDeadline
            // 
            lciLblPreDeadline.Control = lblPreDeadline;
            lciLblPreDeadline.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            lciLblPreDeadline.Location = new System.Drawing.Point(0, 41);
            lciLblPreDeadline.Name = "lciLblPreDeadline";
            lciLblPreDeadline.Padding = new DevExpress.XtraLayout.Utils.Padding();
            lciLblPreDeadline.Size = new System.Drawing.Size(40, 24);
            lciLblPreDeadline.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciLblPreDeadline.TextSize = new System.Drawing.Size(0, 0);
            lciLblPreDeadline.TextVisible = false;
            // 
            // lciLblOMAlerts
            // 
            lciLblOMAlerts.Control = lblOMAlerts;
            lciLblOMAlerts.Location = new System.Drawing.Point(0, 65);
            lciLblOMAlerts.Name = "lciLblOMAlerts";
            lciLblOMAlerts.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 12, 2);
            lciLblOMAlerts.Size = new System.Drawing.Size(744, 27);
            lciLblOMAlerts.TextSize = new System.Drawing.Size(0, 0);
            lciLblOMAlerts.TextVisible = false;
            // 
            // lciChkDisableOMAlerts
            // 
            lciChkDisableOMAlerts.Control = chkDisableOMAlerts;
            lciChkDisableOMAlerts.Location = new System.Drawing.Point(0, 92);
            lciChkDisableOMAlerts.Name = "lciChkDisableOMAlerts";
            lciChkDisableOMAlerts.Size = new System.Drawing.Size(744, 24);
            lciChkDisableOMAlerts.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciChkDisableOMAlerts.TextSize = new System.Drawing.Size(0, 0);
            lciChkDisableOMAlerts.TextVisible = false;
            // 
            // lciChkOMAlertOnFailure
            // 
            lciChkOMAlertOnFailure.Control = chkOMAlertOnFailure;
            lciChkOMAlertOnFailure.Location = new System.Drawing.Point(0, 116);
            lciChkOMAlertOnFailure.Name = "lciChkOMAlertOnFailure";
            lciChkOMAlertOnFailure.Size = new System.Drawing.Size(744, 24);
            lciChkOMAlertOnFailure.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciChkOMAlertOnFailure.TextSize = new System.Drawing.Size(0, 0);
            lciChkOMAlertOnFailure.TextVisible = false;
            // 
            // tabDownloads
            // 
            tabDownloads.Controls.Add(lcDownloads);
            tabDownloads.Name = "tabDownloads";
            resources.ApplyResources(tabDownloads, "tabDownloads");
            // 
            // lcDownloads
            // 
            resources.ApplyResources(lcDownloads, "lcDownloads");
            lcDownloads.AllowCustomization = false;
            lcDownloads.Controls.Add(chkAllowMetered);
            lcDownloads.Controls.Add(chkDownloadFromMicrosoft);
            lcDownloads.Controls.Add(lblDownloadBehavior);
            lcDownloads.Controls.Add(cmbDeploymentOptionsDefault);
            lcDownloads.Controls.Add(lblBoundaryGroupUnavailable);
            lcDownloads.Controls.Add(cmbDeploymentOptions);
            lcDownloads.Controls.Add(lblBoundaryGroup);
            lcDownloads.Name = "lcDownloads";
            lcDownloads.Root = stLayoutControlGroup1;
            // 
            // chkAllowMetered
            // 
            resources.ApplyResources(chkAllowMetered, "chkAllowMetered");
            chkAllowMetered.StyleController = lcDownloads;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)chkAllowMetered.Properties).AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkAllowMetered.Properties)).Appearance.BackColor = System.Drawing.Color.Transparent;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkAllowMetered.Properties)).Appearance.Options.UseBackColor = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkAllowMetered.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkAllowMetered.Properties).Caption = resources.GetString("chkAllowMetered.Properties.Caption");
            chkAllowMetered.Name = "chkAllowMetered";
            chkAllowMetered.AutoSizeInLayoutControl = true;
            chkAllowMetered.CausesValidation = false;
            // 
            // chkDownloadFromMicrosoft
            // 
            resources.ApplyResources(chkDownloadFromMicrosoft, "chkDownloadFromMicrosoft");
            chkDownloadFromMicrosoft.StyleController = lcDownloads;
            ((DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)chkDownloadFromMicrosoft.Properties).AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkDownloadFromMicrosoft.Properties)).Appearance.BackColor = System.Drawing.Color.Transparent;
            ((DevExpress.XtraEditors.Repository.RepositoryItem)(chkDownloadFromMicrosoft.Properties)).Appearance.Options.UseBackColor = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkDownloadFromMicrosoft.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)chkDownloadFromMicrosoft.Properties).Caption = resources.GetString("chkDownloadFromMicrosoft.Properties.Caption");
            chkDownloadFromMicrosoft.Name = "chkDownloadFromMicrosoft";
            chkDownloadFromMicrosoft.AutoSizeInLayoutControl = true;
            chkDownloadFromMicrosoft.CausesValidation = false;
            // 
            // lblDownloadBehavior
            // 
            resources.ApplyResources(lblDownloadBehavior, "lblDownloadBehavior");
            lblDownloadBehavior.Name = "lblDownloadBehavior";
            lblDownloadBehavior.StyleController = lcDownloads;
            // 
            // cmbDeploymentOptionsDefault
            // 
            resources.ApplyResources(cmbDeploymentOptionsDefault, "cmbDeploymentOptionsDefault");
            cmbDeploymentOptionsDefault.StyleController = lcDownloads;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbDeploymentOptionsDefault.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbDeploymentOptionsDefault.Properties).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbDeploymentOptionsDefault.Properties.Buttons")))) });
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbDeploymentOptionsDefault.Properties).PopupSizeable = true;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbDeploymentOptionsDefault.Properties).TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbDeploymentOptionsDefault.Name = "cmbDeploymentOptionsDefault";
            // 
            // lblBoundaryGroupUnavailable
            // 
            resources.ApplyResources(lblBoundaryGroupUnavailable, "lblBoundaryGroupUnavailable");
            lblBoundaryGroupUnavailable.Name = "lblBoundaryGroupUnavailable";
            lblBoundaryGroupUnavailable.StyleController = lcDownloads;
            // 
            // cmbDeploymentOptions
            // 
            resources.ApplyResources(cmbDeploymentOptions, "cmbDeploymentOptions");
            cmbDeploymentOptions.StyleController = lcDownloads;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbDeploymentOptions.Properties).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbDeploymentOptions.Properties).Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbDeploymentOptions.Properties.Buttons")))) });
            ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit)cmbDeploymentOptions.Properties).PopupSizeable = true;
            ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)cmbDeploymentOptions.Properties).TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbDeploymentOptions.Name = "cmbDeploymentOptions";
            // 
            // lblBoundaryGroup
            // 
            resources.ApplyResources(lblBoundaryGroup, "lblBoundaryGroup");
            lblBoundaryGroup.Name = "lblBoundaryGroup";
            lblBoundaryGroup.StyleController = lcDownloads;
            // 
            // stLayoutControlGroup1
            // 
            resources.ApplyResources(stLayoutControlGroup1, "stLayoutControlGroup1");
            stLayoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            stLayoutControlGroup1.GroupBordersVisible = false;
            stLayoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciLblBoundaryGroup, emptySpaceItem23, lciCmbDeploymentOptions, lciLblBoundaryGroupUnavailable, lciCmbDeploymentOptionsDefault, lciLblDownloadBehavior, lciChkDownloadFromMicrosoft, lciChkAllowMetered });
            stLayoutControlGroup1.Name = "stLayoutControlGroup1";
            stLayoutControlGroup1.Size = new System.Drawing.Size(763, 391);
            stLayoutControlGroup1.TextVisible = false;
            // 
            // lciLblBoundaryGroup
            // 
            lciLblBoundaryGroup.Control = lblBoundaryGroup;
            lciLblBoundaryGroup.Location = new System.Drawing.Point(0, 0);
            lciLblBoundaryGroup.Name = "lciLblBoundaryGroup";
            lciLblBoundaryGroup.Size = new System.Drawing.Size(743, 17);
            lciLblBoundaryGroup.TextSize = new System.Drawing.Size(0, 0);
            lciLblBoundaryGroup.TextVisible = false;
            // 
            // emptySpaceItem23
            // 
            emptySpaceItem23.AllowHotTrack = false;
            emptySpaceItem23.Location = new System.Drawing.Point(0, 167);
            emptySpaceItem23.Name = "emptySpaceItem23";
            emptySpaceItem23.Size = new System.Drawing.Size(743, 204);
            emptySpaceItem23.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciCmbDeploymentOptions
            // 
            lciCmbDeploymentOptions.Control = cmbDeploymentOptions;
            resources.ApplyResources(lciCmbDeploymentOptions, "lciCmbDeploymentOptions");
            lciCmbDeploymentOptions.Location = new System.Drawing.Point(0, 17);
            lciCmbDeploymentOptions.Name = "lciCmbDeploymentOptions";
            lciCmbDeploymentOptions.Size = new System.Drawing.Size(743, 24);
            lciCmbDeploymentOptions.TextSize = new System.Drawing.Size(101, 13);
            // 
            // lciLblBoundaryGroupUnavailable
            // 
            lciLblBoundaryGroupUnavailable.Control = lblBoundaryGroupUnavailable;
            lciLblBoundaryGroupUnavailable.Location = new System.Drawing.Point(0, 41);
            lciLblBoundaryGroupUnavailable.Name = "lciLblBoundaryGroupUnavailable";
            lciLblBoundaryGroupUnavailable.Padding = new DevExpress.XtraLayout.Utils.Padding();
            lciLblBoundaryGroupUnavailable.Size = new System.Drawing.Size(743, 27);
            lciLblBoundaryGroupUnavailable.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 10, 0);
            lciLblBoundaryGroupUnavailable.TextVisible = false;
            // 
            // lciCmbDeploymentOptionsDefault
            // 
            lciCmbDeploymentOptionsDefault.Control = cmbDeploymentOptionsDefault;
            resources.ApplyResources(lciCmbDeploymentOptionsDefault, "lciCmbDeploymentOptionsDefault");
            lciCmbDeploymentOptionsDefault.Location = new System.Drawing.Point(0, 68);
            lciCmbDeploymentOptionsDefault.Name = "lciCmbDeploymentOptionsDefault";
            lciCmbDeploymentOptionsDefault.Size = new System.Drawing.Size(743, 24);
            lciCmbDeploymentOptionsDefault.TextSize = new System.Drawing.Size(101, 13);
            // 
            // lciLblDownloadBehavior
            // 
            lciLblDownloadBehavior.Control = lblDownloadBehavior;
            lciLblDownloadBehavior.Location = new System.Drawing.Point(0, 92);
            lciLblDownloadBehavior.Name = "lciLblDownloadBehavior";
            lciLblDownloadBehavior.Padding = new DevExpress.XtraLayout.Utils.Padding();
            lciLblDownloadBehavior.Size = new System.Drawing.Size(743, 27);
            lciLblDownloadBehavior.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 10, 0);
            lciLblDownloadBehavior.TextVisible = false;
            // 
            // lciChkDownloadFromMicrosoft
            // 
            lciChkDownloadFromMicrosoft.Control = chkDownloadFromMicrosoft;
            lciChkDownloadFromMicrosoft.Location = new System.Drawing.Point(0, 119);
            lciChkDownloadFromMicrosoft.Name = "lciChkDownloadFromMicrosoft";
            lciChkDownloadFromMicrosoft.Size = new System.Drawing.Size(743, 24);
            lciChkDownloadFromMicrosoft.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciChkDownloadFromMicrosoft.TextSize = new System.Drawing.Size(0, 0);
            lciChkDownloadFromMicrosoft.TextVisible = false;
            // 
            // lciChkAllowMetered
            // 
            lciChkAllowMetered.Control = chkAllowMetered;
            lciChkAllowMetered.Location = new System.Drawing.Point(0, 143);
            lciChkAllowMetered.Name = "lciChkAllowMetered";
            lciChkAllowMetered.Size = new System.Drawing.Size(743, 24);
            lciChkAllowMetered.Spacing = new DevExpress.XtraLayout.Utils.Padding(20, 0, 0, 0);
            lciChkAllowMetered.TextSize = new System.Drawing.Size(0, 0);
            lciChkAllowMetered.TextVisible = false;
            // 
            // Root
            // 
            resources.ApplyResources(Root, "Root");
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcTcEditDeploymentProfile, lcBtnSave, lcBtnCancel, emptySpaceItem1 });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(791, 469);
            Root.TextVisible = false;
            // 
            // lcTcEditDeploymentProfile
            // 
            lcTcEditDeploymentProfile.Control = tcEditDeploymentProfile;
            lcTcEditDeploymentProfile.Location = new System.Drawing.Point(0, 0);
            lcTcEditDeploymentProfile.Name = "lcTcEditDeploymentProfile";
            lcTcEditDeploymentProfile.Size = new System.Drawing.Size(771, 422);
            lcTcEditDeploymentProfile.TextSize = new System.Drawing.Size(0, 0);
            lcTcEditDeploymentProfile.TextVisible = false;
            // 
            // lcBtnSave
            // 
            lcBtnSave.Control = btnSave;
            lcBtnSave.Location = new System.Drawing.Point(613, 422);
            lcBtnSave.Name = "lcBtnSave";
            lcBtnSave.Size = new System.Drawing.Size(79, 27);
            lcBtnSave.TextSize = new System.Drawing.Size(0, 0);
            lcBtnSave.TextVisible = false;
            // 
            // lcBtnCancel
            // 
            lcBtnCancel.Control = btnCancel;
            lcBtnCancel.Location = new System.Drawing.Point(692, 422);
            lcBtnCancel.Name = "lcBtnCancel";
            lcBtnCancel.Size = new System.Drawing.Size(79, 27);
            lcBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            lcBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(0, 422);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(613, 27);
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // EditDeploymentProfile
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(lcEditDeploymentProfile);
            this.IconOptions.ShowIcon = false;
            Name = "EditDeploymentProfile";
            ((System.ComponentModel.ISupportInitialize)lcEditDeploymentProfile).EndInit();
            lcEditDeploymentProfile.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)tcEditDeploymentProfile).EndInit();
            tcEditDeploymentProfile.ResumeLayout(false);
            tabGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcGeneral).EndInit();
            lcGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)txtName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbDetailLevel.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkWakeOnLan.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbDeploymentType.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbCollection.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtDescription.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgGeneral).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblInstructions).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciTxtDescription).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbCollection).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbDeploymentType).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciChkWakeOnLan).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblDetailLevel).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbDetailLevel).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciTxtName).EndInit();
            tabBehavior.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcBehavior).EndInit();
            lcBehavior.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)chkSuppressRestartWorkstations.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkSuppressRestartServers.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkRestartAfterDeadline.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkInstallAfterDeadline.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbNotifications.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbUseUtc.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgBehavior).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblBehavior).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem8).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblUseUtc).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbUseUtc).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblNotifications).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbNotifications).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblAllowAtDeadline).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciChkInstallAfterDeadline).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciChkRestartAfterDeadline).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblSuppressRestart).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciChkSuppressRestartServers).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciChkSuppressRestartWorkstations).EndInit();
            tabAlerts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcAlerts).EndInit();
            lcAlerts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)chkOMAlertOnFailure.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableOMAlerts.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbDeadlineUnits.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)numDeadlineTime.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)numCompliance.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkGenerateCMAlert.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgAlerts).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblCMAlerts).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem17).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciGenerateCMAlert).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem19).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciNumCompliance).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblCompliance).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciNumDeadlineTime).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbDeadlineUnits).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblPostDeadline).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblPreDeadline).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblOMAlerts).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciChkDisableOMAlerts).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciChkOMAlertOnFailure).EndInit();
            tabDownloads.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcDownloads).EndInit();
            lcDownloads.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)chkAllowMetered.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkDownloadFromMicrosoft.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbDeploymentOptionsDefault.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbDeploymentOptions.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)stLayoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblBoundaryGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem23).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbDeploymentOptions).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblBoundaryGroupUnavailable).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCmbDeploymentOptionsDefault).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLblDownloadBehavior).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciChkDownloadFromMicrosoft).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciChkAllowMetered).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTcEditDeploymentProfile).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnSave).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnCancel).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
            ResumeLayout(false);

        }
    }
}
