/*
 * A Windows Forms panel that lets the user turn proxy use on or off, type a proxy user name and a
 * password kept in a SecureTextBox, and check internet access. Any change to the checkbox, user
 * name or password sets ProxyCredentialsChanged, and the owner reads the values back through
 * UseProxy, ProxyUser, ProxyPassword or ProxyCredential. The test button builds a Credential,
 * passes it to ProxyCredentialController.ConnectedToInternet, and raises SaveCredentials only
 * after a success that the user confirms. The link asks the same controller whether the internet
 * can be reached without a proxy. Both message boxes use MessageOptions, so right-to-left layouts
 * show mirrored dialogs.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using MELRERO.Core.Net;
using MELRERO.Core.Security;

using SYVIRIO.Branding;

namespace SYVIRIO.UserControls
{
    using SYVIRIO.Controllers;

    /// <summary>
    /// Panel for switching the internet proxy on or off, entering its credentials and testing the
    /// connection with them.
    /// </summary>
    public class ProxyOptions : UserControl
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel5;
        private Button btnTestProxy;
        private CheckBox chkUseProxy;
        private Label labelProxyCredentials;
        /// <summary>
        /// Holds the password as SecureData rather than as a plain string; the rest of the class
        /// reads it only through SecureData and IsEmpty.
        /// </summary>
        private SecureTextBox txtProxyPassword;
        private Label labelProxyPassword;
        private TextBox txtProxyUserName;
        private Label labelProxyUserName;
        private Label textProxyInstructions;
        private LinkLabel btnNeedProxy;
        
        /// <summary>
        /// InitializeComponent builds the child controls and wires their handlers, so the change
        /// flag and the enabling logic work from the first edit.
        /// </summary>
        public ProxyOptions()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Raised from OnTestProxyClick with the test button's sender and event args, not with this
        /// control as sender.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public event EventHandler SaveCredentials;
        
        public SecureData ProxyPassword
        {
            get { return this.txtProxyPassword.SecureData; }
            set { this.txtProxyPassword.SecureData = value; }
        }

        /// <summary>
        /// Lets the owner check whether a password was entered without reading the secret.
        /// </summary>
        public bool ProxyPasswordEmpty
        {
            get { return this.txtProxyPassword.IsEmpty;  }
        }

        /// <summary>
        /// A TextBox raises TextChanged only when the text actually differs, so setting the same
        /// name again keeps the password.
        /// </summary>
        public string ProxyUser
        {
            get { return this.txtProxyUserName.Text;}
            set { this.txtProxyUserName.Text = value;}
        }

        public bool UseProxy
        {
            get { return this.chkUseProxy.Checked; }
            // Setting the checkbox raises CheckedChanged only when the value changes, so the
            // inputs are toggled here as well. A real change also sets ProxyCredentialsChanged
            // through the handler.
            set
            {
                this.chkUseProxy.Checked = value;
                this.ToggleProxyInputControls();
            }
        }

        /// <summary>
        /// Every edit sets this flag, and nothing in this class clears it, so the owner has to
        /// reset it.
        /// </summary>
        public bool ProxyCredentialsChanged { get; set; }
        
        /// <summary>
        /// Shared by ShowDialog and the confirmation box in OnTestProxyClick, so every message
        /// follows the control's RightToLeft setting.
        /// </summary>
        private MessageBoxOptions MessageOptions
        {
            get
            {
                // Zero means no options. Right-to-left layouts add right alignment and RTL reading
                // order.
                MessageBoxOptions options = 0;
                if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                {
                    options = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
                }
                return options;
            }
        }

        /// <summary>
        /// Wired to the checkbox's CheckedChanged event, so this runs for both user clicks and the
        /// UseProxy setter.
        /// </summary>
        private void OnChkUseProxyCheckStateChanged(object sender, EventArgs e)
        {
            this.ProxyCredentialsChanged = true;
            this.ToggleProxyInputControls();
        }

        private void OnNeedProxyClick(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The message box is shown inside the using block, so the WaitCursor object is
            // disposed only after the user closes it.
            using (new WaitCursor())
            {
                if (ProxyCredentialController.ConnectedToInternetWithoutProxy())
                {
                    this.ShowDialog(Properties.Resources.ProxyNotRequired);
                }
                else
                {
                    this.ShowDialog(Properties.Resources.ProxyRequired);
                }
            }
        }

        /// <summary>
        /// A blank field stops the test before any connection attempt. SaveCredentials is raised
        /// only after a successful test that the user confirms with Yes.
        /// </summary>
        private void OnTestProxyClick(object sender, EventArgs e)
        {
            // Null here means a blank user name or an empty password; see ProxyCredential.
            Credential proxyCredential = this.ProxyCredential();
            if (proxyCredential == null)
            {
                this.ShowDialog(Properties.Resources.ProxyUserNameAndPasswordRequired);
            }
            else if (ProxyCredentialController.ConnectedToInternet(new ProxyCredentials(proxyCredential)))
            {
                // The product name fills the placeholder in the localized resource string,
                // formatted with the current culture.
                string message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.CanConnectToInternet, Branded.ShortProductName);
                // Button1 is Yes, so pressing Enter accepts saving.
                if (MessageBox.Show(this,
                                    message,
                                    Properties.Resources.Proxy,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button1,
                                    this.MessageOptions) == DialogResult.Yes)
                {
                    // With no subscriber the event is null, and the successful test then saves
                    // nothing.
                    if (this.SaveCredentials != null) this.SaveCredentials(sender, e);
                }
            }
            else
            {
                this.ShowDialog(string.Format(CultureInfo.CurrentCulture, Properties.Resources.CannotConnectToInternet, Branded.ShortProductName));
            }
        }

        private void OnProxyPasswordChanged(object sender, EventArgs e)
        {
            // Unlike a user name change, a password edit leaves the user name as it is.
            this.ProxyCredentialsChanged = true;
        }

        private void OnProxyUserNameChanged(object sender, EventArgs e)
        {
            this.ProxyCredentialsChanged = true;
            // A password never carries over to a different user name. Because the ProxyUser setter
            // also lands here, set ProxyUser before ProxyPassword, or the password is wiped.
            this.txtProxyPassword.Clear();
        }

        /// <summary>
        /// Returns null when the user name is blank or whitespace, or when the password is empty.
        /// It does not look at UseProxy.
        /// </summary>
        public Credential ProxyCredential()
        {
            // For example, user name "   " with any password gives null, and user name "proxyuser"
            // with an empty password also gives null; only a non-blank name with a non-empty
            // password yields a Credential.
            return (string.IsNullOrWhiteSpace(this.txtProxyUserName.Text) || this.txtProxyPassword.IsEmpty) ? null : new Credential(this.txtProxyUserName.Text, this.txtProxyPassword.SecureData);
        }

        private void ShowDialog(string text)
        {
            // Plain notices get a single OK button and a warning icon, captioned with the
            // localized Proxy title.
            MessageBox.Show(this, text, Properties.Resources.Proxy, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, this.MessageOptions);
        }

        /// <summary>
        /// Only the user name, password and test button follow the checkbox. The "need a proxy"
        /// link always stays usable.
        /// </summary>
        private void ToggleProxyInputControls()
        {
            // All three read the checkbox directly, so they always match its current state.
            this.txtProxyUserName.Enabled = this.chkUseProxy.Checked;
            this.txtProxyPassword.Enabled = this.chkUseProxy.Checked;
            this.btnTestProxy.Enabled = this.chkUseProxy.Checked;
        }

        /// <summary>
        /// Releases the designer's component container, if one was created, before the base control
        /// disposes its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources loads the localized text, sizes and positions for each control.
        /// Controls.Add(control, column, row) places the controls in the grid: the instructions go
        /// in row 0, the link in row 1, the checkbox in row 2, and the test button in column 2 of
        /// row 6. Layout is suspended until every control is added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProxyOptions));
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.btnTestProxy = new Button();
            this.chkUseProxy = new CheckBox();
            this.labelProxyCredentials = new Label();
            this.txtProxyPassword = new SecureTextBox();
            this.labelProxyPassword = new Label();
            this.txtProxyUserName = new TextBox();
            this.labelProxyUserName = new Label();
            this.textProxyInstructions = new Label();
            this.btnNeedProxy = new LinkLabel();
            this.tableLayoutPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.btnTestProxy, 2, 6);
            this.tableLayoutPanel5.Controls.Add(this.chkUseProxy, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this.labelProxyCredentials, 0, 3);
            this.tableLayoutPanel5.Controls.Add(this.txtProxyPassword, 1, 5);
            this.tableLayoutPanel5.Controls.Add(this.labelProxyPassword, 0, 5);
            this.tableLayoutPanel5.Controls.Add(this.txtProxyUserName, 1, 4);
            this.tableLayoutPanel5.Controls.Add(this.labelProxyUserName, 0, 4);
            this.tableLayoutPanel5.Controls.Add(this.textProxyInstructions, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.btnNeedProxy, 0, 1);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // btnTestProxy
            // 
            resources.ApplyResources(this.btnTestProxy, "btnTestProxy");
            this.btnTestProxy.Name = "btnTestProxy";
            this.btnTestProxy.UseVisualStyleBackColor = true;
            this.btnTestProxy.Click += new System.EventHandler(this.OnTestProxyClick);
            // 
            // chkUseProxy
            // 
            resources.ApplyResources(this.chkUseProxy, "chkUseProxy");
            this.tableLayoutPanel5.SetColumnSpan(this.chkUseProxy, 2);
            this.chkUseProxy.Name = "chkUseProxy";
            this.chkUseProxy.UseVisualStyleBackColor = true;
            this.chkUseProxy.CheckedChanged += new System.EventHandler(this.OnChkUseProxyCheckStateChanged);
            // 
            // labelProxyCredentials
            // 
            resources.ApplyResources(this.labelProxyCredentials, "labelProxyCredentials");
            this.tableLayoutPanel5.SetColumnSpan(this.labelProxyCredentials, 3);
            this.labelProxyCredentials.Name = "labelProxyCredentials";
            // 
            // txtProxyPassword
            // 
            this.tableLayoutPanel5.SetColumnSpan(this.txtProxyPassword, 2);
            resources.ApplyResources(this.txtProxyPassword, "txtProxyPassword");
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.UseSystemPasswordChar = true;
            this.txtProxyPassword.TextChanged += new System.EventHandler(this.OnProxyPasswordChanged);
            // 
            // labelProxyPassword
            // 
            resources.ApplyResources(this.labelProxyPassword, "labelProxyPassword");
            this.labelProxyPassword.Name = "labelProxyPassword";
            // 
            // txtProxyUserName
            // 
            this.tableLayoutPanel5.SetColumnSpan(this.txtProxyUserName, 2);
            resources.ApplyResources(this.txtProxyUserName, "txtProxyUserName");
            this.txtProxyUserName.Name = "txtProxyUserName";
            this.txtProxyUserName.TextChanged += new System.EventHandler(this.OnProxyUserNameChanged);
            // 
            // labelProxyUserName
            // 
            resources.ApplyResources(this.labelProxyUserName, "labelProxyUserName");
            this.labelProxyUserName.Name = "labelProxyUserName";
            // 
            // textProxyInstructions
            // 
            resources.ApplyResources(this.textProxyInstructions, "textProxyInstructions");
            this.tableLayoutPanel5.SetColumnSpan(this.textProxyInstructions, 3);
            this.textProxyInstructions.Name = "textProxyInstructions";
            // 
            // btnNeedProxy
            // 
            resources.ApplyResources(this.btnNeedProxy, "btnNeedProxy");
            this.tableLayoutPanel5.SetColumnSpan(this.btnNeedProxy, 3);
            this.btnNeedProxy.Name = "btnNeedProxy";
            this.btnNeedProxy.TabStop = true;
            this.btnNeedProxy.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnNeedProxyClick);
            // 
            // ProxyOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel5);
            this.Name = "ProxyOptions";
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
