namespace SYVIRIO.Forms
{
    partial class FileListEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileListEditor));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lcFileListEditor = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnRemove = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnBrowse = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.listUserFiles = new DevExpress.XtraEditors.ListBoxControl();
            this.btnAdd = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.txtFileName = new SYVIRIO.UserControls.STControls.STTextBox();
            this.lblInstructions = new SYVIRIO.UserControls.STControls.STLabel();
            this.layoutGroupFileListEditor = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcLblInstructions = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcTxtFileName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnBrowse = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnRemove = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcListUserFiles = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnAdd = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFileListEditor)).BeginInit();
            this.lcFileListEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listUserFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupFileListEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcListUserFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnAdd)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lcFileListEditor
            // 
            this.lcFileListEditor.AllowCustomization = false;
            this.lcFileListEditor.Controls.Add(this.btnRemove);
            this.lcFileListEditor.Controls.Add(this.btnBrowse);
            this.lcFileListEditor.Controls.Add(this.listUserFiles);
            this.lcFileListEditor.Controls.Add(this.btnAdd);
            this.lcFileListEditor.Controls.Add(this.txtFileName);
            this.lcFileListEditor.Controls.Add(this.lblInstructions);
            resources.ApplyResources(this.lcFileListEditor, "lcFileListEditor");
            this.lcFileListEditor.Name = "lcFileListEditor";
            this.lcFileListEditor.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcFileListEditor.Root = this.layoutGroupFileListEditor;
            // 
            // btnRemove
            // 
            this.btnRemove.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.StyleController = this.lcFileListEditor;
            this.btnRemove.Click += new System.EventHandler(this.OnBtnRemoveClick);
            // 
            // btnBrowse
            // 
            this.btnBrowse.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.StyleController = this.lcFileListEditor;
            this.btnBrowse.Click += new System.EventHandler(this.OnBtnBrowseClick);
            // 
            // listUserFiles
            // 
            resources.ApplyResources(this.listUserFiles, "listUserFiles");
            this.listUserFiles.Name = "listUserFiles";
            this.listUserFiles.StyleController = this.lcFileListEditor;
            // 
            // btnAdd
            // 
            this.btnAdd.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.StyleController = this.lcFileListEditor;
            this.btnAdd.Click += new System.EventHandler(this.OnBtnAddClick);
            // 
            // txtFileName
            // 
            resources.ApplyResources(this.txtFileName, "txtFileName");
            this.txtFileName.MaxLength = 200;
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Properties.MaxLength = 200;
            this.txtFileName.StyleController = this.lcFileListEditor;
            this.txtFileName.UseSystemPasswordChar = false;
            this.txtFileName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTxtFileNameKeyPress);
            // 
            // lblInstructions
            // 
            resources.ApplyResources(this.lblInstructions, "lblInstructions");
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.StyleController = this.lcFileListEditor;
            // 
            // layoutGroupFileListEditor
            // 
            resources.ApplyResources(this.layoutGroupFileListEditor, "layoutGroupFileListEditor");
            this.layoutGroupFileListEditor.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupFileListEditor.GroupBordersVisible = false;
            this.layoutGroupFileListEditor.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLblInstructions,
            this.lcTxtFileName,
            this.lcBtnBrowse,
            this.lcBtnRemove,
            this.lcListUserFiles,
            this.lcBtnAdd});
            this.layoutGroupFileListEditor.Name = "layoutGroupFileListEditor";
            this.layoutGroupFileListEditor.Size = new System.Drawing.Size(500, 300);
            this.layoutGroupFileListEditor.TextVisible = false;
            // 
            // lcLblInstructions
            // 
            this.lcLblInstructions.Control = this.lblInstructions;
            this.lcLblInstructions.Location = new System.Drawing.Point(0, 0);
            this.lcLblInstructions.Name = "lcLblInstructions";
            this.lcLblInstructions.Size = new System.Drawing.Size(480, 17);
            this.lcLblInstructions.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblInstructions.TextVisible = false;
            // 
            // lcTxtFileName
            // 
            this.lcTxtFileName.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcTxtFileName.Control = this.txtFileName;
            this.lcTxtFileName.Location = new System.Drawing.Point(0, 17);
            this.lcTxtFileName.Name = "lcTxtFileName";
            this.lcTxtFileName.Size = new System.Drawing.Size(322, 27);
            this.lcTxtFileName.TextSize = new System.Drawing.Size(0, 0);
            this.lcTxtFileName.TextVisible = false;
            // 
            // lcBtnBrowse
            // 
            this.lcBtnBrowse.Control = this.btnBrowse;
            this.lcBtnBrowse.Location = new System.Drawing.Point(401, 17);
            this.lcBtnBrowse.Name = "lcBtnBrowse";
            this.lcBtnBrowse.Size = new System.Drawing.Size(79, 27);
            this.lcBtnBrowse.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnBrowse.TextVisible = false;
            // 
            // lcBtnRemove
            // 
            this.lcBtnRemove.Control = this.btnRemove;
            this.lcBtnRemove.Location = new System.Drawing.Point(401, 44);
            this.lcBtnRemove.Name = "lcBtnRemove";
            this.lcBtnRemove.Size = new System.Drawing.Size(79, 236);
            this.lcBtnRemove.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnRemove.TextVisible = false;
            // 
            // lcListUserFiles
            // 
            this.lcListUserFiles.Control = this.listUserFiles;
            this.lcListUserFiles.Location = new System.Drawing.Point(0, 44);
            this.lcListUserFiles.Name = "lcListUserFiles";
            this.lcListUserFiles.Size = new System.Drawing.Size(401, 236);
            this.lcListUserFiles.TextSize = new System.Drawing.Size(0, 0);
            this.lcListUserFiles.TextVisible = false;
            // 
            // lcBtnAdd
            // 
            this.lcBtnAdd.Control = this.btnAdd;
            this.lcBtnAdd.Location = new System.Drawing.Point(322, 17);
            this.lcBtnAdd.Name = "lcBtnAdd";
            this.lcBtnAdd.Size = new System.Drawing.Size(79, 27);
            this.lcBtnAdd.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnAdd.TextVisible = false;
            // 
            // FileListEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcFileListEditor);
            this.Name = "FileListEditor";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFileListEditor)).EndInit();
            this.lcFileListEditor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listUserFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupFileListEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcListUserFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnAdd)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private UserControls.STControls.STLayoutControl lcFileListEditor;
        private UserControls.STControls.STLayoutControlGroup layoutGroupFileListEditor;
        private UserControls.STControls.STLabel lblInstructions;
        private DevExpress.XtraLayout.LayoutControlItem lcLblInstructions;
        private UserControls.STControls.STTextBox txtFileName;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtFileName;
        private UserControls.STControls.STSimpleButton btnAdd;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnAdd;
        private DevExpress.XtraEditors.ListBoxControl listUserFiles;
        private DevExpress.XtraLayout.LayoutControlItem lcListUserFiles;
        private UserControls.STControls.STSimpleButton btnBrowse;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnBrowse;
        private UserControls.STControls.STSimpleButton btnRemove;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnRemove;
    }
}
