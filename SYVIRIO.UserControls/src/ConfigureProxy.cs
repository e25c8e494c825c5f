/*
 * Modal dialog wrapping a ProxyOptions control that edits proxy use and its credential. The
 * constructor stores the starting values, OnLoad copies them into the control, and either OK or
 * the control's SaveCredentials event closes the form with DialogResult.OK, after which callers
 * read UseProxy and Credential back from the control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MELRERO.Core.Security;

namespace SYVIRIO.UserControls
{
  public class ConfigureProxy : Form
  {
    private readonly bool _useProxy;
    private readonly Credential _credential;
    private IContainer components;
    private ProxyOptions proxyOptions;
    private Button btnCancel;
    private Button btnOk;
    private FlowLayoutPanel flowLayoutPanel1;
    private TableLayoutPanel tableLayoutPanel1;

    public ConfigureProxy()
    {
      InitializeComponent();
    }

    /// <summary>
    /// InitializeComponent has already run through this(), so the values are kept until Load and
    /// then override its defaults.
    /// </summary>
    public ConfigureProxy(bool useProxy, Credential credential) : this()
    {
      _useProxy = useProxy;
      _credential = credential;
    }

    public bool UseProxy => proxyOptions.UseProxy;

    public Credential Credential => proxyOptions.ProxyCredential();

    private void OnLoad(object sender, EventArgs e)
    {
      proxyOptions.UseProxy = _useProxy;

      // With a null credential the user stays as the empty string set in InitializeComponent.
      if (_credential != null)
      {
        proxyOptions.ProxyUser = _credential.UserName;
        proxyOptions.ProxyPassword = _credential.Password;
      }

      proxyOptions.SaveCredentials += SaveCredentials;
    }

    private void SaveCredentials(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
      Close();
    }

    private void OnBtnOkClick(object sender, EventArgs e)
    {
      // OK reuses the same close path as the control's SaveCredentials event.
      SaveCredentials(null, null);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigureProxy));
      btnCancel = new Button();
      btnOk = new Button();
      flowLayoutPanel1 = new FlowLayoutPanel();
      tableLayoutPanel1 = new TableLayoutPanel();
      proxyOptions = new ProxyOptions();
      flowLayoutPanel1.SuspendLayout();
      tableLayoutPanel1.SuspendLayout();
      SuspendLayout();

      resources.ApplyResources(btnCancel, "btnCancel");
      btnCancel.DialogResult = DialogResult.Cancel;
      btnCancel.Name = "btnCancel";
      btnCancel.UseVisualStyleBackColor = true;

      resources.ApplyResources(btnOk, "btnOk");
      btnOk.Name = "btnOk";
      btnOk.UseVisualStyleBackColor = true;
      btnOk.Click += OnBtnOkClick;

      resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
      flowLayoutPanel1.Controls.Add(proxyOptions);
      flowLayoutPanel1.Controls.Add(tableLayoutPanel1);
      flowLayoutPanel1.Name = "flowLayoutPanel1";

      resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
      tableLayoutPanel1.Controls.Add(btnOk, 1, 0);
      tableLayoutPanel1.Controls.Add(btnCancel, 0, 0);
      tableLayoutPanel1.Name = "tableLayoutPanel1";

      resources.ApplyResources(proxyOptions, "proxyOptions");
      proxyOptions.Name = "proxyOptions";
      proxyOptions.ProxyCredentialsChanged = false;
      proxyOptions.ProxyUser = "";
      proxyOptions.UseProxy = false;

      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      CancelButton = btnCancel;
      ControlBox = false;
      Controls.Add(flowLayoutPanel1);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ConfigureProxy";
      ShowInTaskbar = false;
      Load += OnLoad;

      flowLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
