namespace SYVIRIO.Activation
{
	partial class LaunchForm
	{
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LaunchForm));
			this.grpRoot = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.grpLea = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.lcBtnLeaLaunch = new DevExpress.XtraLayout.LayoutControlItem();
			this.btnLeaLaunch = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.lcRoot = new SYVIRIO.UserControls.STControls.STLayoutControl();
			this.lbInstructions = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblSupportIntro = new DevExpress.XtraEditors.HyperlinkLabelControl();
			this.lblTrial = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblST = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblLea = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblTrialInstructions = new SYVIRIO.UserControls.STControls.STLabel();
			this.btnTrial = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.lblIntro = new SYVIRIO.UserControls.STControls.STLabel();
			this.btnClose = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.lblSTInstructions = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblLeaInstructions = new SYVIRIO.UserControls.STControls.STLabel();
			this.btnSTLaunch = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.lcLblLeaInstructions = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblLea = new DevExpress.XtraLayout.LayoutControlItem();
			this.grpSt = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.lcLblSTInstructions = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnSTLaunch = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblST = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnClose = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblIntro = new DevExpress.XtraLayout.LayoutControlItem();
			this.grpTrial = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.lcLBtnTrial = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblTrialInstructions = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblTrial = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblSupportIntro = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcIbInstructions = new DevExpress.XtraLayout.LayoutControlItem();
			this.ttc = new DevExpress.Utils.DefaultToolTipController(this.components);
			this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
			((System.ComponentModel.ISupportInitialize)(this.grpRoot)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpLea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnLeaLaunch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcRoot)).BeginInit();
			this.lcRoot.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lcLblLeaInstructions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblLea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpSt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblSTInstructions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnSTLaunch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblST)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnClose)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblIntro)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpTrial)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLBtnTrial)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblTrialInstructions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblTrial)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblSupportIntro)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcIbInstructions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
			this.SuspendLayout();
			// 
			// grpRoot
			// 
			resources.ApplyResources(this.grpRoot, "grpRoot");
			this.grpRoot.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
			this.grpRoot.GroupBordersVisible = false;
			this.grpRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.grpLea,
            this.grpSt,
            this.lcBtnClose,
            this.lcLblIntro,
            this.grpTrial,
            this.lcLblSupportIntro,
            this.lcIbInstructions});
			this.grpRoot.Location = new System.Drawing.Point(0, 0);
			this.grpRoot.Name = "grpRoot";
			this.grpRoot.Size = new System.Drawing.Size(505, 311);
			this.grpRoot.TextVisible = false;
			// 
			// grpLea
			// 
			resources.ApplyResources(this.grpLea, "grpLea");
			this.grpLea.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcBtnLeaLaunch,
            this.lcLblLeaInstructions,
            this.lcLblLea});
			this.grpLea.Location = new System.Drawing.Point(0, 84);
			this.grpLea.Name = "grpLea";
			this.grpLea.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.grpLea.Size = new System.Drawing.Size(485, 60);
			this.grpLea.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 12);
			this.grpLea.TextVisible = false;
			// 
			// lcBtnLeaLaunch
			// 
			this.lcBtnLeaLaunch.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.lcBtnLeaLaunch.Control = this.btnLeaLaunch;
			this.lcBtnLeaLaunch.Location = new System.Drawing.Point(304, 17);
			this.lcBtnLeaLaunch.Name = "lcBtnLeaLaunch";
			this.lcBtnLeaLaunch.Size = new System.Drawing.Size(175, 27);
			this.lcBtnLeaLaunch.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnLeaLaunch.TextVisible = false;
			// 
			// btnLeaLaunch
			// 
			this.btnLeaLaunch.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnLeaLaunch, "btnLeaLaunch");
			this.btnLeaLaunch.Name = "btnLeaLaunch";
			this.btnLeaLaunch.StyleController = this.lcRoot;
			this.btnLeaLaunch.Click += new System.EventHandler(this.BtnLeaLaunchClickAsync);
			// 
			// lcRoot
			// 
			this.lcRoot.AllowCustomization = false;
			resources.ApplyResources(this.lcRoot, "lcRoot");
			this.lcRoot.Controls.Add(this.lbInstructions);
			this.lcRoot.Controls.Add(this.lblSupportIntro);
			this.lcRoot.Controls.Add(this.lblTrial);
			this.lcRoot.Controls.Add(this.lblST);
			this.lcRoot.Controls.Add(this.lblLea);
			this.lcRoot.Controls.Add(this.lblTrialInstructions);
			this.lcRoot.Controls.Add(this.btnTrial);
			this.lcRoot.Controls.Add(this.lblIntro);
			this.lcRoot.Controls.Add(this.btnClose);
			this.lcRoot.Controls.Add(this.lblSTInstructions);
			this.lcRoot.Controls.Add(this.lblLeaInstructions);
			this.lcRoot.Controls.Add(this.btnSTLaunch);
			this.lcRoot.Controls.Add(this.btnLeaLaunch);
			this.lcRoot.Name = "lcRoot";
			this.lcRoot.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(999, 575, 650, 400);
			this.lcRoot.Root = this.grpRoot;
			// 
			// lbInstructions
			// 
			resources.ApplyResources(this.lbInstructions, "lbInstructions");
			this.lbInstructions.Name = "lbInstructions";
			this.lbInstructions.StyleController = this.lcRoot;
			// 
			// lblSupportIntro
			// 
			resources.ApplyResources(this.lblSupportIntro, "lblSupportIntro");
			this.lblSupportIntro.Name = "lblSupportIntro";
			this.lblSupportIntro.StyleController = this.lcRoot;
			this.lblSupportIntro.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.LblSupportIntroHyperlinkClick);
			// 
			// lblTrial
			// 
			this.lblTrial.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblTrial.Appearance.Font")));
			this.lblTrial.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.lblTrial, "lblTrial");
			this.lblTrial.Name = "lblTrial";
			this.lblTrial.StyleController = this.lcRoot;
			// 
			// lblST
			// 
			this.lblST.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblST.Appearance.Font")));
			this.lblST.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.lblST, "lblST");
			this.lblST.Name = "lblST";
			this.lblST.StyleController = this.lcRoot;
			// 
			// lblLea
			// 
			this.lblLea.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblLea.Appearance.Font")));
			this.lblLea.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.lblLea, "lblLea");
			this.lblLea.Name = "lblLea";
			this.lblLea.StyleController = this.lcRoot;
			// 
			// lblTrialInstructions
			// 
			resources.ApplyResources(this.lblTrialInstructions, "lblTrialInstructions");
			this.lblTrialInstructions.Name = "lblTrialInstructions";
			this.lblTrialInstructions.StyleController = this.lcRoot;
			// 
			// btnTrial
			// 
			this.btnTrial.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnTrial, "btnTrial");
			this.btnTrial.Name = "btnTrial";
			this.btnTrial.StyleController = this.lcRoot;
			this.btnTrial.Click += new System.EventHandler(this.BtnTrialClickAsync);
			// 
			// lblIntro
			// 
			resources.ApplyResources(this.lblIntro, "lblIntro");
			this.lblIntro.Name = "lblIntro";
			this.lblIntro.StyleController = this.lcRoot;
			// 
			// btnClose
			// 
			this.btnClose.AutoWidthInLayoutControl = true;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.StyleController = this.lcRoot;
			this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
			// 
			// lblSTInstructions
			// 
			resources.ApplyResources(this.lblSTInstructions, "lblSTInstructions");
			this.lblSTInstructions.Name = "lblSTInstructions";
			this.lblSTInstructions.StyleController = this.lcRoot;
			// 
			// lblLeaInstructions
			// 
			resources.ApplyResources(this.lblLeaInstructions, "lblLeaInstructions");
			this.lblLeaInstructions.Name = "lblLeaInstructions";
			this.lblLeaInstructions.StyleController = this.lcRoot;
			// 
			// btnSTLaunch
			// 
			this.btnSTLaunch.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnSTLaunch, "btnSTLaunch");
			this.btnSTLaunch.Name = "btnSTLaunch";
			this.btnSTLaunch.StyleController = this.lcRoot;
			this.btnSTLaunch.Click += new System.EventHandler(this.BtnSTLaunchClickAsync);
			// 
			// lcLblLeaInstructions
			// 
			this.lcLblLeaInstructions.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
			this.lcLblLeaInstructions.Control = this.lblLeaInstructions;
			this.lcLblLeaInstructions.Location = new System.Drawing.Point(0, 17);
			this.lcLblLeaInstructions.Name = "lcLblLeaInstructions";
			this.lcLblLeaInstructions.Size = new System.Drawing.Size(304, 27);
			this.lcLblLeaInstructions.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblLeaInstructions.TextVisible = false;
			// 
			// lcLblLea
			// 
			this.lcLblLea.Control = this.lblLea;
			this.lcLblLea.Location = new System.Drawing.Point(0, 0);
			this.lcLblLea.Name = "lcLblLea";
			this.lcLblLea.Size = new System.Drawing.Size(479, 17);
			this.lcLblLea.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblLea.TextVisible = false;
			// 
			// grpSt
			// 
			resources.ApplyResources(this.grpSt, "grpSt");
			this.grpSt.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLblSTInstructions,
            this.lcBtnSTLaunch,
            this.lcLblST});
			this.grpSt.Location = new System.Drawing.Point(0, 144);
			this.grpSt.Name = "grpSt";
			this.grpSt.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.grpSt.Size = new System.Drawing.Size(485, 60);
			this.grpSt.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 12);
			this.grpSt.TextVisible = false;
			// 
			// lcLblSTInstructions
			// 
			this.lcLblSTInstructions.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
			this.lcLblSTInstructions.Control = this.lblSTInstructions;
			this.lcLblSTInstructions.Location = new System.Drawing.Point(0, 17);
			this.lcLblSTInstructions.Name = "lcLblSTInstructions";
			this.lcLblSTInstructions.Size = new System.Drawing.Size(400, 27);
			this.lcLblSTInstructions.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblSTInstructions.TextVisible = false;
			// 
			// lcBtnSTLaunch
			// 
			this.lcBtnSTLaunch.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.lcBtnSTLaunch.Control = this.btnSTLaunch;
			this.lcBtnSTLaunch.Location = new System.Drawing.Point(400, 17);
			this.lcBtnSTLaunch.Name = "lcBtnSTLaunch";
			this.lcBtnSTLaunch.Size = new System.Drawing.Size(79, 27);
			this.lcBtnSTLaunch.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnSTLaunch.TextVisible = false;
			// 
			// lcLblST
			// 
			this.lcLblST.Control = this.lblST;
			this.lcLblST.Location = new System.Drawing.Point(0, 0);
			this.lcLblST.Name = "lcLblST";
			this.lcLblST.Size = new System.Drawing.Size(479, 17);
			this.lcLblST.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblST.TextVisible = false;
			// 
			// lcBtnClose
			// 
			this.lcBtnClose.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.lcBtnClose.ContentVertAlignment = DevExpress.Utils.VertAlignment.Far;
			this.lcBtnClose.Control = this.btnClose;
			this.lcBtnClose.Location = new System.Drawing.Point(0, 264);
			this.lcBtnClose.Name = "lcBtnClose";
			this.lcBtnClose.Size = new System.Drawing.Size(485, 27);
			this.lcBtnClose.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnClose.TextVisible = false;
			// 
			// lcLblIntro
			// 
			this.lcLblIntro.Control = this.lblIntro;
			this.lcLblIntro.Location = new System.Drawing.Point(0, 0);
			this.lcLblIntro.Name = "lcLblIntro";
			this.lcLblIntro.Size = new System.Drawing.Size(485, 17);
			this.lcLblIntro.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblIntro.TextVisible = false;
			// 
			// grpTrial
			// 
			resources.ApplyResources(this.grpTrial, "grpTrial");
			this.grpTrial.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLBtnTrial,
            this.lcLblTrialInstructions,
            this.lcLblTrial});
			this.grpTrial.Location = new System.Drawing.Point(0, 204);
			this.grpTrial.Name = "grpTrial";
			this.grpTrial.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.grpTrial.Size = new System.Drawing.Size(485, 60);
			this.grpTrial.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 12);
			this.grpTrial.TextVisible = false;
			// 
			// lcLBtnTrial
			// 
			this.lcLBtnTrial.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.lcLBtnTrial.Control = this.btnTrial;
			this.lcLBtnTrial.Location = new System.Drawing.Point(167, 17);
			this.lcLBtnTrial.Name = "lcLBtnTrial";
			this.lcLBtnTrial.Size = new System.Drawing.Size(312, 27);
			this.lcLBtnTrial.TextSize = new System.Drawing.Size(0, 0);
			this.lcLBtnTrial.TextVisible = false;
			// 
			// lcLblTrialInstructions
			// 
			this.lcLblTrialInstructions.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
			this.lcLblTrialInstructions.Control = this.lblTrialInstructions;
			this.lcLblTrialInstructions.Location = new System.Drawing.Point(0, 17);
			this.lcLblTrialInstructions.Name = "lcLblTrialInstructions";
			this.lcLblTrialInstructions.Size = new System.Drawing.Size(167, 27);
			this.lcLblTrialInstructions.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblTrialInstructions.TextVisible = false;
			// 
			// lcLblTrial
			// 
			this.lcLblTrial.Control = this.lblTrial;
			this.lcLblTrial.Location = new System.Drawing.Point(0, 0);
			this.lcLblTrial.Name = "lcLblTrial";
			this.lcLblTrial.Size = new System.Drawing.Size(479, 17);
			this.lcLblTrial.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblTrial.TextVisible = false;
			// 
			// lcLblSupportIntro
			// 
			this.lcLblSupportIntro.Control = this.lblSupportIntro;
			this.lcLblSupportIntro.Location = new System.Drawing.Point(0, 17);
			this.lcLblSupportIntro.Name = "lcLblSupportIntro";
			this.lcLblSupportIntro.Size = new System.Drawing.Size(485, 40);
			this.lcLblSupportIntro.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 10);
			this.lcLblSupportIntro.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblSupportIntro.TextVisible = false;
			// 
			// lcIbInstructions
			// 
			this.lcIbInstructions.Control = this.lbInstructions;
			this.lcIbInstructions.Location = new System.Drawing.Point(0, 57);
			this.lcIbInstructions.Name = "lcIbInstructions";
			this.lcIbInstructions.Size = new System.Drawing.Size(485, 27);
			this.lcIbInstructions.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 10);
			this.lcIbInstructions.TextSize = new System.Drawing.Size(0, 0);
			this.lcIbInstructions.TextVisible = false;
			// 
			// emptySpaceItem1
			// 
			this.emptySpaceItem1.AllowHotTrack = false;
			this.emptySpaceItem1.Location = new System.Drawing.Point(446, 0);
			this.emptySpaceItem1.Name = "emptySpaceItem1";
			this.emptySpaceItem1.Size = new System.Drawing.Size(47, 27);
			this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
			// 
			// LaunchForm
			// 
			this.AcceptButton = this.btnClose;
			this.ttc.SetAllowHtmlText(this, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("$this.AllowHtmlText"))));
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.Controls.Add(this.lcRoot);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LaunchForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.grpRoot)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpLea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnLeaLaunch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcRoot)).EndInit();
			this.lcRoot.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lcLblLeaInstructions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblLea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpSt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblSTInstructions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnSTLaunch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblST)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnClose)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblIntro)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpTrial)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLBtnTrial)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblTrialInstructions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblTrial)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblSupportIntro)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcIbInstructions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		private UserControls.STControls.STLayoutControlGroup grpRoot;
		private UserControls.STControls.STLayoutControl lcRoot;
		private UserControls.STControls.STLayoutControlGroup grpLea;
		private DevExpress.XtraLayout.LayoutControlItem lcLblLeaInstructions;
		private UserControls.STControls.STLabel lblLeaInstructions;
		private UserControls.STControls.STSimpleButton btnLeaLaunch;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnLeaLaunch;
		private UserControls.STControls.STSimpleButton btnSTLaunch;
		private UserControls.STControls.STLayoutControlGroup grpSt;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnSTLaunch;
		private UserControls.STControls.STSimpleButton btnClose;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnClose;
		private UserControls.STControls.STLabel lblIntro;
		private DevExpress.XtraLayout.LayoutControlItem lcLblIntro;
		private DevExpress.Utils.DefaultToolTipController ttc;
		private UserControls.STControls.STLabel lblSTInstructions;
		private DevExpress.XtraLayout.LayoutControlItem lcLblSTInstructions;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
		private UserControls.STControls.STLabel lblTrialInstructions;
		private UserControls.STControls.STSimpleButton btnTrial;
		private UserControls.STControls.STLayoutControlGroup grpTrial;
		private DevExpress.XtraLayout.LayoutControlItem lcLBtnTrial;
		private DevExpress.XtraLayout.LayoutControlItem lcLblTrialInstructions;
		private UserControls.STControls.STLabel lblLea;
		private DevExpress.XtraLayout.LayoutControlItem lcLblLea;
		private UserControls.STControls.STLabel lblST;
		private DevExpress.XtraLayout.LayoutControlItem lcLblST;
		private UserControls.STControls.STLabel lblTrial;
		private DevExpress.XtraLayout.LayoutControlItem lcLblTrial;
		private DevExpress.XtraEditors.HyperlinkLabelControl lblSupportIntro;
		private DevExpress.XtraLayout.LayoutControlItem lcLblSupportIntro;
		private UserControls.STControls.STLabel lbInstructions;
		private DevExpress.XtraLayout.LayoutControlItem lcIbInstructions;
	}
}
