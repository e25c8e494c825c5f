namespace SYVIRIO.Forms
{
    partial class CatalogChooser
    {
        #region Fields

        private System.ComponentModel.IContainer components = null;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcCatalogChooser;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupCatalogChooser;
        private DevExpress.XtraEditors.CheckedListBoxControl listCatalogs;
        private DevExpress.XtraLayout.LayoutControlItem lcListCatalogs;
        private SYVIRIO.UserControls.STControls.STLabel lblMessage;
        private DevExpress.XtraLayout.LayoutControlItem lcLblMessage;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnOk;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnOk;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnCancel;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnCancel;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnManageCatalogs;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnManageCatalogs;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;

        #endregion

        #region Methods

        #region Protected Methods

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

        #endregion

        #region Private Methods

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogChooser));
            this.lcCatalogChooser = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnManageCatalogs = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnOk = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.lblMessage = new SYVIRIO.UserControls.STControls.STLabel();
            this.listCatalogs = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.layoutGroupCatalogChooser = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcListCatalogs = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblMessage = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnOk = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnManageCatalogs = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcCatalogChooser)).BeginInit();
            this.lcCatalogChooser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listCatalogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCatalogChooser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcListCatalogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnManageCatalogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // lcCatalogChooser
            // 
            this.lcCatalogChooser.AllowCustomization = false;
            this.lcCatalogChooser.Controls.Add(this.btnManageCatalogs);
            this.lcCatalogChooser.Controls.Add(this.btnCancel);
            this.lcCatalogChooser.Controls.Add(this.btnOk);
            this.lcCatalogChooser.Controls.Add(this.lblMessage);
            this.lcCatalogChooser.Controls.Add(this.listCatalogs);
            resources.ApplyResources(this.lcCatalogChooser, "lcCatalogChooser");
            this.lcCatalogChooser.Name = "lcCatalogChooser";
            this.lcCatalogChooser.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcCatalogChooser.Root = this.layoutGroupCatalogChooser;
            // 
            // btnManageCatalogs
            // 
            this.btnManageCatalogs.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnManageCatalogs, "btnManageCatalogs");
            this.btnManageCatalogs.Name = "btnManageCatalogs";
            this.btnManageCatalogs.StyleController = this.lcCatalogChooser;
            this.btnManageCatalogs.Click += new System.EventHandler(this.BtnManageClick);
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidthInLayoutControl = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.StyleController = this.lcCatalogChooser;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnOk
            // 
            this.btnOk.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.StyleController = this.lcCatalogChooser;
            this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.StyleController = this.lcCatalogChooser;
            // 
            // listCatalogs
            // 
            this.listCatalogs.CheckOnClick = true;
            resources.ApplyResources(this.listCatalogs, "listCatalogs");
            this.listCatalogs.Name = "listCatalogs";
            this.listCatalogs.StyleController = this.lcCatalogChooser;
            // 
            // layoutGroupCatalogChooser
            // 
            resources.ApplyResources(this.layoutGroupCatalogChooser, "layoutGroupCatalogChooser");
            this.layoutGroupCatalogChooser.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutGroupCatalogChooser.GroupBordersVisible = false;
            this.layoutGroupCatalogChooser.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcListCatalogs,
            this.lcLblMessage,
            this.lcBtnOk,
            this.lcBtnCancel,
            this.lcBtnManageCatalogs,
            this.emptySpaceItem1});
            this.layoutGroupCatalogChooser.Name = "layoutGroupCatalogChooser";
            this.layoutGroupCatalogChooser.Size = new System.Drawing.Size(378, 168);
            this.layoutGroupCatalogChooser.TextVisible = false;
            // 
            // lcListCatalogs
            // 
            this.lcListCatalogs.Control = this.listCatalogs;
            this.lcListCatalogs.Location = new System.Drawing.Point(0, 0);
            this.lcListCatalogs.Name = "lcListCatalogs";
            this.lcListCatalogs.Size = new System.Drawing.Size(358, 104);
            this.lcListCatalogs.TextSize = new System.Drawing.Size(0, 0);
            this.lcListCatalogs.TextVisible = false;
            // 
            // lcLblMessage
            // 
            this.lcLblMessage.Control = this.lblMessage;
            this.lcLblMessage.Location = new System.Drawing.Point(0, 104);
            this.lcLblMessage.Name = "lcLblMessage";
            this.lcLblMessage.Size = new System.Drawing.Size(358, 17);
            this.lcLblMessage.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblMessage.TextVisible = false;
            // 
            // lcBtnOk
            // 
            this.lcBtnOk.Control = this.btnOk;
            this.lcBtnOk.Location = new System.Drawing.Point(200, 121);
            this.lcBtnOk.Name = "lcBtnOk";
            this.lcBtnOk.Size = new System.Drawing.Size(79, 27);
            this.lcBtnOk.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnOk.TextVisible = false;
            // 
            // lcBtnCancel
            // 
            this.lcBtnCancel.Control = this.btnCancel;
            this.lcBtnCancel.Location = new System.Drawing.Point(279, 121);
            this.lcBtnCancel.Name = "lcBtnCancel";
            this.lcBtnCancel.Size = new System.Drawing.Size(79, 27);
            this.lcBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnCancel.TextVisible = false;
            // 
            // lcBtnManageCatalogs
            // 
            this.lcBtnManageCatalogs.Control = this.btnManageCatalogs;
            this.lcBtnManageCatalogs.Location = new System.Drawing.Point(0, 121);
            this.lcBtnManageCatalogs.Name = "lcBtnManageCatalogs";
            this.lcBtnManageCatalogs.Size = new System.Drawing.Size(79, 27);
            this.lcBtnManageCatalogs.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnManageCatalogs.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(79, 121);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(121, 27);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // CatalogChooser
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lcCatalogChooser);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CatalogChooser";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.lcCatalogChooser)).EndInit();
            this.lcCatalogChooser.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listCatalogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupCatalogChooser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcListCatalogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnManageCatalogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
