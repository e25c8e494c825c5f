/*
 * Settings page where the user enters the WSUS server name, port and SSL choice, tests the
 * connection, manages the server's package-signing certificate (create self-signed, import from a
 * .pfx file, export) and picks an optional signing timestamp server. On load, PopulateAsync fills
 * the controls from the saved settings, or from the passed-in server when nothing is saved, and
 * then connects to show the current certificate. Actions that need the server go through
 * TestWsusConnectionAsync or ConnectToWsusAsync. These raise WsusConnectionChanged with the
 * outcome and refresh the certificate panel, and TestWsusConnectionAsync also raises the wait
 * start and completed events, which disable and re-enable the controls. A host calls
 * ValidateSettingsAsync to collect error text for this tab and UpdateSettings to write the
 * controls back into the settings data and learn whether anything changed. The SSL check box and
 * the port list keep each other in step for the four known ports.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;

using Microsoft.UpdateServices.Administration;

using MELRERO.Core;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using IWsusConnection = SYVIRIO.Controllers.Wsus.IWsusConnection;
using WsusServer = SYVIRIO.Controllers.WsusServer;
using WsusConnectionFactory = SYVIRIO.Controllers.Wsus.WsusConnectionFactory;
using Resources = SYVIRIO.Forms.Properties.Resources;
using Logging = SYVIRIO.Controllers.Logging;

namespace SYVIRIO.Forms.Settings
{
    public sealed partial class SettingsGeneral : SettingsPageBase
    {
        /// <summary>
        /// Tab title placed in the error header that ValidateSettingsAsync writes, so the caller
        /// can tell which tab the messages belong to.
        /// </summary>
        private readonly string _generalTabTitle;
        /// <summary>
        /// Settings object read by PopulateAsync and overwritten by UpdateSettings. Only the
        /// three-argument constructor sets it, so those methods depend on that constructor having
        /// been used.
        /// </summary>
        private readonly SettingsData _settingsData;
        /// <summary>
        /// Optional server whose name, port and SSL flag fill the controls when the saved settings
        /// hold no server. When it is non-null, UpdateSettings reports a change even if nothing was
        /// edited.
        /// </summary>
        private readonly WsusServer _wsusServer;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsGeneral"/> class.
        /// </summary>
        public SettingsGeneral()
        {
            // Builds the layout and attaches the control event handlers, so the handlers below are
            // live from here on.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsGeneral"/> class.
        /// </summary>
        public SettingsGeneral(SettingsData settingsData, WsusServer wsusServer, string generalTabTitle)
            : this()
        {
            _settingsData = settingsData;
            _wsusServer = wsusServer;
            _generalTabTitle = generalTabTitle;

            // Subscribing the page to its own events means that whenever they are raised, here or
            // by a host, the server group, certificate buttons and View button are disabled for
            // the connection attempt and enabled again afterwards.
            WaitForWsusConnectionStart += SettingsGeneralWaitForWsusConnectionStart;
            WaitForWsusConnectionCompleted += SettingsGeneralWaitForWsusConnectionCompleted;
        }

        /// <summary>
        /// Fires when we are waiting for a wsus connection.
        /// </summary>
        [field: SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
        public event EventHandler WaitForWsusConnectionCompleted;

        /// <summary>
        /// Fires when we are waiting for a wsus connection.
        /// </summary>
        [field: SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
        public event EventHandler WaitForWsusConnectionStart;

        [field: SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]

        /// <summary>
        /// Fires if there is a change in the WSUS connectivity information.
        /// </summary>
        public event EventHandler<WsusConnectionChangedEventArgs> WsusConnectionChanged;

        #region Public Properties

        /// <summary>
        /// Gets or sets the wsus are we using a secure connection.
        /// </summary>
        public bool WsusIsSecureConnection { get; set; }

        /// <summary>
        /// Gets or sets the wsus server name.
        /// </summary>
        public string WsusServerName { get; set; }

        /// <summary>
        /// Gets or sets the wsus servers port.
        /// </summary>
        public int WsusServerPort { get; set; }

        #endregion Public Properties

        /// <summary>
        /// Creates the new <see cref="X509Certificate2"/> Cert.
        /// </summary>
        /// <param name="pfxFile">Name of the PFX file.</param>
        /// <param name="password">The password.</param>
        /// <param name="wsusConnection"></param>
        /// <returns><see langword="true"/> if cert created; <see langword="false"/> if the user cancels on overwrite confirmation</returns>
        public bool CreateCert(string pfxFile, SecureString password, IWsusConnection wsusConnection)
        {
            // The connection must be present. The pfx file and password may be null, and which of
            // them is null selects the branch below.
            Argument.NotNull(wsusConnection, "wsusConnection");
            // Set only just before the import call. An exception thrown while creating the
            // accessor or asking the user is reported with the create wording, and one thrown by
            // the import with the import wording.
            bool isCreateViaImport = false;
            
            try
            {
                var accessor = wsusConnection.CreateAccessor();
                
                // Both null means a self-signed certificate is wanted, which is what the Create
                // button passes. A non-blank file means import, with the password passed on as
                // given, even if null. Any other mix, such as a blank file name, shows the
                // file-and-password error. When WarnUser returns false, the branch falls through
                // to return false.
                if (pfxFile == null && password == null)
                {
                    if (WarnUser(wsusConnection))
                    {
                        accessor.CreateSelfSignedCert();
                        // After creation the certificate is added to the stores, and the returned
                        // flag picks which instruction text the follow-up warning shows.
                        NotifyUserToMakeCertificateTrustedByWsus(accessor.AddCertificateToStores());
                        return true;
                    }
                }
                else if (!string.IsNullOrWhiteSpace(pfxFile))
                {
                    if (WarnUser(wsusConnection))
                    {
                        isCreateViaImport = true;
                        // The import replaces the server certificate with the one from the file
                        // and is then followed by the same store and notification steps as
                        // creation.
                        accessor.ImportCert(pfxFile, password);
                        NotifyUserToMakeCertificateTrustedByWsus(accessor.AddCertificateToStores());
                        return true;
                    }
                }
                else
                {
                    ShowErrorDialog(true, Resources.FileAndPasswordRequired);
                }
            }
            catch (FileNotFoundException ex)
            {
                // The missing file's name fills the FileNotFound template, so the dialog says
                // which path could not be found.
                var details = string.Format(CultureInfo.CurrentCulture, Resources.FileNotFound, 
                    ex.FileName);
                ShowErrorDialog(isCreateViaImport, details);
                Logging.WriteLog(Resources.ExceptionMessage_3, ex.GetType(), Resources.Dash, ex.Message);
            }
            catch (IOException ex)
            {
                ShowErrorDialog(isCreateViaImport, ex.Message);
                Logging.WriteLog(Resources.ExceptionMessage_3, ex.GetType(), Resources.Dash, ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                ShowErrorDialog(isCreateViaImport, ex.Message);
                Logging.WriteLog(Resources.ExceptionMessage_3, ex.GetType(), Resources.Dash, ex.Message);
            }
            catch (WsusInvalidDataException ex)
            {
                // No details are shown for this exception; its message goes only to the log.
                ShowErrorDialog(isCreateViaImport, string.Empty);
                Logging.WriteLog(Resources.ExceptionMessage_3, ex.GetType(), Resources.Dash, ex.Message);
            }
            catch (SecurityException ex)
            {
                // Security errors get a fixed message; the exception text goes only to the log.
                ShowErrorDialog(isCreateViaImport, Resources.SecurityErrorCreatingSelfSignedCertificate);
                Logging.WriteLog(Resources.ExceptionMessage_3, ex.GetType(), Resources.Dash, ex.Message);
            }
            catch (Win32Exception ex)
            {
                // Win32 errors get a fixed message chosen by branch: an invalid certificate file
                // for imports, or a list of possible causes for self-signed creation.
                if (isCreateViaImport)
                {
                    ShowErrorDialog(true, Resources.InvalidCertificateFile);
                    Logging.WriteLog(Resources.ExceptionMessage_3, ex.GetType(), Resources.Dash, ex.Message);
                }
                else
                {
                    ShowErrorDialog(false, Resources.PossibleCertCreationErrors);
                    Logging.WriteLog(Resources.ExceptionMessage_3, ex.GetType(), Resources.Dash, ex.Message);
                }
            }

            // Reached after any caught exception, after the file-and-password error, or when the
            // user declines to replace an existing certificate.
            return false;
        }

        /// <summary>
        /// Call on WaitForWsusConnectionCompleted.
        /// </summary>
        public void OnWaitForWsusConnectionCompleted()
        {
            // Raised with EventArgs.Empty; the page's own handler then re-enables the controls.
            WaitForWsusConnectionCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Call on WaitForWsusConnectionStart.
        /// </summary>
        public void OnWaitForWsusConnectionStart()
        {
            // Raised with EventArgs.Empty; the page's own handler then disables the controls until
            // the completed event follows.
            WaitForWsusConnectionStart?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Populates the UI elements async.
        /// </summary>
        /// <returns>
        /// The <see cref="Task" />.
        /// </returns>
        public async Task PopulateAsync()
        {
            // Saved settings win unless they are blank. The passed-in server is used only when it
            // exists, the saved name is null or empty and the saved port is 0. For example, a
            // saved name of "" with port 0 plus a server argument takes the server's values, while
            // a saved name with port 0 keeps the saved values.
            if (_wsusServer != null && string.IsNullOrEmpty(_settingsData.WsusServerName) && _settingsData.WsusServerPort == 0)
            {
                WsusServerName = _wsusServer.ServerName;
                WsusServerPort = _wsusServer.Port;
                WsusIsSecureConnection = _wsusServer.UseSsl;
            }
            else
            {
                WsusServerName = _settingsData.WsusServerName;
                WsusServerPort = _settingsData.WsusServerPort;
                WsusIsSecureConnection = _settingsData.IsSecureConnection;
            }

            txtWSUSServer.Text = WsusServerName;


            // Clearing first keeps the list from gaining duplicate entries if this method runs
            // again.
            cmbServerPort.Items.Clear();


            // The list holds only the four known ports. The next line can still show any other
            // saved port as text, and GetPortNumber parses that text.
            cmbServerPort.AddRange(new object[] { WsusPort.DefaultServer, WsusPort.DefaultServerSsl, WsusPort.WsusServer, WsusPort.WsusServerSsl });
            cmbServerPort.Text = WsusServerPort.ToString(CultureInfo.InvariantCulture);
            // If this changes the check state, OnIsSecureCheckedChanged runs and may switch a
            // known port to its SSL or non-SSL partner.
            chkIsSecure.Checked = WsusIsSecureConnection;
            // The SSL recommendation shows only while the connection is not secure.
            lcSslRecommendation.SetVisibility(!chkIsSecure.Checked);

            // These follow the check box as it was before loading. When the lines below change its
            // state, ChkUseTimestampCheckedChanged runs and sets the enabled states again from the
            // loaded URL.
            txtTimestampServer.Enabled = chkUseTimestamp.Checked;
            btnTestTimeStamp.Enabled = chkUseTimestamp.Checked;


            txtTimestampServer.Text = _settingsData.TimestampServer;
            // A saved timestamp server means the option is on; an empty one leaves it off.
            chkUseTimestamp.Checked = !string.IsNullOrEmpty(_settingsData.TimestampServer);
            
            // Passing false suppresses the could-not-contact dialog during load. A failed attempt
            // returns null, which the certificate panel shows as an error.
            var wsusConnection = await TestWsusConnectionAsync(false).ConfigureAwait(true);
            PopulateCertificate(wsusConnection);
        }

        /// <summary>
        /// Validates fields and saves changes in settings data.
        /// </summary>
        /// <returns>
        /// An integer indicating if there were any meaningful changes to settings that would require a service restart.
        /// </returns>
        public ChangeTypes UpdateSettings()
        {
            ChangeTypes changes = ChangeTypes.None;

            // Starts true whenever a server object was supplied, so in that case the result always
            // includes DbConnectivity.
            bool isChanged = _wsusServer != null;

            string newWsusServerName = txtWSUSServer.Text.Trim();
            // The name is trimmed and then compared without regard to case, so changing "Server1"
            // to " server1 " does not count as a change, though the trimmed text is stored.
            isChanged |= !string.Equals(_settingsData.WsusServerName, newWsusServerName, StringComparison.OrdinalIgnoreCase);
            _settingsData.WsusServerName = newWsusServerName;
            
            // Unparsable port text becomes 0 and is stored as 0; ValidateSettingsAsync reports 0
            // as an error.
            int portNumber = GetPortNumber();
            isChanged |= _settingsData.WsusServerPort != portNumber;
            _settingsData.WsusServerPort = portNumber;

            bool isSecureConnection = chkIsSecure.Checked;
            isChanged |= _settingsData.IsSecureConnection != isSecureConnection;
            _settingsData.IsSecureConnection = isSecureConnection;

            // The timestamp URL is kept only when the option is on and the box is not blank;
            // otherwise an empty string is stored. Turning the option off when a URL was saved
            // therefore counts as a change.
            var timestampServer = chkUseTimestamp.Checked && !string.IsNullOrWhiteSpace(txtTimestampServer.Text) ? txtTimestampServer.Text.Trim() : string.Empty;
            isChanged |= !string.Equals(_settingsData.TimestampServer, timestampServer, StringComparison.OrdinalIgnoreCase);
            _settingsData.TimestampServer = chkUseTimestamp.Checked ? timestampServer : string.Empty;

            if (isChanged)
            {
                // Every field maps to the same flag, so callers cannot tell which field changed.
                changes |= ChangeTypes.DbConnectivity;
            }

            return changes;
        }

        /// <summary>
        /// Validates the settings on selected tab.
        /// </summary>
        /// <param name="errors">The errors, if any.</param>
        public async Task ValidateSettingsAsync(StringBuilder errors)
        {
            // Messages for this tab are gathered here and copied into errors, under a tab header,
            // only when there is at least one.
            var generalTabErrors = new StringBuilder();

            if (string.IsNullOrWhiteSpace(txtWSUSServer.Text))
            {
                generalTabErrors.AppendLine(Resources.WsusServerCannotBeEmpty);
            }

            // GetPortNumber returns 0 for blank or non-numeric text, so this also catches text
            // such as "80a".
            if (GetPortNumber() == 0)
            {
                generalTabErrors.AppendLine(Resources.WsusPortError);
            }

            // A missing data folder is created if possible. If it cannot be created, the error is
            // written at once and the connection and timestamp checks are skipped.
            if (!Directory.Exists(_settingsData.DataFilesLocation) && !TryCreateFolder(_settingsData.DataFilesLocation))
            {
                generalTabErrors.AppendLine(Resources.CacheFolderDoesNotExist);
                // errors may be null, in which case the messages are built but written nowhere.
                errors?.AppendFormat(CultureInfo.CurrentCulture, Resources.ErrorTabLabel_1, _generalTabTitle);
                errors?.AppendLine();
                errors?.AppendLine(generalTabErrors.ToString());
                return;
            }

            // Besides testing the server, this updates the public server properties and raises
            // WsusConnectionChanged. If the name or port is invalid it also shows a dialog and
            // returns null, so the could-not-contact message is added here as well.
            var wsusConnection = await ConnectToWsusAsync(txtWSUSServer.Text, GetPortNumber(), chkIsSecure.Checked).ConfigureAwait(true);
            if (wsusConnection == null)
            {
                generalTabErrors.AppendLine(Resources.CouldNotContact);
            }

            if (chkUseTimestamp.Checked)
            {
                // The timestamp URL must parse as an absolute URI before the server is queried;
                // otherwise the AbsoluteUriRequired message quotes the raw text.
                if (TryValidUri(txtTimestampServer.Text, out Uri validatedUri))
                {
                    if (!await IsValidTimestampServerAsync(validatedUri).ConfigureAwait(true))
                    {
                        generalTabErrors.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.UnableToVerifyTimestampServer_1, validatedUri));
                    }
                }
                else
                {
                    generalTabErrors.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.AbsoluteUriRequired, txtTimestampServer.Text));
                }
            }

            if (generalTabErrors.Length == 0)
            {
                return;
            }

            errors?.AppendFormat(CultureInfo.CurrentCulture, Resources.ErrorTabLabel_1, _generalTabTitle);
            errors?.AppendLine();
            errors?.AppendLine(generalTabErrors.ToString());
        }

        /// <summary>
        /// Handle event to create a new server certificate for signing packages.
        /// </summary>
        private async void BtnCreateClick(object sender, EventArgs e)
        {
            // Passing true makes TestWsusConnectionAsync show the could-not-contact dialog itself,
            // so returning on null needs no further message here.
            var wsusConnection = await TestWsusConnectionAsync(true).ConfigureAwait(true);
            if (wsusConnection == null)
            {
                return;
            }

            // The wait cursor covers CreateCert, including its confirmation and result dialogs.
            using (new WaitCursor(this))
            {
                // Null file and null password select the self-signed branch of CreateCert; the
                // panel is refreshed only when a certificate was actually made.
                if (CreateCert(null, null, wsusConnection))
                {
                    Logging.WriteLog(Resources.WsusCertificateCreated);
                    PopulateCertificate(wsusConnection);
                }
            }
        }

        /// <summary>
        /// Button to export the certificate.
        /// </summary>
        private async void BtnExportClick(object sender, EventArgs e)
        {
            var wsusConnection = await TestWsusConnectionAsync(true).ConfigureAwait(true);
            if (wsusConnection == null)
            {
                return;
            }

            // Refreshing first makes the panel match the certificate about to be exported.
            PopulateCertificate(wsusConnection);

            using (var sfd = new SaveFileDialog
                {
                    Title = Resources.ExportCertificateTitle,
                    Filter = Resources.ExportCertificateFileFilter,
                    FilterIndex = 1,
                    RestoreDirectory = true,
                    DefaultExt = "cer"
                })
            {
                if (sfd.ShowDialog(ParentForm) != DialogResult.OK)
                {
                    return;
                }

                using (new WaitCursor(this))
                {
                    try
                    {
                        // Only access and I/O errors on the target file are caught here; they are
                        // logged and shown in an error dialog.
                        wsusConnection.CreateAccessor().ExportCertificate(sfd.FileName);
                    }
                    catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
                    {
                        SYVIRIO.Controllers.Logging.WriteLog(ex);
                        TaskDialog.ShowOkError(ParentForm, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Button click event handler to import a certificate.
        /// </summary>
        private async void BtnImportClick(object sender, EventArgs e)
        {
            var wsusConnection = await TestWsusConnectionAsync(true).ConfigureAwait(true);
            if (wsusConnection == null)
            {
                return;
            }

            using (var openFile = new OpenFileDialog
                {
                    Title = Resources.ImportCertificateTitle,
                    Filter = Resources.CertificateFileFilter,
                    FilterIndex = 1,
                    RestoreDirectory = true,
                    DefaultExt = "pfx"
                })
            {
                if (openFile.ShowDialog(ParentForm) != DialogResult.OK)
                {
                    return;
                }

                // The extension check ignores case, so ".PFX" passes. Any other file type is
                // refused before the password is asked for.
                var fileInfo = new FileInfo(openFile.FileName);
                if (!string.Equals(fileInfo.Extension, ".pfx", StringComparison.OrdinalIgnoreCase))
                {
                    TaskDialog.ShowOkError(ParentForm, Resources.IncorrectImportFileType);
                    return;
                }

                using (var passwordDialog = new PasswordDialog())
                {
                    if (passwordDialog.ShowDialog(ParentForm) != DialogResult.OK)
                    {
                        return;
                    }

                    using (new WaitCursor(this))
                    {
                        // The password from the dialog is converted with FromSecureData and passed
                        // on. A false result means CreateCert already showed an error or the user
                        // kept the existing certificate, so the panel is left as it is.
                        if (!CreateCert(openFile.FileName, passwordDialog.Password.FromSecureData(), wsusConnection))
                        {
                            return;
                        }

                        PopulateCertificate(wsusConnection);
                    }
                }
            }
        }

        /// <summary>
        /// Test the WSUS connection and displays a dialog with the results.
        /// </summary>
        /// <param name="sender"><see cref="object"/> sender.</param>
        /// <param name="e"><see cref="EventArgs"/> e.</param>
        private async void BtnTestWsusConnectionClick(object sender, EventArgs e)
        {
            // Invalid name or port is reported here, before the wait events, so the controls are
            // never disabled for an attempt that cannot start.
            if (ConnectionVarsNotValid())
            {
                return;
            }

            OnWaitForWsusConnectionStart();

            var wsusConnection = await ConnectToWsusAsync(txtWSUSServer.Text, GetPortNumber(), chkIsSecure.Checked).ConfigureAwait(true);
            bool result = wsusConnection != null;

            OnWaitForWsusConnectionCompleted();

            if (!result)
            {
                // Only the failure is shown here; the certificate panel is updated below for both
                // outcomes.
                TaskDialog.ShowOkError(ParentForm, Resources.CouldNotContact);
            }
            else
            {
                // A successful connection can still end in an error dialog when the server reports
                // a certificate message or a version mismatch.
                ShowWsusConnectionResultsInDialog(wsusConnection);
            }

            // Runs for both outcomes. A null connection shows the could-not-contact text and
            // disables Export and View.
            PopulateCertificate(wsusConnection);
        }

        private void ChkUseTimestampCheckedChanged(object sender, EventArgs e)
        {
            var enabled = chkUseTimestamp.Checked; 
            txtTimestampServer.Enabled = enabled;
            txtTimestampServer.Enabled = enabled;
            // The test button needs both the option to be on and a URL that TryValidUri accepts.
            btnTestTimeStamp.Enabled = enabled && TryValidUri(txtTimestampServer.Text, out _);
        }

        /// <summary>
        /// Connections the vars not valid.
        /// </summary>
        /// <returns></returns>
        private bool ConnectionVarsNotValid()
        {
            // All failures are collected so that one dialog lists every problem. Returns true when
            // input is invalid, and callers return early on true.
            var validationErrors = new StringBuilder();
    
            if (string.IsNullOrWhiteSpace(txtWSUSServer.Text))
            {
                validationErrors.AppendLine(Resources.WsusServerCannotBeEmpty);
            }

            if (GetPortNumber() == 0)
            {
                validationErrors.AppendLine(Resources.WsusPortError);
            }

            if (validationErrors.Length > 0)
            {
                string errors = validationErrors.ToString();
                // The combined text is logged and then shown to the user.
                Logging.WriteLog(errors);
                TaskDialog.ShowOkError(ParentForm, errors);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Connects to the WSUS.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="port">The port.</param>
        /// <param name="useSsl">Use SSL?</param>
        /// <returns>A <see cref="IWsusConnection"/> instance</returns>
        private async Task<IWsusConnection> ConnectToWsusAsync(string serverName, int port, bool useSsl)
        {
            // Invalid input still raises WsusConnectionChanged with false, so listeners learn
            // there is no connection.
            if (ConnectionVarsNotValid())
            {
                OnWsusConnectionChanged(false);
                return null;
            }

            // The properties are updated before the attempt and keep these values even when it
            // fails.
            WsusServerName = serverName;
            WsusServerPort = port;
            WsusIsSecureConnection = useSsl;

            var factory = new WsusConnectionFactory();
            var wsus = new WsusServer(serverName, port, useSsl);
            // Null from the factory means no connection. The event reports the same outcome that
            // is returned.
            var connection = await factory.ConnectAsync(wsus).ConfigureAwait(true);
            OnWsusConnectionChanged(connection != null);
            return connection;
        }

        private int GetPortNumber()
        {
            // Parsed with the invariant culture; NumberStyles.Integer allows surrounding white
            // space and a leading sign. Blank or unparsable text, such as "port", becomes 0, which
            // callers treat as invalid.
            if (string.IsNullOrWhiteSpace(cmbServerPort.Text) || !int.TryParse(cmbServerPort.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var portNumber))
            {
                portNumber = 0;
            }

            return portNumber;
        }

        /// <summary>
        /// Is a valid timestamp server.
        /// </summary>
        /// <param name="validatedUri">The URI.</param>
        /// <returns><see langword="true"/> if the timestamp is valid; otherwise, <see langword="false"/>.</returns>
        private static async Task<bool> IsValidTimestampServerAsync(Uri validatedUri)
        {
            var result = false;

            try
            {
                // Asks the server for an Authenticode countersignature, with no cancellation. A
                // CodeSigningException is logged and gives false; other exception types pass to
                // the caller.
                result = await DigitalSignature.IsValidTimestampServerAsync(validatedUri, CountersignatureType.Authenticode,
                    CancellationToken.None).ConfigureAwait(true);
            }
            catch (CodeSigningException ex)
            {
                Logging.WriteLog(ex);
            }

            return result;
        }
        
        /// <summary>
        /// Notifies the user to make certificate trusted by WSUS.
        /// </summary>
        /// <param name="installedCertsLocally">
        /// if set to <see langword="true" /> certificates were installed on local machine.
        /// </param>
        private void NotifyUserToMakeCertificateTrustedByWsus(bool installedCertsLocally)
        {
            // The template gets a line break as its first argument and, as its second, either the
            // completed or the still-to-do local install text, chosen by the flag from
            // AddCertificateToStores.
            var message = string.Format(
                CultureInfo.CurrentCulture,
                Resources.VerifyCertAndEnsureTrustedByWsus_2,
                Environment.NewLine,
                installedCertsLocally ? Resources.InstallCertOnLocalComputerComplete : Resources.InstallCertOnLocalComputer);
            TaskDialog.ShowOkWarning(this, Resources.WarningTitle, message, string.Empty);
        }

        private void OnIsSecureCheckedChanged(object sender, EventArgs e)
        {
            int portNumber = GetPortNumber();

            // Turning SSL on hides the recommendation and moves a known plain port to its SSL
            // partner; turning it off does the reverse. Other ports stay unchanged.
            if (chkIsSecure.Checked)
            {
                lcSslRecommendation.SetVisibility(false);
                switch (portNumber)
                {
                    case WsusPort.DefaultServer:
                        // Setting SelectedItem raises OnServerPortSelectedValueChanged, which sets
                        // Checked to the value it already has. The check state does not change
                        // again, so the two handlers do not loop.
                        cmbServerPort.SelectedItem = WsusPort.DefaultServerSsl;
                        break;
                    case WsusPort.WsusServer:
                        cmbServerPort.SelectedItem = WsusPort.WsusServerSsl;
                        break;
                }
            }
            else
            {
                lcSslRecommendation.SetVisibility(true);
                switch (portNumber)
                {
                    case WsusPort.DefaultServerSsl:
                        cmbServerPort.SelectedItem = WsusPort.DefaultServer;
                        break;
                    case WsusPort.WsusServerSsl:
                        cmbServerPort.SelectedItem = WsusPort.WsusServer;
                        break;
                }
            }
        }

        private void OnServerPortSelectedValueChanged(object sender, EventArgs e)
        {
            int portNumber = GetPortNumber();
            // The property follows the selection even before any connection is made.
            WsusServerPort = portNumber;

            // Choosing one of the known ports sets the SSL box to match. For example, picking the
            // SSL default port while unchecked checks the box, which runs OnIsSecureCheckedChanged
            // and hides the recommendation; the port stays as picked. Unknown ports leave the box
            // alone.
            switch (portNumber)
            {
                case WsusPort.DefaultServer:
                case WsusPort.WsusServer:
                    chkIsSecure.Checked = false;
                    break;
                case WsusPort.DefaultServerSsl:
                case WsusPort.WsusServerSsl:
                    chkIsSecure.Checked = true;
                    break;
            }
        }

        private async void OnTestTimeStampClick(object sender, EventArgs e)
        {
            // An invalid URL returns without any message.
            if (!TryValidUri(txtTimestampServer.Text, out Uri validatedUri))
            {
                return;
            }

            bool trusted;
            // The wait cursor covers only the server check, so it is restored before the result
            // dialog opens.
            using (new WaitCursor(this))
            {
                trusted = await IsValidTimestampServerAsync(validatedUri).ConfigureAwait(true);
            }
            
            // Both templates take the URI as their single argument. Success uses the shield icon
            // and the settings caption; failure uses the error icon and title.
            var messageText = trusted ? Resources.ValidTimestampServer_1 : Resources.UnableToVerifyTimestampServer_1;
            var caption = trusted ? Resources.SettingsCaption : Resources.ErrorTitle;
            var caticon = trusted ? TaskDialogIcon.Shield : TaskDialogIcon.Error;

            TaskDialog.ShowStandardButtons(ParentForm, caption, string.Format(CultureInfo.CurrentCulture, messageText, validatedUri), string.Empty, 
                buttons: new[] { TaskDialogButtons.Ok }, icon: caticon);
        }

        /// <summary>
        /// Raises the <see cref="SettingsGeneral.WsusConnectionChanged"/> event.
        /// </summary>
        /// <param name="isConnected">A flag indicating whether the WSUS connection was successfully established.</param>
        private void OnWsusConnectionChanged(bool isConnected)
        {
            WsusConnectionChanged?.Invoke(this, new WsusConnectionChangedEventArgs(isConnected));
        }

        /// <summary>
        /// Populates the certificate.
        /// </summary>
        /// <param name="wsusConnection"></param>
        private void PopulateCertificate(IWsusConnection wsusConnection)
        {
            // Without a connection, the panel shows the could-not-contact text and both Export and
            // View are disabled.
            if (wsusConnection == null)
            {
                certificateInformation.ShowCertificateError(Resources.CouldNotContact);
                btnExportCertificate.Enabled = false;
                certificateInformation.ViewButtonEnabled = false;
                return;
            }

            // The certificate is disposed when this block ends, so it is used only inside it. Null
            // means the server has none, and the connection's certificate message is shown
            // instead.
            using (var serverCertificate = wsusConnection.SigningCertificate())
            {
                bool certificateExists = serverCertificate != null;

                if (certificateExists)
                {
                    certificateInformation.FillCertificateDetails(serverCertificate, wsusConnection);
                }
                else
                {
                    certificateInformation.ShowCertificateError(wsusConnection.CertificateMessage);
                }

                // Export and View are usable only when a certificate exists.
                btnExportCertificate.Enabled = certificateExists;
                certificateInformation.ViewButtonEnabled = certificateExists;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.UserControl.Load"></see> event.
        /// </summary>
        /// <param name="sender"><see cref="object"/> instance containing the event data.</param>
        /// <param name="e">An <see cref="EventArgs"/> instance containing the event data.</param>
        private async void SettingsGeneralLoad(object sender, EventArgs e)
        {
            // Fixing the maximum to the designed size stops the layout from stretching the
            // certificate panel.
            certificateInformation.MaximumSize = certificateInformation.Size;
            // Filling the controls, including the first connection attempt, happens on load rather
            // than in the constructor.
            await PopulateAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Raised when [wait for wsus connection .
        /// </summary>
        private void SettingsGeneralWaitForWsusConnectionCompleted(object sender, EventArgs e)
        {
            // The raisers in this class pass EventArgs.Empty, so this check holds for them.
            Argument.NotNull(e, "e");
            ToggleEnableControlsDuringConnectionWait(true);
        }

        /// <summary>
        /// Raised when [wait for wsus connection .
        /// </summary>
        private void SettingsGeneralWaitForWsusConnectionStart(object sender, EventArgs e)
        {
            Argument.NotNull(e, "e");
            ToggleEnableControlsDuringConnectionWait(false);
        }

        /// <summary>
        /// Displays an error dialog with the appropriate message attached.
        /// </summary>
        /// <param name="isCreateViaImport">if set to <see langword="true" /> [is create via import].</param>
        /// <param name="details">The details.</param>
        private void ShowErrorDialog(bool isCreateViaImport, string details)
        {
            // The chosen template gets details as its one argument; an empty details string still
            // yields the template text.
            var stringFormat = isCreateViaImport ? Resources.CertificateImportError_1 : Resources.CertificateCreateError_1;
            var fullMessage = string.Format(CultureInfo.CurrentCulture, stringFormat, details);
            Logging.WriteLog(fullMessage);
            TaskDialog.ShowOkWarning(this, Resources.ErrorTitle, fullMessage, string.Empty);
        }

        /// <summary>
        /// Shows the WSUS connection results in dialog.
        /// </summary>
        /// <param name="wsusConnection">The wsus connection.</param>
        private void ShowWsusConnectionResultsInDialog(IWsusConnection wsusConnection)
        {
            var resultsString = new StringBuilder(Resources.ConnectionSuccessful);
            var hasCertificateError = wsusConnection.CertificateMessage;
            var isEmptyCertificateMessage = string.IsNullOrEmpty(hasCertificateError);

            // A clean connection shows only the success text, in an informational dialog.
            if (isEmptyCertificateMessage && wsusConnection.VersionMismatch == false)
            {
                TaskDialog.ShowOkInformational(ParentForm, Resources.SettingsCaption, resultsString.ToString());
                return;
            }

            // Otherwise each problem goes on its own line after the success text. With a
            // certificate message "M" and a version mismatch, the error dialog reads the success
            // text, then "M", then the mismatch text.
            if (!isEmptyCertificateMessage)
            {
                resultsString.AppendLine();
                resultsString.Append(hasCertificateError);
            }

            if (wsusConnection.VersionMismatch)
            {
                resultsString.AppendLine();
                resultsString.Append(Resources.ClientServerVersionMismatch);
            }

            var errorMessage = resultsString.ToString();
            Logging.WriteLog(errorMessage);
            TaskDialog.ShowOkError(ParentForm, errorMessage);

        }

        /// <summary>
        /// Shared by load and the certificate buttons. It raises Start, connects, refreshes the
        /// certificate panel, raises Completed and only then, when asked, shows the failure dialog,
        /// so that dialog appears with the controls enabled again.
        /// </summary>
        private async Task<IWsusConnection> TestWsusConnectionAsync(bool notifyResults)
        {
            OnWaitForWsusConnectionStart();
            IWsusConnection wsusConnection = await ConnectToWsusAsync(txtWSUSServer.Text, GetPortNumber(), chkIsSecure.Checked).ConfigureAwait(true);
            var result = wsusConnection != null;

            // Refreshed before the completed event, whether or not the connection succeeded.
            PopulateCertificate(wsusConnection);

            OnWaitForWsusConnectionCompleted();

            if (result)
            {
                return wsusConnection;
            }

            if (notifyResults)
            {
                TaskDialog.ShowOkError(ParentForm, Resources.CouldNotContact);
            }

            return null;
        }

        /// <summary>
        /// Toggles the enable controls during connection wait.
        /// </summary>
        /// <param name="enabled">
        /// if set to <see langword="true" /> [enabled].
        /// </param>
        private void ToggleEnableControlsDuringConnectionWait(bool enabled)
        {
            // Works on whole groups, so the server fields, the test button and the certificate
            // buttons all follow one flag.
            layoutGroupWsusServer.Enabled = enabled;
            layoutGroupCertificateButtons.Enabled = enabled;
            certificateInformation.ViewButtonEnabled = enabled;
        }

        /// <summary>
        /// Tries to create the base directory.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        /// <returns><see langword="true" /> on success.</returns>
        private static bool TryCreateFolder(string folderPath)
        {
            try
            {
                // CreateDirectory also creates missing parent folders and succeeds if the folder
                // already exists; only I/O and access errors are turned into false.
                Directory.CreateDirectory(folderPath);
            }
            catch (IOException ex)
            {
                SYVIRIO.Controllers.Logging.WriteLog(ex);
                return false;
            }
            catch (UnauthorizedAccessException ex)
            {
                Logging.WriteLog(ex.Message);
                return false;
            }

            return true;
        }

        private static bool TryValidUri(string candidate, out Uri validatedUri)
        {
            // The out value is null on every false result that returns before parsing.
            validatedUri = null;

            if (string.IsNullOrWhiteSpace(candidate))
            {
                return false;
            }

            // The trimmed text must be an absolute URI, so a bare host name with no scheme fails.
            return Uri.TryCreate(candidate.Trim(), UriKind.Absolute, out validatedUri);
        }

        private void TxtTimestampServerTextChanged(object sender, EventArgs e)
        {
            // Runs on every edit, so the test button tracks whether the current text is a usable
            // URL.
            btnTestTimeStamp.Enabled = TryValidUri(txtTimestampServer.Text, out _);
        }

        /// <summary>
        /// Open dialog to warn user, if a SSL Certificate already exist.
        /// </summary>
        /// <param name="wsusConnection"></param>
        /// <returns><see langword="true" /> if user accepts to create or import a certificate; otherwise <see langword="False" />.</returns>
        private bool WarnUser(IWsusConnection wsusConnection)
        {
            // With no existing certificate the user is not asked. Otherwise the create or import
            // goes on only if the user presses OK in the replace warning.
            return !wsusConnection.CertificateExists() || TaskDialog.ShowOkCancelWarning(this, Resources.WarningTitle, Resources.WarnReplaceCertificate) == ButtonId.Ok;
        }
    }
}
