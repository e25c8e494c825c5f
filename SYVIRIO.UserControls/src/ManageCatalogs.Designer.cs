namespace SYVIRIO.UserControls
{
    partial class ManageCatalogs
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageCatalogs));
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblCatalogHeader = new System.Windows.Forms.Label();
            this.lblCatalogInstructions = new System.Windows.Forms.Label();
            this.dgCatalogs = new System.Windows.Forms.DataGridView();
            this.txtCatalogProgress = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAddCustomCatalog = new System.Windows.Forms.Button();
            this.btnRemoveCustomCatalog = new System.Windows.Forms.Button();
            this.btnEditCustomCatalog = new System.Windows.Forms.Button();
            this.btnDeleteImportedData = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCatalogDetails = new System.Windows.Forms.TextBox();
            this.colActive = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.flowLayoutPanel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgCatalogs)).BeginInit();
            this.tableLayoutPanel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel8
            // 
            resources.ApplyResources(this.flowLayoutPanel8, "flowLayoutPanel8");
            this.flowLayoutPanel8.Controls.Add(this.lblCatalogHeader);
            this.flowLayoutPanel8.Controls.Add(this.lblCatalogInstructions);
            this.flowLayoutPanel8.Controls.Add(this.dgCatalogs);
            this.flowLayoutPanel8.Controls.Add(this.txtCatalogProgress);
            this.flowLayoutPanel8.Controls.Add(this.tableLayoutPanel7);
            this.flowLayoutPanel8.Controls.Add(this.txtCatalogDetails);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            // 
            // lblCatalogHeader
            // 
            resources.ApplyResources(this.lblCatalogHeader, "lblCatalogHeader");
            this.lblCatalogHeader.Name = "lblCatalogHeader";
            // 
            // lblCatalogInstructions
            // 
            resources.ApplyResources(this.lblCatalogInstructions, "lblCatalogInstructions");
            this.lblCatalogInstructions.Name = "lblCatalogInstructions";
            // 
            // dgCatalogs
            // 
            this.dgCatalogs.AllowUserToAddRows = false;
            this.dgCatalogs.AllowUserToDeleteRows = false;
            this.dgCatalogs.AllowUserToResizeRows = false;
            this.dgCatalogs.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgCatalogs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgCatalogs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colActive,
            this.colName,
            this.colDescription});
            resources.ApplyResources(this.dgCatalogs, "dgCatalogs");
            this.dgCatalogs.Name = "dgCatalogs";
            this.dgCatalogs.RowHeadersVisible = false;
            this.dgCatalogs.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnDataGridCellMouseUp);
            this.dgCatalogs.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataCellValueChanged);
            this.dgCatalogs.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.OnCatalogGridRowPostPaint);
            this.dgCatalogs.SelectionChanged += new System.EventHandler(this.OnCatalogGridSelectionChanged);
            // 
            // txtCatalogProgress
            // 
            resources.ApplyResources(this.txtCatalogProgress, "txtCatalogProgress");
            this.txtCatalogProgress.Name = "txtCatalogProgress";
            this.txtCatalogProgress.ReadOnly = true;
            // 
            // tableLayoutPanel7
            // 
            resources.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
            this.tableLayoutPanel7.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.btnAddCustomCatalog, 1, 1);
            this.tableLayoutPanel7.Controls.Add(this.btnRemoveCustomCatalog, 5, 1);
            this.tableLayoutPanel7.Controls.Add(this.btnEditCustomCatalog, 3, 1);
            this.tableLayoutPanel7.Controls.Add(this.btnDeleteImportedData, 4, 0);
            this.tableLayoutPanel7.Controls.Add(this.btnImport, 1, 0);
            this.tableLayoutPanel7.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnAddCustomCatalog
            // 
            resources.ApplyResources(this.btnAddCustomCatalog, "btnAddCustomCatalog");
            this.tableLayoutPanel7.SetColumnSpan(this.btnAddCustomCatalog, 2);
            this.btnAddCustomCatalog.Name = "btnAddCustomCatalog";
            this.btnAddCustomCatalog.UseVisualStyleBackColor = true;
            this.btnAddCustomCatalog.Click += new System.EventHandler(this.OnCustomCatalogAddClick);
            // 
            // btnRemoveCustomCatalog
            // 
            resources.ApplyResources(this.btnRemoveCustomCatalog, "btnRemoveCustomCatalog");
            this.tableLayoutPanel7.SetColumnSpan(this.btnRemoveCustomCatalog, 2);
            this.btnRemoveCustomCatalog.Name = "btnRemoveCustomCatalog";
            this.btnRemoveCustomCatalog.UseVisualStyleBackColor = true;
            this.btnRemoveCustomCatalog.Click += new System.EventHandler(this.OnCustomCatalogRemoveClick);
            // 
            // btnEditCustomCatalog
            // 
            resources.ApplyResources(this.btnEditCustomCatalog, "btnEditCustomCatalog");
            this.tableLayoutPanel7.SetColumnSpan(this.btnEditCustomCatalog, 2);
            this.btnEditCustomCatalog.Name = "btnEditCustomCatalog";
            this.btnEditCustomCatalog.UseVisualStyleBackColor = true;
            this.btnEditCustomCatalog.Click += new System.EventHandler(this.OnCustomCatalogEditClick);
            // 
            // btnDeleteImportedData
            // 
            resources.ApplyResources(this.btnDeleteImportedData, "btnDeleteImportedData");
            this.tableLayoutPanel7.SetColumnSpan(this.btnDeleteImportedData, 3);
            this.btnDeleteImportedData.Name = "btnDeleteImportedData";
            this.btnDeleteImportedData.UseVisualStyleBackColor = true;
            this.btnDeleteImportedData.Click += new System.EventHandler(this.OnCatalogDeleteClick);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.tableLayoutPanel7.SetColumnSpan(this.btnImport, 3);
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.OnCatalogImportClick);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtCatalogDetails
            // 
            resources.ApplyResources(this.txtCatalogDetails, "txtCatalogDetails");
            this.txtCatalogDetails.Name = "txtCatalogDetails";
            this.txtCatalogDetails.ReadOnly = true;
            // 
            // colActive
            // 
            this.colActive.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colActive.DataPropertyName = "Active";
            resources.ApplyResources(this.colActive, "colActive");
            this.colActive.Name = "colActive";
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colName.DataPropertyName = "Name";
            resources.ApplyResources(this.colName, "colName");
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colDescription.DataPropertyName = "StatusString";
            resources.ApplyResources(this.colDescription, "colDescription");
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            // 
            // ManageCatalogs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel8);
            this.Name = "ManageCatalogs";
            this.Load += new System.EventHandler(this.OnLoad);
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgCatalogs)).EndInit();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.Label lblCatalogHeader;
        private System.Windows.Forms.Label lblCatalogInstructions;
        private System.Windows.Forms.DataGridView dgCatalogs;
        private System.Windows.Forms.TextBox txtCatalogProgress;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnAddCustomCatalog;
        private System.Windows.Forms.Button btnRemoveCustomCatalog;
        private System.Windows.Forms.Button btnEditCustomCatalog;
        private System.Windows.Forms.Button btnDeleteImportedData;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCatalogDetails;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colActive;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
    }
}
