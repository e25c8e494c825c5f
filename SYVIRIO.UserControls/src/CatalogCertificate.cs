/*
 * Checks the Authenticode signature of a catalog's cab file and, when a signer certificate can be
 * read from it, shows its issuer, publisher and validity dates in a modal form. OnLoad does all
 * the checking and fills the labels; the catalog constructor must supply the catalog first,
 * because OnLoad reads it. The certificate read there is kept in a field, so the View button can
 * open the system certificate dialog and Dispose can release it. The layout, texts and sizes are
 * built in InitializeComponent from the form's resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SYVIRIO.Controllers;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using SYVIRIO.Controllers.Catalog;

namespace SYVIRIO.UserControls
{
  /// <summary>
  /// Shows the signature status and signer certificate of a downloaded catalog. The caller learns
  /// accept or reject from DialogResult: Accept gives OK, Reject gives Cancel.
  /// </summary>
  public class CatalogCertificate : Form
  {
    /// <summary>
    /// Starts as the catalog passed to the constructor; OnLoad may swap in its nested
    /// custom-package catalog.
    /// </summary>
    private UpdatesCatalog _catalog;
    private WinVerifyTrustResult _signatureResult;
    /// <summary>
    /// Stays null unless OnLoad reads a certificate from the signed file; the form owns it and
    /// releases it in Dispose.
    /// </summary>
    private X509Certificate2 _x509Certificate2;
    private IContainer components;
    private TextBox txtWarning;
    private PictureBox pictureWarning;
    private TableLayoutPanel tableLayoutPanel1;
    private Label label1;
    private Label lblPublisherTitle;
    private Label labelFileName;
    private Label labelPublisher;
    private Label label3;
    private Label labelSignatureStatus;
    private Label lblIssuerTitle;
    private Label labelIssuer;
    private Label lblValidUntilTitle;
    private Label lblValidFromTitle;
    private Label labelValidFrom;
    private Label labelValidUntil;
    private TableLayoutPanel tableLayoutPanel2;
    private Button btnReject;
    private Button btnViewCertificate;
    private Button btnAccept;
    private Label label2;
    private Label labelCatalogUrl;
    private FlowLayoutPanel flowLayoutPanel1;
    private FlowLayoutPanel flowLayoutPanel2;
    private TextBox txtManualOnly;

    public CatalogCertificate()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor, so the controls exist before the catalog is stored.
    /// </summary>
    public CatalogCertificate(UpdatesCatalog catalog) : this()
    {
      _catalog = catalog;
    }

    private void OnShown(object sender, EventArgs e)
    {
      // Set on Shown rather than in the designer, so the window icon and the large picture both
      // come from the same shield image set.
      Icon = Icon.FromHandle(Branding.Images.shieldcritical_16.GetHicon());
      pictureWarning.Image = Branding.Images.shieldcritical_32;
    }

    private void OnLoad(object sender, EventArgs e)
    {
      // The nested custom-package catalog is only checked if the outer cab verifies. When it is
      // checked, it replaces the outer catalog, so every field below describes the nested one.
      _signatureResult = AuthenticodeTools.WinVerifyTrust(_catalog.CabFilePath);
      if (_signatureResult == WinVerifyTrustResult.Success && _catalog.CustomPackageDataCatalog != null)
      {
        _catalog = _catalog.CustomPackageDataCatalog;
        _signatureResult = AuthenticodeTools.WinVerifyTrust(_catalog.CabFilePath);
      }

      labelFileName.Text = _catalog.Name;
      labelCatalogUrl.Text = _catalog.OriginUri.OriginalString;
      labelSignatureStatus.Text = _signatureResult.ToFriendlyString();

      bool certificateValid;
      // Only these two results skip reading the certificate. Any other failure still shows the
      // signer details if the file carries one.
      if (_signatureResult == WinVerifyTrustResult.FileNotSigned ||
          _signatureResult == WinVerifyTrustResult.SignatureOrFileCorrupt)
      {
        certificateValid = false;
      }
      else
      {
        try
        {
          // CreateFromSignedFile throws CryptographicException when no signer certificate can be
          // read; the catch below then hides the certificate rows. The X509Certificate2 copy
          // supplies the name objects and date strings used next.
          using (X509Certificate certificate = X509Certificate.CreateFromSignedFile(_catalog.CabFilePath))
          {
            _x509Certificate2 = new X509Certificate2(certificate);
          }

          // Issuer and subject names are condensed, e.g. "CN=Example CA, DC=corp" is shown as
          // "Example CA.corp".
          labelIssuer.Text = DistinguishedName(_x509Certificate2.IssuerName.Name);
          labelPublisher.Text = DistinguishedName(_x509Certificate2.SubjectName.Name);
          labelValidFrom.Text = _x509Certificate2.GetEffectiveDateString();
          labelValidUntil.Text = _x509Certificate2.GetExpirationDateString();

          certificateValid = true;
        }
        catch (CryptographicException)
        {
          certificateValid = false;
        }
      }

      // One chained assignment keeps the eight certificate rows and the View button in step: shown
      // and enabled only when a certificate was read.
      lblIssuerTitle.Visible = labelIssuer.Visible =
      lblPublisherTitle.Visible = labelPublisher.Visible =
      lblValidFromTitle.Visible = labelValidFrom.Visible =
      lblValidUntilTitle.Visible = labelValidUntil.Visible =
      btnViewCertificate.Enabled = certificateValid;
    }

    /// <summary>
    /// Keeps the first CN value and appends each DC value with a leading dot. Other attributes are
    /// dropped. Example: "CN=Example CA, DC=corp, DC=local" gives "Example CA.corp.local". Values
    /// containing ',' or '=' are split apart. Empty input returns an empty string.
    /// </summary>
    private static string DistinguishedName(string inString)
    {
      string outString = string.Empty;
      // "CN=A, DC=b" splits into "CN", "A", " DC", "b": each attribute name is followed directly
      // by its value, and names are trimmed before comparison.
      string[] parts = inString.Split(new[] {',', '='}, StringSplitOptions.RemoveEmptyEntries);
      string type = string.Empty;
      bool first = true;
      foreach (string part in parts)
      {
        if (string.Compare(part.Trim(), "CN", StringComparison.OrdinalIgnoreCase) == 0)
        {
          type = "CN";
        }
        else if (string.Compare(part.Trim(), "DC", StringComparison.OrdinalIgnoreCase) == 0)
        {
          type = "DC";
        }
        else
        {
          // type remembers the name just seen and is cleared after every value, so a value counts
          // only if it directly follows CN or DC; first stops any later CN value from being added.
          if (type == "CN" & first)
          {
            outString += part;
            first = false;
          }
          else if (type == "DC")
          {
            outString += "." + part;
          }

          type = "";
        }
      }

      return outString;
    }

    private void OnBtnViewCertificateClick(object sender, EventArgs e)
    {
      // Without this check, a click with no certificate read would pass null to the dialog.
      if (_x509Certificate2 != null)
      {
        X509Certificate2UI.DisplayCertificate(_x509Certificate2);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      // The certificate is disposed whether or not disposing is true.
      _x509Certificate2?.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Accept and Reject carry DialogResult values, so a click closes the modal form; AcceptButton
    /// and CancelButton map Enter and Escape to them.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(CatalogCertificate));
      txtWarning = new TextBox();
      pictureWarning = new PictureBox();
      tableLayoutPanel1 = new TableLayoutPanel();
      label1 = new Label();
      labelFileName = new Label();
      lblValidUntilTitle = new Label();
      lblValidFromTitle = new Label();
      lblIssuerTitle = new Label();
      lblPublisherTitle = new Label();
      labelValidUntil = new Label();
      labelValidFrom = new Label();
      labelIssuer = new Label();
      label3 = new Label();
      labelPublisher = new Label();
      label2 = new Label();
      labelSignatureStatus = new Label();
      labelCatalogUrl = new Label();
      txtManualOnly = new TextBox();
      tableLayoutPanel2 = new TableLayoutPanel();
      btnReject = new Button();
      btnViewCertificate = new Button();
      btnAccept = new Button();
      flowLayoutPanel1 = new FlowLayoutPanel();
      flowLayoutPanel2 = new FlowLayoutPanel();
      ((ISupportInitialize)pictureWarning).BeginInit();
      tableLayoutPanel1.SuspendLayout();
      tableLayoutPanel2.SuspendLayout();
      flowLayoutPanel1.SuspendLayout();
      flowLayoutPanel2.SuspendLayout();
      SuspendLayout();

      resources.ApplyResources(txtWarning, "txtWarning");
      txtWarning.BorderStyle = BorderStyle.None;
      txtWarning.Name = "txtWarning";
      txtWarning.ReadOnly = true;
      txtWarning.TabStop = false;

      resources.ApplyResources(pictureWarning, "pictureWarning");
      pictureWarning.Name = "pictureWarning";
      pictureWarning.TabStop = false;

      resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
      tableLayoutPanel1.Controls.Add(label1, 0, 0);
      tableLayoutPanel1.Controls.Add(labelFileName, 1, 0);
      tableLayoutPanel1.Controls.Add(lblValidUntilTitle, 0, 7);
      tableLayoutPanel1.Controls.Add(lblValidFromTitle, 0, 6);
      tableLayoutPanel1.Controls.Add(lblIssuerTitle, 0, 5);
      tableLayoutPanel1.Controls.Add(lblPublisherTitle, 0, 4);
      tableLayoutPanel1.Controls.Add(labelValidUntil, 1, 7);
      tableLayoutPanel1.Controls.Add(labelValidFrom, 1, 6);
      tableLayoutPanel1.Controls.Add(labelIssuer, 1, 5);
      tableLayoutPanel1.Controls.Add(label3, 0, 2);
      tableLayoutPanel1.Controls.Add(labelPublisher, 1, 4);
      tableLayoutPanel1.Controls.Add(label2, 0, 1);
      tableLayoutPanel1.Controls.Add(labelSignatureStatus, 1, 2);
      tableLayoutPanel1.Controls.Add(labelCatalogUrl, 1, 1);
      tableLayoutPanel1.Controls.Add(txtManualOnly, 0, 9);
      tableLayoutPanel1.Name = "tableLayoutPanel1";

      resources.ApplyResources(label1, "label1");
      label1.Name = "label1";

      resources.ApplyResources(labelFileName, "labelFileName");
      labelFileName.Name = "labelFileName";

      resources.ApplyResources(lblValidUntilTitle, "lblValidUntilTitle");
      lblValidUntilTitle.Name = "lblValidUntilTitle";

      resources.ApplyResources(lblValidFromTitle, "lblValidFromTitle");
      lblValidFromTitle.Name = "lblValidFromTitle";

      resources.ApplyResources(lblIssuerTitle, "lblIssuerTitle");
      lblIssuerTitle.Name = "lblIssuerTitle";

      resources.ApplyResources(lblPublisherTitle, "lblPublisherTitle");
      lblPublisherTitle.Name = "lblPublisherTitle";

      resources.ApplyResources(labelValidUntil, "labelValidUntil");
      labelValidUntil.Name = "labelValidUntil";

      resources.ApplyResources(labelValidFrom, "labelValidFrom");
      labelValidFrom.Name = "labelValidFrom";

      resources.ApplyResources(labelIssuer, "labelIssuer");
      labelIssuer.Name = "labelIssuer";

      resources.ApplyResources(label3, "label3");
      label3.Name = "label3";

      resources.ApplyResources(labelPublisher, "labelPublisher");
      labelPublisher.Name = "labelPublisher";

      resources.ApplyResources(label2, "label2");
      label2.Name = "label2";

      resources.ApplyResources(labelSignatureStatus, "labelSignatureStatus");
      labelSignatureStatus.Name = "labelSignatureStatus";

      resources.ApplyResources(labelCatalogUrl, "labelCatalogUrl");
      labelCatalogUrl.Name = "labelCatalogUrl";

      resources.ApplyResources(txtManualOnly, "txtManualOnly");
      txtManualOnly.BorderStyle = BorderStyle.None;
      tableLayoutPanel1.SetColumnSpan(txtManualOnly, 2);
      txtManualOnly.Name = "txtManualOnly";
      txtManualOnly.ReadOnly = true;
      txtManualOnly.TabStop = false;

      resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
      tableLayoutPanel2.Controls.Add(btnReject, 2, 0);
      tableLayoutPanel2.Controls.Add(btnViewCertificate, 0, 0);
      tableLayoutPanel2.Controls.Add(btnAccept, 1, 0);
      tableLayoutPanel2.Name = "tableLayoutPanel2";

      resources.ApplyResources(btnReject, "btnReject");
      btnReject.DialogResult = DialogResult.Cancel;
      btnReject.Name = "btnReject";
      btnReject.UseVisualStyleBackColor = true;

      resources.ApplyResources(btnViewCertificate, "btnViewCertificate");
      btnViewCertificate.Name = "btnViewCertificate";
      btnViewCertificate.UseVisualStyleBackColor = true;
      btnViewCertificate.Click += OnBtnViewCertificateClick;

      resources.ApplyResources(btnAccept, "btnAccept");
      btnAccept.DialogResult = DialogResult.OK;
      btnAccept.Name = "btnAccept";
      btnAccept.UseVisualStyleBackColor = true;

      resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
      flowLayoutPanel1.Controls.Add(flowLayoutPanel2);
      flowLayoutPanel1.Controls.Add(tableLayoutPanel1);
      flowLayoutPanel1.Controls.Add(tableLayoutPanel2);
      flowLayoutPanel1.Name = "flowLayoutPanel1";

      resources.ApplyResources(flowLayoutPanel2, "flowLayoutPanel2");
      flowLayoutPanel2.Controls.Add(pictureWarning);
      flowLayoutPanel2.Controls.Add(txtWarning);
      flowLayoutPanel2.Name = "flowLayoutPanel2";

      AcceptButton = btnAccept;
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      CancelButton = btnReject;
      Controls.Add(flowLayoutPanel1);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "CatalogCertificate";
      Load += OnLoad;
      Shown += OnShown;

      ((ISupportInitialize)pictureWarning).EndInit();
      tableLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.PerformLayout();
      tableLayoutPanel2.ResumeLayout(false);
      tableLayoutPanel2.PerformLayout();
      flowLayoutPanel1.ResumeLayout(false);
      flowLayoutPanel1.PerformLayout();
      flowLayoutPanel2.ResumeLayout(false);
      flowLayoutPanel2.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
