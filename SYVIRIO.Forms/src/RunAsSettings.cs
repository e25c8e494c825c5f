using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MELRERO.Core;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// <see cref="RunAsSettings"/> is a <see cref="STUserControl"/> that allows the user to
    /// specify the run-as and proxy credentials.
    /// </summary>
    public sealed partial class RunAsSettings : STUserControl
    {
        private bool _proxyPasswordChanged;
        private bool _proxyUserNameChanged;
        private RunAsCredentials _runAsCredentials;
        private bool _runAsPasswordChanged;
        private bool _runAsUserNameChanged;
        private SchedulePicker _schedulePicker;
        private bool _useProxyChanged;
        private bool _useRunAsForProxyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="RunAsSettings"/> class.
        /// </summary>
        public RunAsSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets a value indicating whether any of the settings have changed since initialization/reset.
        /// </summary>
        /// <value><c>true</c> if the settings were changed; otherwise, <c>false</c>.</value>
        public bool SettingsChanged
        {
            get
            {
                // Each flag is set by the first matching event and is not cleared in this class,
                // except the proxy flag at the end of InitializeAsync. Typing a value and then
                // restoring the original still counts as a change.
                return _runAsUserNameChanged || _runAsPasswordChanged || _proxyUserNameChanged || _proxyPasswordChanged ||
                       _useProxyChanged || _useRunAsForProxyChanged;
            }
        }

        /// <summary>
        ///  Initializes this <see cref="RunAsSettings"/> instance.
        /// </summary>
        /// <param name="runAsCredentials">Out-of-date credentials.  These may be replaced with updated settings pulled by this instance.</param>
        /// <param name="runAsUserName">The user name just saved in RunAs settings.  This is shown when there are no credentials stored in SQL.</param>
        /// <param name="runAsProxyUserName">The proxy user name just saved in RunAs settings.  This is shown when there are no credentials stored in SQL.</param>
        /// <param name="schedulePicker">A <see cref="SchedulePicker"/> instance that must be observed.  If 'Run Now' is selected, then the password fields are disabled and cleared.</param>
        public async Task InitializeAsync(RunAsCredentials runAsCredentials, string runAsUserName, string runAsProxyUserName, SchedulePicker schedulePicker)
        {
            // A null credentials object is rejected before any control is touched.
            Argument.NotNull(runAsCredentials, "runAsCredentials");

            // assign each radio button to a separate grouping.
            rbDifferentUser.Properties.RadioGroupIndex = layoutGroupUsernamePassword.GetHashCode();
            // Both run-as radio buttons share one index, and both proxy radio buttons share
            // another. This keeps each pair mutually exclusive on its own. The designer gives all
            // four buttons index 1, which would otherwise put them in a single group.
            rbLoggedOnUser.Properties.RadioGroupIndex = layoutGroupUsernamePassword.GetHashCode();
            rbUseRunAsForProxy.Properties.RadioGroupIndex = layoutGroupProxy.GetHashCode();
            rbDifferentProxyCredentials.Properties.RadioGroupIndex = layoutGroupProxy.GetHashCode();

            _runAsCredentials = runAsCredentials;
            _schedulePicker = schedulePicker;
            // The schedule picker is optional. Without it, 'Run Now' is never considered selected
            // and no handler is attached.
            if (_schedulePicker != null)
            {
                _schedulePicker.RunNowChanged += OnRunNowChanged;
            }

            // No stored credentials are available.  Use the passed-in values
            // to populate textboxes in the next section.
            if (_runAsCredentials.RunAsCredential == null)
            {
                if (string.IsNullOrEmpty(runAsUserName))
                {
                    // The identity is disposed once its name has been read.
                    using (WindowsIdentity winIdentity = WindowsIdentity.GetCurrent())
                    {
                        txtUserName.Text = winIdentity.Name;
                    }
                }
                else
                {
                    txtUserName.Text = runAsUserName;
                }
            }
            else
            {
                txtUserName.Text = _runAsCredentials.RunAsCredential.UserName;
                txtPassword.SetPassword(_runAsCredentials.RunAsCredential.Password.FromSecureData());
            }

            // ConfigureAwait(true) resumes on the UI thread, which the control assignments below
            // require.
            await PopulateSuggestedUsersAsync(txtUserName.Text).ConfigureAwait(true);

            // set radio button to use proxy tab credentials for proxy
            chkUseProxy.Checked = _runAsCredentials.UseProxy;
            rbDifferentProxyCredentials.Checked = !_runAsCredentials.UseRunAsForProxy;
            rbUseRunAsForProxy.Checked = runAsCredentials.UseRunAsForProxy;

            if (_runAsCredentials.RunAsProxyCredential == null)
            {
                // A null proxy user name shows as an empty box.
                txtProxyUserName.Text = string.IsNullOrEmpty(runAsProxyUserName) ? string.Empty : runAsProxyUserName;
            }
            else
            {
                txtProxyUserName.Text = _runAsCredentials.RunAsProxyCredential.UserName;
                txtProxyPassword.SetPassword(_runAsCredentials.RunAsProxyCredential.Password.FromSecureData());
            }

            // enable or disable the proxy controls
            EnableProxyControls(chkUseProxy.Checked && rbDifferentProxyCredentials.Checked);

            // now that the controls have been initialized...
            chkUseProxy.CheckedChanged += OnUseProxyCheckChanged;
            txtUserName.TextChanged += OnRunAsUserNameChanged;
            txtPassword.TextChanged += OnRunAsPasswordChanged;
            txtProxyUserName.TextChanged += OnProxyUserNameChanged;
            txtProxyPassword.TextChanged += OnProxyPasswordChanged;
            // The change handlers are attached only after the fields are filled from stored or
            // passed-in values. Populating the boxes first means the initial text does not set any
            // of the change flags. Only later edits count toward SettingsChanged.
            rbDifferentProxyCredentials.CheckedChanged += OnUseRunAsCredentialsForProxyChanged;

            // grey out the relevant password box according to the checked status of the radio buttons
            // pass null in the sender and eventargs so the password is not cleared in that event
            if (String.Equals(txtUserName.Text, WindowsIdentity.GetCurrent().Name, StringComparison.OrdinalIgnoreCase))
            {
                rbLoggedOnUser.Checked = true;
            }
            else
            {
                rbDifferentUser.Checked = true;
            }
            rbDifferentUser.CheckedChanged += OnRunAsUserCheckedChanged;
            OnRunAsUserCheckedChanged(null, null);

            // decorate the proxy settings appropriately
            OnUseProxyCheckChanged(null, null);

            // reset after using it to specifically detect SchedulePicker changes
            _useProxyChanged = false;
        }

        /// <summary>
        /// Retrieves the current <see cref="RunAsCredentials"/> represented on the control's surface.
        /// </summary>
        /// <returns>The <see cref="RunAsCredentials"/> currently specified by the user.</returns>
        public RunAsCredentials RunAsCredentials()
        {
            if (_runAsCredentials == null)
            {
                return null;
            }

            // This fills in and returns the same instance that was passed to InitializeAsync, not
            // a copy. Before initialization the field is null, and so is the result.
            _runAsCredentials.RunAsCredential = new Credential(txtUserName.Text, txtPassword.SecurePassword.ToSecureData());
            _runAsCredentials.UseProxy = chkUseProxy.Checked;
            _runAsCredentials.UseRunAsForProxy = rbUseRunAsForProxy.Checked;

            // A separate proxy credential is kept only when a different user is chosen, the proxy
            // is on, and the run-as account is not reused for it. In every other case it is
            // cleared to null.
            if (rbDifferentUser.Checked && _runAsCredentials.UseProxy && !_runAsCredentials.UseRunAsForProxy)
            {
                _runAsCredentials.RunAsProxyCredential = new Credential(txtProxyUserName.Text, txtProxyPassword.SecurePassword.ToSecureData());
            }
            else
            {
                _runAsCredentials.RunAsProxyCredential = null;
            }

            return _runAsCredentials;
        }

        /// <summary>
        /// Sets the text box focus to the password text field.
        /// </summary>
        public void SetPasswordFocus()
        {
            // Setting ActiveControl moves keyboard focus to the run-as password box.
            ActiveControl = txtPassword;
        }

        /// <summary>
        /// Verifies this <see cref="RunAsSettings"/> instance settings.
        /// </summary>
        /// <param name="builder">Contains a <see cref="StringBuilder"/> instance that will capture any error message encountered</param>
        /// <param name="cancellationToken">Used to cancel a long-running background process.</param>
        /// <returns><c>true</c> if the settings are correct, otherwise <c>false</c></returns>
        public async Task<bool> VerifySettingsAsync(StringBuilder builder, CancellationToken cancellationToken)
        {
            // don't bother validating the ID and password if "Run Now" is selected
            if (_schedulePicker != null && _schedulePicker.IsRunNow)
            {
                return true;
            }

            // verify the login account information
            if (string.IsNullOrEmpty(txtUserName.Text))
            {
                builder.AppendLine("A User Name is required");
                return false;
            }
            var account = new NTAccount(txtUserName.Text);
            // The lookup runs on a pool thread so the UI stays responsive. ConfigureAwait(true)
            // brings execution back to the UI thread before the builder and controls are used.
            var settingsGroupPolicy = await Task.Run(() => SettingsDataFactory.GetSettingsForGivenUserAsync(account.Value, cancellationToken), cancellationToken).ConfigureAwait(true);
            var settingsActiveDirectory = await Task.Run(() => SettingsDataFactory.GetSettingsForGivenUserAsync(account.Value, cancellationToken), cancellationToken).ConfigureAwait(true);
            // A non-empty result from either lookup adds the message. The method then returns
            // false further down.
            if (settingsGroupPolicy != SettingsData.Empty || settingsActiveDirectory != SettingsData.Empty)
            {
                // the connection ID has been tucked into SQL Server settings before
                builder.AppendLine("The connection ID has been configured with other settings.");
                builder.AppendLine("Specify a different connection ID or select 'Run Now' to continue.");
            }

            // incorrect/invalid password was specified
            if (_runAsPasswordChanged && txtPassword.TextLength == 0)
            {
                builder.AppendLine("A password is required for the User Name specified");
            }

            // Any text in the builder fails the check, including text the caller added before the
            // call.
            if (builder.Length > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///  Adjust settings for proxy use.
        /// </summary>
        /// <param name="enabled">Enable or disable controls.</param>
        private void EnableProxyControls(bool enabled)
        {
            // Enabling or disabling a layout item applies to the editor it hosts.
            lcProxyUserName.Enabled = enabled;
            lcProxyPassword.Enabled = enabled;
        }

        /// <summary>
        /// Sets the flag that indicates the proxy user password has changed.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnProxyPasswordChanged(object sender, EventArgs e)
        {
            _proxyPasswordChanged = true;
        }

        /// <summary>
        /// Sets the flag that indicates the proxy user name has changed.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnProxyUserNameChanged(object sender, EventArgs e)
        {
            _proxyUserNameChanged = true;
        }

        /// <summary>
        /// Sets the flag that indicates the run-as user password has changed.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnRunAsPasswordChanged(object sender, EventArgs e)
        {
            _runAsPasswordChanged = true;
        }

        /// <summary>
        ///  Adjust settings for different run-as user.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnRunAsUserCheckedChanged(object sender, EventArgs e)
        {
            bool differentUser = rbDifferentUser.Checked;
            if (differentUser)
            {
                // The proxy group and the label item are shown alternately, so exactly one of them
                // is visible.
                layoutGroupProxy.SetVisibility(true);
                lcUseProxyTabCredentials.SetVisibility(false);
            }
            else
            {
                lcUseProxyTabCredentials.SetVisibility(true);
                layoutGroupProxy.SetVisibility(false);
            }

            lcUserName.Enabled = differentUser;
            if (!differentUser)
            {
                // Choosing the logged-on user overwrites the name box. Because the TextChanged
                // handler is attached, this also marks the run-as user name as changed.
                txtUserName.Text = WindowsIdentity.GetCurrent().Name;
            }
            // clear stale password if user changes input
            if (sender != null)
            {
                // A null sender means the call came from InitializeAsync, so a password loaded
                // from stored credentials is kept.
                txtPassword.Clear();
            }
            // The password stays editable unless 'Run Now' is selected with the logged-on user. A
            // null schedule picker counts as not 'Run Now'.
            lcPassword.Enabled = _schedulePicker == null || !_schedulePicker.IsRunNow || differentUser;
        }

        /// <summary>
        /// Sets the flag that indicates the run-as user name has changed.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnRunAsUserNameChanged(object sender, EventArgs e)
        {
            _runAsUserNameChanged = true;
        }

        /// <summary>
        ///  Called when the state of the Run Now radio button changes.  Clears the password
        ///  control when 'Run Now' is selected.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnRunNowChanged(object sender, EventArgs e)
        {
            if (_schedulePicker != null && _schedulePicker.IsRunNow)
            {
                // A password is not kept for 'Run Now', so it is cleared when that option is
                // chosen.
                txtPassword.Clear();
            }

            txtPassword.Enabled = _schedulePicker == null || !_schedulePicker.IsRunNow || rbDifferentUser.Checked;
        }

        /// <summary>
        /// Adjusts the proxy controls based on whether a proxy is used.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnUseProxyCheckChanged(object sender, EventArgs e)
        {
            // This flag is also set by the direct call from InitializeAsync. InitializeAsync
            // clears it again afterwards.
            _useProxyChanged = true;
            lcDifferentProxyCredentials.Enabled = chkUseProxy.Checked;
            lcUseRunAsForProxy.Enabled = chkUseProxy.Checked;
            EnableProxyControls(chkUseProxy.Checked && rbDifferentProxyCredentials.Checked);
        }

        /// <summary>
        /// Sets an internal flag used to indicate that the setting has changed.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnUseRunAsCredentialsForProxyChanged(object sender, EventArgs e)
        {
            _useRunAsForProxyChanged = true;
            // This toggles the proxy name and password items from the radio state alone.
            EnableProxyControls(rbDifferentProxyCredentials.Checked);
        }

        // Populates suggested user names.
        private async Task PopulateSuggestedUsersAsync(string currentUser)
        {
            // An empty or whitespace name means no domain can be taken, so no autocomplete is set
            // up.
            if (string.IsNullOrWhiteSpace(currentUser))
            {
                return;
            }

            var userNames = await ActiveDirectoryUser.GetUsernamesInCurrentDomainAsync().ConfigureAwait(true);
            var stringCollection = new System.Windows.Forms.AutoCompleteStringCollection();
            // The domain prefix is the text before the first backslash, so "CORP\alice" gives
            // "CORP" and every suggestion becomes "CORP\name". A name with no backslash is used
            // whole as the prefix.
            var domain = currentUser.Split('\\')[0];
            stringCollection.AddRange((from name in userNames select domain + "\\" + name).ToArray());
            // Both user name boxes share the same suggestion collection and settings.
            txtUserName.MaskBox.AutoCompleteSource = txtProxyUserName.MaskBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtUserName.MaskBox.AutoCompleteMode = txtProxyUserName.MaskBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtUserName.MaskBox.AutoCompleteCustomSource = txtProxyUserName.MaskBox.AutoCompleteCustomSource = stringCollection;
        }
    }
}
