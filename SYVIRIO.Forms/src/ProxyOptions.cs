/*
 * Wraps a proxy settings panel: a use-proxy check box turns the user name, password and test
 * button on or off, and any edit to these raises ProxyCredentialsChanged. Editing the user name or
 * password also clears ProxyCredentialsVerified, which only the test button sets true. Both flags
 * are only ever set true here, never reset, so the owning code reads them and resets them as it
 * needs. Both connectivity checks resume on the UI thread before showing their dialogs.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using MELRERO.Core.Net;
using MELRERO.Core.Security;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    public sealed partial class ProxyOptions : STUserControl
    {
        #region Public properties

        [System.ComponentModel.Browsable( true )]
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Always )]
        public Boolean ProxyCredentialsChanged { get; set; }

        /// <summary>
        /// True only after the last test connected with the credentials as they stood; any later
        /// edit sets it back to false.
        /// </summary>
        public Boolean ProxyCredentialsVerified { get; set; }

        public SecureData ProxyPassword
        {
            get => this.txtProxyPassword.SecurePassword.ToSecureData();
            set => this.txtProxyPassword.SetPassword( value.FromSecureData() );
        }

        /// <summary>
        /// Reads the password length, so the caller can check for an empty password without reading
        /// the password itself.
        /// </summary>
        public Boolean ProxyPasswordEmpty => this.txtProxyPassword.PasswordLength == 0;

        public String ProxyUser
        {
            get => this.txtProxyUserName.Text;
            set => this.txtProxyUserName.Text = value;
        }

        public Boolean UseProxy
        {
            get => this.chkUseProxy.Checked;
            set
            {
                this.chkUseProxy.Checked = value;
                // Called directly so the inputs match the box even when assigning the current
                // value raises no state-change event.
                this.ToggleProxyInputControls();
            }
        }

        #endregion

        #region Private methods

        private void OnChkUseProxyCheckStateChanged( Object sender, EventArgs e )
        {
            this.ProxyCredentialsChanged = true;
            this.ToggleProxyInputControls();
        }

        private async void OnNeedProxyClick( Object sender, OpenLinkEventArgs e )
        {
            using( new WaitCursor( this ) )
            {
                // A true result means the manifest address was reached with no proxy, so the
                // dialog reports that a proxy is not required.
                Boolean needsProxy = await ProxyCredentialController.ConnectedToInternetWithoutProxyAsync( PropertiesController.ManifestUri )
                                                                    .ConfigureAwait( true );
                TaskDialog.ShowOkInformational( this,
                                                Resources.Proxy,
                                                needsProxy ? Resources.ProxyNotRequired : Resources.ProxyRequired );
            }
        }

        private void OnProxyPasswordChanged( Object sender, EventArgs e )
        {
            this.ProxyCredentialsChanged = true;
            this.ProxyCredentialsVerified = false;
        }

        private void OnProxyUserNameChanged( Object sender, EventArgs e )
        {
            this.ProxyCredentialsChanged = true;
            this.ProxyCredentialsVerified = false;
            // A password belongs to one user name, so changing the name discards the typed
            // password.
            this.txtProxyPassword.Clear();
        }

        private async void OnTestProxyClick( Object sender, EventArgs e )
        {
            // A blank user name makes ProxyCredential return null, so the test is then run with a
            // ProxyCredentials built from null.
            this.ProxyCredentialsVerified =
                    await ProxyCredentialController.ConnectedToInternetAsync( PropertiesController.ManifestUri,
                                                                              new ProxyCredentials( this.ProxyCredential() ) )
                                                   .ConfigureAwait( true );

            // The chosen message is a format string whose single placeholder receives the short
            // product name.
            String message = this.ProxyCredentialsVerified ? Resources.CanConnectToInternet_1 : Resources.CannotConnectToInternet_1;
            TaskDialogIcon icon = this.ProxyCredentialsVerified ? TaskDialogIcon.Information : TaskDialogIcon.Exclamation;

            TaskDialog.ShowStandardButtons( this,
                                            Resources.Proxy,
                                            String.Format( CultureInfo.CurrentCulture, message, Branded.ShortProductName ),
                                            String.Empty,
                                            new TaskDialogButton[] { TaskDialogButtons.Ok },
                                            icon );
        }

        #endregion

        #region Public methods

        public ProxyOptions() => this.InitializeComponent();

        public Credential ProxyCredential()
        {
            // A null, empty or all-whitespace user name yields null and the password is ignored;
            // otherwise both fields go into the credential.
            return String.IsNullOrWhiteSpace( this.txtProxyUserName.Text )
                           ? null
                           : new Credential( this.txtProxyUserName.Text, this.txtProxyPassword.SecurePassword.ToSecureData() );
        }

        public void ShowUserSettingsHeader()
        {
            // The designer hides this header row, so it appears only when this is called.
            this.lcLblUserSetting.SetVisibility( true );
            this.lblUserSetting.Text = Resources.UserSettingHeader;
        }

        #endregion

        #region Private methods

        private void ToggleProxyInputControls()
        {
            this.txtProxyUserName.Enabled = this.chkUseProxy.Checked;
            this.txtProxyPassword.Enabled = this.chkUseProxy.Checked;
            this.btnTestProxy.Enabled = this.chkUseProxy.Checked;
        }

        #endregion
    }
}
