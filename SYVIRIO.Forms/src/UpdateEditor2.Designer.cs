namespace SYVIRIO.Forms
{
    partial class UpdateEditor2
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateEditor2));
            editablePackageBindingSource = new System.Windows.Forms.BindingSource(components);
            prerequisitesBindingSource = new System.Windows.Forms.BindingSource(components);
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            tabControlUpdateEditor = new SYVIRIO.UserControls.STControls.STTabControl();
            pgUpdateBinary = new DevExpress.XtraTab.XtraTabPage();
            lcPgUpdateBinary = new SYVIRIO.UserControls.STControls.STLayoutControl();
            lblProgressDetails = new SYVIRIO.UserControls.STControls.STLabel();
            lblDownloadProgress = new SYVIRIO.UserControls.STControls.STLabel();
            lblBinaryPublishedMetadataOnly = new SYVIRIO.UserControls.STControls.STLabel();
            lblExampleSuccessPendingRebootReturnCodes = new SYVIRIO.UserControls.STControls.STLabel();
            txtSuccessPendingRebootReturnCodes = new SYVIRIO.UserControls.STControls.STTextBox();
            lblSuccessPendingRebootReturnCodes = new SYVIRIO.UserControls.STControls.STLabel();
            lblExampleSuccessReturnCodes = new SYVIRIO.UserControls.STControls.STLabel();
            txtSuccessReturnCodes = new SYVIRIO.UserControls.STControls.STTextBox();
            lblSuccessReturnCodes = new SYVIRIO.UserControls.STControls.STLabel();
            lblExampleMsi = new SYVIRIO.UserControls.STControls.STLabel();
            lblExampleExe = new SYVIRIO.UserControls.STControls.STLabel();
            lblCommandLine = new SYVIRIO.UserControls.STControls.STLabel();
            txtCommandLine = new SYVIRIO.UserControls.STControls.STTextBox();
            btnVerifyDownload = new SYVIRIO.UserControls.STControls.STSimpleButton();
            lblItemUniqueId = new SYVIRIO.UserControls.STControls.STLabel();
            lblFileLanguage = new SYVIRIO.UserControls.STControls.STLabel();
            lblFileDigest = new SYVIRIO.UserControls.STControls.STLabel();
            lblLastModified = new SYVIRIO.UserControls.STControls.STLabel();
            lblFileSize = new SYVIRIO.UserControls.STControls.STLabel();
            lblDownloadUrl = new SYVIRIO.UserControls.STControls.STLabel();
            layoutGroupPgUpdateBinary = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            layoutGroupUpdateBinaryControls = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcBtnVerifyDownload = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblDownloadProgress = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblBinaryPublishedMetadataOnly = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblItemUniqueId = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblFileDigest = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblFileLanguage = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblLastModified = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblFileSize = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblDownloadUrl = new DevExpress.XtraLayout.LayoutControlItem();
            lcTxtCommandLine = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblExampleExe = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblExampleMsi = new DevExpress.XtraLayout.LayoutControlItem();
            layoutGroupReturnCodes = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcLblExampleSuccessPendingRebootReturnCodes = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblExampleSuccessReturnCodes = new DevExpress.XtraLayout.LayoutControlItem();
            lcTxtSuccessReturnCodes = new DevExpress.XtraLayout.LayoutControlItem();
            lcTxtSuccessPendingRebootReturnCodes = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcLblSuccessPendingRebootReturnCodes = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblSuccessReturnCodes = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem15 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem20 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcLblProgressDetails = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblCommandLine = new DevExpress.XtraLayout.LayoutControlItem();
            pgDescription = new DevExpress.XtraTab.XtraTabPage();
            lcPgDescription = new SYVIRIO.UserControls.STControls.STLayoutControl();
            txtDescription = new DevExpress.XtraEditors.MemoEdit();
            txtTitle = new SYVIRIO.UserControls.STControls.STTextBox();
            cboLocalizedLanguage = new SYVIRIO.UserControls.STControls.STComboBox();
            btnLocalizedClear = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnLocalizedUndo = new SYVIRIO.UserControls.STControls.STSimpleButton();
            layoutGroupPgDescription = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            layoutGroupDescriptionControls = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcBtnLocalizedClear = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnLocalizedUndo = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcCboLocalizedLanguage = new DevExpress.XtraLayout.LayoutControlItem();
            lcTxtTitle = new DevExpress.XtraLayout.LayoutControlItem();
            lcTxtDescription = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            pgInformation = new DevExpress.XtraTab.XtraTabPage();
            lcPgInformation = new SYVIRIO.UserControls.STControls.STLayoutControl();
            chkExtraDescriptionInformation = new SYVIRIO.UserControls.STControls.STCheckBox();
            cboRebootBehavior = new SYVIRIO.UserControls.STControls.STComboBox();
            cboImpact = new SYVIRIO.UserControls.STControls.STComboBox();
            cboSeverity = new SYVIRIO.UserControls.STControls.STComboBox();
            txtSupportUrl = new SYVIRIO.UserControls.STControls.STTextBox();
            txtMoreInformationUrl = new SYVIRIO.UserControls.STControls.STTextBox();
            lblPackageCveIds = new SYVIRIO.UserControls.STControls.STLabel();
            lblPackageKbArticle = new SYVIRIO.UserControls.STControls.STLabel();
            lblPackageBulletinId = new SYVIRIO.UserControls.STControls.STLabel();
            lblPackageProduct = new SYVIRIO.UserControls.STControls.STLabel();
            lblPackageVendor = new SYVIRIO.UserControls.STControls.STLabel();
            lblPackageTitle = new SYVIRIO.UserControls.STControls.STLabel();
            lblPackageUniqueId = new SYVIRIO.UserControls.STControls.STLabel();
            layoutGroupPgInformation = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            layoutGroupInformationControls = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcCboRebootBehavior = new DevExpress.XtraLayout.LayoutControlItem();
            lcCboImpact = new DevExpress.XtraLayout.LayoutControlItem();
            lcCboSeverity = new DevExpress.XtraLayout.LayoutControlItem();
            lcTxtSupportUrl = new DevExpress.XtraLayout.LayoutControlItem();
            lcTxtMoreInformationUrl = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcLblPackageCveIds = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblPackageKbArticle = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblPackageBulletinId = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblPackageProduct = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblPackageVendor = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblPackageTitle = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblPackageUniqueId = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem16 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem17 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem18 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcChkExtraDescriptionInformation = new DevExpress.XtraLayout.LayoutControlItem();
            pgPrerequisites = new DevExpress.XtraTab.XtraTabPage();
            lcPgPrerequisites = new SYVIRIO.UserControls.STControls.STLayoutControl();
            txtPrereqSearchBox = new DevExpress.XtraEditors.SearchControl();
            listAvailablePrereqs = new System.Windows.Forms.ListView();
            titleColumn = new System.Windows.Forms.ColumnHeader();
            idColumn = new System.Windows.Forms.ColumnHeader();
            tvPrereqs = new SYVIRIO.UserControls.STControls.STBaseTreeView();
            lblPrereqs = new SYVIRIO.UserControls.STControls.STLabel();
            btnRemoveGroup = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnAddGroup = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnRemovePrerequisite = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnAddPrerequisite = new SYVIRIO.UserControls.STControls.STSimpleButton();
            lblAvailableDetectoids = new SYVIRIO.UserControls.STControls.STLabel();
            layoutGroupPgPrerequisites = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            layoutGroupPrerequisitesControl = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcTvPrereqs = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblPrereqs = new DevExpress.XtraLayout.LayoutControlItem();
            lcListAvailablePrereqs = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnAddPrerequisite = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnRemovePrerequisite = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblAvailableDetectoids = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcTxtPrereqSearchBox = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnAddGroup = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnRemoveGroup = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem19 = new DevExpress.XtraLayout.EmptySpaceItem();
            pgSuperseded = new DevExpress.XtraTab.XtraTabPage();
            lcPgSuperseded = new SYVIRIO.UserControls.STControls.STLayoutControl();
            lblSupsersededUpdates = new SYVIRIO.UserControls.STControls.STLabel();
            lvSupersededUpdates = new System.Windows.Forms.ListView();
            columnSupersededTitle = new System.Windows.Forms.ColumnHeader();
            columnSupersededId = new System.Windows.Forms.ColumnHeader();
            btnRemoveSelectedUpdates = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnAddSelectedUpdates = new SYVIRIO.UserControls.STControls.STSimpleButton();
            txtSupersededSearch = new DevExpress.XtraEditors.SearchControl();
            lblAvailableUpdates = new SYVIRIO.UserControls.STControls.STLabel();
            lvAvailableUpdates = new System.Windows.Forms.ListView();
            columnAvailableTitle = new System.Windows.Forms.ColumnHeader();
            columnAvailableId = new System.Windows.Forms.ColumnHeader();
            layoutGroupPgSuperseded = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            layoutGroupSupersededControls = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcLvSupersededUpdates = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblSupsersededUpdates = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem13 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcBtnRemoveSelectedUpdates = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnAddSelectedUpdates = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblAvailableUpdates = new DevExpress.XtraLayout.LayoutControlItem();
            lcLvAvailableUpdates = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem12 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcTxtSupersededSearch = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem14 = new DevExpress.XtraLayout.EmptySpaceItem();
            pgInstallable = new DevExpress.XtraTab.XtraTabPage();
            lcPgInstallable = new SYVIRIO.UserControls.STControls.STLayoutControl();
            editorInstallableRules = new SYVIRIO.UserControls.XmlEditor();
            layoutGroupPgInstallable = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            layoutGroupInstallableControls = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcEditorInstallableRules = new DevExpress.XtraLayout.LayoutControlItem();
            pgInstalled = new DevExpress.XtraTab.XtraTabPage();
            lcPgInstalled = new SYVIRIO.UserControls.STControls.STLayoutControl();
            editorInstalledRules = new SYVIRIO.UserControls.XmlEditor();
            layoutGroupPgInstalled = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            layoutGroupInstalledControls = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcEditorInstalledRules = new DevExpress.XtraLayout.LayoutControlItem();
            pgCustomScript = new DevExpress.XtraTab.XtraTabPage();
            lcPgCustomScript = new SYVIRIO.UserControls.STControls.STLayoutControl();
            lblCustomScriptWarning = new SYVIRIO.UserControls.STControls.STLabel();
            tabCustomScript = new SYVIRIO.UserControls.STControls.STTabControl();
            pgPreInstall = new DevExpress.XtraTab.XtraTabPage();
            lcPreInstall = new SYVIRIO.UserControls.STControls.STLayoutControl();
            preInstallEditor = new InstallScriptEditor();
            layoutGroupPreInstall = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcPreInstallEditor = new DevExpress.XtraLayout.LayoutControlItem();
            pgPostInstall = new DevExpress.XtraTab.XtraTabPage();
            lcPostInstall = new SYVIRIO.UserControls.STControls.STLayoutControl();
            postInstallEditor = new InstallScriptEditor();
            layoutGroupPostInstall = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcPostInstallEditor = new DevExpress.XtraLayout.LayoutControlItem();
            pgCustomFiles = new DevExpress.XtraTab.XtraTabPage();
            lcCustomFiles = new SYVIRIO.UserControls.STControls.STLayoutControl();
            fileListEditor = new FileListEditor();
            layoutGroupCustomFiles = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcFileListEditor = new DevExpress.XtraLayout.LayoutControlItem();
            layoutGroupPgCustomScript = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcTabCustomScript = new DevExpress.XtraLayout.LayoutControlItem();
            lcLblCustomScriptWarning = new DevExpress.XtraLayout.LayoutControlItem();
            lcUpdateEditor = new SYVIRIO.UserControls.STControls.STLayoutControl();
            btnOpen1 = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnSave1 = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
            btnPublish = new SYVIRIO.UserControls.STControls.STSimpleButton();
            layoutGroupEditor = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            lcBtnPublish = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnSave = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnOpen = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem21 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            lcBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)editablePackageBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)prerequisitesBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tabControlUpdateEditor).BeginInit();
            tabControlUpdateEditor.SuspendLayout();
            pgUpdateBinary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcPgUpdateBinary).BeginInit();
            lcPgUpdateBinary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtSuccessPendingRebootReturnCodes.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtSuccessReturnCodes.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtCommandLine.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgUpdateBinary).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupUpdateBinaryControls).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnVerifyDownload).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblDownloadProgress).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblBinaryPublishedMetadataOnly).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblItemUniqueId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblFileDigest).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblFileLanguage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblLastModified).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblFileSize).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblDownloadUrl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtCommandLine).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblExampleExe).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblExampleMsi).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupReturnCodes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblExampleSuccessPendingRebootReturnCodes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblExampleSuccessReturnCodes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtSuccessReturnCodes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtSuccessPendingRebootReturnCodes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblSuccessPendingRebootReturnCodes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblSuccessReturnCodes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem11).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem15).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem20).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblProgressDetails).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblCommandLine).BeginInit();
            pgDescription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcPgDescription).BeginInit();
            lcPgDescription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtDescription.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtTitle.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cboLocalizedLanguage.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgDescription).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupDescriptionControls).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnLocalizedClear).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnLocalizedUndo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcCboLocalizedLanguage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtTitle).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtDescription).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).BeginInit();
            pgInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcPgInformation).BeginInit();
            lcPgInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)chkExtraDescriptionInformation.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cboRebootBehavior.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cboImpact.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cboSeverity.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtSupportUrl.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtMoreInformationUrl.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgInformation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupInformationControls).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem8).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcCboRebootBehavior).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcCboImpact).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcCboSeverity).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtSupportUrl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtMoreInformationUrl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageCveIds).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageKbArticle).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageBulletinId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageProduct).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageVendor).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageTitle).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageUniqueId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem16).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem17).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem18).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcChkExtraDescriptionInformation).BeginInit();
            pgPrerequisites.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcPgPrerequisites).BeginInit();
            lcPgPrerequisites.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtPrereqSearchBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgPrerequisites).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPrerequisitesControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTvPrereqs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPrereqs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcListAvailablePrereqs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnAddPrerequisite).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnRemovePrerequisite).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblAvailableDetectoids).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem10).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtPrereqSearchBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnAddGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnRemoveGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem9).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem19).BeginInit();
            pgSuperseded.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcPgSuperseded).BeginInit();
            lcPgSuperseded.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtSupersededSearch.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgSuperseded).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupSupersededControls).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLvSupersededUpdates).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblSupsersededUpdates).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem13).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnRemoveSelectedUpdates).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnAddSelectedUpdates).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblAvailableUpdates).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLvAvailableUpdates).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem12).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtSupersededSearch).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem14).BeginInit();
            pgInstallable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcPgInstallable).BeginInit();
            lcPgInstallable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgInstallable).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupInstallableControls).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcEditorInstallableRules).BeginInit();
            pgInstalled.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcPgInstalled).BeginInit();
            lcPgInstalled.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgInstalled).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupInstalledControls).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcEditorInstalledRules).BeginInit();
            pgCustomScript.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcPgCustomScript).BeginInit();
            lcPgCustomScript.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)tabCustomScript).BeginInit();
            tabCustomScript.SuspendLayout();
            pgPreInstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcPreInstall).BeginInit();
            lcPreInstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPreInstall).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcPreInstallEditor).BeginInit();
            pgPostInstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcPostInstall).BeginInit();
            lcPostInstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPostInstall).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcPostInstallEditor).BeginInit();
            pgCustomFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lcCustomFiles).BeginInit();
            lcCustomFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutGroupCustomFiles).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcFileListEditor).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgCustomScript).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcTabCustomScript).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcLblCustomScriptWarning).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcUpdateEditor).BeginInit();
            lcUpdateEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutGroupEditor).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnPublish).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnSave).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnOpen).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem21).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnCancel).BeginInit();
            SuspendLayout();
            // 
            // editablePackageBindingSource
            // 
            editablePackageBindingSource.DataSource = typeof(EditablePackage);
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // tabControlUpdateEditor
            // 
            resources.ApplyResources(tabControlUpdateEditor, "tabControlUpdateEditor");
            tabControlUpdateEditor.MaxTabPageWidth = 300;
            tabControlUpdateEditor.Name = "tabControlUpdateEditor";
            tabControlUpdateEditor.SelectedTabPage = pgUpdateBinary;
            tabControlUpdateEditor.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { pgUpdateBinary, pgDescription, pgInformation, pgPrerequisites, pgSuperseded, pgInstallable, pgInstalled, pgCustomScript });
            tabControlUpdateEditor.SelectedPageChanged += SelectedPageChanged;
            // 
            // pgUpdateBinary
            // 
            pgUpdateBinary.Appearance.Header.Options.UseTextOptions = true;
            pgUpdateBinary.Appearance.Header.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
            pgUpdateBinary.Controls.Add(lcPgUpdateBinary);
            pgUpdateBinary.MaxTabPageWidth = 300;
            pgUpdateBinary.Name = "pgUpdateBinary";
            resources.ApplyResources(pgUpdateBinary, "pgUpdateBinary");
            // 
            // lcPgUpdateBinary
            // 
            lcPgUpdateBinary.AllowCustomization = false;
            lcPgUpdateBinary.Controls.Add(lblProgressDetails);
            lcPgUpdateBinary.Controls.Add(lblDownloadProgress);
            lcPgUpdateBinary.Controls.Add(lblBinaryPublishedMetadataOnly);
            lcPgUpdateBinary.Controls.Add(lblExampleSuccessPendingRebootReturnCodes);
            lcPgUpdateBinary.Controls.Add(txtSuccessPendingRebootReturnCodes);
            lcPgUpdateBinary.Controls.Add(lblSuccessPendingRebootReturnCodes);
            lcPgUpdateBinary.Controls.Add(lblExampleSuccessReturnCodes);
            lcPgUpdateBinary.Controls.Add(txtSuccessReturnCodes);
            lcPgUpdateBinary.Controls.Add(lblSuccessReturnCodes);
            lcPgUpdateBinary.Controls.Add(lblExampleMsi);
            lcPgUpdateBinary.Controls.Add(lblExampleExe);
            lcPgUpdateBinary.Controls.Add(lblCommandLine);
            lcPgUpdateBinary.Controls.Add(txtCommandLine);
            lcPgUpdateBinary.Controls.Add(btnVerifyDownload);
            lcPgUpdateBinary.Controls.Add(lblItemUniqueId);
            lcPgUpdateBinary.Controls.Add(lblFileLanguage);
            lcPgUpdateBinary.Controls.Add(lblFileDigest);
            lcPgUpdateBinary.Controls.Add(lblLastModified);
            lcPgUpdateBinary.Controls.Add(lblFileSize);
            lcPgUpdateBinary.Controls.Add(lblDownloadUrl);
            resources.ApplyResources(lcPgUpdateBinary, "lcPgUpdateBinary");
            lcPgUpdateBinary.Name = "lcPgUpdateBinary";
            lcPgUpdateBinary.OptionsView.UseDefaultDragAndDropRendering = false;
            lcPgUpdateBinary.Root = layoutGroupPgUpdateBinary;
            // 
            // lblProgressDetails
            // 
            resources.ApplyResources(lblProgressDetails, "lblProgressDetails");
            lblProgressDetails.Name = "lblProgressDetails";
            lblProgressDetails.StyleController = lcPgUpdateBinary;
            // 
            // lblDownloadProgress
            // 
            resources.ApplyResources(lblDownloadProgress, "lblDownloadProgress");
            lblDownloadProgress.Name = "lblDownloadProgress";
            lblDownloadProgress.StyleController = lcPgUpdateBinary;
            // 
            // lblBinaryPublishedMetadataOnly
            // 
            resources.ApplyResources(lblBinaryPublishedMetadataOnly, "lblBinaryPublishedMetadataOnly");
            lblBinaryPublishedMetadataOnly.Name = "lblBinaryPublishedMetadataOnly";
            lblBinaryPublishedMetadataOnly.StyleController = lcPgUpdateBinary;
            // 
            // lblExampleSuccessPendingRebootReturnCodes
            // 
            resources.ApplyResources(lblExampleSuccessPendingRebootReturnCodes, "lblExampleSuccessPendingRebootReturnCodes");
            lblExampleSuccessPendingRebootReturnCodes.Name = "lblExampleSuccessPendingRebootReturnCodes";
            lblExampleSuccessPendingRebootReturnCodes.StyleController = lcPgUpdateBinary;
            // 
            // txtSuccessPendingRebootReturnCodes
            // 
            resources.ApplyResources(txtSuccessPendingRebootReturnCodes, "txtSuccessPendingRebootReturnCodes");
            txtSuccessPendingRebootReturnCodes.MaxLength = 200;
            txtSuccessPendingRebootReturnCodes.Name = "txtSuccessPendingRebootReturnCodes";
            txtSuccessPendingRebootReturnCodes.Properties.MaxLength = 200;
            txtSuccessPendingRebootReturnCodes.StyleController = lcPgUpdateBinary;
            txtSuccessPendingRebootReturnCodes.UseSystemPasswordChar = false;
            txtSuccessPendingRebootReturnCodes.TextChanged += OnReturnCodesTextChanged;
            // 
            // lblSuccessPendingRebootReturnCodes
            // 
            resources.ApplyResources(lblSuccessPendingRebootReturnCodes, "lblSuccessPendingRebootReturnCodes");
            lblSuccessPendingRebootReturnCodes.Name = "lblSuccessPendingRebootReturnCodes";
            lblSuccessPendingRebootReturnCodes.StyleController = lcPgUpdateBinary;
            // 
            // lblExampleSuccessReturnCodes
            // 
            resources.ApplyResources(lblExampleSuccessReturnCodes, "lblExampleSuccessReturnCodes");
            lblExampleSuccessReturnCodes.Name = "lblExampleSuccessReturnCodes";
            lblExampleSuccessReturnCodes.StyleController = lcPgUpdateBinary;
            // 
            // txtSuccessReturnCodes
            // 
            resources.ApplyResources(txtSuccessReturnCodes, "txtSuccessReturnCodes");
            txtSuccessReturnCodes.MaxLength = 200;
            txtSuccessReturnCodes.Name = "txtSuccessReturnCodes";
            txtSuccessReturnCodes.Properties.MaxLength = 200;
            txtSuccessReturnCodes.StyleController = lcPgUpdateBinary;
            txtSuccessReturnCodes.UseSystemPasswordChar = false;
            txtSuccessReturnCodes.TextChanged += OnReturnCodesTextChanged;
            // 
            // lblSuccessReturnCodes
            // 
            resources.ApplyResources(lblSuccessReturnCodes, "lblSuccessReturnCodes");
            lblSuccessReturnCodes.Name = "lblSuccessReturnCodes";
            lblSuccessReturnCodes.StyleController = lcPgUpdateBinary;
            // 
            // lblExampleMsi
            // 
            resources.ApplyResources(lblExampleMsi, "lblExampleMsi");
            lblExampleMsi.Name = "lblExampleMsi";
            lblExampleMsi.StyleController = lcPgUpdateBinary;
            // 
            // lblExampleExe
            // 
            resources.ApplyResources(lblExampleExe, "lblExampleExe");
            lblExampleExe.Name = "lblExampleExe";
            lblExampleExe.StyleController = lcPgUpdateBinary;
            // 
            // lblCommandLine
            // 
            resources.ApplyResources(lblCommandLine, "lblCommandLine");
            lblCommandLine.Name = "lblCommandLine";
            lblCommandLine.StyleController = lcPgUpdateBinary;
            // 
            // txtCommandLine
            // 
            txtCommandLine.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "CommandLine", true));
            resources.ApplyResources(txtCommandLine, "txtCommandLine");
            txtCommandLine.MaxLength = 200;
            txtCommandLine.Name = "txtCommandLine";
            txtCommandLine.Properties.MaxLength = 200;
            txtCommandLine.StyleController = lcPgUpdateBinary;
            txtCommandLine.UseSystemPasswordChar = false;
            txtCommandLine.TextChanged += SetDirty;
            // 
            // btnVerifyDownload
            // 
            btnVerifyDownload.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnVerifyDownload, "btnVerifyDownload");
            btnVerifyDownload.Name = "btnVerifyDownload";
            btnVerifyDownload.StyleController = lcPgUpdateBinary;
            btnVerifyDownload.Click += OnVerifyDownloadClick;
            // 
            // lblItemUniqueId
            // 
            resources.ApplyResources(lblItemUniqueId, "lblItemUniqueId");
            lblItemUniqueId.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "InstallableItemUniqueId", true));
            lblItemUniqueId.Name = "lblItemUniqueId";
            lblItemUniqueId.StyleController = lcPgUpdateBinary;
            // 
            // lblFileLanguage
            // 
            resources.ApplyResources(lblFileLanguage, "lblFileLanguage");
            lblFileLanguage.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "InstallableItemLanguage", true));
            lblFileLanguage.Name = "lblFileLanguage";
            lblFileLanguage.StyleController = lcPgUpdateBinary;
            // 
            // lblFileDigest
            // 
            resources.ApplyResources(lblFileDigest, "lblFileDigest");
            lblFileDigest.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "OriginFileDigest", true));
            lblFileDigest.Name = "lblFileDigest";
            lblFileDigest.StyleController = lcPgUpdateBinary;
            // 
            // lblLastModified
            // 
            resources.ApplyResources(lblLastModified, "lblLastModified");
            lblLastModified.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "OriginFileModified", true));
            lblLastModified.Name = "lblLastModified";
            lblLastModified.StyleController = lcPgUpdateBinary;
            // 
            // lblFileSize
            // 
            resources.ApplyResources(lblFileSize, "lblFileSize");
            lblFileSize.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "OriginFileSize", true));
            lblFileSize.Name = "lblFileSize";
            lblFileSize.StyleController = lcPgUpdateBinary;
            // 
            // lblDownloadUrl
            // 
            resources.ApplyResources(lblDownloadUrl, "lblDownloadUrl");
            lblDownloadUrl.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "OriginFileSite", true));
            lblDownloadUrl.Name = "lblDownloadUrl";
            lblDownloadUrl.StyleController = lcPgUpdateBinary;
            // 
            // layoutGroupPgUpdateBinary
            // 
            resources.ApplyResources(layoutGroupPgUpdateBinary, "layoutGroupPgUpdateBinary");
            layoutGroupPgUpdateBinary.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupPgUpdateBinary.GroupBordersVisible = false;
            layoutGroupPgUpdateBinary.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutGroupUpdateBinaryControls });
            layoutGroupPgUpdateBinary.Name = "layoutGroupPgUpdateBinary";
            layoutGroupPgUpdateBinary.Size = new System.Drawing.Size(602, 501);
            layoutGroupPgUpdateBinary.TextVisible = false;
            // 
            // layoutGroupUpdateBinaryControls
            // 
            resources.ApplyResources(layoutGroupUpdateBinaryControls, "layoutGroupUpdateBinaryControls");
            layoutGroupUpdateBinaryControls.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            layoutGroupUpdateBinaryControls.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcBtnVerifyDownload, lcLblDownloadProgress, lcLblBinaryPublishedMetadataOnly, lcLblItemUniqueId, lcLblFileDigest, lcLblFileLanguage, lcLblLastModified, lcLblFileSize, lcLblDownloadUrl, lcTxtCommandLine, lcLblExampleExe, lcLblExampleMsi, layoutGroupReturnCodes, emptySpaceItem3, emptySpaceItem15, emptySpaceItem20, lcLblProgressDetails, lcLblCommandLine });
            layoutGroupUpdateBinaryControls.Location = new System.Drawing.Point(0, 0);
            layoutGroupUpdateBinaryControls.Name = "layoutGroupUpdateBinaryControls";
            layoutGroupUpdateBinaryControls.Size = new System.Drawing.Size(582, 481);
            // 
            // lcBtnVerifyDownload
            // 
            lcBtnVerifyDownload.Control = btnVerifyDownload;
            resources.ApplyResources(lcBtnVerifyDownload, "lcBtnVerifyDownload");
            lcBtnVerifyDownload.Location = new System.Drawing.Point(0, 222);
            lcBtnVerifyDownload.Name = "lcBtnVerifyDownload";
            lcBtnVerifyDownload.Size = new System.Drawing.Size(88, 34);
            lcBtnVerifyDownload.TextSize = new System.Drawing.Size(0, 0);
            lcBtnVerifyDownload.TextVisible = false;
            lcBtnVerifyDownload.TrimClientAreaToControl = false;
            // 
            // lcLblDownloadProgress
            // 
            lcLblDownloadProgress.Control = lblDownloadProgress;
            resources.ApplyResources(lcLblDownloadProgress, "lcLblDownloadProgress");
            lcLblDownloadProgress.Location = new System.Drawing.Point(88, 222);
            lcLblDownloadProgress.Name = "lcLblDownloadProgress";
            lcLblDownloadProgress.Size = new System.Drawing.Size(129, 17);
            lcLblDownloadProgress.TextSize = new System.Drawing.Size(0, 0);
            lcLblDownloadProgress.TextVisible = false;
            lcLblDownloadProgress.TrimClientAreaToControl = false;
            // 
            // lcLblBinaryPublishedMetadataOnly
            // 
            lcLblBinaryPublishedMetadataOnly.Control = lblBinaryPublishedMetadataOnly;
            lcLblBinaryPublishedMetadataOnly.Location = new System.Drawing.Point(350, 0);
            lcLblBinaryPublishedMetadataOnly.Name = "lcLblBinaryPublishedMetadataOnly";
            lcLblBinaryPublishedMetadataOnly.Size = new System.Drawing.Size(208, 212);
            lcLblBinaryPublishedMetadataOnly.TextSize = new System.Drawing.Size(0, 0);
            lcLblBinaryPublishedMetadataOnly.TextVisible = false;
            // 
            // lcLblItemUniqueId
            // 
            lcLblItemUniqueId.Control = lblItemUniqueId;
            lcLblItemUniqueId.Location = new System.Drawing.Point(0, 85);
            lcLblItemUniqueId.Name = "lcLblItemUniqueId";
            lcLblItemUniqueId.Size = new System.Drawing.Size(350, 127);
            resources.ApplyResources(lcLblItemUniqueId, "lcLblItemUniqueId");
            lcLblItemUniqueId.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lcLblFileDigest
            // 
            lcLblFileDigest.Control = lblFileDigest;
            lcLblFileDigest.Location = new System.Drawing.Point(0, 51);
            lcLblFileDigest.Name = "lcLblFileDigest";
            lcLblFileDigest.Size = new System.Drawing.Size(350, 17);
            resources.ApplyResources(lcLblFileDigest, "lcLblFileDigest");
            lcLblFileDigest.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lcLblFileLanguage
            // 
            lcLblFileLanguage.Control = lblFileLanguage;
            lcLblFileLanguage.Location = new System.Drawing.Point(0, 68);
            lcLblFileLanguage.Name = "lcLblFileLanguage";
            lcLblFileLanguage.Size = new System.Drawing.Size(350, 17);
            resources.ApplyResources(lcLblFileLanguage, "lcLblFileLanguage");
            lcLblFileLanguage.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lcLblLastModified
            // 
            lcLblLastModified.Control = lblLastModified;
            lcLblLastModified.Location = new System.Drawing.Point(0, 34);
            lcLblLastModified.Name = "lcLblLastModified";
            lcLblLastModified.Size = new System.Drawing.Size(350, 17);
            resources.ApplyResources(lcLblLastModified, "lcLblLastModified");
            lcLblLastModified.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lcLblFileSize
            // 
            lcLblFileSize.Control = lblFileSize;
            lcLblFileSize.Location = new System.Drawing.Point(0, 17);
            lcLblFileSize.Name = "lcLblFileSize";
            lcLblFileSize.Size = new System.Drawing.Size(350, 17);
            resources.ApplyResources(lcLblFileSize, "lcLblFileSize");
            lcLblFileSize.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lcLblDownloadUrl
            // 
            lcLblDownloadUrl.Control = lblDownloadUrl;
            lcLblDownloadUrl.Location = new System.Drawing.Point(0, 0);
            lcLblDownloadUrl.Name = "lcLblDownloadUrl";
            lcLblDownloadUrl.Size = new System.Drawing.Size(350, 17);
            resources.ApplyResources(lcLblDownloadUrl, "lcLblDownloadUrl");
            lcLblDownloadUrl.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lcTxtCommandLine
            // 
            lcTxtCommandLine.Control = txtCommandLine;
            lcTxtCommandLine.Location = new System.Drawing.Point(204, 266);
            lcTxtCommandLine.Name = "lcTxtCommandLine";
            lcTxtCommandLine.Size = new System.Drawing.Size(354, 24);
            resources.ApplyResources(lcTxtCommandLine, "lcTxtCommandLine");
            lcTxtCommandLine.TextSize = new System.Drawing.Size(0, 0);
            lcTxtCommandLine.TextVisible = false;
            // 
            // lcLblExampleExe
            // 
            lcLblExampleExe.Control = lblExampleExe;
            lcLblExampleExe.Location = new System.Drawing.Point(204, 290);
            lcLblExampleExe.Name = "lcLblExampleExe";
            lcLblExampleExe.Size = new System.Drawing.Size(354, 17);
            resources.ApplyResources(lcLblExampleExe, "lcLblExampleExe");
            lcLblExampleExe.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lcLblExampleMsi
            // 
            lcLblExampleMsi.Control = lblExampleMsi;
            lcLblExampleMsi.Location = new System.Drawing.Point(204, 307);
            lcLblExampleMsi.Name = "lcLblExampleMsi";
            lcLblExampleMsi.Size = new System.Drawing.Size(354, 17);
            resources.ApplyResources(lcLblExampleMsi, "lcLblExampleMsi");
            lcLblExampleMsi.TextSize = new System.Drawing.Size(93, 13);
            // 
            // layoutGroupReturnCodes
            // 
            resources.ApplyResources(layoutGroupReturnCodes, "layoutGroupReturnCodes");
            layoutGroupReturnCodes.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            layoutGroupReturnCodes.GroupBordersVisible = false;
            layoutGroupReturnCodes.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcLblExampleSuccessPendingRebootReturnCodes, lcLblExampleSuccessReturnCodes, lcTxtSuccessReturnCodes, lcTxtSuccessPendingRebootReturnCodes, emptySpaceItem4, lcLblSuccessPendingRebootReturnCodes, lcLblSuccessReturnCodes, emptySpaceItem5, emptySpaceItem11 });
            layoutGroupReturnCodes.Location = new System.Drawing.Point(0, 324);
            layoutGroupReturnCodes.Name = "layoutGroupReturnCodes";
            layoutGroupReturnCodes.Size = new System.Drawing.Size(558, 112);
            // 
            // lcLblExampleSuccessPendingRebootReturnCodes
            // 
            lcLblExampleSuccessPendingRebootReturnCodes.Control = lblExampleSuccessPendingRebootReturnCodes;
            lcLblExampleSuccessPendingRebootReturnCodes.Location = new System.Drawing.Point(204, 85);
            lcLblExampleSuccessPendingRebootReturnCodes.Name = "lcLblExampleSuccessPendingRebootReturnCodes";
            lcLblExampleSuccessPendingRebootReturnCodes.Size = new System.Drawing.Size(354, 17);
            resources.ApplyResources(lcLblExampleSuccessPendingRebootReturnCodes, "lcLblExampleSuccessPendingRebootReturnCodes");
            lcLblExampleSuccessPendingRebootReturnCodes.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lcLblExampleSuccessReturnCodes
            // 
            lcLblExampleSuccessReturnCodes.Control = lblExampleSuccessReturnCodes;
            lcLblExampleSuccessReturnCodes.Location = new System.Drawing.Point(204, 34);
            lcLblExampleSuccessReturnCodes.Name = "lcLblExampleSuccessReturnCodes";
            lcLblExampleSuccessReturnCodes.Size = new System.Drawing.Size(354, 17);
            resources.ApplyResources(lcLblExampleSuccessReturnCodes, "lcLblExampleSuccessReturnCodes");
            lcLblExampleSuccessReturnCodes.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lcTxtSuccessReturnCodes
            // 
            lcTxtSuccessReturnCodes.Control = txtSuccessReturnCodes;
            lcTxtSuccessReturnCodes.Location = new System.Drawing.Point(204, 10);
            lcTxtSuccessReturnCodes.Name = "lcTxtSuccessReturnCodes";
            lcTxtSuccessReturnCodes.Size = new System.Drawing.Size(354, 24);
            lcTxtSuccessReturnCodes.TextSize = new System.Drawing.Size(0, 0);
            lcTxtSuccessReturnCodes.TextVisible = false;
            // 
            // lcTxtSuccessPendingRebootReturnCodes
            // 
            lcTxtSuccessPendingRebootReturnCodes.Control = txtSuccessPendingRebootReturnCodes;
            lcTxtSuccessPendingRebootReturnCodes.Location = new System.Drawing.Point(204, 61);
            lcTxtSuccessPendingRebootReturnCodes.Name = "lcTxtSuccessPendingRebootReturnCodes";
            lcTxtSuccessPendingRebootReturnCodes.Size = new System.Drawing.Size(354, 24);
            lcTxtSuccessPendingRebootReturnCodes.TextSize = new System.Drawing.Size(0, 0);
            lcTxtSuccessPendingRebootReturnCodes.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            emptySpaceItem4.AllowHotTrack = false;
            emptySpaceItem4.Location = new System.Drawing.Point(0, 0);
            emptySpaceItem4.MaxSize = new System.Drawing.Size(10, 10);
            emptySpaceItem4.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem4.Name = "emptySpaceItem4";
            emptySpaceItem4.Size = new System.Drawing.Size(558, 10);
            emptySpaceItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcLblSuccessPendingRebootReturnCodes
            // 
            lcLblSuccessPendingRebootReturnCodes.Control = lblSuccessPendingRebootReturnCodes;
            lcLblSuccessPendingRebootReturnCodes.Location = new System.Drawing.Point(0, 61);
            lcLblSuccessPendingRebootReturnCodes.Name = "lcLblSuccessPendingRebootReturnCodes";
            lcLblSuccessPendingRebootReturnCodes.Size = new System.Drawing.Size(204, 41);
            lcLblSuccessPendingRebootReturnCodes.TextSize = new System.Drawing.Size(0, 0);
            lcLblSuccessPendingRebootReturnCodes.TextVisible = false;
            // 
            // lcLblSuccessReturnCodes
            // 
            lcLblSuccessReturnCodes.Control = lblSuccessReturnCodes;
            lcLblSuccessReturnCodes.Location = new System.Drawing.Point(0, 10);
            lcLblSuccessReturnCodes.Name = "lcLblSuccessReturnCodes";
            lcLblSuccessReturnCodes.Size = new System.Drawing.Size(204, 41);
            lcLblSuccessReturnCodes.TextSize = new System.Drawing.Size(0, 0);
            lcLblSuccessReturnCodes.TextVisible = false;
            // 
            // emptySpaceItem5
            // 
            emptySpaceItem5.AllowHotTrack = false;
            emptySpaceItem5.Location = new System.Drawing.Point(0, 51);
            emptySpaceItem5.MaxSize = new System.Drawing.Size(10, 10);
            emptySpaceItem5.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem5.Name = "emptySpaceItem5";
            emptySpaceItem5.Size = new System.Drawing.Size(558, 10);
            emptySpaceItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem11
            // 
            emptySpaceItem11.AllowHotTrack = false;
            emptySpaceItem11.Location = new System.Drawing.Point(0, 102);
            emptySpaceItem11.Name = "emptySpaceItem11";
            emptySpaceItem11.Size = new System.Drawing.Size(558, 10);
            emptySpaceItem11.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem3
            // 
            emptySpaceItem3.AllowHotTrack = false;
            emptySpaceItem3.Location = new System.Drawing.Point(0, 212);
            emptySpaceItem3.MaxSize = new System.Drawing.Size(10, 10);
            emptySpaceItem3.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Size = new System.Drawing.Size(558, 10);
            emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem15
            // 
            emptySpaceItem15.AllowHotTrack = false;
            emptySpaceItem15.Location = new System.Drawing.Point(0, 256);
            emptySpaceItem15.MaxSize = new System.Drawing.Size(10, 10);
            emptySpaceItem15.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem15.Name = "emptySpaceItem15";
            emptySpaceItem15.Size = new System.Drawing.Size(558, 10);
            emptySpaceItem15.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem15.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem20
            // 
            emptySpaceItem20.AllowHotTrack = false;
            emptySpaceItem20.Location = new System.Drawing.Point(217, 222);
            emptySpaceItem20.Name = "emptySpaceItem20";
            emptySpaceItem20.Size = new System.Drawing.Size(341, 34);
            emptySpaceItem20.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcLblProgressDetails
            // 
            lcLblProgressDetails.Control = lblProgressDetails;
            resources.ApplyResources(lcLblProgressDetails, "lcLblProgressDetails");
            lcLblProgressDetails.Location = new System.Drawing.Point(88, 239);
            lcLblProgressDetails.Name = "lcLblProgressDetails";
            lcLblProgressDetails.Size = new System.Drawing.Size(129, 17);
            lcLblProgressDetails.TextSize = new System.Drawing.Size(0, 0);
            lcLblProgressDetails.TextVisible = false;
            lcLblProgressDetails.TrimClientAreaToControl = false;
            // 
            // lcLblCommandLine
            // 
            lcLblCommandLine.Control = lblCommandLine;
            lcLblCommandLine.Location = new System.Drawing.Point(0, 266);
            lcLblCommandLine.Name = "lcLblCommandLine";
            lcLblCommandLine.Size = new System.Drawing.Size(204, 58);
            lcLblCommandLine.TextSize = new System.Drawing.Size(0, 0);
            lcLblCommandLine.TextVisible = false;
            // 
            // pgDescription
            // 
            pgDescription.Appearance.Header.Options.UseTextOptions = true;
            pgDescription.Appearance.Header.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
            pgDescription.Controls.Add(lcPgDescription);
            pgDescription.MaxTabPageWidth = 300;
            pgDescription.Name = "pgDescription";
            resources.ApplyResources(pgDescription, "pgDescription");
            // 
            // lcPgDescription
            // 
            lcPgDescription.AllowCustomization = false;
            lcPgDescription.Controls.Add(txtDescription);
            lcPgDescription.Controls.Add(txtTitle);
            lcPgDescription.Controls.Add(cboLocalizedLanguage);
            lcPgDescription.Controls.Add(btnLocalizedClear);
            lcPgDescription.Controls.Add(btnLocalizedUndo);
            resources.ApplyResources(lcPgDescription, "lcPgDescription");
            lcPgDescription.Name = "lcPgDescription";
            lcPgDescription.OptionsView.UseDefaultDragAndDropRendering = false;
            lcPgDescription.Root = layoutGroupPgDescription;
            // 
            // txtDescription
            // 
            resources.ApplyResources(txtDescription, "txtDescription");
            txtDescription.Name = "txtDescription";
            txtDescription.StyleController = lcPgDescription;
            txtDescription.TextChanged += SetDirty;
            // 
            // txtTitle
            // 
            resources.ApplyResources(txtTitle, "txtTitle");
            txtTitle.MaxLength = 200;
            txtTitle.Name = "txtTitle";
            txtTitle.Properties.MaxLength = 200;
            txtTitle.StyleController = lcPgDescription;
            txtTitle.UseSystemPasswordChar = false;
            txtTitle.TextChanged += SetDirty;
            // 
            // cboLocalizedLanguage
            // 
            resources.ApplyResources(cboLocalizedLanguage, "cboLocalizedLanguage");
            cboLocalizedLanguage.Name = "cboLocalizedLanguage";
            cboLocalizedLanguage.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            cboLocalizedLanguage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cboLocalizedLanguage.Properties.Buttons")) });
            cboLocalizedLanguage.Properties.PopupSizeable = true;
            cboLocalizedLanguage.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cboLocalizedLanguage.StyleController = lcPgDescription;
            // 
            // btnLocalizedClear
            // 
            btnLocalizedClear.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnLocalizedClear, "btnLocalizedClear");
            btnLocalizedClear.Name = "btnLocalizedClear";
            btnLocalizedClear.StyleController = lcPgDescription;
            btnLocalizedClear.Click += OnBtnLocalizedClearClick;
            // 
            // btnLocalizedUndo
            // 
            btnLocalizedUndo.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnLocalizedUndo, "btnLocalizedUndo");
            btnLocalizedUndo.Name = "btnLocalizedUndo";
            btnLocalizedUndo.StyleController = lcPgDescription;
            btnLocalizedUndo.Click += OnBtnLocalizedOnUndoClick;
            // 
            // layoutGroupPgDescription
            // 
            resources.ApplyResources(layoutGroupPgDescription, "layoutGroupPgDescription");
            layoutGroupPgDescription.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupPgDescription.GroupBordersVisible = false;
            layoutGroupPgDescription.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutGroupDescriptionControls });
            layoutGroupPgDescription.Name = "layoutGroupPgDescription";
            layoutGroupPgDescription.Size = new System.Drawing.Size(619, 435);
            layoutGroupPgDescription.TextVisible = false;
            // 
            // layoutGroupDescriptionControls
            // 
            resources.ApplyResources(layoutGroupDescriptionControls, "layoutGroupDescriptionControls");
            layoutGroupDescriptionControls.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcBtnLocalizedClear, lcBtnLocalizedUndo, emptySpaceItem7, lcCboLocalizedLanguage, lcTxtTitle, lcTxtDescription, emptySpaceItem2 });
            layoutGroupDescriptionControls.Location = new System.Drawing.Point(0, 0);
            layoutGroupDescriptionControls.Name = "layoutGroupDescriptionControls";
            layoutGroupDescriptionControls.Size = new System.Drawing.Size(599, 415);
            // 
            // lcBtnLocalizedClear
            // 
            lcBtnLocalizedClear.Control = btnLocalizedClear;
            lcBtnLocalizedClear.Location = new System.Drawing.Point(0, 0);
            lcBtnLocalizedClear.Name = "lcBtnLocalizedClear";
            lcBtnLocalizedClear.Size = new System.Drawing.Size(79, 27);
            lcBtnLocalizedClear.TextSize = new System.Drawing.Size(0, 0);
            lcBtnLocalizedClear.TextVisible = false;
            // 
            // lcBtnLocalizedUndo
            // 
            lcBtnLocalizedUndo.Control = btnLocalizedUndo;
            lcBtnLocalizedUndo.Location = new System.Drawing.Point(79, 0);
            lcBtnLocalizedUndo.Name = "lcBtnLocalizedUndo";
            lcBtnLocalizedUndo.Size = new System.Drawing.Size(496, 27);
            lcBtnLocalizedUndo.TextSize = new System.Drawing.Size(0, 0);
            lcBtnLocalizedUndo.TextVisible = false;
            // 
            // emptySpaceItem7
            // 
            emptySpaceItem7.AllowHotTrack = false;
            emptySpaceItem7.Location = new System.Drawing.Point(0, 27);
            emptySpaceItem7.MaxSize = new System.Drawing.Size(10, 10);
            emptySpaceItem7.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem7.Name = "emptySpaceItem7";
            emptySpaceItem7.Size = new System.Drawing.Size(575, 10);
            emptySpaceItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcCboLocalizedLanguage
            // 
            lcCboLocalizedLanguage.Control = cboLocalizedLanguage;
            lcCboLocalizedLanguage.Location = new System.Drawing.Point(0, 37);
            lcCboLocalizedLanguage.Name = "lcCboLocalizedLanguage";
            lcCboLocalizedLanguage.Size = new System.Drawing.Size(575, 24);
            resources.ApplyResources(lcCboLocalizedLanguage, "lcCboLocalizedLanguage");
            lcCboLocalizedLanguage.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lcTxtTitle
            // 
            lcTxtTitle.Control = txtTitle;
            lcTxtTitle.Location = new System.Drawing.Point(0, 61);
            lcTxtTitle.Name = "lcTxtTitle";
            lcTxtTitle.Size = new System.Drawing.Size(575, 24);
            resources.ApplyResources(lcTxtTitle, "lcTxtTitle");
            lcTxtTitle.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lcTxtDescription
            // 
            lcTxtDescription.Control = txtDescription;
            lcTxtDescription.Location = new System.Drawing.Point(0, 85);
            lcTxtDescription.Name = "lcTxtDescription";
            lcTxtDescription.Size = new System.Drawing.Size(575, 174);
            resources.ApplyResources(lcTxtDescription, "lcTxtDescription");
            lcTxtDescription.TextSize = new System.Drawing.Size(57, 13);
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new System.Drawing.Point(0, 259);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new System.Drawing.Size(575, 111);
            emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // pgInformation
            // 
            pgInformation.Appearance.Header.Options.UseTextOptions = true;
            pgInformation.Appearance.Header.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
            pgInformation.Controls.Add(lcPgInformation);
            pgInformation.MaxTabPageWidth = 300;
            pgInformation.Name = "pgInformation";
            resources.ApplyResources(pgInformation, "pgInformation");
            // 
            // lcPgInformation
            // 
            lcPgInformation.AllowCustomization = false;
            lcPgInformation.Controls.Add(chkExtraDescriptionInformation);
            lcPgInformation.Controls.Add(cboRebootBehavior);
            lcPgInformation.Controls.Add(cboImpact);
            lcPgInformation.Controls.Add(cboSeverity);
            lcPgInformation.Controls.Add(txtSupportUrl);
            lcPgInformation.Controls.Add(txtMoreInformationUrl);
            lcPgInformation.Controls.Add(lblPackageCveIds);
            lcPgInformation.Controls.Add(lblPackageKbArticle);
            lcPgInformation.Controls.Add(lblPackageBulletinId);
            lcPgInformation.Controls.Add(lblPackageProduct);
            lcPgInformation.Controls.Add(lblPackageVendor);
            lcPgInformation.Controls.Add(lblPackageTitle);
            lcPgInformation.Controls.Add(lblPackageUniqueId);
            resources.ApplyResources(lcPgInformation, "lcPgInformation");
            lcPgInformation.Name = "lcPgInformation";
            lcPgInformation.OptionsView.UseDefaultDragAndDropRendering = false;
            lcPgInformation.Root = layoutGroupPgInformation;
            // 
            // chkExtraDescriptionInformation
            // 
            chkExtraDescriptionInformation.AutoSizeInLayoutControl = true;
            chkExtraDescriptionInformation.CausesValidation = false;
            resources.ApplyResources(chkExtraDescriptionInformation, "chkExtraDescriptionInformation");
            chkExtraDescriptionInformation.Name = "chkExtraDescriptionInformation";
            chkExtraDescriptionInformation.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            chkExtraDescriptionInformation.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            chkExtraDescriptionInformation.Properties.Appearance.Options.UseBackColor = true;
            chkExtraDescriptionInformation.Properties.AutoWidth = true;
            chkExtraDescriptionInformation.Properties.Caption = resources.GetString("chkExtraDescriptionInformation.Properties.Caption");
            chkExtraDescriptionInformation.StyleController = lcPgInformation;
            // 
            // cboRebootBehavior
            // 
            resources.ApplyResources(cboRebootBehavior, "cboRebootBehavior");
            cboRebootBehavior.Name = "cboRebootBehavior";
            cboRebootBehavior.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            cboRebootBehavior.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cboRebootBehavior.Properties.Buttons")) });
            cboRebootBehavior.Properties.PopupSizeable = true;
            cboRebootBehavior.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cboRebootBehavior.StyleController = lcPgInformation;
            cboRebootBehavior.SelectedIndexChanged += OnRebootBehaviorChanged;
            // 
            // cboImpact
            // 
            resources.ApplyResources(cboImpact, "cboImpact");
            cboImpact.Name = "cboImpact";
            cboImpact.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            cboImpact.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cboImpact.Properties.Buttons")) });
            cboImpact.Properties.PopupSizeable = true;
            cboImpact.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cboImpact.StyleController = lcPgInformation;
            cboImpact.SelectedIndexChanged += OnImpactChanged;
            // 
            // cboSeverity
            // 
            resources.ApplyResources(cboSeverity, "cboSeverity");
            cboSeverity.Name = "cboSeverity";
            cboSeverity.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            cboSeverity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cboSeverity.Properties.Buttons")) });
            cboSeverity.Properties.PopupSizeable = true;
            cboSeverity.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cboSeverity.StyleController = lcPgInformation;
            cboSeverity.SelectedIndexChanged += OnSeverityChanged;
            // 
            // txtSupportUrl
            // 
            resources.ApplyResources(txtSupportUrl, "txtSupportUrl");
            txtSupportUrl.MaxLength = 200;
            txtSupportUrl.Name = "txtSupportUrl";
            txtSupportUrl.Properties.MaxLength = 200;
            txtSupportUrl.StyleController = lcPgInformation;
            txtSupportUrl.UseSystemPasswordChar = false;
            txtSupportUrl.TextChanged += SetDirty;
            txtSupportUrl.Validating += OnSupportUrlValidating;
            txtSupportUrl.Validated += OnSupportUrlValidated;
            // 
            // txtMoreInformationUrl
            // 
            resources.ApplyResources(txtMoreInformationUrl, "txtMoreInformationUrl");
            txtMoreInformationUrl.MaxLength = 200;
            txtMoreInformationUrl.Name = "txtMoreInformationUrl";
            txtMoreInformationUrl.Properties.MaxLength = 200;
            txtMoreInformationUrl.StyleController = lcPgInformation;
            txtMoreInformationUrl.UseSystemPasswordChar = false;
            txtMoreInformationUrl.TextChanged += SetDirty;
            txtMoreInformationUrl.Validating += OnMoreInformationUrlValidating;
            txtMoreInformationUrl.Validated += OnMoreInformationUrlValidated;
            // 
            // lblPackageCveIds
            // 
            resources.ApplyResources(lblPackageCveIds, "lblPackageCveIds");
            lblPackageCveIds.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "CveIds", true));
            lblPackageCveIds.Name = "lblPackageCveIds";
            lblPackageCveIds.StyleController = lcPgInformation;
            // 
            // lblPackageKbArticle
            // 
            resources.ApplyResources(lblPackageKbArticle, "lblPackageKbArticle");
            lblPackageKbArticle.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "KnowledgebaseArticle", true));
            lblPackageKbArticle.Name = "lblPackageKbArticle";
            lblPackageKbArticle.StyleController = lcPgInformation;
            // 
            // lblPackageBulletinId
            // 
            resources.ApplyResources(lblPackageBulletinId, "lblPackageBulletinId");
            lblPackageBulletinId.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "Bulletin", true));
            lblPackageBulletinId.Name = "lblPackageBulletinId";
            lblPackageBulletinId.StyleController = lcPgInformation;
            // 
            // lblPackageProduct
            // 
            resources.ApplyResources(lblPackageProduct, "lblPackageProduct");
            lblPackageProduct.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "Product", true));
            lblPackageProduct.Name = "lblPackageProduct";
            lblPackageProduct.StyleController = lcPgInformation;
            // 
            // lblPackageVendor
            // 
            resources.ApplyResources(lblPackageVendor, "lblPackageVendor");
            lblPackageVendor.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "Vendor", true));
            lblPackageVendor.Name = "lblPackageVendor";
            lblPackageVendor.StyleController = lcPgInformation;
            // 
            // lblPackageTitle
            // 
            lblPackageTitle.AutoEllipsis = true;
            resources.ApplyResources(lblPackageTitle, "lblPackageTitle");
            lblPackageTitle.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "Title", true));
            lblPackageTitle.Name = "lblPackageTitle";
            lblPackageTitle.StyleController = lcPgInformation;
            // 
            // lblPackageUniqueId
            // 
            lblPackageUniqueId.AutoEllipsis = true;
            resources.ApplyResources(lblPackageUniqueId, "lblPackageUniqueId");
            lblPackageUniqueId.DataBindings.Add(new System.Windows.Forms.Binding("Text", editablePackageBindingSource, "UniqueId", true));
            lblPackageUniqueId.Name = "lblPackageUniqueId";
            lblPackageUniqueId.StyleController = lcPgInformation;
            // 
            // layoutGroupPgInformation
            // 
            resources.ApplyResources(layoutGroupPgInformation, "layoutGroupPgInformation");
            layoutGroupPgInformation.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupPgInformation.GroupBordersVisible = false;
            layoutGroupPgInformation.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutGroupInformationControls });
            layoutGroupPgInformation.Name = "layoutGroupPgInformation";
            layoutGroupPgInformation.Size = new System.Drawing.Size(619, 435);
            layoutGroupPgInformation.TextVisible = false;
            // 
            // layoutGroupInformationControls
            // 
            resources.ApplyResources(layoutGroupInformationControls, "layoutGroupInformationControls");
            layoutGroupInformationControls.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { emptySpaceItem8, lcCboRebootBehavior, lcCboImpact, lcCboSeverity, lcTxtSupportUrl, lcTxtMoreInformationUrl, emptySpaceItem6, lcLblPackageCveIds, lcLblPackageKbArticle, lcLblPackageBulletinId, lcLblPackageProduct, lcLblPackageVendor, lcLblPackageTitle, lcLblPackageUniqueId, emptySpaceItem16, emptySpaceItem17, emptySpaceItem18, lcChkExtraDescriptionInformation });
            layoutGroupInformationControls.Location = new System.Drawing.Point(0, 0);
            layoutGroupInformationControls.Name = "layoutGroupInformationControls";
            layoutGroupInformationControls.Size = new System.Drawing.Size(599, 415);
            // 
            // emptySpaceItem8
            // 
            emptySpaceItem8.AllowHotTrack = false;
            emptySpaceItem8.Location = new System.Drawing.Point(0, 273);
            emptySpaceItem8.Name = "emptySpaceItem8";
            emptySpaceItem8.Size = new System.Drawing.Size(575, 97);
            emptySpaceItem8.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcCboRebootBehavior
            // 
            lcCboRebootBehavior.Control = cboRebootBehavior;
            lcCboRebootBehavior.Location = new System.Drawing.Point(0, 225);
            lcCboRebootBehavior.Name = "lcCboRebootBehavior";
            lcCboRebootBehavior.Size = new System.Drawing.Size(402, 24);
            resources.ApplyResources(lcCboRebootBehavior, "lcCboRebootBehavior");
            lcCboRebootBehavior.TextSize = new System.Drawing.Size(107, 13);
            // 
            // lcCboImpact
            // 
            lcCboImpact.Control = cboImpact;
            lcCboImpact.Location = new System.Drawing.Point(0, 201);
            lcCboImpact.Name = "lcCboImpact";
            lcCboImpact.Size = new System.Drawing.Size(402, 24);
            resources.ApplyResources(lcCboImpact, "lcCboImpact");
            lcCboImpact.TextSize = new System.Drawing.Size(107, 13);
            // 
            // lcCboSeverity
            // 
            lcCboSeverity.Control = cboSeverity;
            lcCboSeverity.Location = new System.Drawing.Point(0, 177);
            lcCboSeverity.Name = "lcCboSeverity";
            lcCboSeverity.Size = new System.Drawing.Size(402, 24);
            resources.ApplyResources(lcCboSeverity, "lcCboSeverity");
            lcCboSeverity.TextSize = new System.Drawing.Size(107, 13);
            // 
            // lcTxtSupportUrl
            // 
            lcTxtSupportUrl.Control = txtSupportUrl;
            lcTxtSupportUrl.Location = new System.Drawing.Point(0, 153);
            lcTxtSupportUrl.Name = "lcTxtSupportUrl";
            lcTxtSupportUrl.Size = new System.Drawing.Size(575, 24);
            resources.ApplyResources(lcTxtSupportUrl, "lcTxtSupportUrl");
            lcTxtSupportUrl.TextSize = new System.Drawing.Size(107, 13);
            // 
            // lcTxtMoreInformationUrl
            // 
            lcTxtMoreInformationUrl.Control = txtMoreInformationUrl;
            lcTxtMoreInformationUrl.Location = new System.Drawing.Point(0, 129);
            lcTxtMoreInformationUrl.Name = "lcTxtMoreInformationUrl";
            lcTxtMoreInformationUrl.Size = new System.Drawing.Size(575, 24);
            resources.ApplyResources(lcTxtMoreInformationUrl, "lcTxtMoreInformationUrl");
            lcTxtMoreInformationUrl.TextSize = new System.Drawing.Size(107, 13);
            // 
            // emptySpaceItem6
            // 
            emptySpaceItem6.AllowHotTrack = false;
            emptySpaceItem6.Location = new System.Drawing.Point(0, 119);
            emptySpaceItem6.MaxSize = new System.Drawing.Size(10, 10);
            emptySpaceItem6.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem6.Name = "emptySpaceItem6";
            emptySpaceItem6.Size = new System.Drawing.Size(575, 10);
            emptySpaceItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcLblPackageCveIds
            // 
            lcLblPackageCveIds.Control = lblPackageCveIds;
            lcLblPackageCveIds.Location = new System.Drawing.Point(0, 102);
            lcLblPackageCveIds.Name = "lcLblPackageCveIds";
            lcLblPackageCveIds.Size = new System.Drawing.Size(575, 17);
            resources.ApplyResources(lcLblPackageCveIds, "lcLblPackageCveIds");
            lcLblPackageCveIds.TextSize = new System.Drawing.Size(107, 13);
            // 
            // lcLblPackageKbArticle
            // 
            lcLblPackageKbArticle.Control = lblPackageKbArticle;
            lcLblPackageKbArticle.Location = new System.Drawing.Point(0, 85);
            lcLblPackageKbArticle.Name = "lcLblPackageKbArticle";
            lcLblPackageKbArticle.Size = new System.Drawing.Size(575, 17);
            resources.ApplyResources(lcLblPackageKbArticle, "lcLblPackageKbArticle");
            lcLblPackageKbArticle.TextSize = new System.Drawing.Size(107, 13);
            // 
            // lcLblPackageBulletinId
            // 
            lcLblPackageBulletinId.Control = lblPackageBulletinId;
            lcLblPackageBulletinId.Location = new System.Drawing.Point(0, 68);
            lcLblPackageBulletinId.Name = "lcLblPackageBulletinId";
            lcLblPackageBulletinId.Size = new System.Drawing.Size(575, 17);
            resources.ApplyResources(lcLblPackageBulletinId, "lcLblPackageBulletinId");
            lcLblPackageBulletinId.TextSize = new System.Drawing.Size(107, 13);
            // 
            // lcLblPackageProduct
            // 
            lcLblPackageProduct.Control = lblPackageProduct;
            lcLblPackageProduct.Location = new System.Drawing.Point(0, 51);
            lcLblPackageProduct.Name = "lcLblPackageProduct";
            lcLblPackageProduct.Size = new System.Drawing.Size(575, 17);
            resources.ApplyResources(lcLblPackageProduct, "lcLblPackageProduct");
            lcLblPackageProduct.TextSize = new System.Drawing.Size(107, 13);
            // 
            // lcLblPackageVendor
            // 
            lcLblPackageVendor.Control = lblPackageVendor;
            lcLblPackageVendor.Location = new System.Drawing.Point(0, 34);
            lcLblPackageVendor.Name = "lcLblPackageVendor";
            lcLblPackageVendor.Size = new System.Drawing.Size(575, 17);
            resources.ApplyResources(lcLblPackageVendor, "lcLblPackageVendor");
            lcLblPackageVendor.TextSize = new System.Drawing.Size(107, 13);
            // 
            // lcLblPackageTitle
            // 
            lcLblPackageTitle.Control = lblPackageTitle;
            lcLblPackageTitle.Location = new System.Drawing.Point(0, 17);
            lcLblPackageTitle.Name = "lcLblPackageTitle";
            lcLblPackageTitle.Size = new System.Drawing.Size(575, 17);
            resources.ApplyResources(lcLblPackageTitle, "lcLblPackageTitle");
            lcLblPackageTitle.TextSize = new System.Drawing.Size(107, 13);
            // 
            // lcLblPackageUniqueId
            // 
            lcLblPackageUniqueId.Control = lblPackageUniqueId;
            lcLblPackageUniqueId.Location = new System.Drawing.Point(0, 0);
            lcLblPackageUniqueId.Name = "lcLblPackageUniqueId";
            lcLblPackageUniqueId.Size = new System.Drawing.Size(575, 17);
            resources.ApplyResources(lcLblPackageUniqueId, "lcLblPackageUniqueId");
            lcLblPackageUniqueId.TextSize = new System.Drawing.Size(107, 13);
            // 
            // emptySpaceItem16
            // 
            emptySpaceItem16.AllowHotTrack = false;
            emptySpaceItem16.Location = new System.Drawing.Point(402, 225);
            emptySpaceItem16.Name = "emptySpaceItem16";
            emptySpaceItem16.Size = new System.Drawing.Size(173, 24);
            emptySpaceItem16.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem17
            // 
            emptySpaceItem17.AllowHotTrack = false;
            emptySpaceItem17.Location = new System.Drawing.Point(402, 201);
            emptySpaceItem17.Name = "emptySpaceItem17";
            emptySpaceItem17.Size = new System.Drawing.Size(173, 24);
            emptySpaceItem17.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem18
            // 
            emptySpaceItem18.AllowHotTrack = false;
            emptySpaceItem18.Location = new System.Drawing.Point(402, 177);
            emptySpaceItem18.Name = "emptySpaceItem18";
            emptySpaceItem18.Size = new System.Drawing.Size(173, 24);
            emptySpaceItem18.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcChkExtraDescriptionInformation
            // 
            lcChkExtraDescriptionInformation.Control = chkExtraDescriptionInformation;
            lcChkExtraDescriptionInformation.Location = new System.Drawing.Point(0, 249);
            lcChkExtraDescriptionInformation.Name = "lcChkExtraDescriptionInformation";
            lcChkExtraDescriptionInformation.Size = new System.Drawing.Size(575, 24);
            lcChkExtraDescriptionInformation.TextSize = new System.Drawing.Size(0, 0);
            lcChkExtraDescriptionInformation.TextVisible = false;
            // 
            // pgPrerequisites
            // 
            pgPrerequisites.Appearance.Header.Options.UseTextOptions = true;
            pgPrerequisites.Appearance.Header.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
            pgPrerequisites.Controls.Add(lcPgPrerequisites);
            pgPrerequisites.MaxTabPageWidth = 300;
            pgPrerequisites.Name = "pgPrerequisites";
            resources.ApplyResources(pgPrerequisites, "pgPrerequisites");
            // 
            // lcPgPrerequisites
            // 
            lcPgPrerequisites.AllowCustomization = false;
            lcPgPrerequisites.Controls.Add(txtPrereqSearchBox);
            lcPgPrerequisites.Controls.Add(listAvailablePrereqs);
            lcPgPrerequisites.Controls.Add(tvPrereqs);
            lcPgPrerequisites.Controls.Add(lblPrereqs);
            lcPgPrerequisites.Controls.Add(btnRemoveGroup);
            lcPgPrerequisites.Controls.Add(btnAddGroup);
            lcPgPrerequisites.Controls.Add(btnRemovePrerequisite);
            lcPgPrerequisites.Controls.Add(btnAddPrerequisite);
            lcPgPrerequisites.Controls.Add(lblAvailableDetectoids);
            resources.ApplyResources(lcPgPrerequisites, "lcPgPrerequisites");
            lcPgPrerequisites.Name = "lcPgPrerequisites";
            lcPgPrerequisites.OptionsView.UseDefaultDragAndDropRendering = false;
            lcPgPrerequisites.Root = layoutGroupPgPrerequisites;
            // 
            // txtPrereqSearchBox
            // 
            resources.ApplyResources(txtPrereqSearchBox, "txtPrereqSearchBox");
            txtPrereqSearchBox.Name = "txtPrereqSearchBox";
            txtPrereqSearchBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Repository.ClearButton(), new DevExpress.XtraEditors.Repository.SearchButton() });
            txtPrereqSearchBox.StyleController = lcPgPrerequisites;
            txtPrereqSearchBox.TextChanged += OnPrereqSearchTextChanged;
            // 
            // listAvailablePrereqs
            // 
            listAvailablePrereqs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { titleColumn, idColumn });
            listAvailablePrereqs.FullRowSelect = true;
            listAvailablePrereqs.HideSelection = false;
            resources.ApplyResources(listAvailablePrereqs, "listAvailablePrereqs");
            listAvailablePrereqs.Name = "listAvailablePrereqs";
            listAvailablePrereqs.UseCompatibleStateImageBehavior = false;
            listAvailablePrereqs.View = System.Windows.Forms.View.Details;
            listAvailablePrereqs.SelectedIndexChanged += OnAvailalblePrereqSelectedIndexChanged;
            listAvailablePrereqs.SizeChanged += OnAvailablePrereqSizeChanged;
            listAvailablePrereqs.MouseDoubleClick += OnAvailablePrereqDoubleClick;
            // 
            // titleColumn
            // 
            resources.ApplyResources(titleColumn, "titleColumn");
            // 
            // idColumn
            // 
            resources.ApplyResources(idColumn, "idColumn");
            // 
            // tvPrereqs
            // 
            tvPrereqs.DidRightClick = false;
            tvPrereqs.FullRowSelect = true;
            tvPrereqs.HideSelection = false;
            resources.ApplyResources(tvPrereqs, "tvPrereqs");
            tvPrereqs.Name = "tvPrereqs";
            tvPrereqs.ShowLines = false;
            tvPrereqs.AfterSelect += OnPrerequisitesAfterSelect;
            // 
            // lblPrereqs
            // 
            resources.ApplyResources(lblPrereqs, "lblPrereqs");
            lblPrereqs.Name = "lblPrereqs";
            lblPrereqs.StyleController = lcPgPrerequisites;
            // 
            // btnRemoveGroup
            // 
            btnRemoveGroup.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnRemoveGroup, "btnRemoveGroup");
            btnRemoveGroup.Name = "btnRemoveGroup";
            btnRemoveGroup.StyleController = lcPgPrerequisites;
            btnRemoveGroup.Click += OnRemovePrereqGroupClick;
            // 
            // btnAddGroup
            // 
            btnAddGroup.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnAddGroup, "btnAddGroup");
            btnAddGroup.Name = "btnAddGroup";
            btnAddGroup.StyleController = lcPgPrerequisites;
            btnAddGroup.Click += OnAddPrereqGroupClick;
            // 
            // btnRemovePrerequisite
            // 
            btnRemovePrerequisite.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnRemovePrerequisite, "btnRemovePrerequisite");
            btnRemovePrerequisite.Name = "btnRemovePrerequisite";
            btnRemovePrerequisite.StyleController = lcPgPrerequisites;
            btnRemovePrerequisite.Click += OnRemovePrerequisiteClick;
            // 
            // btnAddPrerequisite
            // 
            btnAddPrerequisite.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnAddPrerequisite, "btnAddPrerequisite");
            btnAddPrerequisite.Name = "btnAddPrerequisite";
            btnAddPrerequisite.StyleController = lcPgPrerequisites;
            btnAddPrerequisite.Click += OnAddPrerequisiteClick;
            // 
            // lblAvailableDetectoids
            // 
            resources.ApplyResources(lblAvailableDetectoids, "lblAvailableDetectoids");
            lblAvailableDetectoids.Name = "lblAvailableDetectoids";
            lblAvailableDetectoids.StyleController = lcPgPrerequisites;
            // 
            // layoutGroupPgPrerequisites
            // 
            resources.ApplyResources(layoutGroupPgPrerequisites, "layoutGroupPgPrerequisites");
            layoutGroupPgPrerequisites.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupPgPrerequisites.GroupBordersVisible = false;
            layoutGroupPgPrerequisites.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutGroupPrerequisitesControl });
            layoutGroupPgPrerequisites.Name = "layoutGroupPgPrerequisites";
            layoutGroupPgPrerequisites.Size = new System.Drawing.Size(619, 435);
            layoutGroupPgPrerequisites.TextVisible = false;
            // 
            // layoutGroupPrerequisitesControl
            // 
            resources.ApplyResources(layoutGroupPrerequisitesControl, "layoutGroupPrerequisitesControl");
            layoutGroupPrerequisitesControl.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcTvPrereqs, lcLblPrereqs, lcListAvailablePrereqs, lcBtnAddPrerequisite, lcBtnRemovePrerequisite, lcLblAvailableDetectoids, emptySpaceItem10, lcTxtPrereqSearchBox, lcBtnAddGroup, lcBtnRemoveGroup, emptySpaceItem9, emptySpaceItem19 });
            layoutGroupPrerequisitesControl.Location = new System.Drawing.Point(0, 0);
            layoutGroupPrerequisitesControl.Name = "layoutGroupPrerequisitesControl";
            layoutGroupPrerequisitesControl.Size = new System.Drawing.Size(599, 415);
            // 
            // lcTvPrereqs
            // 
            lcTvPrereqs.Control = tvPrereqs;
            lcTvPrereqs.Location = new System.Drawing.Point(0, 231);
            lcTvPrereqs.Name = "lcTvPrereqs";
            lcTvPrereqs.Size = new System.Drawing.Size(575, 139);
            lcTvPrereqs.TextSize = new System.Drawing.Size(0, 0);
            lcTvPrereqs.TextVisible = false;
            // 
            // lcLblPrereqs
            // 
            lcLblPrereqs.Control = lblPrereqs;
            lcLblPrereqs.Location = new System.Drawing.Point(0, 214);
            lcLblPrereqs.Name = "lcLblPrereqs";
            lcLblPrereqs.Size = new System.Drawing.Size(575, 17);
            lcLblPrereqs.TextSize = new System.Drawing.Size(0, 0);
            lcLblPrereqs.TextVisible = false;
            // 
            // lcListAvailablePrereqs
            // 
            lcListAvailablePrereqs.Control = listAvailablePrereqs;
            lcListAvailablePrereqs.Location = new System.Drawing.Point(0, 74);
            lcListAvailablePrereqs.Name = "lcListAvailablePrereqs";
            lcListAvailablePrereqs.Size = new System.Drawing.Size(575, 140);
            lcListAvailablePrereqs.TextSize = new System.Drawing.Size(0, 0);
            lcListAvailablePrereqs.TextVisible = false;
            // 
            // lcBtnAddPrerequisite
            // 
            lcBtnAddPrerequisite.Control = btnAddPrerequisite;
            lcBtnAddPrerequisite.Location = new System.Drawing.Point(0, 34);
            lcBtnAddPrerequisite.Name = "lcBtnAddPrerequisite";
            lcBtnAddPrerequisite.Size = new System.Drawing.Size(90, 27);
            lcBtnAddPrerequisite.TextSize = new System.Drawing.Size(0, 0);
            lcBtnAddPrerequisite.TextVisible = false;
            // 
            // lcBtnRemovePrerequisite
            // 
            lcBtnRemovePrerequisite.Control = btnRemovePrerequisite;
            lcBtnRemovePrerequisite.Location = new System.Drawing.Point(90, 34);
            lcBtnRemovePrerequisite.Name = "lcBtnRemovePrerequisite";
            lcBtnRemovePrerequisite.Size = new System.Drawing.Size(110, 27);
            lcBtnRemovePrerequisite.TextSize = new System.Drawing.Size(0, 0);
            lcBtnRemovePrerequisite.TextVisible = false;
            // 
            // lcLblAvailableDetectoids
            // 
            lcLblAvailableDetectoids.Control = lblAvailableDetectoids;
            lcLblAvailableDetectoids.Location = new System.Drawing.Point(0, 0);
            lcLblAvailableDetectoids.Name = "lcLblAvailableDetectoids";
            lcLblAvailableDetectoids.Size = new System.Drawing.Size(104, 24);
            lcLblAvailableDetectoids.TextSize = new System.Drawing.Size(0, 0);
            lcLblAvailableDetectoids.TextVisible = false;
            // 
            // emptySpaceItem10
            // 
            emptySpaceItem10.AllowHotTrack = false;
            emptySpaceItem10.Location = new System.Drawing.Point(200, 34);
            emptySpaceItem10.Name = "emptySpaceItem10";
            emptySpaceItem10.Size = new System.Drawing.Size(215, 27);
            emptySpaceItem10.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcTxtPrereqSearchBox
            // 
            lcTxtPrereqSearchBox.Control = txtPrereqSearchBox;
            lcTxtPrereqSearchBox.Location = new System.Drawing.Point(104, 0);
            lcTxtPrereqSearchBox.Name = "lcTxtPrereqSearchBox";
            lcTxtPrereqSearchBox.Size = new System.Drawing.Size(471, 24);
            lcTxtPrereqSearchBox.TextSize = new System.Drawing.Size(0, 0);
            lcTxtPrereqSearchBox.TextVisible = false;
            // 
            // lcBtnAddGroup
            // 
            lcBtnAddGroup.Control = btnAddGroup;
            lcBtnAddGroup.Location = new System.Drawing.Point(415, 34);
            lcBtnAddGroup.Name = "lcBtnAddGroup";
            lcBtnAddGroup.Size = new System.Drawing.Size(79, 27);
            lcBtnAddGroup.TextSize = new System.Drawing.Size(0, 0);
            lcBtnAddGroup.TextVisible = false;
            // 
            // lcBtnRemoveGroup
            // 
            lcBtnRemoveGroup.Control = btnRemoveGroup;
            lcBtnRemoveGroup.Location = new System.Drawing.Point(494, 34);
            lcBtnRemoveGroup.Name = "lcBtnRemoveGroup";
            lcBtnRemoveGroup.Size = new System.Drawing.Size(81, 27);
            lcBtnRemoveGroup.TextSize = new System.Drawing.Size(0, 0);
            lcBtnRemoveGroup.TextVisible = false;
            // 
            // emptySpaceItem9
            // 
            emptySpaceItem9.AllowHotTrack = false;
            emptySpaceItem9.Location = new System.Drawing.Point(0, 24);
            emptySpaceItem9.MaxSize = new System.Drawing.Size(10, 10);
            emptySpaceItem9.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem9.Name = "emptySpaceItem9";
            emptySpaceItem9.Size = new System.Drawing.Size(575, 10);
            emptySpaceItem9.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem9.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem19
            // 
            emptySpaceItem19.AllowHotTrack = false;
            emptySpaceItem19.Location = new System.Drawing.Point(0, 61);
            emptySpaceItem19.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem19.Name = "emptySpaceItem19";
            emptySpaceItem19.Size = new System.Drawing.Size(575, 13);
            emptySpaceItem19.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem19.TextSize = new System.Drawing.Size(0, 0);
            // 
            // pgSuperseded
            // 
            pgSuperseded.Appearance.Header.Options.UseTextOptions = true;
            pgSuperseded.Appearance.Header.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
            pgSuperseded.Controls.Add(lcPgSuperseded);
            pgSuperseded.MaxTabPageWidth = 300;
            pgSuperseded.Name = "pgSuperseded";
            resources.ApplyResources(pgSuperseded, "pgSuperseded");
            // 
            // lcPgSuperseded
            // 
            lcPgSuperseded.AllowCustomization = false;
            lcPgSuperseded.Controls.Add(lblSupsersededUpdates);
            lcPgSuperseded.Controls.Add(lvSupersededUpdates);
            lcPgSuperseded.Controls.Add(btnRemoveSelectedUpdates);
            lcPgSuperseded.Controls.Add(btnAddSelectedUpdates);
            lcPgSuperseded.Controls.Add(txtSupersededSearch);
            lcPgSuperseded.Controls.Add(lblAvailableUpdates);
            lcPgSuperseded.Controls.Add(lvAvailableUpdates);
            resources.ApplyResources(lcPgSuperseded, "lcPgSuperseded");
            lcPgSuperseded.Name = "lcPgSuperseded";
            lcPgSuperseded.OptionsView.UseDefaultDragAndDropRendering = false;
            lcPgSuperseded.Root = layoutGroupPgSuperseded;
            // 
            // lblSupsersededUpdates
            // 
            resources.ApplyResources(lblSupsersededUpdates, "lblSupsersededUpdates");
            lblSupsersededUpdates.Name = "lblSupsersededUpdates";
            lblSupsersededUpdates.StyleController = lcPgSuperseded;
            // 
            // lvSupersededUpdates
            // 
            resources.ApplyResources(lvSupersededUpdates, "lvSupersededUpdates");
            lvSupersededUpdates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnSupersededTitle, columnSupersededId });
            lvSupersededUpdates.FullRowSelect = true;
            lvSupersededUpdates.HideSelection = false;
            lvSupersededUpdates.Name = "lvSupersededUpdates";
            lvSupersededUpdates.Sorting = System.Windows.Forms.SortOrder.Ascending;
            lvSupersededUpdates.UseCompatibleStateImageBehavior = false;
            lvSupersededUpdates.View = System.Windows.Forms.View.Details;
            lvSupersededUpdates.ItemSelectionChanged += OnSupersededSelectionChanged;
            lvSupersededUpdates.SizeChanged += OnSupersededUpdatesSizeChanged;
            // 
            // columnSupersededTitle
            // 
            resources.ApplyResources(columnSupersededTitle, "columnSupersededTitle");
            // 
            // columnSupersededId
            // 
            resources.ApplyResources(columnSupersededId, "columnSupersededId");
            // 
            // btnRemoveSelectedUpdates
            // 
            btnRemoveSelectedUpdates.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnRemoveSelectedUpdates, "btnRemoveSelectedUpdates");
            btnRemoveSelectedUpdates.Name = "btnRemoveSelectedUpdates";
            btnRemoveSelectedUpdates.StyleController = lcPgSuperseded;
            btnRemoveSelectedUpdates.Click += OnRemoveSupersededClick;
            // 
            // btnAddSelectedUpdates
            // 
            btnAddSelectedUpdates.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnAddSelectedUpdates, "btnAddSelectedUpdates");
            btnAddSelectedUpdates.Name = "btnAddSelectedUpdates";
            btnAddSelectedUpdates.StyleController = lcPgSuperseded;
            btnAddSelectedUpdates.Click += OnAddSupersededClick;
            // 
            // txtSupersededSearch
            // 
            resources.ApplyResources(txtSupersededSearch, "txtSupersededSearch");
            txtSupersededSearch.Name = "txtSupersededSearch";
            txtSupersededSearch.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Repository.ClearButton(), new DevExpress.XtraEditors.Repository.SearchButton() });
            txtSupersededSearch.StyleController = lcPgSuperseded;
            txtSupersededSearch.TextChanged += OnSupersededSearchTextChanged;
            // 
            // lblAvailableUpdates
            // 
            resources.ApplyResources(lblAvailableUpdates, "lblAvailableUpdates");
            lblAvailableUpdates.Name = "lblAvailableUpdates";
            lblAvailableUpdates.StyleController = lcPgSuperseded;
            // 
            // lvAvailableUpdates
            // 
            resources.ApplyResources(lvAvailableUpdates, "lvAvailableUpdates");
            lvAvailableUpdates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnAvailableTitle, columnAvailableId });
            lvAvailableUpdates.FullRowSelect = true;
            lvAvailableUpdates.HideSelection = false;
            lvAvailableUpdates.Name = "lvAvailableUpdates";
            lvAvailableUpdates.Sorting = System.Windows.Forms.SortOrder.Ascending;
            lvAvailableUpdates.UseCompatibleStateImageBehavior = false;
            lvAvailableUpdates.View = System.Windows.Forms.View.Details;
            lvAvailableUpdates.ItemSelectionChanged += OnSupersededSelectionChanged;
            lvAvailableUpdates.SizeChanged += OnAvailableUpdatesSizeChanged;
            // 
            // columnAvailableTitle
            // 
            resources.ApplyResources(columnAvailableTitle, "columnAvailableTitle");
            // 
            // columnAvailableId
            // 
            resources.ApplyResources(columnAvailableId, "columnAvailableId");
            // 
            // layoutGroupPgSuperseded
            // 
            resources.ApplyResources(layoutGroupPgSuperseded, "layoutGroupPgSuperseded");
            layoutGroupPgSuperseded.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupPgSuperseded.GroupBordersVisible = false;
            layoutGroupPgSuperseded.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutGroupSupersededControls });
            layoutGroupPgSuperseded.Name = "layoutGroupPgSuperseded";
            layoutGroupPgSuperseded.Size = new System.Drawing.Size(619, 435);
            layoutGroupPgSuperseded.TextVisible = false;
            // 
            // layoutGroupSupersededControls
            // 
            resources.ApplyResources(layoutGroupSupersededControls, "layoutGroupSupersededControls");
            layoutGroupSupersededControls.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcLvSupersededUpdates, lcLblSupsersededUpdates, emptySpaceItem13, lcBtnRemoveSelectedUpdates, lcBtnAddSelectedUpdates, lcLblAvailableUpdates, lcLvAvailableUpdates, emptySpaceItem12, lcTxtSupersededSearch, emptySpaceItem14 });
            layoutGroupSupersededControls.Location = new System.Drawing.Point(0, 0);
            layoutGroupSupersededControls.Name = "layoutGroupSupersededControls";
            layoutGroupSupersededControls.Size = new System.Drawing.Size(599, 415);
            // 
            // lcLvSupersededUpdates
            // 
            lcLvSupersededUpdates.Control = lvSupersededUpdates;
            lcLvSupersededUpdates.Location = new System.Drawing.Point(0, 175);
            lcLvSupersededUpdates.Name = "lcLvSupersededUpdates";
            lcLvSupersededUpdates.Size = new System.Drawing.Size(575, 195);
            lcLvSupersededUpdates.TextSize = new System.Drawing.Size(0, 0);
            lcLvSupersededUpdates.TextVisible = false;
            // 
            // lcLblSupsersededUpdates
            // 
            lcLblSupsersededUpdates.Control = lblSupsersededUpdates;
            lcLblSupsersededUpdates.Location = new System.Drawing.Point(0, 158);
            lcLblSupsersededUpdates.Name = "lcLblSupsersededUpdates";
            lcLblSupsersededUpdates.Size = new System.Drawing.Size(575, 17);
            lcLblSupsersededUpdates.TextSize = new System.Drawing.Size(0, 0);
            lcLblSupsersededUpdates.TextVisible = false;
            // 
            // emptySpaceItem13
            // 
            emptySpaceItem13.AllowHotTrack = false;
            emptySpaceItem13.Location = new System.Drawing.Point(0, 108);
            emptySpaceItem13.Name = "emptySpaceItem13";
            emptySpaceItem13.Size = new System.Drawing.Size(575, 12);
            emptySpaceItem13.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcBtnRemoveSelectedUpdates
            // 
            lcBtnRemoveSelectedUpdates.Control = btnRemoveSelectedUpdates;
            lcBtnRemoveSelectedUpdates.Location = new System.Drawing.Point(115, 120);
            lcBtnRemoveSelectedUpdates.Name = "lcBtnRemoveSelectedUpdates";
            lcBtnRemoveSelectedUpdates.Size = new System.Drawing.Size(460, 27);
            lcBtnRemoveSelectedUpdates.TextSize = new System.Drawing.Size(0, 0);
            lcBtnRemoveSelectedUpdates.TextVisible = false;
            // 
            // lcBtnAddSelectedUpdates
            // 
            lcBtnAddSelectedUpdates.Control = btnAddSelectedUpdates;
            lcBtnAddSelectedUpdates.Location = new System.Drawing.Point(0, 120);
            lcBtnAddSelectedUpdates.Name = "lcBtnAddSelectedUpdates";
            lcBtnAddSelectedUpdates.Size = new System.Drawing.Size(115, 27);
            lcBtnAddSelectedUpdates.TextSize = new System.Drawing.Size(0, 0);
            lcBtnAddSelectedUpdates.TextVisible = false;
            // 
            // lcLblAvailableUpdates
            // 
            lcLblAvailableUpdates.Control = lblAvailableUpdates;
            lcLblAvailableUpdates.Location = new System.Drawing.Point(0, 0);
            lcLblAvailableUpdates.Name = "lcLblAvailableUpdates";
            lcLblAvailableUpdates.Size = new System.Drawing.Size(139, 24);
            lcLblAvailableUpdates.TextSize = new System.Drawing.Size(0, 0);
            lcLblAvailableUpdates.TextVisible = false;
            // 
            // lcLvAvailableUpdates
            // 
            lcLvAvailableUpdates.Control = lvAvailableUpdates;
            lcLvAvailableUpdates.Location = new System.Drawing.Point(0, 24);
            lcLvAvailableUpdates.Name = "lcLvAvailableUpdates";
            lcLvAvailableUpdates.Size = new System.Drawing.Size(575, 84);
            lcLvAvailableUpdates.TextSize = new System.Drawing.Size(0, 0);
            lcLvAvailableUpdates.TextVisible = false;
            // 
            // emptySpaceItem12
            // 
            emptySpaceItem12.AllowHotTrack = false;
            emptySpaceItem12.Location = new System.Drawing.Point(139, 0);
            emptySpaceItem12.Name = "emptySpaceItem12";
            emptySpaceItem12.Size = new System.Drawing.Size(203, 24);
            emptySpaceItem12.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcTxtSupersededSearch
            // 
            lcTxtSupersededSearch.Control = txtSupersededSearch;
            lcTxtSupersededSearch.Location = new System.Drawing.Point(342, 0);
            lcTxtSupersededSearch.Name = "lcTxtSupersededSearch";
            lcTxtSupersededSearch.Size = new System.Drawing.Size(233, 24);
            lcTxtSupersededSearch.TextSize = new System.Drawing.Size(0, 0);
            lcTxtSupersededSearch.TextVisible = false;
            // 
            // emptySpaceItem14
            // 
            emptySpaceItem14.AllowHotTrack = false;
            emptySpaceItem14.Location = new System.Drawing.Point(0, 147);
            emptySpaceItem14.Name = "emptySpaceItem14";
            emptySpaceItem14.Size = new System.Drawing.Size(575, 11);
            emptySpaceItem14.TextSize = new System.Drawing.Size(0, 0);
            // 
            // pgInstallable
            // 
            pgInstallable.Appearance.Header.Options.UseTextOptions = true;
            pgInstallable.Appearance.Header.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
            pgInstallable.Controls.Add(lcPgInstallable);
            pgInstallable.MaxTabPageWidth = 300;
            pgInstallable.Name = "pgInstallable";
            resources.ApplyResources(pgInstallable, "pgInstallable");
            // 
            // lcPgInstallable
            // 
            lcPgInstallable.AllowCustomization = false;
            lcPgInstallable.Controls.Add(editorInstallableRules);
            resources.ApplyResources(lcPgInstallable, "lcPgInstallable");
            lcPgInstallable.Name = "lcPgInstallable";
            lcPgInstallable.OptionsView.UseDefaultDragAndDropRendering = false;
            lcPgInstallable.Root = layoutGroupPgInstallable;
            // 
            // editorInstallableRules
            // 
            editorInstallableRules.IsDirty = false;
            resources.ApplyResources(editorInstallableRules, "editorInstallableRules");
            editorInstallableRules.Name = "editorInstallableRules";
            editorInstallableRules.XmlText = "";
            // 
            // layoutGroupPgInstallable
            // 
            resources.ApplyResources(layoutGroupPgInstallable, "layoutGroupPgInstallable");
            layoutGroupPgInstallable.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupPgInstallable.GroupBordersVisible = false;
            layoutGroupPgInstallable.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutGroupInstallableControls });
            layoutGroupPgInstallable.Name = "layoutGroupPgInstallable";
            layoutGroupPgInstallable.Size = new System.Drawing.Size(619, 435);
            layoutGroupPgInstallable.TextVisible = false;
            // 
            // layoutGroupInstallableControls
            // 
            resources.ApplyResources(layoutGroupInstallableControls, "layoutGroupInstallableControls");
            layoutGroupInstallableControls.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcEditorInstallableRules });
            layoutGroupInstallableControls.Location = new System.Drawing.Point(0, 0);
            layoutGroupInstallableControls.Name = "layoutGroupInstallableControls";
            layoutGroupInstallableControls.Size = new System.Drawing.Size(599, 415);
            // 
            // lcEditorInstallableRules
            // 
            lcEditorInstallableRules.Control = editorInstallableRules;
            resources.ApplyResources(lcEditorInstallableRules, "lcEditorInstallableRules");
            lcEditorInstallableRules.Location = new System.Drawing.Point(0, 0);
            lcEditorInstallableRules.Name = "lcEditorInstallableRules";
            lcEditorInstallableRules.Size = new System.Drawing.Size(575, 370);
            lcEditorInstallableRules.TextSize = new System.Drawing.Size(0, 0);
            lcEditorInstallableRules.TextVisible = false;
            // 
            // pgInstalled
            // 
            pgInstalled.Appearance.Header.Options.UseTextOptions = true;
            pgInstalled.Appearance.Header.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
            pgInstalled.Controls.Add(lcPgInstalled);
            pgInstalled.MaxTabPageWidth = 300;
            pgInstalled.Name = "pgInstalled";
            resources.ApplyResources(pgInstalled, "pgInstalled");
            // 
            // lcPgInstalled
            // 
            lcPgInstalled.AllowCustomization = false;
            lcPgInstalled.Controls.Add(editorInstalledRules);
            resources.ApplyResources(lcPgInstalled, "lcPgInstalled");
            lcPgInstalled.Name = "lcPgInstalled";
            lcPgInstalled.OptionsView.UseDefaultDragAndDropRendering = false;
            lcPgInstalled.Root = layoutGroupPgInstalled;
            // 
            // editorInstalledRules
            // 
            resources.ApplyResources(editorInstalledRules, "editorInstalledRules");
            editorInstalledRules.IsDirty = false;
            editorInstalledRules.Name = "editorInstalledRules";
            editorInstalledRules.XmlText = "";
            // 
            // layoutGroupPgInstalled
            // 
            resources.ApplyResources(layoutGroupPgInstalled, "layoutGroupPgInstalled");
            layoutGroupPgInstalled.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupPgInstalled.GroupBordersVisible = false;
            layoutGroupPgInstalled.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutGroupInstalledControls });
            layoutGroupPgInstalled.Name = "layoutGroupPgInstalled";
            layoutGroupPgInstalled.Size = new System.Drawing.Size(619, 435);
            layoutGroupPgInstalled.TextVisible = false;
            // 
            // layoutGroupInstalledControls
            // 
            resources.ApplyResources(layoutGroupInstalledControls, "layoutGroupInstalledControls");
            layoutGroupInstalledControls.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupInstalledControls.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcEditorInstalledRules });
            layoutGroupInstalledControls.Location = new System.Drawing.Point(0, 0);
            layoutGroupInstalledControls.Name = "layoutGroupInstalledControls";
            layoutGroupInstalledControls.Size = new System.Drawing.Size(599, 415);
            // 
            // lcEditorInstalledRules
            // 
            lcEditorInstalledRules.Control = editorInstalledRules;
            lcEditorInstalledRules.Location = new System.Drawing.Point(0, 0);
            lcEditorInstalledRules.Name = "lcEditorInstalledRules";
            lcEditorInstalledRules.Size = new System.Drawing.Size(575, 370);
            lcEditorInstalledRules.TextSize = new System.Drawing.Size(0, 0);
            lcEditorInstalledRules.TextVisible = false;
            // 
            // pgCustomScript
            // 
            pgCustomScript.Appearance.Header.Options.UseTextOptions = true;
            pgCustomScript.Appearance.Header.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
            pgCustomScript.Controls.Add(lcPgCustomScript);
            pgCustomScript.MaxTabPageWidth = 300;
            pgCustomScript.Name = "pgCustomScript";
            resources.ApplyResources(pgCustomScript, "pgCustomScript");
            // 
            // lcPgCustomScript
            // 
            lcPgCustomScript.AllowCustomization = false;
            lcPgCustomScript.Controls.Add(lblCustomScriptWarning);
            lcPgCustomScript.Controls.Add(tabCustomScript);
            resources.ApplyResources(lcPgCustomScript, "lcPgCustomScript");
            lcPgCustomScript.Name = "lcPgCustomScript";
            lcPgCustomScript.OptionsView.UseDefaultDragAndDropRendering = false;
            lcPgCustomScript.Root = layoutGroupPgCustomScript;
            // 
            // lblCustomScriptWarning
            // 
            lblCustomScriptWarning.Appearance.Font = (System.Drawing.Font)resources.GetObject("lblCustomScriptWarning.Appearance.Font");
            lblCustomScriptWarning.Appearance.Options.UseFont = true;
            resources.ApplyResources(lblCustomScriptWarning, "lblCustomScriptWarning");
            lblCustomScriptWarning.Name = "lblCustomScriptWarning";
            lblCustomScriptWarning.StyleController = lcPgCustomScript;
            // 
            // tabCustomScript
            // 
            resources.ApplyResources(tabCustomScript, "tabCustomScript");
            tabCustomScript.Name = "tabCustomScript";
            tabCustomScript.SelectedTabPage = pgPreInstall;
            tabCustomScript.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { pgPreInstall, pgPostInstall, pgCustomFiles });
            // 
            // pgPreInstall
            // 
            pgPreInstall.Controls.Add(lcPreInstall);
            pgPreInstall.Name = "pgPreInstall";
            resources.ApplyResources(pgPreInstall, "pgPreInstall");
            // 
            // lcPreInstall
            // 
            lcPreInstall.AllowCustomization = false;
            lcPreInstall.Controls.Add(preInstallEditor);
            resources.ApplyResources(lcPreInstall, "lcPreInstall");
            lcPreInstall.Name = "lcPreInstall";
            lcPreInstall.OptionsView.UseDefaultDragAndDropRendering = false;
            lcPreInstall.Root = layoutGroupPreInstall;
            // 
            // preInstallEditor
            // 
            preInstallEditor.Content = "";
            preInstallEditor.Instructions = "lblInstructions";
            preInstallEditor.IsDirty = false;
            resources.ApplyResources(preInstallEditor, "preInstallEditor");
            preInstallEditor.Name = "preInstallEditor";
            // 
            // layoutGroupPreInstall
            // 
            resources.ApplyResources(layoutGroupPreInstall, "layoutGroupPreInstall");
            layoutGroupPreInstall.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            layoutGroupPreInstall.GroupBordersVisible = false;
            layoutGroupPreInstall.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcPreInstallEditor });
            layoutGroupPreInstall.Name = "layoutGroupPreInstall";
            layoutGroupPreInstall.Size = new System.Drawing.Size(593, 356);
            layoutGroupPreInstall.TextVisible = false;
            // 
            // lcPreInstallEditor
            // 
            lcPreInstallEditor.Control = preInstallEditor;
            lcPreInstallEditor.Location = new System.Drawing.Point(0, 0);
            lcPreInstallEditor.Name = "lcPreInstallEditor";
            lcPreInstallEditor.Size = new System.Drawing.Size(593, 356);
            lcPreInstallEditor.TextSize = new System.Drawing.Size(0, 0);
            lcPreInstallEditor.TextVisible = false;
            // 
            // pgPostInstall
            // 
            pgPostInstall.Controls.Add(lcPostInstall);
            pgPostInstall.Name = "pgPostInstall";
            resources.ApplyResources(pgPostInstall, "pgPostInstall");
            // 
            // lcPostInstall
            // 
            lcPostInstall.AllowCustomization = false;
            lcPostInstall.Controls.Add(postInstallEditor);
            resources.ApplyResources(lcPostInstall, "lcPostInstall");
            lcPostInstall.Name = "lcPostInstall";
            lcPostInstall.OptionsView.UseDefaultDragAndDropRendering = false;
            lcPostInstall.Root = layoutGroupPostInstall;
            // 
            // postInstallEditor
            // 
            postInstallEditor.Content = "";
            postInstallEditor.Instructions = "lblInstructions";
            postInstallEditor.IsDirty = false;
            resources.ApplyResources(postInstallEditor, "postInstallEditor");
            postInstallEditor.Name = "postInstallEditor";
            // 
            // layoutGroupPostInstall
            // 
            resources.ApplyResources(layoutGroupPostInstall, "layoutGroupPostInstall");
            layoutGroupPostInstall.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            layoutGroupPostInstall.GroupBordersVisible = false;
            layoutGroupPostInstall.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcPostInstallEditor });
            layoutGroupPostInstall.Name = "layoutGroupPostInstall";
            layoutGroupPostInstall.Size = new System.Drawing.Size(593, 356);
            layoutGroupPostInstall.TextVisible = false;
            // 
            // lcPostInstallEditor
            // 
            lcPostInstallEditor.Control = postInstallEditor;
            lcPostInstallEditor.Location = new System.Drawing.Point(0, 0);
            lcPostInstallEditor.Name = "lcPostInstallEditor";
            lcPostInstallEditor.Size = new System.Drawing.Size(593, 356);
            lcPostInstallEditor.TextSize = new System.Drawing.Size(0, 0);
            lcPostInstallEditor.TextVisible = false;
            // 
            // pgCustomFiles
            // 
            pgCustomFiles.Controls.Add(lcCustomFiles);
            pgCustomFiles.Name = "pgCustomFiles";
            resources.ApplyResources(pgCustomFiles, "pgCustomFiles");
            // 
            // lcCustomFiles
            // 
            lcCustomFiles.AllowCustomization = false;
            lcCustomFiles.Controls.Add(fileListEditor);
            resources.ApplyResources(lcCustomFiles, "lcCustomFiles");
            lcCustomFiles.Name = "lcCustomFiles";
            lcCustomFiles.OptionsView.UseDefaultDragAndDropRendering = false;
            lcCustomFiles.Root = layoutGroupCustomFiles;
            // 
            // fileListEditor
            // 
            fileListEditor.Instructions = "lblInstructions";
            fileListEditor.IsDirty = false;
            resources.ApplyResources(fileListEditor, "fileListEditor");
            fileListEditor.Name = "fileListEditor";
            // 
            // layoutGroupCustomFiles
            // 
            resources.ApplyResources(layoutGroupCustomFiles, "layoutGroupCustomFiles");
            layoutGroupCustomFiles.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            layoutGroupCustomFiles.GroupBordersVisible = false;
            layoutGroupCustomFiles.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcFileListEditor });
            layoutGroupCustomFiles.Name = "layoutGroupCustomFiles";
            layoutGroupCustomFiles.Size = new System.Drawing.Size(593, 356);
            layoutGroupCustomFiles.TextVisible = false;
            // 
            // lcFileListEditor
            // 
            lcFileListEditor.Control = fileListEditor;
            lcFileListEditor.Location = new System.Drawing.Point(0, 0);
            lcFileListEditor.Name = "lcFileListEditor";
            lcFileListEditor.Size = new System.Drawing.Size(593, 356);
            lcFileListEditor.TextSize = new System.Drawing.Size(0, 0);
            lcFileListEditor.TextVisible = false;
            // 
            // layoutGroupPgCustomScript
            // 
            resources.ApplyResources(layoutGroupPgCustomScript, "layoutGroupPgCustomScript");
            layoutGroupPgCustomScript.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutGroupPgCustomScript.GroupBordersVisible = false;
            layoutGroupPgCustomScript.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcTabCustomScript, lcLblCustomScriptWarning });
            layoutGroupPgCustomScript.Name = "layoutGroupPgCustomScript";
            layoutGroupPgCustomScript.Size = new System.Drawing.Size(619, 435);
            layoutGroupPgCustomScript.TextVisible = false;
            // 
            // lcTabCustomScript
            // 
            lcTabCustomScript.Control = tabCustomScript;
            lcTabCustomScript.Location = new System.Drawing.Point(0, 0);
            lcTabCustomScript.Name = "lcTabCustomScript";
            lcTabCustomScript.Size = new System.Drawing.Size(599, 385);
            lcTabCustomScript.TextSize = new System.Drawing.Size(0, 0);
            lcTabCustomScript.TextVisible = false;
            // 
            // lcLblCustomScriptWarning
            // 
            lcLblCustomScriptWarning.Control = lblCustomScriptWarning;
            lcLblCustomScriptWarning.Location = new System.Drawing.Point(0, 385);
            lcLblCustomScriptWarning.Name = "lcLblCustomScriptWarning";
            lcLblCustomScriptWarning.Size = new System.Drawing.Size(599, 30);
            lcLblCustomScriptWarning.TextSize = new System.Drawing.Size(0, 0);
            lcLblCustomScriptWarning.TextVisible = false;
            // 
            // lcUpdateEditor
            // 
            lcUpdateEditor.AllowCustomization = false;
            lcUpdateEditor.Controls.Add(tabControlUpdateEditor);
            lcUpdateEditor.Controls.Add(btnOpen1);
            lcUpdateEditor.Controls.Add(btnSave1);
            lcUpdateEditor.Controls.Add(btnCancel);
            lcUpdateEditor.Controls.Add(btnPublish);
            resources.ApplyResources(lcUpdateEditor, "lcUpdateEditor");
            lcUpdateEditor.Name = "lcUpdateEditor";
            lcUpdateEditor.OptionsView.UseDefaultDragAndDropRendering = false;
            lcUpdateEditor.Root = layoutGroupEditor;
            // 
            // btnOpen1
            // 
            btnOpen1.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnOpen1, "btnOpen1");
            btnOpen1.Name = "btnOpen1";
            btnOpen1.StyleController = lcUpdateEditor;
            btnOpen1.Click += OnFileOpenClick;
            // 
            // btnSave1
            // 
            btnSave1.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnSave1, "btnSave1");
            btnSave1.Name = "btnSave1";
            btnSave1.StyleController = lcUpdateEditor;
            btnSave1.Click += OnFileSaveClick;
            // 
            // btnCancel
            // 
            btnCancel.AutoWidthInLayoutControl = true;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.StyleController = lcUpdateEditor;
            // 
            // btnPublish
            // 
            btnPublish.AutoWidthInLayoutControl = true;
            btnPublish.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(btnPublish, "btnPublish");
            btnPublish.Name = "btnPublish";
            btnPublish.StyleController = lcUpdateEditor;
            btnPublish.Click += OnPublishClick;
            // 
            // layoutGroupEditor
            // 
            resources.ApplyResources(layoutGroupEditor, "layoutGroupEditor");
            layoutGroupEditor.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            layoutGroupEditor.GroupBordersVisible = false;
            layoutGroupEditor.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcBtnPublish, lcBtnSave, lcBtnOpen, emptySpaceItem1, emptySpaceItem21, layoutControlItem1, lcBtnCancel });
            layoutGroupEditor.Name = "layoutGroupEditor";
            layoutGroupEditor.Size = new System.Drawing.Size(790, 468);
            layoutGroupEditor.TextVisible = false;
            // 
            // lcBtnPublish
            // 
            lcBtnPublish.Control = btnPublish;
            resources.ApplyResources(lcBtnPublish, "lcBtnPublish");
            lcBtnPublish.Location = new System.Drawing.Point(612, 441);
            lcBtnPublish.Name = "lcBtnPublish";
            lcBtnPublish.Size = new System.Drawing.Size(79, 27);
            lcBtnPublish.TextSize = new System.Drawing.Size(0, 0);
            lcBtnPublish.TextVisible = false;
            lcBtnPublish.TrimClientAreaToControl = false;
            // 
            // lcBtnSave
            // 
            lcBtnSave.Control = btnSave1;
            resources.ApplyResources(lcBtnSave, "lcBtnSave");
            lcBtnSave.Location = new System.Drawing.Point(140, 441);
            lcBtnSave.Name = "lcBtnSave";
            lcBtnSave.Size = new System.Drawing.Size(79, 27);
            lcBtnSave.TextSize = new System.Drawing.Size(0, 0);
            lcBtnSave.TextVisible = false;
            lcBtnSave.TrimClientAreaToControl = false;
            // 
            // lcBtnOpen
            // 
            lcBtnOpen.Control = btnOpen1;
            resources.ApplyResources(lcBtnOpen, "lcBtnOpen");
            lcBtnOpen.Location = new System.Drawing.Point(219, 441);
            lcBtnOpen.Name = "lcBtnOpen";
            lcBtnOpen.Size = new System.Drawing.Size(79, 27);
            lcBtnOpen.TextSize = new System.Drawing.Size(0, 0);
            lcBtnOpen.TextVisible = false;
            lcBtnOpen.TrimClientAreaToControl = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(298, 441);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(314, 27);
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem21
            // 
            emptySpaceItem21.AllowHotTrack = false;
            emptySpaceItem21.Location = new System.Drawing.Point(0, 441);
            emptySpaceItem21.Name = "emptySpaceItem21";
            emptySpaceItem21.Size = new System.Drawing.Size(140, 27);
            emptySpaceItem21.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = tabControlUpdateEditor;
            layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(790, 441);
            layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem1.TextVisible = false;
            // 
            // lcBtnCancel
            // 
            lcBtnCancel.Control = btnCancel;
            resources.ApplyResources(lcBtnCancel, "lcBtnCancel");
            lcBtnCancel.Location = new System.Drawing.Point(691, 441);
            lcBtnCancel.Name = "lcBtnCancel";
            lcBtnCancel.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 22, 2, 2);
            lcBtnCancel.Size = new System.Drawing.Size(99, 27);
            lcBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            lcBtnCancel.TextVisible = false;
            lcBtnCancel.TrimClientAreaToControl = false;
            // 
            // UpdateEditor2
            // 
            Appearance.BackColor = System.Drawing.SystemColors.Control;
            Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(lcUpdateEditor);
            IconOptions.ShowIcon = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UpdateEditor2";
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            TopMost = true;
            FormClosing += OnFormClosing;
            ((System.ComponentModel.ISupportInitialize)editablePackageBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)prerequisitesBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            ((System.ComponentModel.ISupportInitialize)tabControlUpdateEditor).EndInit();
            tabControlUpdateEditor.ResumeLayout(false);
            pgUpdateBinary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcPgUpdateBinary).EndInit();
            lcPgUpdateBinary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)txtSuccessPendingRebootReturnCodes.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtSuccessReturnCodes.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtCommandLine.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgUpdateBinary).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupUpdateBinaryControls).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnVerifyDownload).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblDownloadProgress).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblBinaryPublishedMetadataOnly).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblItemUniqueId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblFileDigest).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblFileLanguage).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblLastModified).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblFileSize).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblDownloadUrl).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtCommandLine).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblExampleExe).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblExampleMsi).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupReturnCodes).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblExampleSuccessPendingRebootReturnCodes).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblExampleSuccessReturnCodes).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtSuccessReturnCodes).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtSuccessPendingRebootReturnCodes).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem4).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblSuccessPendingRebootReturnCodes).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblSuccessReturnCodes).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem5).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem11).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem3).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem15).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem20).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblProgressDetails).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblCommandLine).EndInit();
            pgDescription.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcPgDescription).EndInit();
            lcPgDescription.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)txtDescription.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtTitle.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cboLocalizedLanguage.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgDescription).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupDescriptionControls).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnLocalizedClear).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnLocalizedUndo).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem7).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcCboLocalizedLanguage).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtTitle).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtDescription).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).EndInit();
            pgInformation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcPgInformation).EndInit();
            lcPgInformation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)chkExtraDescriptionInformation.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cboRebootBehavior.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cboImpact.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cboSeverity.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtSupportUrl.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtMoreInformationUrl.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgInformation).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupInformationControls).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem8).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcCboRebootBehavior).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcCboImpact).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcCboSeverity).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtSupportUrl).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtMoreInformationUrl).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem6).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageCveIds).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageKbArticle).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageBulletinId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageProduct).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageVendor).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageTitle).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPackageUniqueId).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem16).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem17).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem18).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcChkExtraDescriptionInformation).EndInit();
            pgPrerequisites.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcPgPrerequisites).EndInit();
            lcPgPrerequisites.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)txtPrereqSearchBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgPrerequisites).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPrerequisitesControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTvPrereqs).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblPrereqs).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcListAvailablePrereqs).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnAddPrerequisite).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnRemovePrerequisite).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblAvailableDetectoids).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem10).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtPrereqSearchBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnAddGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnRemoveGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem9).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem19).EndInit();
            pgSuperseded.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcPgSuperseded).EndInit();
            lcPgSuperseded.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)txtSupersededSearch.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgSuperseded).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupSupersededControls).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLvSupersededUpdates).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblSupsersededUpdates).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem13).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnRemoveSelectedUpdates).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnAddSelectedUpdates).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblAvailableUpdates).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLvAvailableUpdates).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem12).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTxtSupersededSearch).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem14).EndInit();
            pgInstallable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcPgInstallable).EndInit();
            lcPgInstallable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgInstallable).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupInstallableControls).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcEditorInstallableRules).EndInit();
            pgInstalled.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcPgInstalled).EndInit();
            lcPgInstalled.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgInstalled).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupInstalledControls).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcEditorInstalledRules).EndInit();
            pgCustomScript.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcPgCustomScript).EndInit();
            lcPgCustomScript.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)tabCustomScript).EndInit();
            tabCustomScript.ResumeLayout(false);
            pgPreInstall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcPreInstall).EndInit();
            lcPreInstall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutGroupPreInstall).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcPreInstallEditor).EndInit();
            pgPostInstall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcPostInstall).EndInit();
            lcPostInstall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutGroupPostInstall).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcPostInstallEditor).EndInit();
            pgCustomFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lcCustomFiles).EndInit();
            lcCustomFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutGroupCustomFiles).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcFileListEditor).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutGroupPgCustomScript).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcTabCustomScript).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcLblCustomScriptWarning).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcUpdateEditor).EndInit();
            lcUpdateEditor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutGroupEditor).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnPublish).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnSave).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnOpen).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem21).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcBtnCancel).EndInit();
            ResumeLayout(false);
        }
    }
}
