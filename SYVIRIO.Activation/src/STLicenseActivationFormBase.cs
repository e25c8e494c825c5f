/*
 * Runs the activation steps shared by forms that list activation items: online activation, writing
 * offline request files and importing an offline license file. Derived forms supply the items
 * through CurrentItems, the online call through ActivateStAsync and the display of reloaded items
 * through RefreshActivationItems. After an attempt, STActivationResultWithMessage carries the
 * error text, error number, connection error and failing keys to the per-item marks, the close
 * button and the status line.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MELRERO.Licensing.Client;
using MELRERO.Licensing.Common;
using SYVIRIO.Activation.Properties;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Forms;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using ConnectionException = MELRERO.Licensing.Common.ConnectionException;

#endregion

namespace SYVIRIO.Activation {
    internal class STActivationFormBase : ActivationForm {
        protected STActivationFormBase() {
            AllowBuiltInCloseOnEscapeKey = false;
        }

        /// <summary>
        /// The base returns an empty array, so offline requests and error matching see no keys
        /// unless a derived form overrides this.
        /// </summary>
        protected virtual STActivationItem[] CurrentItems
            => Array.Empty<STActivationItem>();

        /// <summary>
        /// A false result from the proxy credential check returns before any UI change. Otherwise
        /// the UI is disabled, ActivateStAsync is awaited and its result applied, and the finally
        /// block re-enables the UI even when the call throws. ConfigureAwait(true) keeps these UI
        /// updates on the UI thread.
        /// </summary>
        protected async Task ActivateAsync(bool useProxy) {
            if (!await ConfigureProxyCredentialsAsync(PropertiesController.ManifestUri, true, useProxy).ConfigureAwait(true)) {
                return;
            }
            ToggleUIWhileLoading(false);
            try {
                var result = await ActivateStAsync().ConfigureAwait(true);
                UpdateUIWithResponse(result);
            } finally {
                ToggleUIWhileLoading(true);
            }
        }

        /// <summary>
        /// The base throws NotSupportedException, which ActivateAsync does not catch, so derived
        /// forms must override this.
        /// </summary>
        protected virtual Task<STActivationResultWithMessage> ActivateStAsync()
            => throw new NotSupportedException();

        /// <summary>
        /// Writes LicenseInfo.xml and DisconnectedLicenseInfo.txt to the desktop from the same keys
        /// and product spec. The message then points to the manual activation page when
        /// Features.AllowManualActivation is set, otherwise to the license email address. Only an
        /// IOException is caught and shown; any other exception escapes.
        /// </summary>
        protected void CreateOfflineActivationRequest(bool trial) {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "LicenseInfo.xml");
            var disconnectedPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "DisconnectedLicenseInfo.txt");
            try {
                // A trial request carries no keys; otherwise there is one key per current item.
                var keys = trial ? Array.Empty<ActivationKey>() : CurrentItems.Select((info) => new STActivationKey(info.Key)).ToArray();
                var productSpec = ActivationManager.CreateProductSpec();
                ActivationRequestBuilder.CreateOfflineActivationRequest(keys, trial, path, productSpec);
                ActivationRequestBuilder.CreateIsolatedNetworkActivationRequest(keys, trial, disconnectedPath, productSpec);
                var message = String.Format(CultureInfo.CurrentCulture, Resources.ActivationLicenseInfo_1, Features.AllowManualActivation ? Branded.ManualActivationUri.AbsoluteUri : Branded.UpdateLicenseEmailAddress);
                TaskDialog.ShowOkInformational(this, Resources.CreateRequest, message);
            } catch (IOException e) {
                TaskDialog.ShowOkError(this, e.Message, Resources.CreateManualRequestTitle);
            }
        }

        /// <summary>
        /// A null or empty path from the prompt returns with nothing changed. On success the items
        /// are reloaded from the registry before the status is computed. A LicensingException is
        /// logged and shown, then returns before the status update.
        /// </summary>
        protected void LoadOfflineLicense() {
            var path = ActivationPresenter.PromptUserForXmlFile("PatchLicense.xml");
            if (String.IsNullOrEmpty(path)) {
                return;
            }
            try {
                STActivationController.ActivateSTOffline(path);
                RefreshActivationKeysFromRegistry();
            } catch (LicensingException lex) {
                Logging.WriteLog("{0}", lex);
                SetStatus(Resources.InvalidManualActivationFile, Operation.Error);
                TaskDialog.ShowOkError(this, Resources.InvalidManualActivationFile, Resources.ImportManualLicense);
                return;
            }
            UpdateRegistrationStatus(true);
        }

        protected static STActivationItem[] ReadActivationItemsFromRegistry()
            => STActivationController.SelectValidActivationKeys()
                 .Select(STActivationItem.Create)
                 .ToArray();

        /// <summary>
        /// The base throws, so RefreshActivationKeysFromRegistry and LoadOfflineLicense need an
        /// override.
        /// </summary>
        protected virtual void RefreshActivationItems(STActivationItem[] activationItems) {
            throw new NotSupportedException();
        }

        protected void RefreshActivationKeysFromRegistry() {
            RefreshActivationItems(ReadActivationItemsFromRegistry());
        }

        private void UpdateRegistrationStatus(bool registrationWasSuccessful) {
            if (registrationWasSuccessful) {
                // A true result means the expired status was already handled, so the non-expired
                // status is computed from CurrentItems only when it returns false.
                if (!HandleAndSetExpiredLicenseStatus()) {
                    var (message, operation) = STActivationController.GetSTNonExpiredLicenseStatus(CurrentItems);
                    SetStatus(message, operation);
                }
            } else {
                SetStatus(Resources.ActivationErrorContactSupport, Operation.Error);
            }
        }

        private void ShowErrorAfterActivation(STActivationResultWithMessage result) {
            // No connection error means the text comes from the error number; otherwise it comes
            // from the connection error. A null lookup shows the server-unavailable text and logs
            // the raw message, with the errored keys joined by " | " when there are any.
            string localizedErrorString = result.ConnectionError == STLicensingConnectionError.None ? result.ErrorNumber.ToLocalizedString() : result.ConnectionError.ToLocalizedString();
            SetStatus(localizedErrorString ?? Resources.ErrorServerUnavailable, Operation.Error);
            if (localizedErrorString is null) {
                Logging.WriteLog(result.ErroredKeys.Count == 0 ? result.ErrorMessage : string.Format(CultureInfo.CurrentCulture, "{0} ({1})", result.ErrorMessage, string.Join(" | ", result.ErroredKeys)));
            }
        }

        private void UpdateUIWithResponse(STActivationResultWithMessage result) {
            // A null result or a null message takes the success path. On failure, each current
            // item whose Key equals an errored key is marked, and items matching no key are left
            // unchanged.
            if (result?.ErrorMessage != null && result.ErroredKeys != null) {
                foreach (var item in result.ErroredKeys
                    .Join(CurrentItems,
                        key => key,
                        item => item.Key,
                        (erroredKey, previousKey) => previousKey)) {
                    item.SetErrored(result.ErrorMessage);
                }
                CloseButton.Enabled = false;
                ShowErrorAfterActivation(result);
                return;
            }

            CloseButton.Enabled = true;
            UpdateRegistrationStatus(true);
        }
    }

    /// <summary>
    /// Holds the outcome of one activation attempt; ErroredKeys becomes an empty array when the
    /// shorter constructor is used.
    /// </summary>
    public sealed class STActivationResultWithMessage {
        private readonly STLicensingConnectionError _connectionError;
        private readonly IReadOnlyCollection<string> _erroredKeys;
        private readonly string _errorMessage;
        private readonly ErrorNumber _errorNumber;

        internal STActivationResultWithMessage(string errorMessage, ErrorNumber errorNumber, STLicensingConnectionError connectionError, IReadOnlyCollection<string> erroredKeys) {
            _erroredKeys = erroredKeys;
            _errorMessage = errorMessage;
            _errorNumber = errorNumber;
            _connectionError = connectionError;
        }

        internal STActivationResultWithMessage(string errorMessage, ErrorNumber errorNumber, STLicensingConnectionError connectionError) : this(errorMessage, errorNumber, connectionError, Array.Empty<string>()) {
        }

        internal STLicensingConnectionError ConnectionError => _connectionError;

        public IReadOnlyCollection<string> ErroredKeys => _erroredKeys;

        internal string ErrorMessage => _errorMessage;

        internal ErrorNumber ErrorNumber => _errorNumber;

        /// <summary>
        /// Error number and connection error are both Unknown, so the connection-error text is
        /// shown. The key list is empty, so no item gets marked.
        /// </summary>
        internal static STActivationResultWithMessage CreateError(ConnectionException ex)
            => new(ex!.Message, ErrorNumber.Unknown, STLicensingConnectionError.Unknown);

        internal static STActivationResultWithMessage CreateError(LicensingException ex, IReadOnlyCollection<string> activationKeys) {
            // An Unknown error number wrapping a TimeoutException becomes ConnectionTimeout, with
            // that error's localized text.
            if ((ex!.ErrorNumber == ErrorNumber.Unknown) && (ex.InnerException is TimeoutException)) {
                return new STActivationResultWithMessage(STLicensingConnectionError.ConnectionTimeout.ToLocalizedString(), ex.ErrorNumber, STLicensingConnectionError.ConnectionTimeout, activationKeys);
            }
            // Any other Unknown keeps the exception message. A known number uses its localized
            // text, or else the formatted server-error resource, with connection error None.
            return ex!.ErrorNumber == ErrorNumber.Unknown
                ? new STActivationResultWithMessage(ex!.Message, ex.ErrorNumber, STLicensingConnectionError.Unknown, activationKeys)
                : (new STActivationResultWithMessage(ex.ErrorNumber.ToLocalizedString() ?? string.Format(CultureInfo.CurrentCulture, Resources.ActivationServerError_1, ex.ErrorNumber), ex.ErrorNumber, STLicensingConnectionError.None, activationKeys));
        }

        /// <summary>
        /// The null message is what UpdateUIWithResponse reads as success.
        /// </summary>
        internal static STActivationResultWithMessage CreateSuccess()
            => new STActivationResultWithMessage(null, ErrorNumber.Success, STLicensingConnectionError.None);
    }
}
