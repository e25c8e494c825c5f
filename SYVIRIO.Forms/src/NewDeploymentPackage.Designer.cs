namespace SYVIRIO.Forms
{
    public sealed partial class NewDeploymentPackage
    {
        private System.ComponentModel.IContainer components;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcNewDeploymentPackage;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup Root;
        private SYVIRIO.UserControls.STControls.STTextBox txtName;
        private SYVIRIO.UserControls.STControls.STLabel lblName;
        private DevExpress.XtraLayout.LayoutControlItem lciLblName;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtName;
        private SYVIRIO.UserControls.STControls.STLabel lblPriority;
        private SYVIRIO.UserControls.STControls.STTextBox txtSource;
        private SYVIRIO.UserControls.STControls.STLabel lblSource;
        private SYVIRIO.UserControls.STControls.STTextBox txtDescription;
        private SYVIRIO.UserControls.STControls.STLabel lblDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciLblDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtDescription;
        private DevExpress.XtraLayout.LayoutControlItem lciLblSource;
        private DevExpress.XtraLayout.LayoutControlItem lciTxtSource;
        private DevExpress.XtraLayout.LayoutControlItem lciLblPriority;
        private SYVIRIO.UserControls.STControls.STComboBox cmbPriority;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbPriority;
        private SYVIRIO.UserControls.STControls.STListBox listDistributionPoints;
        private SYVIRIO.UserControls.STControls.STLabel lblDistributionPoints;
        private SYVIRIO.UserControls.STControls.STCheckBox chkDifferential;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnBrowse;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnBrowse;
        private DevExpress.XtraLayout.LayoutControlItem lciChkDifferential;
        private DevExpress.XtraLayout.LayoutControlItem lciLblDistributionPoints;
        private DevExpress.XtraLayout.LayoutControlItem lciListDistributionPoints;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnAdd;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnAdd;
        private SYVIRIO.UserControls.STControls.STSimpleButton btnCancel;
        private DevExpress.XtraLayout.LayoutControlItem lciBtnCancel;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewDeploymentPackage));
            this.lcNewDeploymentPackage = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.btnAdd = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.listDistributionPoints = new SYVIRIO.UserControls.STControls.STListBox();
            this.lblDistributionPoints = new SYVIRIO.UserControls.STControls.STLabel();
            this.chkDifferential = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.btnBrowse = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.cmbPriority = new SYVIRIO.UserControls.STControls.STComboBox();
            this.lblPriority = new SYVIRIO.UserControls.STControls.STLabel();
            this.txtSource = new SYVIRIO.UserControls.STControls.STTextBox();
            this.lblSource = new SYVIRIO.UserControls.STControls.STLabel();
            this.txtDescription = new SYVIRIO.UserControls.STControls.STTextBox();
            this.lblDescription = new SYVIRIO.UserControls.STControls.STLabel();
            this.txtName = new SYVIRIO.UserControls.STControls.STTextBox();
            this.lblName = new SYVIRIO.UserControls.STControls.STLabel();
            this.Root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciLblName = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciTxtName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblDescription = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTxtDescription = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblSource = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTxtSource = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblPriority = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciCmbPriority = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnBrowse = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciChkDifferential = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLblDistributionPoints = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciListDistributionPoints = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnAdd = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcNewDeploymentPackage)).BeginInit();
            this.lcNewDeploymentPackage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listDistributionPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDifferential.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPriority.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCmbPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkDifferential)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblDistributionPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciListDistributionPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // lcNewDeploymentPackage
            // 
            this.lcNewDeploymentPackage.AllowCustomization = false;
            resources.ApplyResources(this.lcNewDeploymentPackage, "lcNewDeploymentPackage");
            this.lcNewDeploymentPackage.Controls.Add(this.btnCancel);
            this.lcNewDeploymentPackage.Controls.Add(this.btnAdd);
            this.lcNewDeploymentPackage.Controls.Add(this.listDistributionPoints);
            this.lcNewDeploymentPackage.Controls.Add(this.lblDistributionPoints);
            this.lcNewDeploymentPackage.Controls.Add(this.chkDifferential);
            this.lcNewDeploymentPackage.Controls.Add(this.btnBrowse);
            this.lcNewDeploymentPackage.Controls.Add(this.cmbPriority);
            this.lcNewDeploymentPackage.Controls.Add(this.lblPriority);
            this.lcNewDeploymentPackage.Controls.Add(this.txtSource);
            this.lcNewDeploymentPackage.Controls.Add(this.lblSource);
            this.lcNewDeploymentPackage.Controls.Add(this.txtDescription);
            this.lcNewDeploymentPackage.Controls.Add(this.lblDescription);
            this.lcNewDeploymentPackage.Controls.Add(this.txtName);
            this.lcNewDeploymentPackage.Controls.Add(this.lblName);
            this.lcNewDeploymentPackage.Name = "lcNewDeploymentPackage";
            this.lcNewDeploymentPackage.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(747, 252, 650, 400);
            this.lcNewDeploymentPackage.Root = this.Root;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.StyleController = this.lcNewDeploymentPackage;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.StyleController = this.lcNewDeploymentPackage;
            this.btnAdd.Click += new System.EventHandler(this.BtnAddClick);
            // 
            // listDistributionPoints
            // 
            this.listDistributionPoints.IncrementalSearch = true;
            this.listDistributionPoints.ItemHeight = 10;
            resources.ApplyResources(this.listDistributionPoints, "listDistributionPoints");
            this.listDistributionPoints.Name = "listDistributionPoints";
            this.listDistributionPoints.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listDistributionPoints.StyleController = this.lcNewDeploymentPackage;
            // 
            // lblDistributionPoints
            // 
            resources.ApplyResources(this.lblDistributionPoints, "lblDistributionPoints");
            this.lblDistributionPoints.Name = "lblDistributionPoints";
            this.lblDistributionPoints.StyleController = this.lcNewDeploymentPackage;
            // 
            // chkDifferential
            // 
            this.chkDifferential.AutoSizeInLayoutControl = true;
            this.chkDifferential.CausesValidation = false;
            resources.ApplyResources(this.chkDifferential, "chkDifferential");
            this.chkDifferential.Name = "chkDifferential";
            this.chkDifferential.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkDifferential.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkDifferential.Properties.Appearance.Options.UseBackColor = true;
            this.chkDifferential.Properties.AutoWidth = true;
            this.chkDifferential.Properties.Caption = resources.GetString("chkDifferential.Properties.Caption");
            this.chkDifferential.StyleController = this.lcNewDeploymentPackage;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.StyleController = this.lcNewDeploymentPackage;
            this.btnBrowse.Click += new System.EventHandler(this.BtnBrowseClick);
            // 
            // cmbPriority
            // 
            resources.ApplyResources(this.cmbPriority, "cmbPriority");
            this.cmbPriority.Name = "cmbPriority";
            this.cmbPriority.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.cmbPriority.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbPriority.Properties.Buttons")))),
        });
            this.cmbPriority.Properties.PopupSizeable = true;
            this.cmbPriority.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbPriority.StyleController = this.lcNewDeploymentPackage;
            // 
            // lblPriority
            // 
            resources.ApplyResources(this.lblPriority, "lblPriority");
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.StyleController = this.lcNewDeploymentPackage;
            // 
            // txtSource
            // 
            resources.ApplyResources(this.txtSource, "txtSource");
            this.txtSource.MaxLength = 0;
            this.txtSource.Name = "txtSource";
            this.txtSource.StyleController = this.lcNewDeploymentPackage;
            this.txtSource.UseSystemPasswordChar = false;
            // 
            // lblSource
            // 
            resources.ApplyResources(this.lblSource, "lblSource");
            this.lblSource.Name = "lblSource";
            this.lblSource.StyleController = this.lcNewDeploymentPackage;
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.MaxLength = 0;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.StyleController = this.lcNewDeploymentPackage;
            this.txtDescription.UseSystemPasswordChar = false;
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.StyleController = this.lcNewDeploymentPackage;
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 0;
            this.txtName.Name = "txtName";
            this.txtName.StyleController = this.lcNewDeploymentPackage;
            this.txtName.UseSystemPasswordChar = false;
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            this.lblName.StyleController = this.lcNewDeploymentPackage;
            // 
            // Root
            // 
            resources.ApplyResources(this.Root, "Root");
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciLblName,
            this.emptySpaceItem1,
            this.lciTxtName,
            this.lciLblDescription,
            this.lciTxtDescription,
            this.lciLblSource,
            this.lciTxtSource,
            this.lciLblPriority,
            this.lciCmbPriority,
            this.lciBtnBrowse,
            this.lciChkDifferential,
            this.lciLblDistributionPoints,
            this.lciListDistributionPoints,
            this.lciBtnAdd,
            this.lciBtnCancel,
            this.emptySpaceItem2});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(521, 432);
            this.Root.TextVisible = false;
            // 
            // lciLblName
            // 
            this.lciLblName.Control = this.lblName;
            this.lciLblName.Location = new System.Drawing.Point(0, 0);
            this.lciLblName.Name = "lciLblName";
            this.lciLblName.Size = new System.Drawing.Size(501, 17);
            this.lciLblName.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblName.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 367);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(501, 19);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciTxtName
            // 
            this.lciTxtName.Control = this.txtName;
            this.lciTxtName.Location = new System.Drawing.Point(0, 17);
            this.lciTxtName.Name = "lciTxtName";
            this.lciTxtName.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            this.lciTxtName.Size = new System.Drawing.Size(501, 24);
            this.lciTxtName.TextSize = new System.Drawing.Size(0, 0);
            this.lciTxtName.TextVisible = false;
            // 
            // lciLblDescription
            // 
            this.lciLblDescription.Control = this.lblDescription;
            this.lciLblDescription.Location = new System.Drawing.Point(0, 41);
            this.lciLblDescription.Name = "lciLblDescription";
            this.lciLblDescription.Size = new System.Drawing.Size(501, 17);
            this.lciLblDescription.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblDescription.TextVisible = false;
            // 
            // lciTxtDescription
            // 
            this.lciTxtDescription.Control = this.txtDescription;
            this.lciTxtDescription.Location = new System.Drawing.Point(0, 58);
            this.lciTxtDescription.Name = "lciTxtDescription";
            this.lciTxtDescription.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            this.lciTxtDescription.Size = new System.Drawing.Size(501, 24);
            this.lciTxtDescription.TextSize = new System.Drawing.Size(0, 0);
            this.lciTxtDescription.TextVisible = false;
            // 
            // lciLblSource
            // 
            this.lciLblSource.Control = this.lblSource;
            this.lciLblSource.Location = new System.Drawing.Point(0, 82);
            this.lciLblSource.Name = "lciLblSource";
            this.lciLblSource.Size = new System.Drawing.Size(501, 17);
            this.lciLblSource.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblSource.TextVisible = false;
            // 
            // lciTxtSource
            // 
            this.lciTxtSource.Control = this.txtSource;
            this.lciTxtSource.Location = new System.Drawing.Point(0, 99);
            this.lciTxtSource.Name = "lciTxtSource";
            this.lciTxtSource.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            this.lciTxtSource.Size = new System.Drawing.Size(419, 26);
            this.lciTxtSource.TextSize = new System.Drawing.Size(0, 0);
            this.lciTxtSource.TextVisible = false;
            // 
            // lciLblPriority
            // 
            this.lciLblPriority.Control = this.lblPriority;
            this.lciLblPriority.Location = new System.Drawing.Point(0, 125);
            this.lciLblPriority.Name = "lciLblPriority";
            this.lciLblPriority.Size = new System.Drawing.Size(501, 17);
            this.lciLblPriority.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblPriority.TextVisible = false;
            // 
            // lciCmbPriority
            // 
            this.lciCmbPriority.Control = this.cmbPriority;
            this.lciCmbPriority.Location = new System.Drawing.Point(0, 142);
            this.lciCmbPriority.Name = "lciCmbPriority";
            this.lciCmbPriority.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            this.lciCmbPriority.Size = new System.Drawing.Size(501, 24);
            this.lciCmbPriority.TextSize = new System.Drawing.Size(0, 0);
            this.lciCmbPriority.TextVisible = false;
            // 
            // lciBtnBrowse
            // 
            this.lciBtnBrowse.Control = this.btnBrowse;
            this.lciBtnBrowse.Location = new System.Drawing.Point(419, 99);
            this.lciBtnBrowse.Name = "lciBtnBrowse";
            this.lciBtnBrowse.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 20, 2, 2);
            this.lciBtnBrowse.Size = new System.Drawing.Size(82, 26);
            this.lciBtnBrowse.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnBrowse.TextVisible = false;
            // 
            // lciChkDifferential
            // 
            this.lciChkDifferential.Control = this.chkDifferential;
            this.lciChkDifferential.Location = new System.Drawing.Point(0, 166);
            this.lciChkDifferential.Name = "lciChkDifferential";
            this.lciChkDifferential.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            this.lciChkDifferential.Size = new System.Drawing.Size(501, 24);
            this.lciChkDifferential.TextSize = new System.Drawing.Size(0, 0);
            this.lciChkDifferential.TextVisible = false;
            // 
            // lciLblDistributionPoints
            // 
            this.lciLblDistributionPoints.Control = this.lblDistributionPoints;
            this.lciLblDistributionPoints.Location = new System.Drawing.Point(0, 190);
            this.lciLblDistributionPoints.Name = "lciLblDistributionPoints";
            this.lciLblDistributionPoints.Size = new System.Drawing.Size(501, 17);
            this.lciLblDistributionPoints.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblDistributionPoints.TextVisible = false;
            // 
            // lciListDistributionPoints
            // 
            this.lciListDistributionPoints.Control = this.listDistributionPoints;
            this.lciListDistributionPoints.Location = new System.Drawing.Point(0, 207);
            this.lciListDistributionPoints.Name = "lciListDistributionPoints";
            this.lciListDistributionPoints.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 20, 2, 2);
            this.lciListDistributionPoints.Size = new System.Drawing.Size(501, 160);
            this.lciListDistributionPoints.TextSize = new System.Drawing.Size(0, 0);
            this.lciListDistributionPoints.TextVisible = false;
            // 
            // lciBtnAdd
            // 
            this.lciBtnAdd.Control = this.btnAdd;
            this.lciBtnAdd.Location = new System.Drawing.Point(321, 386);
            this.lciBtnAdd.Name = "lciBtnAdd";
            this.lciBtnAdd.Size = new System.Drawing.Size(91, 26);
            this.lciBtnAdd.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnAdd.TextVisible = false;
            // 
            // lciBtnCancel
            // 
            this.lciBtnCancel.Control = this.btnCancel;
            this.lciBtnCancel.Location = new System.Drawing.Point(412, 386);
            this.lciBtnCancel.Name = "lciBtnCancel";
            this.lciBtnCancel.Size = new System.Drawing.Size(89, 26);
            this.lciBtnCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 386);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(321, 26);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // NewDeploymentPackage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcNewDeploymentPackage);
            this.IconOptions.ShowIcon = false;
            this.Name = "NewDeploymentPackage";
            ((System.ComponentModel.ISupportInitialize)(this.lcNewDeploymentPackage)).EndInit();
            this.lcNewDeploymentPackage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listDistributionPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDifferential.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPriority.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTxtSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCmbPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciChkDifferential)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblDistributionPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciListDistributionPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
