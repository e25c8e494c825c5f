/*
 * Shows the signing details of an updates catalog's cab file and lets the user accept or reject
 * it, through the OK and Cancel dialog results on its two buttons. When the form is shown, it runs
 * a trust check on the cab and fills labels with the catalog name, origin and signature status. It
 * then tries to read the signing certificate to fill the issuer, publisher and validity rows. If
 * that fails, those rows are hidden and the view button is disabled. The certificate is kept for
 * the view dialog and released when the form is disposed.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.UserControls;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SYVIRIO.Forms
{
	internal sealed class CatalogCertificate : UserControls.STControls.STForm
	{
		/// <summary>
		/// Starts as the catalog passed in, and is replaced by its custom package catalog when the
		/// outer cab verifies.
		/// </summary>
		private UpdatesCatalog _catalog;
		private WinVerifyTrustResult _signatureResult;
		/// <summary>
		/// Set only when a certificate was read, so a null value means there is nothing to show or
		/// dispose.
		/// </summary>
		private X509Certificate2 _x509Certificate2;

		private System.ComponentModel.IContainer components;
		private SYVIRIO.UserControls.STControls.STLayoutControl lcCatalogCertificate;
		private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupCatalogCertificate;
		private DevExpress.XtraEditors.PictureEdit pictureWarning;
		private DevExpress.XtraLayout.LayoutControlItem lcPictureWarning;
		private SYVIRIO.UserControls.STControls.STLabel txtWarning;
		private DevExpress.XtraLayout.LayoutControlItem lcTxtWarning;
		private SYVIRIO.UserControls.STControls.STLabel lblFileName;
		private DevExpress.XtraLayout.LayoutControlItem lcLblFileName;
		private SYVIRIO.UserControls.STControls.STLabel lblCatalogUrl;
		private DevExpress.XtraLayout.LayoutControlItem lcLblCatalogUrl;
		private SYVIRIO.UserControls.STControls.STLabel lblSignatureStatus;
		private DevExpress.XtraLayout.LayoutControlItem lcLblSignatureStatus;
		private SYVIRIO.UserControls.STControls.STLabel lblPublisher;
		private DevExpress.XtraLayout.LayoutControlItem lcLblPublisher;
		private SYVIRIO.UserControls.STControls.STLabel lblIssuer;
		private DevExpress.XtraLayout.LayoutControlItem lcLblIssuer;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
		private SYVIRIO.UserControls.STControls.STLabel lblValidFrom;
		private DevExpress.XtraLayout.LayoutControlItem lcLblValidFrom;
		private SYVIRIO.UserControls.STControls.STLabel lblValidUntil;
		private DevExpress.XtraLayout.LayoutControlItem lcLblValidUntil;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
		private SYVIRIO.UserControls.STControls.STLabel txtManualOnly;
		private DevExpress.XtraLayout.LayoutControlItem lcTxtManualOnly;
		private SYVIRIO.UserControls.STControls.STSimpleButton btnViewCertificate;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnViewCertificate;
		private SYVIRIO.UserControls.STControls.STSimpleButton btnAccept;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnAccept;
		private SYVIRIO.UserControls.STControls.STSimpleButton btnReject;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnReject;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;

		public CatalogCertificate()
		{
			InitializeComponent();
		}

		/// <summary>
		/// OnShownAsync reads _catalog without a null check, so the form must be built through this
		/// constructor before it is shown.
		/// </summary>
		public CatalogCertificate(UpdatesCatalog catalog) : this()
		{
			_catalog = catalog;
		}

		protected override Task OnShownAsync()
		{
			// If the outer cab passes and a custom package catalog exists, that inner catalog's
			// cab is checked instead. All labels then describe the inner catalog.
			_signatureResult = _catalog.CabFilePath.WinVerifyTrust();
			if (_signatureResult == WinVerifyTrustResult.Success && _catalog.CustomPackageDataCatalog is not null)
			{
				_catalog = _catalog.CustomPackageDataCatalog;
				_signatureResult = _catalog.CabFilePath.WinVerifyTrust();
			}

			lblFileName.Text = _catalog.Name;
			lblCatalogUrl.Text = _catalog.OriginUri.OriginalString;
			lblSignatureStatus.Text = _signatureResult.ToFriendlyString();
			bool successfullyAccessed;
			// An unsigned file or a bad digest skips certificate extraction altogether, which
			// leaves the detail rows hidden.
			if (_signatureResult == WinVerifyTrustResult.FileNotSigned || _signatureResult == WinVerifyTrustResult.BadDigest)
			{
				successfullyAccessed = false;
			}
			else
			{
				try
				{
					// The certificate is copied into an X509Certificate2, so the temporary from
					// CreateFromSignedFile can be disposed here while the copy lives on for the
					// view button.
					using (var certificate = X509Certificate.CreateFromSignedFile(_catalog.CabFilePath))
					{
						_x509Certificate2 = new X509Certificate2(certificate);
					}

					lblIssuer.Text = DistinguishedName(_x509Certificate2.IssuerName.Name);
					lblPublisher.Text = DistinguishedName(_x509Certificate2.SubjectName.Name);
					lblValidFrom.Text = _x509Certificate2.GetEffectiveDateString();
					lblValidUntil.Text = _x509Certificate2.GetExpirationDateString();
					successfullyAccessed = true;
				}
				catch (CryptographicException)
				{
					successfullyAccessed = false;
				}
			}

			lcLblIssuer.SetVisibility(successfullyAccessed);
			lcLblPublisher.SetVisibility(successfullyAccessed);
			lcLblValidFrom.SetVisibility(successfullyAccessed);
			lcLblValidUntil.SetVisibility(successfullyAccessed);
			btnViewCertificate.Enabled = successfullyAccessed;
			return Task.CompletedTask;
		}

		protected override void SetResources()
		{
			pictureWarning.SetImage(SvgImages.Shield, new Size(32, 32));
			SetIcon(Icons.Sign);
		}

		/// <summary>
		/// Keeps the first CN value and appends each DC value with a leading dot. For example,
		/// "CN=Foo, O=Bar, DC=example, DC=com" splits into CN, Foo, O, Bar, DC, example, DC, com,
		/// and yields "Foo.example.com". Any other key resets currentPart, so its value is dropped.
		/// A name with neither CN nor DC returns an empty string.
		/// </summary>
		private static string DistinguishedName(string inString)
		{
			var distinguishedName = string.Empty;
			var subStrings = inString.Split(new[] { ',', '=' }, StringSplitOptions.RemoveEmptyEntries);
			var currentPart = string.Empty;
			var firstCn = true;

			foreach (var subString in subStrings)
			{
				if (string.Equals(subString.Trim(), "CN", StringComparison.OrdinalIgnoreCase))
				{
					currentPart = "CN";
				}
				else if (string.Equals(subString.Trim(), "DC", StringComparison.OrdinalIgnoreCase))
				{
					currentPart = "DC";
				}
				else
				{
					if (currentPart == "CN" && firstCn)
					{
						distinguishedName += subString;
						firstCn = false;
					}
					else if (currentPart == "DC")
					{
						distinguishedName += "." + subString;
					}
					// Clearing the key after each value means that only the value directly after a
					// CN or DC token is used.
					currentPart = "";
				}
			}

			return distinguishedName;
		}

		private void OnBtnViewCertificateClick(object sender, EventArgs e)
		{
			if (_x509Certificate2 != null)
			{
				X509Certificate2UI.DisplayCertificate(_x509Certificate2);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			// The certificate is disposed whatever disposing is, because the form owns the copy
			// made in OnShownAsync.
			_x509Certificate2?.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Accept and Reject close the dialog through DialogResult OK and Cancel. The view button
		/// is the only control wired to a handler here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogCertificate));
			this.lcCatalogCertificate = new SYVIRIO.UserControls.STControls.STLayoutControl();
			this.btnReject = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.btnAccept = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.btnViewCertificate = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.txtManualOnly = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblValidUntil = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblValidFrom = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblIssuer = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblPublisher = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblSignatureStatus = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblCatalogUrl = new SYVIRIO.UserControls.STControls.STLabel();
			this.lblFileName = new SYVIRIO.UserControls.STControls.STLabel();
			this.txtWarning = new SYVIRIO.UserControls.STControls.STLabel();
			this.pictureWarning = new DevExpress.XtraEditors.PictureEdit();
			this.layoutGroupCatalogCertificate = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.lcPictureWarning = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcTxtWarning = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblFileName = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblCatalogUrl = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblSignatureStatus = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.lcLblPublisher = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblIssuer = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblValidFrom = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblValidUntil = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.lcTxtManualOnly = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnViewCertificate = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnAccept = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnReject = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
			((System.ComponentModel.ISupportInitialize)(this.lcCatalogCertificate)).BeginInit();
			this.lcCatalogCertificate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureWarning.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupCatalogCertificate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcPictureWarning)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcTxtWarning)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblFileName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblCatalogUrl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblSignatureStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblPublisher)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblIssuer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblValidFrom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblValidUntil)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcTxtManualOnly)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnViewCertificate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnAccept)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnReject)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
			this.SuspendLayout();
			// 
			// lcCatalogCertificate
			// 
			this.lcCatalogCertificate.AllowCustomization = false;
			this.lcCatalogCertificate.Controls.Add(this.btnReject);
			this.lcCatalogCertificate.Controls.Add(this.btnAccept);
			this.lcCatalogCertificate.Controls.Add(this.btnViewCertificate);
			this.lcCatalogCertificate.Controls.Add(this.txtManualOnly);
			this.lcCatalogCertificate.Controls.Add(this.lblValidUntil);
			this.lcCatalogCertificate.Controls.Add(this.lblValidFrom);
			this.lcCatalogCertificate.Controls.Add(this.lblIssuer);
			this.lcCatalogCertificate.Controls.Add(this.lblPublisher);
			this.lcCatalogCertificate.Controls.Add(this.lblSignatureStatus);
			this.lcCatalogCertificate.Controls.Add(this.lblCatalogUrl);
			this.lcCatalogCertificate.Controls.Add(this.lblFileName);
			this.lcCatalogCertificate.Controls.Add(this.txtWarning);
			this.lcCatalogCertificate.Controls.Add(this.pictureWarning);
			resources.ApplyResources(this.lcCatalogCertificate, "lcCatalogCertificate");
			this.lcCatalogCertificate.Name = "lcCatalogCertificate";
			this.lcCatalogCertificate.OptionsView.UseDefaultDragAndDropRendering = false;
			this.lcCatalogCertificate.Root = this.layoutGroupCatalogCertificate;
			// 
			// btnReject
			// 
			this.btnReject.AutoWidthInLayoutControl = true;
			this.btnReject.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnReject, "btnReject");
			this.btnReject.Name = "btnReject";
			this.btnReject.StyleController = this.lcCatalogCertificate;
			// 
			// btnAccept
			// 
			this.btnAccept.AutoWidthInLayoutControl = true;
			this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnAccept, "btnAccept");
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.StyleController = this.lcCatalogCertificate;
			// 
			// btnViewCertificate
			// 
			this.btnViewCertificate.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnViewCertificate, "btnViewCertificate");
			this.btnViewCertificate.Name = "btnViewCertificate";
			this.btnViewCertificate.StyleController = this.lcCatalogCertificate;
			this.btnViewCertificate.Click += new System.EventHandler(this.OnBtnViewCertificateClick);
			// 
			// txtManualOnly
			// 
			resources.ApplyResources(this.txtManualOnly, "txtManualOnly");
			this.txtManualOnly.Name = "txtManualOnly";
			this.txtManualOnly.StyleController = this.lcCatalogCertificate;
			// 
			// lblValidUntil
			// 
			resources.ApplyResources(this.lblValidUntil, "lblValidUntil");
			this.lblValidUntil.Name = "lblValidUntil";
			this.lblValidUntil.StyleController = this.lcCatalogCertificate;
			// 
			// lblValidFrom
			// 
			resources.ApplyResources(this.lblValidFrom, "lblValidFrom");
			this.lblValidFrom.Name = "lblValidFrom";
			this.lblValidFrom.StyleController = this.lcCatalogCertificate;
			// 
			// lblIssuer
			// 
			resources.ApplyResources(this.lblIssuer, "lblIssuer");
			this.lblIssuer.Name = "lblIssuer";
			this.lblIssuer.StyleController = this.lcCatalogCertificate;
			// 
			// lblPublisher
			// 
			resources.ApplyResources(this.lblPublisher, "lblPublisher");
			this.lblPublisher.Name = "lblPublisher";
			this.lblPublisher.StyleController = this.lcCatalogCertificate;
			// 
			// lblSignatureStatus
			// 
			resources.ApplyResources(this.lblSignatureStatus, "lblSignatureStatus");
			this.lblSignatureStatus.Name = "lblSignatureStatus";
			this.lblSignatureStatus.StyleController = this.lcCatalogCertificate;
			// 
			// lblCatalogUrl
			// 
			resources.ApplyResources(this.lblCatalogUrl, "lblCatalogUrl");
			this.lblCatalogUrl.Name = "lblCatalogUrl";
			this.lblCatalogUrl.StyleController = this.lcCatalogCertificate;
			// 
			// lblFileName
			// 
			resources.ApplyResources(this.lblFileName, "lblFileName");
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.StyleController = this.lcCatalogCertificate;
			// 
			// txtWarning
			// 
			resources.ApplyResources(this.txtWarning, "txtWarning");
			this.txtWarning.Name = "txtWarning";
			this.txtWarning.StyleController = this.lcCatalogCertificate;
			// 
			// pictureWarning
			// 
			resources.ApplyResources(this.pictureWarning, "pictureWarning");
			this.pictureWarning.Name = "pictureWarning";
			this.pictureWarning.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.pictureWarning.Properties.Appearance.Options.UseBackColor = true;
			this.pictureWarning.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pictureWarning.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
			this.pictureWarning.StyleController = this.lcCatalogCertificate;
			// 
			// layoutGroupCatalogCertificate
			// 
			resources.ApplyResources(this.layoutGroupCatalogCertificate, "layoutGroupCatalogCertificate");
			this.layoutGroupCatalogCertificate.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.layoutGroupCatalogCertificate.GroupBordersVisible = false;
			this.layoutGroupCatalogCertificate.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
				this.lcPictureWarning,
				this.lcTxtWarning,
				this.lcLblFileName,
				this.lcLblCatalogUrl,
				this.lcLblSignatureStatus,
				this.emptySpaceItem1,
				this.lcLblPublisher,
				this.lcLblIssuer,
				this.lcLblValidFrom,
				this.lcLblValidUntil,
				this.emptySpaceItem2,
				this.emptySpaceItem3,
				this.lcTxtManualOnly,
				this.lcBtnViewCertificate,
				this.lcBtnAccept,
				this.lcBtnReject,
				this.emptySpaceItem4,
				this.emptySpaceItem5});
			this.layoutGroupCatalogCertificate.Name = "Root";
			this.layoutGroupCatalogCertificate.Size = new System.Drawing.Size(573, 293);
			this.layoutGroupCatalogCertificate.TextVisible = false;
			// 
			// lcPictureWarning
			// 
			this.lcPictureWarning.Control = this.pictureWarning;
			this.lcPictureWarning.Location = new System.Drawing.Point(0, 0);
			this.lcPictureWarning.Name = "lcPictureWarning";
			this.lcPictureWarning.Size = new System.Drawing.Size(39, 39);
			this.lcPictureWarning.TextSize = new System.Drawing.Size(0, 0);
			this.lcPictureWarning.TextVisible = false;
			// 
			// lcTxtWarning
			// 
			this.lcTxtWarning.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
			this.lcTxtWarning.Control = this.txtWarning;
			this.lcTxtWarning.Location = new System.Drawing.Point(39, 0);
			this.lcTxtWarning.Name = "lcTxtWarning";
			this.lcTxtWarning.Size = new System.Drawing.Size(514, 39);
			this.lcTxtWarning.TextSize = new System.Drawing.Size(0, 0);
			this.lcTxtWarning.TextVisible = false;
			// 
			// lcLblFileName
			// 
			this.lcLblFileName.Control = this.lblFileName;
			this.lcLblFileName.Location = new System.Drawing.Point(0, 49);
			this.lcLblFileName.Name = "lcLblFileName";
			this.lcLblFileName.Size = new System.Drawing.Size(553, 17);
			resources.ApplyResources(this.lcLblFileName, "lcLblFileName");
			this.lcLblFileName.TextSize = new System.Drawing.Size(83, 13);
			// 
			// lcLblCatalogUrl
			// 
			this.lcLblCatalogUrl.Control = this.lblCatalogUrl;
			this.lcLblCatalogUrl.Location = new System.Drawing.Point(0, 66);
			this.lcLblCatalogUrl.Name = "lcLblCatalogUrl";
			this.lcLblCatalogUrl.Size = new System.Drawing.Size(553, 17);
			resources.ApplyResources(this.lcLblCatalogUrl, "lcLblCatalogUrl");
			this.lcLblCatalogUrl.TextSize = new System.Drawing.Size(83, 13);
			// 
			// lcLblSignatureStatus
			// 
			this.lcLblSignatureStatus.Control = this.lblSignatureStatus;
			this.lcLblSignatureStatus.Location = new System.Drawing.Point(0, 83);
			this.lcLblSignatureStatus.Name = "lcLblSignatureStatus";
			this.lcLblSignatureStatus.Size = new System.Drawing.Size(553, 17);
			resources.ApplyResources(this.lcLblSignatureStatus, "lcLblSignatureStatus");
			this.lcLblSignatureStatus.TextSize = new System.Drawing.Size(83, 13);
			// 
			// emptySpaceItem1
			// 
			this.emptySpaceItem1.AllowHotTrack = false;
			this.emptySpaceItem1.Location = new System.Drawing.Point(0, 219);
			this.emptySpaceItem1.Name = "emptySpaceItem1";
			this.emptySpaceItem1.Size = new System.Drawing.Size(553, 27);
			this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
			// 
			// lcLblPublisher
			// 
			this.lcLblPublisher.Control = this.lblPublisher;
			this.lcLblPublisher.Location = new System.Drawing.Point(0, 110);
			this.lcLblPublisher.Name = "lcLblPublisher";
			this.lcLblPublisher.Size = new System.Drawing.Size(553, 17);
			resources.ApplyResources(this.lcLblPublisher, "lcLblPublisher");
			this.lcLblPublisher.TextSize = new System.Drawing.Size(83, 13);
			// 
			// lcLblIssuer
			// 
			this.lcLblIssuer.Control = this.lblIssuer;
			this.lcLblIssuer.Location = new System.Drawing.Point(0, 127);
			this.lcLblIssuer.Name = "lcLblIssuer";
			this.lcLblIssuer.Size = new System.Drawing.Size(553, 17);
			resources.ApplyResources(this.lcLblIssuer, "lcLblIssuer");
			this.lcLblIssuer.TextSize = new System.Drawing.Size(83, 13);
			// 
			// lcLblValidFrom
			// 
			this.lcLblValidFrom.Control = this.lblValidFrom;
			this.lcLblValidFrom.Location = new System.Drawing.Point(0, 144);
			this.lcLblValidFrom.Name = "lcLblValidFrom";
			this.lcLblValidFrom.Size = new System.Drawing.Size(553, 17);
			resources.ApplyResources(this.lcLblValidFrom, "lcLblValidFrom");
			this.lcLblValidFrom.TextSize = new System.Drawing.Size(83, 13);
			// 
			// lcLblValidUntil
			// 
			this.lcLblValidUntil.Control = this.lblValidUntil;
			this.lcLblValidUntil.Location = new System.Drawing.Point(0, 161);
			this.lcLblValidUntil.Name = "lcLblValidUntil";
			this.lcLblValidUntil.Size = new System.Drawing.Size(553, 17);
			resources.ApplyResources(this.lcLblValidUntil, "lcLblValidUntil");
			this.lcLblValidUntil.TextSize = new System.Drawing.Size(83, 13);
			// 
			// emptySpaceItem2
			// 
			this.emptySpaceItem2.AllowHotTrack = false;
			this.emptySpaceItem2.Location = new System.Drawing.Point(0, 100);
			this.emptySpaceItem2.Name = "emptySpaceItem2";
			this.emptySpaceItem2.Size = new System.Drawing.Size(553, 10);
			this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
			// 
			// emptySpaceItem3
			// 
			this.emptySpaceItem3.AllowHotTrack = false;
			this.emptySpaceItem3.Location = new System.Drawing.Point(0, 178);
			this.emptySpaceItem3.Name = "emptySpaceItem3";
			this.emptySpaceItem3.Size = new System.Drawing.Size(553, 11);
			this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
			// 
			// lcTxtManualOnly
			// 
			this.lcTxtManualOnly.Control = this.txtManualOnly;
			this.lcTxtManualOnly.Location = new System.Drawing.Point(0, 189);
			this.lcTxtManualOnly.Name = "lcTxtManualOnly";
			this.lcTxtManualOnly.Size = new System.Drawing.Size(553, 30);
			this.lcTxtManualOnly.TextSize = new System.Drawing.Size(0, 0);
			this.lcTxtManualOnly.TextVisible = false;
			// 
			// lcBtnViewCertificate
			// 
			this.lcBtnViewCertificate.Control = this.btnViewCertificate;
			this.lcBtnViewCertificate.Location = new System.Drawing.Point(0, 246);
			this.lcBtnViewCertificate.Name = "lcBtnViewCertificate";
			this.lcBtnViewCertificate.Size = new System.Drawing.Size(96, 27);
			this.lcBtnViewCertificate.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnViewCertificate.TextVisible = false;
			// 
			// lcBtnAccept
			// 
			this.lcBtnAccept.Control = this.btnAccept;
			resources.ApplyResources(this.lcBtnAccept, "lcBtnAccept");
			this.lcBtnAccept.Location = new System.Drawing.Point(395, 246);
			this.lcBtnAccept.Name = "lcBtnAccept";
			this.lcBtnAccept.Size = new System.Drawing.Size(79, 27);
			this.lcBtnAccept.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnAccept.TextVisible = false;
			// 
			// lcBtnReject
			// 
			this.lcBtnReject.Control = this.btnReject;
			resources.ApplyResources(this.lcBtnReject, "lcBtnReject");
			this.lcBtnReject.Location = new System.Drawing.Point(474, 246);
			this.lcBtnReject.Name = "lcBtnReject";
			this.lcBtnReject.Size = new System.Drawing.Size(79, 27);
			this.lcBtnReject.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnReject.TextVisible = false;
			// 
			// emptySpaceItem4
			// 
			this.emptySpaceItem4.AllowHotTrack = false;
			this.emptySpaceItem4.Location = new System.Drawing.Point(96, 246);
			this.emptySpaceItem4.Name = "emptySpaceItem4";
			this.emptySpaceItem4.Size = new System.Drawing.Size(299, 27);
			this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
			// 
			// emptySpaceItem5
			// 
			this.emptySpaceItem5.AllowHotTrack = false;
			this.emptySpaceItem5.Location = new System.Drawing.Point(0, 39);
			this.emptySpaceItem5.Name = "emptySpaceItem5";
			this.emptySpaceItem5.Size = new System.Drawing.Size(553, 10);
			this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
			// 
			// CatalogCertificate
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lcCatalogCertificate);
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CatalogCertificate";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.lcCatalogCertificate)).EndInit();
			this.lcCatalogCertificate.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureWarning.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupCatalogCertificate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcPictureWarning)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcTxtWarning)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblFileName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblCatalogUrl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblSignatureStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblPublisher)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblIssuer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblValidFrom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblValidUntil)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcTxtManualOnly)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnViewCertificate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnAccept)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnReject)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
