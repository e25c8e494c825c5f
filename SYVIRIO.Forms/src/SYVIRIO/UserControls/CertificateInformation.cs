/*
 * A user control that shows a certificate's subject, issuer and validity range, or replaces that
 * panel with an error message and a shield icon. FillCertificateDetails fills the labels, clears
 * any earlier error and keeps the connection. ShowCertificateError can be called after it to
 * switch to the error view. The details button asks WsusFacade for the signing certificate of the
 * kept connection and opens the standard certificate dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using DevExpress.XtraLayout;

using SYVIRIO.Controllers.Wsus;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.UserControls
{
    internal sealed class CertificateInformation : STUserControl
    {
        /// <summary>
        /// Null until FillCertificateDetails runs; only the details button handler reads it.
        /// </summary>
        private IWsusConnection _candidateConnection;
        private IContainer components;
        private STLayoutControl lcCertificateInformation;
        private STLayoutControlGroup layoutGroupCertificateInformation;
        private STSimpleButton btnCertificateDetails;
        private DevExpress.XtraLayout.LayoutControlItem lcCertificateDetails;
        private STLabel textCertificateMessage;
        private DevExpress.XtraLayout.LayoutControlItem lcTextCertificateMessage;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private STLabel txtSubject;
        private DevExpress.XtraLayout.LayoutControlItem lcSubject;
        private STLabel txtEffective;
        private DevExpress.XtraLayout.LayoutControlItem lcEffective;
        private STLabel txtIssuedBy;
        private DevExpress.XtraLayout.LayoutControlItem lcIssuedBy;
        private STLayoutControlGroup layoutGroupCertificateInformationDetails;
        private STLayoutControlGroup layoutGroupCertificateErrorMessage;
        private STLayoutControlGroup layoutGroupDetailsPanel;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CertificateInformation" /> class.
        /// </summary>
        public CertificateInformation()
        {
            InitializeComponent();
        }

        public bool ViewButtonEnabled
        {
            get => btnCertificateDetails.Enabled;
            set => btnCertificateDetails.Enabled = value;
        }

        public void FillCertificateDetails(X509Certificate cert, IWsusConnection connection)
        {
            // A null certificate disables the button, leaves subject and issuer null, and formats
            // the date range with two null arguments, which string.Format renders as empty text.
            btnCertificateDetails.Enabled = cert != null;
            txtSubject.Text = cert?.Subject;
            txtIssuedBy.Text = cert?.Issuer;
            txtEffective.Text =
                string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.EffectiveDateRange_2,
                    cert?.GetEffectiveDateString(),
                    cert?.GetExpirationDateString());
            // The message is cleared before the error group is hidden, so no stale error stays in
            // the label for the next show.
            textCertificateMessage.Text = string.Empty;
            ShowCertificateError(null);
            // The click handler fetches the certificate again through this connection instead of
            // reusing cert.
            _candidateConnection = connection;
        }

        /// <summary>
        /// Null, empty or whitespace-only text shows the details panel and hides the error group.
        /// Any other text shows the message with its icon and hides the details panel.
        /// </summary>
        public void ShowCertificateError(string errorMessage)
        {
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                textCertificateMessage.Text = errorMessage;
                // The icon is set again each time an error is shown, at the same 32x32 size used
                // by SetResources.
                textCertificateMessage.SetImage(SvgImages.Shield, new Size(32, 32));
                layoutGroupCertificateErrorMessage.SetVisibility(true);
                layoutGroupDetailsPanel.SetVisibility(false);
            }
            else
            {
                layoutGroupCertificateErrorMessage.SetVisibility(false);
                layoutGroupDetailsPanel.SetVisibility(true);
            }
        }

        /// <summary>
        ///     Sets the resources.
        /// </summary>
        protected override void SetResources()
        {
            textCertificateMessage.SetImage(SvgImages.Shield, new Size(32, 32));
        }

        /// <summary>
        /// This is async void because it is an event handler. ConfigureAwait(true) resumes on the
        /// UI thread, where the certificate dialog must open. If no certificate is found, nothing
        /// is shown.
        /// </summary>
        private async void btnCertificateDetails_Click(object sender, EventArgs e)
        {
            var cert = await WsusFacade.FindSigningCertificateAsync(_candidateConnection)
                .ConfigureAwait(true);
            if (cert != null)
            {
                X509Certificate2UI.DisplayCertificate(cert);
            }
        }

        /// <summary>
        ///     Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed
        ///     resources.
        /// </summary>
        /// <param name="disposing">
        ///     true to release both managed and unmanaged resources; false to release only unmanaged
        ///     resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // The base call disposes the child controls, including the layout control.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources =
                new ComponentResourceManager(typeof(CertificateInformation));
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcCertificateInformation = new STLayoutControl();
            txtIssuedBy = new STLabel();
            txtEffective = new STLabel();
            txtSubject = new STLabel();
            textCertificateMessage = new STLabel();
            btnCertificateDetails = new STSimpleButton();
            layoutGroupCertificateInformation = new STLayoutControlGroup();
            layoutGroupCertificateInformationDetails = new STLayoutControlGroup();
            lcCertificateDetails = new DevExpress.XtraLayout.LayoutControlItem();
            layoutGroupDetailsPanel = new STLayoutControlGroup();
            lcSubject = new DevExpress.XtraLayout.LayoutControlItem();
            lcIssuedBy = new DevExpress.XtraLayout.LayoutControlItem();
            lcEffective = new DevExpress.XtraLayout.LayoutControlItem();
            layoutGroupCertificateErrorMessage = new STLayoutControlGroup();
            lcTextCertificateMessage = new DevExpress.XtraLayout.LayoutControlItem();
            ((ISupportInitialize)emptySpaceItem1).BeginInit();
            ((ISupportInitialize)lcCertificateInformation).BeginInit();
            lcCertificateInformation.SuspendLayout();
            ((ISupportInitialize)layoutGroupCertificateInformation).BeginInit();
            ((ISupportInitialize)layoutGroupCertificateInformationDetails).BeginInit();
            ((ISupportInitialize)lcCertificateDetails).BeginInit();
            ((ISupportInitialize)layoutGroupDetailsPanel).BeginInit();
            ((ISupportInitialize)lcSubject).BeginInit();
            ((ISupportInitialize)lcIssuedBy).BeginInit();
            ((ISupportInitialize)lcEffective).BeginInit();
            ((ISupportInitialize)layoutGroupCertificateErrorMessage).BeginInit();
            ((ISupportInitialize)lcTextCertificateMessage).BeginInit();
            SuspendLayout();
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new Point(0, 7);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new Size(210, 10);
            emptySpaceItem1.TextSize = new Size(0, 0);
            // 
            // lcCertificateInformation
            // 
            lcCertificateInformation.AllowCustomization = false;
            resources.ApplyResources(lcCertificateInformation, "lcCertificateInformation");
            lcCertificateInformation.Controls.Add(txtIssuedBy);
            lcCertificateInformation.Controls.Add(txtEffective);
            lcCertificateInformation.Controls.Add(txtSubject);
            lcCertificateInformation.Controls.Add(textCertificateMessage);
            lcCertificateInformation.Controls.Add(btnCertificateDetails);
            lcCertificateInformation.Name = "lcCertificateInformation";
            lcCertificateInformation.OptionsView.UseDefaultDragAndDropRendering = false;
            lcCertificateInformation.Root = layoutGroupCertificateInformation;
            // 
            // txtIssuedBy
            // 
            resources.ApplyResources(txtIssuedBy, "txtIssuedBy");
            txtIssuedBy.Name = "txtIssuedBy";
            txtIssuedBy.StyleController = lcCertificateInformation;
            // 
            // txtEffective
            // 
            resources.ApplyResources(txtEffective, "txtEffective");
            txtEffective.Name = "txtEffective";
            txtEffective.StyleController = lcCertificateInformation;
            // 
            // txtSubject
            // 
            resources.ApplyResources(txtSubject, "txtSubject");
            txtSubject.Name = "txtSubject";
            txtSubject.StyleController = lcCertificateInformation;
            // 
            // textCertificateMessage
            // 
            textCertificateMessage.Appearance.ImageAlign = ContentAlignment.MiddleLeft;
            textCertificateMessage.Appearance.Options.UseImage = true;
            textCertificateMessage.Appearance.Options.UseImageAlign = true;
            resources.ApplyResources(textCertificateMessage, "textCertificateMessage");
            textCertificateMessage.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            textCertificateMessage.Name = "textCertificateMessage";
            textCertificateMessage.StyleController = lcCertificateInformation;
            // 
            // btnCertificateDetails
            // 
            btnCertificateDetails.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnCertificateDetails, "btnCertificateDetails");
            btnCertificateDetails.Name = "btnCertificateDetails";
            btnCertificateDetails.StyleController = lcCertificateInformation;
            btnCertificateDetails.Click += btnCertificateDetails_Click;
            // 
            // layoutGroupCertificateInformation
            // 
            resources.ApplyResources(layoutGroupCertificateInformation, "layoutGroupCertificateInformation");
            layoutGroupCertificateInformation.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            layoutGroupCertificateInformation.GroupBordersVisible = false;
            layoutGroupCertificateInformation.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            layoutGroupCertificateInformationDetails,
            layoutGroupCertificateErrorMessage});
            layoutGroupCertificateInformation.Name = "Root";
            layoutGroupCertificateInformation.Size = new Size(470, 117);
            layoutGroupCertificateInformation.TextVisible = false;
            // 
            // layoutGroupCertificateInformationDetails
            // 
            resources.ApplyResources(layoutGroupCertificateInformationDetails, "layoutGroupCertificateInformationDetails");
            layoutGroupCertificateInformationDetails.GroupBordersVisible = false;
            layoutGroupCertificateInformationDetails.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            lcCertificateDetails,
            layoutGroupDetailsPanel});
            layoutGroupCertificateInformationDetails.Location = new Point(0, 36);
            layoutGroupCertificateInformationDetails.Name = "layoutGroupCertificateInformationDetails";
            layoutGroupCertificateInformationDetails.Size = new Size(470, 81);
            // 
            // lcCertificateDetails
            // 
            lcCertificateDetails.Control = btnCertificateDetails;
            lcCertificateDetails.Location = new Point(0, 51);
            lcCertificateDetails.Name = "lcCertificateDetails";
            lcCertificateDetails.Size = new Size(470, 30);
            lcCertificateDetails.TextSize = new Size(0, 0);
            lcCertificateDetails.TextVisible = false;
            // 
            // layoutGroupDetailsPanel
            // 
            resources.ApplyResources(layoutGroupDetailsPanel, "layoutGroupDetailsPanel");
            layoutGroupDetailsPanel.GroupBordersVisible = false;
            layoutGroupDetailsPanel.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            lcSubject,
            lcIssuedBy,
            lcEffective});
            layoutGroupDetailsPanel.Location = new Point(0, 0);
            layoutGroupDetailsPanel.Name = "layoutGroupDetailsPanel";
            layoutGroupDetailsPanel.Size = new Size(470, 51);
            // 
            // lcSubject
            // 
            lcSubject.Control = txtSubject;
            lcSubject.Location = new Point(0, 0);
            lcSubject.Name = "lcSubject";
            lcSubject.Size = new Size(470, 17);
            resources.ApplyResources(lcSubject, "lcSubject");
            lcSubject.TextAlignMode = TextAlignModeItem.AutoSize;
            lcSubject.TextSize = new Size(40, 13);
            lcSubject.TextToControlDistance = 5;
            // 
            // lcIssuedBy
            // 
            lcIssuedBy.Control = txtIssuedBy;
            lcIssuedBy.Location = new Point(0, 17);
            lcIssuedBy.Name = "lcIssuedBy";
            lcIssuedBy.Size = new Size(470, 17);
            resources.ApplyResources(lcIssuedBy, "lcIssuedBy");
            lcIssuedBy.TextAlignMode = TextAlignModeItem.AutoSize;
            lcIssuedBy.TextSize = new Size(51, 13);
            lcIssuedBy.TextToControlDistance = 5;
            // 
            // lcEffective
            // 
            lcEffective.Control = txtEffective;
            lcEffective.ControlAlignment = ContentAlignment.MiddleLeft;
            lcEffective.Location = new Point(0, 34);
            lcEffective.Name = "lcEffective";
            lcEffective.Size = new Size(470, 17);
            resources.ApplyResources(lcEffective, "lcEffective");
            lcEffective.TextAlignMode = TextAlignModeItem.AutoSize;
            lcEffective.TextSize = new Size(47, 13);
            lcEffective.TextToControlDistance = 5;
            // 
            // layoutGroupCertificateErrorMessage
            // 
            resources.ApplyResources(layoutGroupCertificateErrorMessage, "layoutGroupCertificateErrorMessage");
            layoutGroupCertificateErrorMessage.GroupBordersVisible = false;
            layoutGroupCertificateErrorMessage.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            lcTextCertificateMessage});
            layoutGroupCertificateErrorMessage.Location = new Point(0, 0);
            layoutGroupCertificateErrorMessage.Name = "layoutGroupCertificateErrorMessage";
            layoutGroupCertificateErrorMessage.Size = new Size(470, 36);
            // 
            // lcTextCertificateMessage
            // 
            lcTextCertificateMessage.Control = textCertificateMessage;
            lcTextCertificateMessage.Location = new Point(0, 0);
            lcTextCertificateMessage.Name = "lcTextCertificateMessage";
            lcTextCertificateMessage.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 0, 0);
            lcTextCertificateMessage.Size = new Size(470, 36);
            lcTextCertificateMessage.TextSize = new Size(0, 0);
            lcTextCertificateMessage.TextVisible = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lcCertificateInformation);
            Name = "CertificateInformation";
            ((ISupportInitialize)emptySpaceItem1).EndInit();
            ((ISupportInitialize)lcCertificateInformation).EndInit();
            lcCertificateInformation.ResumeLayout(false);
            lcCertificateInformation.PerformLayout();
            ((ISupportInitialize)layoutGroupCertificateInformation).EndInit();
            ((ISupportInitialize)layoutGroupCertificateInformationDetails).EndInit();
            ((ISupportInitialize)lcCertificateDetails).EndInit();
            ((ISupportInitialize)layoutGroupDetailsPanel).EndInit();
            ((ISupportInitialize)lcSubject).EndInit();
            ((ISupportInitialize)lcIssuedBy).EndInit();
            ((ISupportInitialize)lcEffective).EndInit();
            ((ISupportInitialize)layoutGroupCertificateErrorMessage).EndInit();
            ((ISupportInitialize)lcTextCertificateMessage).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
