namespace SYVIRIO.FileDownloader
{
    partial class FileDownload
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
            if(disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileDownload));
            this.lblManifestUrl = new System.Windows.Forms.Label();
            this.txtManifestUrl = new System.Windows.Forms.TextBox();
            this.lstProgress = new System.Windows.Forms.ListBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.txtCatalogsOutputFolder = new System.Windows.Forms.TextBox();
            this.lblCatalogsOutputFolder = new System.Windows.Forms.Label();
            this.rbCatalogs = new System.Windows.Forms.RadioButton();
            this.rbUpdates = new System.Windows.Forms.RadioButton();
            this.lblUpdatesXml = new System.Windows.Forms.Label();
            this.lblUpdatesOutputFolder = new System.Windows.Forms.Label();
            this.btnBrowseCatalogsOutput = new System.Windows.Forms.Button();
            this.txtUpdatesXml = new System.Windows.Forms.TextBox();
            this.txtUpdatesOutputFolder = new System.Windows.Forms.TextBox();
            this.btnBrowseUpdatesXml = new System.Windows.Forms.Button();
            this.btnBrowseUpdateOutput = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnConfigureProxy = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblManifestUrl
            // 
            resources.ApplyResources(this.lblManifestUrl, "lblManifestUrl");
            this.lblManifestUrl.Name = "lblManifestUrl";
            // 
            // txtManifestUrl
            // 
            resources.ApplyResources(this.txtManifestUrl, "txtManifestUrl");
            this.txtManifestUrl.Name = "txtManifestUrl";
            // 
            // lstProgress
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lstProgress, 3);
            resources.ApplyResources(this.lstProgress, "lstProgress");
            this.lstProgress.FormattingEnabled = true;
            this.lstProgress.Name = "lstProgress";
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.OnBtnStartClick);
            // 
            // txtCatalogsOutputFolder
            // 
            resources.ApplyResources(this.txtCatalogsOutputFolder, "txtCatalogsOutputFolder");
            this.txtCatalogsOutputFolder.Name = "txtCatalogsOutputFolder";
            // 
            // lblCatalogsOutputFolder
            // 
            resources.ApplyResources(this.lblCatalogsOutputFolder, "lblCatalogsOutputFolder");
            this.lblCatalogsOutputFolder.Name = "lblCatalogsOutputFolder";
            // 
            // rbCatalogs
            // 
            resources.ApplyResources(this.rbCatalogs, "rbCatalogs");
            this.rbCatalogs.Name = "rbCatalogs";
            this.rbCatalogs.UseVisualStyleBackColor = true;
            this.rbCatalogs.CheckedChanged += new System.EventHandler(this.OnDownloadCatalogsCheckChanged);
            // 
            // rbUpdates
            // 
            resources.ApplyResources(this.rbUpdates, "rbUpdates");
            this.rbUpdates.Name = "rbUpdates";
            this.rbUpdates.UseVisualStyleBackColor = true;
            // 
            // lblUpdatesXml
            // 
            resources.ApplyResources(this.lblUpdatesXml, "lblUpdatesXml");
            this.lblUpdatesXml.Name = "lblUpdatesXml";
            // 
            // lblUpdatesOutputFolder
            // 
            resources.ApplyResources(this.lblUpdatesOutputFolder, "lblUpdatesOutputFolder");
            this.lblUpdatesOutputFolder.Name = "lblUpdatesOutputFolder";
            // 
            // btnBrowseCatalogsOutput
            // 
            resources.ApplyResources(this.btnBrowseCatalogsOutput, "btnBrowseCatalogsOutput");
            this.btnBrowseCatalogsOutput.Name = "btnBrowseCatalogsOutput";
            this.btnBrowseCatalogsOutput.UseVisualStyleBackColor = true;
            this.btnBrowseCatalogsOutput.Click += new System.EventHandler(this.BtnOutputFolderClicked);
            // 
            // txtUpdatesXml
            // 
            resources.ApplyResources(this.txtUpdatesXml, "txtUpdatesXml");
            this.txtUpdatesXml.Name = "txtUpdatesXml";
            // 
            // txtUpdatesOutputFolder
            // 
            resources.ApplyResources(this.txtUpdatesOutputFolder, "txtUpdatesOutputFolder");
            this.txtUpdatesOutputFolder.Name = "txtUpdatesOutputFolder";
            // 
            // btnBrowseUpdatesXml
            // 
            resources.ApplyResources(this.btnBrowseUpdatesXml, "btnBrowseUpdatesXml");
            this.btnBrowseUpdatesXml.Name = "btnBrowseUpdatesXml";
            this.btnBrowseUpdatesXml.UseVisualStyleBackColor = true;
            this.btnBrowseUpdatesXml.Click += new System.EventHandler(this.BtnInputFileClicked);
            // 
            // btnBrowseUpdateOutput
            // 
            resources.ApplyResources(this.btnBrowseUpdateOutput, "btnBrowseUpdateOutput");
            this.btnBrowseUpdateOutput.Name = "btnBrowseUpdateOutput";
            this.btnBrowseUpdateOutput.UseVisualStyleBackColor = true;
            this.btnBrowseUpdateOutput.Click += new System.EventHandler(this.BtnOutputFolderClicked);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnConfigureProxy, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.rbCatalogs, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblManifestUrl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtManifestUrl, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblCatalogsOutputFolder, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtCatalogsOutputFolder, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnBrowseCatalogsOutput, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.rbUpdates, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblUpdatesXml, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtUpdatesXml, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnBrowseUpdatesXml, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblUpdatesOutputFolder, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.txtUpdatesOutputFolder, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnBrowseUpdateOutput, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnStart, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.lstProgress, 0, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnConfigureProxy
            // 
            resources.ApplyResources(this.btnConfigureProxy, "btnConfigureProxy");
            this.btnConfigureProxy.Name = "btnConfigureProxy";
            this.btnConfigureProxy.UseVisualStyleBackColor = true;
            this.btnConfigureProxy.Click += new System.EventHandler(this.OnConfigureProxyClick);
            // 
            // FileDownload
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FileDownload";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label        lblManifestUrl;
        private System.Windows.Forms.TextBox      txtManifestUrl;
        private System.Windows.Forms.Button       btnStart;
        private System.Windows.Forms.ListBox      lstProgress;
        private System.Windows.Forms.TextBox      txtCatalogsOutputFolder;
        private System.Windows.Forms.Label        lblCatalogsOutputFolder;
        private System.Windows.Forms.RadioButton  rbCatalogs;
        private System.Windows.Forms.RadioButton  rbUpdates;
        private System.Windows.Forms.Label        lblUpdatesXml;
        private System.Windows.Forms.Label        lblUpdatesOutputFolder;
        private System.Windows.Forms.Button       btnBrowseCatalogsOutput;
        private System.Windows.Forms.TextBox      txtUpdatesOutputFolder;
        private System.Windows.Forms.TextBox      txtUpdatesXml;
        private System.Windows.Forms.Button       btnBrowseUpdatesXml;
        private System.Windows.Forms.Button btnBrowseUpdateOutput;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnConfigureProxy;
    }
}
