/*
 * Base form for activation screens that shares status display, proxy setup and expired-license
 * handling. Derived forms supply the status label, proxy button and close button by overriding
 * virtual properties that return null here. SetStatus and ClearStatus pass text, an image and an
 * Operation to ActivationPresenter together with that label. ConfigureProxyCredentialsAsync
 * configures the proxy for the activation address, tells the user about bad states, and returns
 * whether the state is valid. SetChangeActivationType sets two flags before closing so the caller
 * can read them once the form has closed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils.Svg;
using SYVIRIO.Activation.Properties;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Activation
{
    internal class ActivationForm : STForm
    {
        #region Internal Properties

        /// <summary>
        /// Set to true together with IsExitActivationChosen by SetChangeActivationType, just before
        /// the form closes.
        /// </summary>
        internal bool ChangeLicenseMethod
        {
            get => _changeLicenseMethod;
            set => _changeLicenseMethod = value;
        }

        /// <summary>
        /// Derived forms override these to expose their own controls. ShowProxyError reads
        /// ProxyButton.Text, so a form that reaches that path needs a real button here.
        /// </summary>
        protected virtual STSimpleButton CloseButton => null;

        internal bool IsExitActivationChosen
        {
            get => _isExitActivationChosen;
            set => _isExitActivationChosen = value;
        }

        protected virtual STSimpleButton ProxyButton => null;

        /// <summary>
        /// Both SetStatus overloads target this label through ActivationPresenter.
        /// </summary>
        protected virtual STLabel StatusLabel => null;

        #endregion

        #region Private Fields

        private bool _changeLicenseMethod;
        private bool _isExitActivationChosen;

        #endregion

        #region Protected Methods

        protected void ClearStatus( ) => SetStatus(string.Empty, SvgImages.Empty, Operation.ResetStatus);

        protected async Task<bool> ConfigureProxyCredentialsAsync(Uri activationUri,
                                                                  bool supportsOfflineActivation,
                                                                  bool useProxy)
        {
            try
            {
                // ConfigureAwait(true) resumes on the UI thread, which the dialogs and status
                // label touched below require.
                ProxyConfigurationStatus configStatus = await ProxyConfiguration
                   .ConfigureAsync(activationUri)
                   .ConfigureAwait(true);

                // Only MissingUsernameOrPassword and Unconfigured produce a message. Any other
                // status falls through with no dialog.
                DisplayBadProxyStatusMessage(activationUri, configStatus, supportsOfflineActivation, useProxy);

                return configStatus.IsValidState( );
            }
            catch (TaskCanceledException ex)
            {
                // A cancelled or timed-out configuration is logged and reported as an unreachable
                // server, and the method returns false.
                Logging.WriteLog(ex);
                ShowProxyError(activationUri, supportsOfflineActivation);

                return false;
            }
        }

        protected void DisplayBadProxyStatusMessage(Uri activationUri,
                                                    ProxyConfigurationStatus status,
                                                    bool supportsOfflineActivation,
                                                    bool useProxy)
        {
            switch (status)
            {
            case ProxyConfigurationStatus.MissingUsernameOrPassword:
                // With a proxy in use, the credentials are blamed. Without one, the message
                // reports that there is no internet connection.
                string message = useProxy
                                     ? Resources.FailedToLoadProxyCredentials
                                     : Resources.NoProxyNoInternetConnection;

                TaskDialog.ShowOkError(this, message, Text);
                SetStatus(Resources.ErrorServerUnavailable, Operation.Error);

                break;
            // Shows the same unreachable-host dialog used for cancellation, then marks the status
            // as a server error.
            case ProxyConfigurationStatus.Unconfigured:
                ShowProxyError(activationUri, supportsOfflineActivation);
                SetStatus(Resources.ErrorServerUnavailable, Operation.Error);

                break;
            }
        }

        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        protected bool HandleAndSetExpiredLicenseStatus( )
        {
            (string message, Uri activationUri) = ConsoleController.CheckExpiredLicense(false);

            // An empty message means no expired license was found. Returning false lets the caller
            // carry on with normal activation.
            if (string.IsNullOrEmpty(message))
            {
                return false;
            }

            SetStatus(Resources.WarningExpired, Operation.Error);

            // A non-null address makes the dialog offer a button that opens a site. Without an
            // address, only an OK error dialog is shown.
            if (activationUri != null)
            {
                var renewButton = new TaskDialogButton(ButtonId.Yes, Resources.OpenRenewalsSite);

                if (TaskDialog.ShowActionCancelQuestion
                        (this, message, Text, renewButton) != DialogResult.Yes)
                {
                    // Declining still returns true, because the expired status has already been
                    // set.
                    return true;
                }

                try
                {
                    // A Win32Exception from launching the URL is logged and swallowed, and the
                    // method still returns true.
                    Process.Start(Branded.TechSupportUrl.ToString( ));
                }
                catch (Win32Exception ex)
                {
                    Logging.WriteLog(ex);
                }
            }
            else
            {
                TaskDialog.ShowOkError(this, message, Text);
            }

            // True whenever an expiry message existed, whatever the user chose in the dialog.
            return true;
        }

        protected void SetChangeActivationType( )
        {
            // If the user declines the prompt, both flags stay unchanged and the form stays open.
            if (!ActivationPresenter.ContinueChangeActivationPrompt(this))
            {
                return;
            }

            IsExitActivationChosen = true;
            _changeLicenseMethod   = true;

            Close( );
        }

        protected void SetStatus(string text, SvgImage image, Operation operation) =>
            ActivationPresenter.SetStatus(StatusLabel, text, image, operation);

        protected void SetStatus(string text, Operation operation) =>
            ActivationPresenter.SetStatus(StatusLabel, text, SvgImages.Blank, operation);

        #endregion

        #region Private Methods

        private void ShowProxyError(Uri activationUri, bool supportsOfflineActivation)
        {
            // Removing "&" drops the WinForms mnemonic marker from the button caption. For
            // example, "&Proxy..." becomes "Proxy..." inside the message.
            string proxyButtonText = string.Format(CultureInfo.CurrentCulture,
                                                   Resources.NoNetConnection_1,
                                                   ProxyButton.Text.Replace("&", string.Empty));

            // The leading space lets the offline hint follow the proxy sentence when the two are
            // joined below.
            string offlineHint = supportsOfflineActivation
                                     ? string.Format(CultureInfo.InvariantCulture,
                                                     " {0}",
                                                     Resources.ManualActivationHint)
                                     : string.Empty;

            // DnsSafeHost puts only the host name of the activation address into the title line,
            // with no path or query.
            TaskDialog.ShowStandardButtons
                (this,
                 Text,
                 string.Format(CultureInfo.CurrentCulture, Resources.UnableToReach_1, activationUri.DnsSafeHost),
                 string.Format(CultureInfo.InvariantCulture, "{0}{1}", proxyButtonText, offlineHint),
                 TaskDialogButtons.Ok,
                 TaskDialogIcon.Error);
        }

        #endregion
    }
}
