namespace SYVIRIO.Forms
{
	using System.ComponentModel;
	using System.Windows.Forms;

	partial class SyncWarnings
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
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
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncWarnings));
			this.lcSyncWarnings = new SYVIRIO.UserControls.STControls.STLayoutControl();
			this.btnOK = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.lstWarnings = new DevExpress.XtraEditors.ListBoxControl();
			this.lblUpdatesMayNotSync = new SYVIRIO.UserControls.STControls.STLabel();
			this.layoutGroupSyncWarnings = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.lcLblUpdatesMayNotSync = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLstWarnings = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnOK = new DevExpress.XtraLayout.LayoutControlItem();
			((System.ComponentModel.ISupportInitialize)(this.lcSyncWarnings)).BeginInit();
			this.lcSyncWarnings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lstWarnings)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupSyncWarnings)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblUpdatesMayNotSync)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLstWarnings)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnOK)).BeginInit();
			this.SuspendLayout();
			// 
			// lcSyncWarnings
			// 
			this.lcSyncWarnings.AllowCustomization = false;
			this.lcSyncWarnings.Controls.Add(this.btnOK);
			this.lcSyncWarnings.Controls.Add(this.lstWarnings);
			this.lcSyncWarnings.Controls.Add(this.lblUpdatesMayNotSync);
			resources.ApplyResources(this.lcSyncWarnings, "lcSyncWarnings");
			this.lcSyncWarnings.Name = "lcSyncWarnings";
			this.lcSyncWarnings.OptionsView.UseDefaultDragAndDropRendering = false;
			this.lcSyncWarnings.Root = this.layoutGroupSyncWarnings;
			// 
			// btnOK
			// 
			this.btnOK.AutoWidthInLayoutControl = true;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.StyleController = this.lcSyncWarnings;
			// 
			// lstWarnings
			// 
			resources.ApplyResources(this.lstWarnings, "lstWarnings");
			this.lstWarnings.Name = "lstWarnings";
			this.lstWarnings.StyleController = this.lcSyncWarnings;
			// 
			// lblUpdatesMayNotSync
			// 
			resources.ApplyResources(this.lblUpdatesMayNotSync, "lblUpdatesMayNotSync");
			this.lblUpdatesMayNotSync.Name = "lblUpdatesMayNotSync";
			this.lblUpdatesMayNotSync.StyleController = this.lcSyncWarnings;
			// 
			// layoutGroupSyncWarnings
			// 
			resources.ApplyResources(this.layoutGroupSyncWarnings, "layoutGroupSyncWarnings");
			this.layoutGroupSyncWarnings.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
			this.layoutGroupSyncWarnings.GroupBordersVisible = false;
			this.layoutGroupSyncWarnings.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLblUpdatesMayNotSync,
            this.lcLstWarnings,
            this.lcBtnOK});
			this.layoutGroupSyncWarnings.Name = "layoutGroupSyncWarnings";
			this.layoutGroupSyncWarnings.Size = new System.Drawing.Size(601, 236);
			this.layoutGroupSyncWarnings.TextVisible = false;
			// 
			// lcLblUpdatesMayNotSync
			// 
			this.lcLblUpdatesMayNotSync.Control = this.lblUpdatesMayNotSync;
			this.lcLblUpdatesMayNotSync.Location = new System.Drawing.Point(0, 0);
			this.lcLblUpdatesMayNotSync.Name = "lcLblUpdatesMayNotSync";
			this.lcLblUpdatesMayNotSync.Size = new System.Drawing.Size(581, 17);
			this.lcLblUpdatesMayNotSync.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblUpdatesMayNotSync.TextVisible = false;
			// 
			// lcLstWarnings
			// 
			this.lcLstWarnings.Control = this.lstWarnings;
			this.lcLstWarnings.Location = new System.Drawing.Point(0, 17);
			this.lcLstWarnings.Name = "lcLstWarnings";
			this.lcLstWarnings.Size = new System.Drawing.Size(581, 172);
			this.lcLstWarnings.TextSize = new System.Drawing.Size(0, 0);
			this.lcLstWarnings.TextVisible = false;
			// 
			// lcBtnOK
			// 
			this.lcBtnOK.Control = this.btnOK;
			this.lcBtnOK.ControlAlignment = System.Drawing.ContentAlignment.MiddleRight;
			this.lcBtnOK.Location = new System.Drawing.Point(0, 189);
			this.lcBtnOK.Name = "lcBtnOK";
			this.lcBtnOK.Size = new System.Drawing.Size(581, 27);
			this.lcBtnOK.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnOK.TextVisible = false;
			// 
			// SyncWarnings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lcSyncWarnings);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SyncWarnings";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.lcSyncWarnings)).EndInit();
			this.lcSyncWarnings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lstWarnings)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupSyncWarnings)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblUpdatesMayNotSync)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLstWarnings)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnOK)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private UserControls.STControls.STLayoutControl lcSyncWarnings;
		private UserControls.STControls.STLayoutControlGroup layoutGroupSyncWarnings;
		private UserControls.STControls.STLabel lblUpdatesMayNotSync;
		private DevExpress.XtraLayout.LayoutControlItem lcLblUpdatesMayNotSync;
		private DevExpress.XtraEditors.ListBoxControl lstWarnings;
		private DevExpress.XtraLayout.LayoutControlItem lcLstWarnings;
		private UserControls.STControls.STSimpleButton btnOK;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnOK;
	}
}
