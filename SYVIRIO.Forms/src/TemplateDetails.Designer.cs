namespace SYVIRIO.Forms
{
	partial class TemplateDetails
	{
		private System.ComponentModel.IContainer components;
		private UserControls.STControls.STLayoutControl lcTemplateDetails;
		private UserControls.STControls.STLayoutControlGroup Root;
		private UserControls.STControls.STTextBox txtName;
		private UserControls.STControls.STTextBox txtDescription;
		private UserControls.STControls.STLabel lblLastModified;
		private DevExpress.XtraLayout.LayoutControlItem lciTxtName;
		private DevExpress.XtraLayout.LayoutControlItem lciTxtDescription;
		private DevExpress.XtraLayout.LayoutControlItem lciLblLastModified;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateDetails));
			this.lcTemplateDetails = new UserControls.STControls.STLayoutControl();
			this.lblLastModified = new UserControls.STControls.STLabel();
			this.txtDescription = new UserControls.STControls.STTextBox();
			this.txtName = new UserControls.STControls.STTextBox();
			this.Root = new UserControls.STControls.STLayoutControlGroup();
			this.lciTxtName = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciTxtDescription = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciLblLastModified = new DevExpress.XtraLayout.LayoutControlItem();
			((System.ComponentModel.ISupportInitialize)(this.lcTemplateDetails)).BeginInit();
			this.lcTemplateDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciTxtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciTxtDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciLblLastModified)).BeginInit();
			this.SuspendLayout();
			// 
			// lcTemplateDetails
			// 
			this.lcTemplateDetails.AllowCustomization = false;
			this.lcTemplateDetails.Controls.Add(this.lblLastModified);
			this.lcTemplateDetails.Controls.Add(this.txtDescription);
			this.lcTemplateDetails.Controls.Add(this.txtName);
			resources.ApplyResources(this.lcTemplateDetails, "lcTemplateDetails");
			this.lcTemplateDetails.Name = "lcTemplateDetails";
			this.lcTemplateDetails.Root = this.Root;
			// 
			// lblLastModified
			// 
			resources.ApplyResources(this.lblLastModified, "lblLastModified");
			this.lblLastModified.Name = "lblLastModified";
			this.lblLastModified.StyleController = this.lcTemplateDetails;
			// 
			// txtDescription
			// 
			resources.ApplyResources(this.txtDescription, "txtDescription");
			this.txtDescription.MaxLength = 200;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Properties.MaxLength = 200;
			this.txtDescription.StyleController = this.lcTemplateDetails;
			this.txtDescription.UseSystemPasswordChar = false;
			// 
			// txtName
			// 
			resources.ApplyResources(this.txtName, "txtName");
			this.txtName.MaxLength = 100;
			this.txtName.Name = "txtName";
			this.txtName.Properties.MaxLength = 100;
			this.txtName.StyleController = this.lcTemplateDetails;
			this.txtName.UseSystemPasswordChar = false;
			// 
			// Root
			// 
			resources.ApplyResources(this.Root, "Root");
			this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.Root.GroupBordersVisible = false;
			this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lciTxtName,
			this.lciTxtDescription,
			this.lciLblLastModified});
			this.Root.Name = "Root";
			this.Root.Size = new System.Drawing.Size(350, 100);
			this.Root.TextVisible = false;
			// 
			// lciTxtName
			// 
			this.lciTxtName.Control = this.txtName;
			this.lciTxtName.Location = new System.Drawing.Point(0, 0);
			this.lciTxtName.Name = "lciTxtName";
			this.lciTxtName.Size = new System.Drawing.Size(330, 24);
			resources.ApplyResources(this.lciTxtName, "lciTxtName");
			this.lciTxtName.TextSize = new System.Drawing.Size(103, 13);
			// 
			// lciTxtDescription
			// 
			this.lciTxtDescription.Control = this.txtDescription;
			this.lciTxtDescription.Location = new System.Drawing.Point(0, 24);
			this.lciTxtDescription.Name = "lciTxtDescription";
			this.lciTxtDescription.Size = new System.Drawing.Size(330, 24);
			resources.ApplyResources(this.lciTxtDescription, "lciTxtDescription");
			this.lciTxtDescription.TextSize = new System.Drawing.Size(103, 13);
			// 
			// lciLblLastModified
			// 
			this.lciLblLastModified.Control = this.lblLastModified;
			this.lciLblLastModified.Location = new System.Drawing.Point(0, 48);
			this.lciLblLastModified.Name = "lciLblLastModified";
			this.lciLblLastModified.Size = new System.Drawing.Size(330, 32);
			this.lciLblLastModified.TextSize = new System.Drawing.Size(0, 0);
			this.lciLblLastModified.TextVisible = false;
			// 
			// TemplateDetails
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lcTemplateDetails);
			this.Name = "TemplateDetails";
			((System.ComponentModel.ISupportInitialize)(this.lcTemplateDetails)).EndInit();
			this.lcTemplateDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciTxtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciTxtDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciLblLastModified)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
