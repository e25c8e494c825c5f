/*
 * Collects the account a task runs under, its password and optional proxy credentials, and writes
 * them back into a RunAsCredentials object the caller owns. Initialize must run first: it keeps
 * that object and a SchedulePicker, fills the controls from stored values, then wires the change
 * handlers and forces the layout handlers once. Later edits set per-field flags that
 * SettingsChanged ORs together, while the radio and checkbox handlers enable the password and
 * proxy boxes only where they apply. The picker's IsRunNow is shared state, read both when Run now
 * toggles and when the user choice changes. Callers then use VerifySettings to gather messages and
 * RunAsCredentials() to copy the fields into the object.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Security.Principal;
using System.Windows.Forms;

using MELRERO.Core;
using MELRERO.Core.Security;

using SYVIRIO.Controllers;

namespace SYVIRIO.UserControls
{
    /// <summary>
    /// Panel that picks the account a task runs as and, for a different account, the proxy
    /// credentials it uses.
    /// </summary>
    public class RunAsSettings : UserControl
    {
        /// <summary>
        /// Each of the six flags below is set by one handler wired at the end of Initialize, so
        /// edits made before those handlers exist are not counted.
        /// </summary>
        private bool _proxyPasswordChanged;
        private bool _proxyUserNameChanged;
        /// <summary>
        /// Set once in Initialize and shared by reference with the caller, so values written by
        /// RunAsCredentials() are also seen through the caller's own reference.
        /// </summary>
        private RunAsCredentials _runAsCredentials;
        private bool _runAsPasswordChanged;
        private bool _runAsUserNameChanged;
        private bool _useProxyChanged;
        private bool _useRunAsForProxyChanged;
        /// <summary>
        /// Source of IsRunNow, which decides whether the run-as password box is enabled; both
        /// OnRunNowChanged and OnRunAsUserCheckedChanged read it.
        /// </summary>
        private SchedulePicker _schedulePicker;

        private IContainer components;
        private GroupBox grpRunAs;

        private TextBox txtUserName;
        private Label lblRunAsPassword;
        private Label lblRunAsUser;
        private Label labelVerifyProxyPassword;
        private Label labelProxyPassword;
        private TextBox txtProxyUserName;
        private Label labelProxyUserName;
        private CheckBox chkUseProxy;
        private RadioButton rbDifferentUser;
        private RadioButton rbLoggedOnUser;
        private RadioButton rbDifferentProxyCredentials;
        private RadioButton rbUseRunAsForProxy;
        /// <summary>
        /// The password boxes hold their content as SecureData, which goes straight into
        /// Credential; IsEmpty and Matches serve the checks in VerifySettings.
        /// </summary>
        private SecureTextBox txtPassword;
        private SecureTextBox txtVerifyProxyPassword;
        private SecureTextBox txtProxyPassword;
        private FlowLayoutPanel flowLayoutPanel9;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel3;
        private Label lblUseProxyTabCredentials;
        private FlowLayoutPanel pnlProxy;
        private FlowLayoutPanel flowLayoutPanel5;
        private TableLayoutPanel tableLayoutPanel1;

        public RunAsSettings()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Every rule is checked, so several messages can be appended in one call. The result is
        /// false if any rule fails.
        /// </summary>
        public bool VerifySettings(StringBuilder builder)
        {
            Argument.NotNull(builder, "builder");
            // Starts true and is only ever set false, so a later passing rule cannot hide an
            // earlier failure.
            bool value = true;


            // The password is required only while its box is enabled. A run-now task as the
            // logged-on user disables the box.
            if (string.IsNullOrWhiteSpace(this.txtUserName.Text) || (this.txtPassword.IsEmpty && this.txtPassword.Enabled))
            {
                builder.AppendLine(Properties.Resources.UserNameAndPasswordRequired);
                value = false;
            }

            // Proxy fields count only when a different user, the proxy and separate proxy
            // credentials are all selected.
            bool proxySelected = this.rbDifferentUser.Checked && this.chkUseProxy.Checked && this.rbDifferentProxyCredentials.Checked;
            if (proxySelected)
            {
                // Only the first proxy password box is tested for emptiness; the verify box is
                // covered by the mismatch check below.
                if (string.IsNullOrWhiteSpace(txtProxyUserName.Text) || this.txtProxyPassword.IsEmpty)
                {
                    builder.AppendLine(Properties.Resources.ProxyUserNameAndPasswordRequired);
                    value = false;
                }
            }

            // This is checked apart from the required-field rule, so both messages can appear
            // together.
            if (proxySelected && !(this.txtProxyPassword.Matches(this.txtVerifyProxyPassword)))
            {
                builder.AppendLine(Properties.Resources.ProxyPasswordMismatch);
                value = false;
            }

            return value;
        }

        /// <summary>
        /// Returns null until Initialize has run. Otherwise it overwrites and returns the same
        /// instance passed to Initialize.
        /// </summary>
        public RunAsCredentials RunAsCredentials()
        {
            if (this._runAsCredentials == null) 
                return null;

            // A new Credential replaces the stored one on every call; for the logged-on choice the
            // name is the current identity that OnRunAsUserCheckedChanged placed in the box.
            this._runAsCredentials.RunAsCredential = new Credential(this.txtUserName.Text, this.txtPassword.SecureData);
            this._runAsCredentials.UseProxy = this.chkUseProxy.Checked;
            // Saved even when the proxy is off or the logged-on user is chosen, so Initialize can
            // restore the radio on the next load.
            this._runAsCredentials.UseRunAsForProxy = this.rbUseRunAsForProxy.Checked;
            // A separate proxy credential is kept only for a different user with the proxy on and
            // not reusing the run-as account. Every other case clears it.
            if (this.rbDifferentUser.Checked && this._runAsCredentials.UseProxy && !this._runAsCredentials.UseRunAsForProxy)
            {
                this._runAsCredentials.RunAsProxyCredential = new Credential(this.txtProxyUserName.Text, this.txtProxyPassword.SecureData);
            }
            else
            {
                // Clearing it when unused keeps a proxy credential from an earlier load out of the
                // returned object.
                this._runAsCredentials.RunAsProxyCredential = null;
            }
            return this._runAsCredentials;
        }

        /// <summary>
        /// Controls are filled before the change handlers are wired, so loading stored values does
        /// not count as a user change. Each call adds another RunNowChanged subscription.
        /// </summary>
        public void Initialize(RunAsCredentials runAsCredentials, string runAsUserName, string runAsProxyUserName, SchedulePicker schedulePicker)
        {
            Argument.NotNull(runAsCredentials, "runAsCredentials");
            Argument.NotNull(schedulePicker, "schedulePicker");


            this._runAsCredentials = runAsCredentials;
            this._schedulePicker = schedulePicker;
            this._schedulePicker.RunNowChanged += this.OnRunNowChanged;

            // A stored password is loaded only with a stored credential; otherwise the password
            // box stays empty.
            if (this._runAsCredentials.RunAsCredential == null)
            {
                // With no stored credential, the supplied name is used, or the current Windows
                // identity if none is supplied.
                this.txtUserName.Text = string.IsNullOrEmpty(runAsUserName) ? WindowsIdentity.GetCurrent().Name : runAsUserName;
            }
            else
            {
                this.txtUserName.Text = this._runAsCredentials.RunAsCredential.UserName;
                this.txtPassword.SecureData = this._runAsCredentials.RunAsCredential.Password;
            }

            this.chkUseProxy.Checked = this._runAsCredentials.UseProxy;
            // Setting both covers either value, because writing false to a radio does not check
            // its partner. With UseRunAsForProxy false, the first write checks the
            // separate-credentials radio and the second leaves the other clear.
            this.rbDifferentProxyCredentials.Checked = !this._runAsCredentials.UseRunAsForProxy;
            this.rbUseRunAsForProxy.Checked = runAsCredentials.UseRunAsForProxy;
            if (this._runAsCredentials.RunAsProxyCredential == null)
            {
                // With no stored proxy credential the proxy password boxes stay empty, so
                // VerifySettings fails if separate proxy credentials are then chosen.
                this.txtProxyUserName.Text = string.IsNullOrEmpty(runAsProxyUserName) ? string.Empty : runAsProxyUserName;
            }
            else
            {
                this.txtProxyUserName.Text = this._runAsCredentials.RunAsProxyCredential.UserName;
                this.txtProxyPassword.SecureData = this._runAsCredentials.RunAsProxyCredential.Password;
                // The verify box is filled too, so an unchanged stored password passes the
                // mismatch check.
                this.txtVerifyProxyPassword.SecureData = this._runAsCredentials.RunAsProxyCredential.Password;
            }

            // Applied here because the CheckedChanged handlers are not wired yet, so the writes
            // above did not update the proxy boxes.
            this.EnableProxyControls(this.chkUseProxy.Checked && this.rbDifferentProxyCredentials.Checked);

            // The label and the proxy panel are shown in turn, so the label takes the panel's
            // place.
            this.lblUseProxyTabCredentials.Location = this.pnlProxy.Location;

            
            this.chkUseProxy.CheckedChanged += this.OnUseProxyCheckChanged;
            this.txtUserName.TextChanged += this.OnRunAsUserNameChanged;
            this.txtPassword.TextChanged += this.OnRunAsPasswordChanged;
            this.txtProxyUserName.TextChanged += this.OnProxyUserNameChanged;
            this.txtProxyPassword.TextChanged += this.OnProxyPasswordChanged;
            
            this.rbDifferentProxyCredentials.CheckedChanged += this.OnUseRunAsCredentialsForProxyChanged;

            // A stored name that differs from the current account only by letter case still
            // selects the logged-on option.
            if (string.Compare(this.txtUserName.Text, WindowsIdentity.GetCurrent().Name, StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.rbLoggedOnUser.Checked = true;
            }
            else
            {
                this.rbDifferentUser.Checked = true;
            }
            this.rbDifferentUser.CheckedChanged +=this.OnRunAsUserCheckedChanged;

            // A null sender applies visibility and enabling without clearing the password. The
            // handler is wired only after the radio is set, so loading does not clear it.
            this.OnRunAsUserCheckedChanged(null, null);
            // Called directly because chkUseProxy.Checked was set before its handler existed; this
            // applies the enabled state of the proxy-source radios.
            this.OnUseProxyCheckChanged(null, null);
            // The forced call above sets this flag, so it is cleared to keep SettingsChanged false
            // right after loading.
            this._useProxyChanged = false;
        }

        /// <summary>
        /// Raised on both checking and unchecking Run now. Picking run now wipes any typed
        /// password, even for a different user, who must then enter it again.
        /// </summary>
        private void OnRunNowChanged(object sender, EventArgs e)
        {
            if (this._schedulePicker.IsRunNow)
            {
                this.txtPassword.Clear();
            }
            // A run-now task as the logged-on user needs no password. The box is enabled for
            // scheduled runs or a different user.
            this.txtPassword.Enabled = (!this._schedulePicker.IsRunNow) || this.rbDifferentUser.Checked;
        }

        /// <summary>
        /// True once any tracked field has been edited. Only _useProxyChanged is ever reset, in
        /// Initialize.
        /// </summary>
        public bool SettingsChanged  { get { return this._runAsUserNameChanged || this._runAsPasswordChanged || this._proxyUserNameChanged || this._proxyPasswordChanged || this._useProxyChanged || this._useRunAsForProxyChanged; } }

        private void OnProxyPasswordChanged(object sender, EventArgs e)
        {
            this._proxyPasswordChanged = true;
        }

        private void OnProxyUserNameChanged(object sender, EventArgs e) 
        {
            this._proxyUserNameChanged = true;
        }

        private void OnRunAsPasswordChanged(object sender, EventArgs e) 
        {
            this._runAsPasswordChanged = true;
        }

        private void OnRunAsUserNameChanged(object sender, EventArgs e) 
        {
            this._runAsUserNameChanged = true;
        }

        /// <summary>
        /// Also called once from Initialize with null arguments; it never reads them.
        /// </summary>
        private void OnUseProxyCheckChanged(object sender, EventArgs e)
        {
            this._useProxyChanged = true;
            // Both proxy-source radios are usable only while the proxy is on.
            this.rbDifferentProxyCredentials.Enabled = this.chkUseProxy.Checked;
            this.rbUseRunAsForProxy.Enabled = this.chkUseProxy.Checked;
            // The proxy boxes need both the proxy on and the separate-credentials radio; proxy on
            // with run-as reuse leaves them disabled.
            this.EnableProxyControls(this.chkUseProxy.Checked && this.rbDifferentProxyCredentials.Checked);
        }

        /// <summary>
        /// All three proxy boxes move together, so the verify box is never editable without the
        /// password it verifies.
        /// </summary>
        private void EnableProxyControls(bool enabled)
        {
            this.txtProxyUserName.Enabled = enabled;
            this.txtProxyPassword.Enabled = enabled;
            this.txtVerifyProxyPassword.Enabled = enabled;
        }

        private void OnUseRunAsCredentialsForProxyChanged(object sender, EventArgs e)
        {
            // Wired only to rbDifferentProxyCredentials, whose state changes whichever of the pair
            // is selected.
            this._useRunAsForProxyChanged = true;
            // Uses the radio alone, not chkUseProxy; the radios are disabled while the proxy is
            // off, so a click cannot reach this with the proxy off.
            this.EnableProxyControls(this.rbDifferentProxyCredentials.Checked);
        }

        public void SetPasswordFocus()
        {
            // Setting ActiveControl moves focus to the run-as password box.
            this.ActiveControl = this.txtPassword;
        }

        /// <summary>
        /// Swaps the proxy panel and the tab-credentials label, and lets the user-name box be
        /// edited only for a different user.
        /// </summary>
        private void OnRunAsUserCheckedChanged(object sender, EventArgs e)
        {
            bool differentRunAsUser = this.rbDifferentUser.Checked;
            this.pnlProxy.Visible = differentRunAsUser;
            this.lblUseProxyTabCredentials.Visible = !differentRunAsUser;
            this.txtUserName.Enabled = differentRunAsUser;
            if (!differentRunAsUser)
            {
                // The logged-on choice always shows the current identity, whatever was typed
                // before.
                this.txtUserName.Text = WindowsIdentity.GetCurrent().Name;
                
            }
            // A null sender means the call came from Initialize, which keeps the loaded password.
            // A user switch clears it so it is not reused for another account.
            if (sender != null)
            {
                this.txtPassword.Clear();
            }
            // Same rule as OnRunNowChanged: run now with the logged-on user gives !true | false =
            // false, so the box is disabled. The non-short-circuit | gives the same result as ||
            // on two bools.
            this.txtPassword.Enabled = (!this._schedulePicker.IsRunNow) | differentRunAsUser;
        }

        /// <summary>
        /// Disposes the designer container when disposing from code, then lets the base class
        /// release the child controls.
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
        /// Builds the control tree: row panels go into flowLayoutPanel9; the proxy panel holds the
        /// checkbox, the two source radios and a three-row table of names and passwords.
        /// ApplyResources loads text, size and position from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunAsSettings));
            this.grpRunAs = new System.Windows.Forms.GroupBox();
            this.rbDifferentUser = new System.Windows.Forms.RadioButton();
            this.rbLoggedOnUser = new System.Windows.Forms.RadioButton();
            this.rbDifferentProxyCredentials = new System.Windows.Forms.RadioButton();
            this.rbUseRunAsForProxy = new System.Windows.Forms.RadioButton();
            this.labelVerifyProxyPassword = new System.Windows.Forms.Label();
            this.labelProxyPassword = new System.Windows.Forms.Label();
            this.txtProxyUserName = new System.Windows.Forms.TextBox();
            this.labelProxyUserName = new System.Windows.Forms.Label();
            this.chkUseProxy = new System.Windows.Forms.CheckBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblRunAsPassword = new System.Windows.Forms.Label();
            this.lblRunAsUser = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlProxy = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblUseProxyTabCredentials = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtPassword = new SecureTextBox();
            this.txtVerifyProxyPassword = new SecureTextBox();
            this.txtProxyPassword = new SecureTextBox();
            this.grpRunAs.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.pnlProxy.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpRunAs
            // 
            resources.ApplyResources(this.grpRunAs, "grpRunAs");
            this.grpRunAs.Controls.Add(this.flowLayoutPanel9);
            this.grpRunAs.Controls.Add(this.pnlProxy);
            this.grpRunAs.Name = "grpRunAs";
            this.grpRunAs.TabStop = false;
            // 
            // rbDifferentUser
            // 
            resources.ApplyResources(this.rbDifferentUser, "rbDifferentUser");
            this.rbDifferentUser.Name = "rbDifferentUser";
            this.rbDifferentUser.TabStop = true;
            this.rbDifferentUser.UseVisualStyleBackColor = true;
            // 
            // rbLoggedOnUser
            // 
            resources.ApplyResources(this.rbLoggedOnUser, "rbLoggedOnUser");
            this.rbLoggedOnUser.Name = "rbLoggedOnUser";
            this.rbLoggedOnUser.TabStop = true;
            this.rbLoggedOnUser.UseVisualStyleBackColor = true;
            // 
            // rbDifferentProxyCredentials
            // 
            resources.ApplyResources(this.rbDifferentProxyCredentials, "rbDifferentProxyCredentials");
            this.rbDifferentProxyCredentials.Name = "rbDifferentProxyCredentials";
            this.rbDifferentProxyCredentials.TabStop = true;
            this.rbDifferentProxyCredentials.UseVisualStyleBackColor = true;
            // 
            // rbUseRunAsForProxy
            // 
            resources.ApplyResources(this.rbUseRunAsForProxy, "rbUseRunAsForProxy");
            this.rbUseRunAsForProxy.Name = "rbUseRunAsForProxy";
            this.rbUseRunAsForProxy.TabStop = true;
            this.rbUseRunAsForProxy.UseVisualStyleBackColor = true;
            // 
            // labelVerifyProxyPassword
            // 
            resources.ApplyResources(this.labelVerifyProxyPassword, "labelVerifyProxyPassword");
            this.labelVerifyProxyPassword.Name = "labelVerifyProxyPassword";
            // 
            // labelProxyPassword
            // 
            resources.ApplyResources(this.labelProxyPassword, "labelProxyPassword");
            this.labelProxyPassword.Name = "labelProxyPassword";
            // 
            // txtProxyUserName
            // 
            resources.ApplyResources(this.txtProxyUserName, "txtProxyUserName");
            this.txtProxyUserName.Name = "txtProxyUserName";
            // 
            // labelProxyUserName
            // 
            resources.ApplyResources(this.labelProxyUserName, "labelProxyUserName");
            this.labelProxyUserName.Name = "labelProxyUserName";
            // 
            // chkUseProxy
            // 
            resources.ApplyResources(this.chkUseProxy, "chkUseProxy");
            this.chkUseProxy.Name = "chkUseProxy";
            this.chkUseProxy.UseVisualStyleBackColor = true;
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            // 
            // lblRunAsPassword
            // 
            resources.ApplyResources(this.lblRunAsPassword, "lblRunAsPassword");
            this.lblRunAsPassword.Name = "lblRunAsPassword";
            // 
            // lblRunAsUser
            // 
            resources.ApplyResources(this.lblRunAsUser, "lblRunAsUser");
            this.lblRunAsUser.Name = "lblRunAsUser";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.rbLoggedOnUser);
            this.flowLayoutPanel1.Controls.Add(this.rbDifferentUser);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.lblRunAsUser);
            this.flowLayoutPanel2.Controls.Add(this.txtUserName);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.lblRunAsPassword);
            this.flowLayoutPanel3.Controls.Add(this.txtPassword);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // pnlProxy
            // 
            resources.ApplyResources(this.pnlProxy, "pnlProxy");
            this.pnlProxy.Controls.Add(this.chkUseProxy);
            this.pnlProxy.Controls.Add(this.flowLayoutPanel5);
            this.pnlProxy.Controls.Add(this.tableLayoutPanel1);
            this.pnlProxy.Name = "pnlProxy";
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.rbUseRunAsForProxy);
            this.flowLayoutPanel5.Controls.Add(this.rbDifferentProxyCredentials);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // flowLayoutPanel9
            // 
            resources.ApplyResources(this.flowLayoutPanel9, "flowLayoutPanel9");
            this.flowLayoutPanel9.Controls.Add(this.flowLayoutPanel1);
            this.flowLayoutPanel9.Controls.Add(this.flowLayoutPanel2);
            this.flowLayoutPanel9.Controls.Add(this.flowLayoutPanel3);
            this.flowLayoutPanel9.Controls.Add(this.lblUseProxyTabCredentials);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            // 
            // lblUseProxyTabCredentials
            // 
            resources.ApplyResources(this.lblUseProxyTabCredentials, "lblUseProxyTabCredentials");
            this.lblUseProxyTabCredentials.Name = "lblUseProxyTabCredentials";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.txtVerifyProxyPassword, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtProxyPassword, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtProxyUserName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelVerifyProxyPassword, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelProxyPassword, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelProxyUserName, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // txtVerifyProxyPassword
            // 
            resources.ApplyResources(this.txtVerifyProxyPassword, "txtVerifyProxyPassword");
            this.txtVerifyProxyPassword.Name = "txtVerifyProxyPassword";
            this.txtVerifyProxyPassword.UseSystemPasswordChar = true;
            // 
            // txtProxyPassword
            // 
            resources.ApplyResources(this.txtProxyPassword, "txtProxyPassword");
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.UseSystemPasswordChar = true;
            // 
            // RunAsSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpRunAs);
            this.Name = "RunAsSettings";
            this.grpRunAs.ResumeLayout(false);
            this.grpRunAs.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.pnlProxy.ResumeLayout(false);
            this.pnlProxy.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
