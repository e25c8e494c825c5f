namespace SYVIRIO.UserControls
{
    partial class LicenseActivation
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseActivation));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtIntroduction = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStep1 = new System.Windows.Forms.TextBox();
            this.rbActivationModeRegular = new System.Windows.Forms.RadioButton();
            this.rbActivationModeTrial = new System.Windows.Forms.RadioButton();
            this.btnImportLicenseFile = new System.Windows.Forms.Button();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStep2 = new System.Windows.Forms.TextBox();
            this.keyInput = new ValidatedListInput();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStep3 = new System.Windows.Forms.TextBox();
            this.rbActivationMethodOnline = new System.Windows.Forms.RadioButton();
            this.rbActivationMethodManual = new System.Windows.Forms.RadioButton();
            this.lblStatus = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.btnConfigureProxy = new System.Windows.Forms.Button();
            this.btnActivate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanel1);
            this.flowLayoutPanel1.Controls.Add(this.lblStatus);
            this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanel3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.txtIntroduction, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel3, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // txtIntroduction
            // 
            this.txtIntroduction.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.txtIntroduction, 2);
            resources.ApplyResources(this.txtIntroduction, "txtIntroduction");
            this.txtIntroduction.Name = "txtIntroduction";
            this.txtIntroduction.ReadOnly = true;
            this.txtIntroduction.TabStop = false;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel2.Controls.Add(this.lblStep1);
            this.flowLayoutPanel2.Controls.Add(this.rbActivationModeRegular);
            this.flowLayoutPanel2.Controls.Add(this.rbActivationModeTrial);
            this.flowLayoutPanel2.Controls.Add(this.btnImportLicenseFile);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // lblStep1
            // 
            this.lblStep1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.lblStep1, "lblStep1");
            this.lblStep1.Name = "lblStep1";
            this.lblStep1.ReadOnly = true;
            this.lblStep1.TabStop = false;
            // 
            // rbActivationModeRegular
            // 
            resources.ApplyResources(this.rbActivationModeRegular, "rbActivationModeRegular");
            this.rbActivationModeRegular.Name = "rbActivationModeRegular";
            this.rbActivationModeRegular.TabStop = true;
            this.rbActivationModeRegular.UseVisualStyleBackColor = true;
            this.rbActivationModeRegular.CheckedChanged += new System.EventHandler(this.ModeChanged);
            // 
            // rbActivationModeTrial
            // 
            resources.ApplyResources(this.rbActivationModeTrial, "rbActivationModeTrial");
            this.rbActivationModeTrial.Name = "rbActivationModeTrial";
            this.rbActivationModeTrial.TabStop = true;
            this.rbActivationModeTrial.UseVisualStyleBackColor = true;
            this.rbActivationModeTrial.CheckedChanged += new System.EventHandler(this.ModeChanged);
            // 
            // btnImportLicenseFile
            // 
            resources.ApplyResources(this.btnImportLicenseFile, "btnImportLicenseFile");
            this.btnImportLicenseFile.Name = "btnImportLicenseFile";
            this.btnImportLicenseFile.UseVisualStyleBackColor = true;
            this.btnImportLicenseFile.Click += new System.EventHandler(this.BtnImportLicenseInfoLinkClicked);
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.flowLayoutPanel4);
            this.flowLayoutPanel3.Controls.Add(this.flowLayoutPanel5);
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel4.Controls.Add(this.lblStep2);
            this.flowLayoutPanel4.Controls.Add(this.keyInput);
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // lblStep2
            // 
            this.lblStep2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.lblStep2, "lblStep2");
            this.lblStep2.Name = "lblStep2";
            this.lblStep2.ReadOnly = true;
            this.lblStep2.TabStop = false;
            // 
            // keyInput
            // 
            resources.ApplyResources(this.keyInput, "keyInput");
            this.keyInput.MaxItems = int.MaxValue;
            this.keyInput.MaxLength = 32767;
            this.keyInput.Name = "keyInput";
            this.keyInput.PendingItemText = "";
            this.keyInput.ItemsChanged += new System.EventHandler(this.ItemsChanged);
            this.keyInput.PasteClicked += new System.EventHandler(this.BtnPasteLinkClicked);
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel5.Controls.Add(this.lblStep3);
            this.flowLayoutPanel5.Controls.Add(this.rbActivationMethodOnline);
            this.flowLayoutPanel5.Controls.Add(this.rbActivationMethodManual);
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // lblStep3
            // 
            this.lblStep3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.lblStep3, "lblStep3");
            this.lblStep3.Name = "lblStep3";
            this.lblStep3.ReadOnly = true;
            this.lblStep3.TabStop = false;
            // 
            // rbActivationMethodOnline
            // 
            resources.ApplyResources(this.rbActivationMethodOnline, "rbActivationMethodOnline");
            this.rbActivationMethodOnline.Name = "rbActivationMethodOnline";
            this.rbActivationMethodOnline.TabStop = true;
            this.rbActivationMethodOnline.UseVisualStyleBackColor = true;
            this.rbActivationMethodOnline.CheckedChanged += new System.EventHandler(this.MethodCheckedChanged);
            // 
            // rbActivationMethodManual
            // 
            resources.ApplyResources(this.rbActivationMethodManual, "rbActivationMethodManual");
            this.rbActivationMethodManual.Name = "rbActivationMethodManual";
            this.rbActivationMethodManual.TabStop = true;
            this.rbActivationMethodManual.UseVisualStyleBackColor = true;
            this.rbActivationMethodManual.CheckedChanged += new System.EventHandler(this.MethodCheckedChanged);
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.btnConfigureProxy, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnActivate, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // btnConfigureProxy
            // 
            resources.ApplyResources(this.btnConfigureProxy, "btnConfigureProxy");
            this.btnConfigureProxy.Name = "btnConfigureProxy";
            this.btnConfigureProxy.UseVisualStyleBackColor = true;
            this.btnConfigureProxy.Click += new System.EventHandler(this.OnConfigureProxyClick);
            // 
            // btnActivate
            // 
            resources.ApplyResources(this.btnActivate, "btnActivate");
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.BtnActivateOrCreateClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClicked);
            // 
            // LicenseActivation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "LicenseActivation";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox txtIntroduction;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.RadioButton rbActivationModeRegular;
        private System.Windows.Forms.RadioButton rbActivationModeTrial;
        private System.Windows.Forms.Button btnImportLicenseFile;
        private System.Windows.Forms.TextBox lblStep1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.TextBox lblStep2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.TextBox lblStep3;
        private System.Windows.Forms.RadioButton rbActivationMethodOnline;
        private System.Windows.Forms.RadioButton rbActivationMethodManual;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolTip toolTip;
        private ValidatedListInput keyInput;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnConfigureProxy;
    }
}
