namespace SYVIRIO.Forms
{
    partial class QueryPublishRevisions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryPublishRevisions));
            this.lcQueryPublishRevisions = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnNo = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnYes = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.chkRetainChoice = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.txtQuery = new SYVIRIO.UserControls.STControls.STLabel();
            this.layoutGroupPublishRevisions = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcTxtQuery = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcChkRetainChoice = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnYes = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcBtnNo = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcQueryPublishRevisions)).BeginInit();
            this.lcQueryPublishRevisions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRetainChoice.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupPublishRevisions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtQuery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcChkRetainChoice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnYes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            this.SuspendLayout();
            // 
            // lcQueryPublishRevisions
            // 
            this.lcQueryPublishRevisions.AllowCustomization = false;
            this.lcQueryPublishRevisions.Controls.Add(this.btnNo);
            this.lcQueryPublishRevisions.Controls.Add(this.btnYes);
            this.lcQueryPublishRevisions.Controls.Add(this.chkRetainChoice);
            this.lcQueryPublishRevisions.Controls.Add(this.txtQuery);
            resources.ApplyResources(this.lcQueryPublishRevisions, "lcQueryPublishRevisions");
            this.lcQueryPublishRevisions.Name = "lcQueryPublishRevisions";
            this.lcQueryPublishRevisions.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcQueryPublishRevisions.Root = this.layoutGroupPublishRevisions;
            // 
            // btnNo
            // 
            this.btnNo.AutoWidthInLayoutControl = true;
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.Name = "btnNo";
            this.btnNo.StyleController = this.lcQueryPublishRevisions;
            // 
            // btnYes
            // 
            this.btnYes.AutoWidthInLayoutControl = true;
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.StyleController = this.lcQueryPublishRevisions;
            // 
            // chkRetainChoice
            // 
            this.chkRetainChoice.AutoSizeInLayoutControl = true;
            this.chkRetainChoice.CausesValidation = false;
            resources.ApplyResources(this.chkRetainChoice, "chkRetainChoice");
            this.chkRetainChoice.Name = "chkRetainChoice";
            this.chkRetainChoice.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkRetainChoice.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("chkRetainChoice.Properties.Appearance.BackColor")));
            this.chkRetainChoice.Properties.Appearance.Options.UseBackColor = true;
            this.chkRetainChoice.Properties.AutoWidth = true;
            this.chkRetainChoice.Properties.Caption = resources.GetString("chkRetainChoice.Properties.Caption");
            this.chkRetainChoice.StyleController = this.lcQueryPublishRevisions;
            // 
            // txtQuery
            // 
            resources.ApplyResources(this.txtQuery, "txtQuery");
            this.txtQuery.Name = "txtQuery";
            this.txtQuery.StyleController = this.lcQueryPublishRevisions;
            // 
            // layoutGroupPublishRevisions
            // 
            resources.ApplyResources(this.layoutGroupPublishRevisions, "layoutGroupPublishRevisions");
            this.layoutGroupPublishRevisions.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutGroupPublishRevisions.GroupBordersVisible = false;
            this.layoutGroupPublishRevisions.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.emptySpaceItem1,
            this.lcTxtQuery,
            this.emptySpaceItem2,
            this.lcChkRetainChoice,
            this.lcBtnYes,
            this.lcBtnNo,
            this.emptySpaceItem3});
            this.layoutGroupPublishRevisions.Name = "layoutGroupPublishRevisions";
            this.layoutGroupPublishRevisions.Size = new System.Drawing.Size(399, 136);
            this.layoutGroupPublishRevisions.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 65);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(379, 24);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcTxtQuery
            // 
            this.lcTxtQuery.Control = this.txtQuery;
            this.lcTxtQuery.Location = new System.Drawing.Point(0, 0);
            this.lcTxtQuery.Name = "lcTxtQuery";
            this.lcTxtQuery.Size = new System.Drawing.Size(379, 30);
            this.lcTxtQuery.TextSize = new System.Drawing.Size(0, 0);
            this.lcTxtQuery.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 30);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(379, 12);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcChkRetainChoice
            // 
            this.lcChkRetainChoice.Control = this.chkRetainChoice;
            this.lcChkRetainChoice.Location = new System.Drawing.Point(0, 42);
            this.lcChkRetainChoice.Name = "lcChkRetainChoice";
            this.lcChkRetainChoice.Size = new System.Drawing.Size(379, 23);
            this.lcChkRetainChoice.TextSize = new System.Drawing.Size(0, 0);
            this.lcChkRetainChoice.TextVisible = false;
            // 
            // lcBtnYes
            // 
            this.lcBtnYes.Control = this.btnYes;
            this.lcBtnYes.ControlAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.lcBtnYes.Location = new System.Drawing.Point(221, 89);
            this.lcBtnYes.Name = "lcBtnYes";
            this.lcBtnYes.Size = new System.Drawing.Size(79, 27);
            this.lcBtnYes.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnYes.TextVisible = false;
            // 
            // lcBtnNo
            // 
            this.lcBtnNo.Control = this.btnNo;
            this.lcBtnNo.ControlAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.lcBtnNo.Location = new System.Drawing.Point(300, 89);
            this.lcBtnNo.Name = "lcBtnNo";
            this.lcBtnNo.Size = new System.Drawing.Size(79, 27);
            this.lcBtnNo.TextSize = new System.Drawing.Size(0, 0);
            this.lcBtnNo.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 89);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(221, 27);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // QueryPublishRevisions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcQueryPublishRevisions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryPublishRevisions";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.lcQueryPublishRevisions)).EndInit();
            this.lcQueryPublishRevisions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkRetainChoice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupPublishRevisions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTxtQuery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcChkRetainChoice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnYes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcBtnNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private UserControls.STControls.STLayoutControl lcQueryPublishRevisions;
        private UserControls.STControls.STLayoutControlGroup layoutGroupPublishRevisions;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private UserControls.STControls.STLabel txtQuery;
        private DevExpress.XtraLayout.LayoutControlItem lcTxtQuery;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private UserControls.STControls.STCheckBox chkRetainChoice;
        private DevExpress.XtraLayout.LayoutControlItem lcChkRetainChoice;
        private UserControls.STControls.STSimpleButton btnYes;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnYes;
        private UserControls.STControls.STSimpleButton btnNo;
        private DevExpress.XtraLayout.LayoutControlItem lcBtnNo;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
    }
}
