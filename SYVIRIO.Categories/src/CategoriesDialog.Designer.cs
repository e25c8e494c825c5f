namespace SYVIRIO.Categories {
    partial class CategoriesDialog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoriesDialog));
            this.syncTree = new System.Windows.Forms.TreeView();
            this.btnDeleteCategories = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSelected = new System.Windows.Forms.Label();
            this.btnApplyChanges = new System.Windows.Forms.Button();
            this.btnStartSync = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.PageSynchronize = new System.Windows.Forms.TabPage();
            this.lblSyncSelected = new System.Windows.Forms.Label();
            this.PageDelete = new System.Windows.Forms.TabPage();
            this.deleteTree = new System.Windows.Forms.TreeView();
            this.lblSyncStatus = new System.Windows.Forms.Label();
            this.lblDeleteInfo = new System.Windows.Forms.Label();
            this.lblSyncInfo = new System.Windows.Forms.Label();
            this.btnRefreshSyncTree = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.PageSynchronize.SuspendLayout();
            this.PageDelete.SuspendLayout();
            this.SuspendLayout();
            // 
            // syncTree
            // 
            resources.ApplyResources(this.syncTree, "syncTree");
            this.syncTree.CheckBoxes = true;
            this.syncTree.Name = "syncTree";
            this.syncTree.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnTreeNodeBeforeCheck);
            this.syncTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnSyncTreeNodeAfterCheck);
            // 
            // btnDeleteCategories
            // 
            resources.ApplyResources(this.btnDeleteCategories, "btnDeleteCategories");
            this.btnDeleteCategories.Name = "btnDeleteCategories";
            this.btnDeleteCategories.UseVisualStyleBackColor = true;
            this.btnDeleteCategories.Click += new System.EventHandler(this.OnDeleteCategoriesClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // lblSelected
            // 
            resources.ApplyResources(this.lblSelected, "lblSelected");
            this.lblSelected.Name = "lblSelected";
            // 
            // btnApplyChanges
            // 
            resources.ApplyResources(this.btnApplyChanges, "btnApplyChanges");
            this.btnApplyChanges.Name = "btnApplyChanges";
            this.btnApplyChanges.UseVisualStyleBackColor = true;
            this.btnApplyChanges.Click += new System.EventHandler(this.OnBtnApplyChangesClick);
            // 
            // btnStartSync
            // 
            resources.ApplyResources(this.btnStartSync, "btnStartSync");
            this.btnStartSync.Name = "btnStartSync";
            this.btnStartSync.UseVisualStyleBackColor = true;
            this.btnStartSync.Click += new System.EventHandler(this.OnBtnStartSyncClick);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.PageSynchronize);
            this.tabControl1.Controls.Add(this.PageDelete);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // PageSynchronize
            // 
            this.PageSynchronize.Controls.Add(this.lblSyncSelected);
            this.PageSynchronize.Controls.Add(this.syncTree);
            this.PageSynchronize.Controls.Add(this.btnApplyChanges);
            resources.ApplyResources(this.PageSynchronize, "PageSynchronize");
            this.PageSynchronize.Name = "PageSynchronize";
            this.PageSynchronize.UseVisualStyleBackColor = true;
            // 
            // lblSyncSelected
            // 
            resources.ApplyResources(this.lblSyncSelected, "lblSyncSelected");
            this.lblSyncSelected.Name = "lblSyncSelected";
            // 
            // PageDelete
            // 
            this.PageDelete.Controls.Add(this.deleteTree);
            this.PageDelete.Controls.Add(this.btnDeleteCategories);
            this.PageDelete.Controls.Add(this.lblSelected);
            resources.ApplyResources(this.PageDelete, "PageDelete");
            this.PageDelete.Name = "PageDelete";
            this.PageDelete.UseVisualStyleBackColor = true;
            // 
            // deleteTree
            // 
            resources.ApplyResources(this.deleteTree, "deleteTree");
            this.deleteTree.CheckBoxes = true;
            this.deleteTree.Name = "deleteTree";
            this.deleteTree.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnTreeNodeBeforeCheck);
            this.deleteTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnDeleteTreeNodeAfterCheck);
            // 
            // lblSyncStatus
            // 
            resources.ApplyResources(this.lblSyncStatus, "lblSyncStatus");
            this.lblSyncStatus.Name = "lblSyncStatus";
            // 
            // lblDeleteInfo
            // 
            resources.ApplyResources(this.lblDeleteInfo, "lblDeleteInfo");
            this.lblDeleteInfo.Name = "lblDeleteInfo";
            // 
            // lblSyncInfo
            // 
            resources.ApplyResources(this.lblSyncInfo, "lblSyncInfo");
            this.lblSyncInfo.Name = "lblSyncInfo";
            // 
            // btnRefreshSyncTree
            // 
            resources.ApplyResources(this.btnRefreshSyncTree, "btnRefreshSyncTree");
            this.btnRefreshSyncTree.Name = "btnRefreshSyncTree";
            this.btnRefreshSyncTree.UseVisualStyleBackColor = true;
            this.btnRefreshSyncTree.Click += new System.EventHandler(this.OnRefreshClick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblSyncStatus);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblDeleteInfo);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblSyncInfo);
            this.Controls.Add(this.btnRefreshSyncTree);
            this.Controls.Add(this.btnStartSync);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "CategoriesDialog";
            this.ShowInTaskbar = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.tabControl1.ResumeLayout(false);
            this.PageSynchronize.ResumeLayout(false);
            this.PageSynchronize.PerformLayout();
            this.PageDelete.ResumeLayout(false);
            this.PageDelete.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView syncTree;
        private System.Windows.Forms.Button btnDeleteCategories;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblSelected;
        private System.Windows.Forms.Button btnApplyChanges; 
        private System.Windows.Forms.Button btnStartSync;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage PageSynchronize;
        private System.Windows.Forms.TabPage PageDelete;
        private System.Windows.Forms.TreeView deleteTree;
        private System.Windows.Forms.Button btnRefreshSyncTree;
        private System.Windows.Forms.Label lblSyncInfo;
        private System.Windows.Forms.Label lblDeleteInfo;
        private System.Windows.Forms.Label lblSyncStatus;
        private System.Windows.Forms.Label lblSyncSelected;
    }
}
