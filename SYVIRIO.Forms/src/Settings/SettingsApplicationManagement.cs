/*
 * Settings page for the application source folder and optional Intune connection details, backed
 * by the SettingsData passed to the constructor. On load, stored values are copied into the
 * controls and the Intune fields are shown or hidden to match the checkbox. UpdateSettings writes
 * the trimmed control values back and reports whether anything differed. ValidateSettingsAsync
 * checks the folder and, when Intune is enabled, runs the same connection test as the Test
 * Connection button. The parameterless constructor leaves _settingsData null, yet the load
 * handler, the browse handler and UpdateSettings all dereference it.
 */
using DevExpress.XtraEditors;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.ApplicationManagement.Intune;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using SYVIRIO.Branding;
using SYVIRIO.Forms.Properties;

namespace SYVIRIO.Forms.Settings
{
    public sealed partial class SettingsApplicationManagement : SettingsPageBase
    {
        /// <summary>
        /// Formatted into the heading that precedes this page's errors in ValidateSettingsAsync.
        /// </summary>
        private readonly string _applicationManagementTabTitle;
        
        private readonly SettingsData _settingsData;

        public SettingsApplicationManagement()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the designer controls exist before the fields
        /// are set.
        /// </summary>
        public SettingsApplicationManagement(SettingsData settingsData, string applicationManagementTabTitle) : this()
        {
            this._settingsData = settingsData;
            this._applicationManagementTabTitle = applicationManagementTabTitle;
        }

        public ChangeTypes UpdateSettings()
        {
            var changeType = ChangeTypes.None;
            var changesMade = false;
            var applicationSourceFolder = this.txtFilePath.Text.Trim();
            var intuneTenantDomain = this.txtTenantDomain.Text.Trim();
            var intuneApplicationId = this.txtApplicationId.Text.Trim();
            // The folder is compared case-insensitively, so "\\srv\Apps" against a stored
            // "\\SRV\apps" counts as unchanged. The tenant domain and application id are compared
            // case-sensitively.
            changesMade |= !string.Equals(applicationSourceFolder, this._settingsData.ApplicationSourceFolder, StringComparison.OrdinalIgnoreCase)
                           || !string.Equals(intuneTenantDomain, this._settingsData.IntuneTenantDomain, StringComparison.Ordinal)
                           || !string.Equals(intuneApplicationId, this._settingsData.IntuneApplicationId, StringComparison.Ordinal)
                           || !Equals(this.chkUseIntune.Checked, this._settingsData.IntuneIsConfigured);
            // The secret is compared only when one is stored, so with none stored a newly entered
            // secret does not set changesMade here.
            if (this._settingsData.IntuneSecret != null)
            {
                // The using block disposes the unprotected copy of the stored secret once the
                // comparison is done.
                using (var existingClientSecret = this._settingsData.IntuneSecret.FromSecureData())
                {
                    changesMade |= SecureStringExtensions.Compare(this.pbClientSecret.SecurePassword, existingClientSecret);
                }
            }

            // Values are written back even when nothing changed. Unchecking Intune clears the
            // domain and id to empty strings and the secret to null.
            this._settingsData.ApplicationSourceFolder = applicationSourceFolder;
            this._settingsData.IntuneTenantDomain = this.chkUseIntune.Checked ? intuneTenantDomain : string.Empty;
            this._settingsData.IntuneApplicationId = this.chkUseIntune.Checked ? intuneApplicationId : string.Empty;
            this._settingsData.IntuneSecret = this.chkUseIntune.Checked ? this.pbClientSecret.SecurePassword.ToSecureData() : null;

            if (changesMade)
            {
                changeType |= ChangeTypes.ApplicationManagementSettingsChange;
            }

            return changeType;
        }

        public async Task ValidateSettingsAsync(StringBuilder errors)
        {
            var sourceTabErrors = new StringBuilder();
            // A blank path skips both checks and is accepted. A non-blank path can fail both
            // checks and so add two lines.
            if (!string.IsNullOrWhiteSpace(this.txtFilePath.Text))
            {
                if (!Directory.Exists(this.txtFilePath.Text.Trim()))
                {
                    sourceTabErrors.AppendLine(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Resources.ApplicationSourceFolderDoesNotExist_1,
                            this.txtFilePath.Text));
                }

                if (!FileAndFolderUtilities.IsValidUncPath(this.txtFilePath.Text))
                {
                    sourceTabErrors.AppendLine(
                        Resources.SharedFolderMustBeUncFormat);
                }
            }

            // Validation reaches the network only when Intune is enabled, and it reports the same
            // message the test button would show.
            if (this.chkUseIntune.Checked)
            {
                var response = await this.TestConnectionAsync().ConfigureAwait(true);
                if (!string.IsNullOrEmpty(response))
                {
                    sourceTabErrors.AppendLine(response);
                }
            }

            // With no problems, errors is left untouched. Otherwise a heading with the tab title,
            // a newline, and the collected lines are appended. A null errors records nothing.
            if (sourceTabErrors.Length == 0)
            {
                return;
            }

            errors?.AppendFormat(
                CultureInfo.CurrentCulture,
                Resources.ErrorTabLabel_1,
                this._applicationManagementTabTitle);
            errors?.AppendLine();
            errors?.AppendLine(sourceTabErrors.ToString());
        }

        protected override void SetResources()
        {
            this.lblIntuneCopyright.Text = Branded.MicrosoftIntuneCopyright;
        }

        /// <summary>
        /// The dialog opens at the stored folder, not the text box contents, and only if that
        /// folder still exists.
        /// </summary>
        private void BtnBrowseClick(object sender, EventArgs e)
        {
            using (var folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.ShowNewFolderButton = true;
                if (!string.IsNullOrWhiteSpace(this._settingsData.ApplicationSourceFolder)
                    && Directory.Exists(this._settingsData.ApplicationSourceFolder))
                {
                    folderBrowserDialog.SelectedPath = this._settingsData.ApplicationSourceFolder;
                }

                if (folderBrowserDialog.ShowDialog(this.Parent) != DialogResult.OK)
                {
                    return;
                }

                var sourceFolder = folderBrowserDialog.SelectedPath.Trim();
                // A local selection such as C:\Apps yields a file URI whose IsUnc is false, so it
                // is converted. This lets the path pass the UNC check in ValidateSettingsAsync.
                var folderUri = new Uri(sourceFolder);
                if (!folderUri.IsUnc)
                {
                    sourceFolder = FileAndFolderUtilities.ConvertToUnc(sourceFolder);
                }

                this.txtFilePath.Text = sourceFolder;
            }
        }

        /// <summary>
        /// This is an async void event handler. ConfigureAwait(true) resumes on the UI thread so
        /// the dialogs can be shown.
        /// </summary>
        private async void BtnTestConnectionClickAsync(object sender, EventArgs e)
        {
            var validationMessage = await this.TestConnectionAsync().ConfigureAwait(true);
            if (!string.IsNullOrEmpty(validationMessage))
            {
                TaskDialog.ShowOkWarning(
                    this,
                    Resources.WarningTitle,
                    validationMessage,
                    string.Empty);
            }
            else
            {
                TaskDialog.ShowOkInformational(
                    this,
                    Resources.ConnectionSuccessTitle,
                    Resources.AzureConnectionSuccess);
            }
        }

        private void ChkUseIntuneCheckedChanged(object sender, EventArgs e)
        {
            this.ToggleIntuneControls(this.chkUseIntune.Checked);
        }

        /// <summary>
        /// Setting Checked to true raises CheckedChanged, which toggles the fields. The final call
        /// covers the unchecked case, where no event fires.
        /// </summary>
        private void SettingsApplicationManagementLoad(object sender, EventArgs e)
        {
            if (this._settingsData.ApplicationSourceFolder != null)
            {
                this.txtFilePath.Text = this._settingsData.ApplicationSourceFolder;
            }

            if (this._settingsData.IntuneIsConfigured)
            {
                this.txtTenantDomain.Text = this._settingsData.IntuneTenantDomain;
                this.txtApplicationId.Text = this._settingsData.IntuneApplicationId;
                // This assumes IntuneSecret is non-null whenever IntuneIsConfigured is true.
                this.pbClientSecret.SetPassword(this._settingsData.IntuneSecret.FromSecureData());
                this.chkUseIntune.Checked = true;
            }

            this.ToggleIntuneControls(this.chkUseIntune.Checked);
        }

        /// <summary>
        /// Returns null or empty on success and a user-facing message otherwise. Field checks run
        /// in order and the first missing one wins. They test untrimmed text, so a whitespace-only
        /// domain or id passes on to the connection attempt.
        /// </summary>
        private async Task<string> TestConnectionAsync()
        {
            if (string.IsNullOrEmpty(this.txtTenantDomain.Text))
            {
                return Resources.TenantIdRequired;
            }

            if (string.IsNullOrEmpty(this.txtApplicationId.Text))
            {
                return Resources.ClientIdRequired;
            }

            if (this.pbClientSecret.IsPasswordEmpty)
            {
                return Resources.SecretRequired;
            }

            // Graph commands must be fetched before connecting. A null result stops the test with
            // its own message.
            var commands = await GraphCommandsUpdater.UpdateCommandsAsync(false).ConfigureAwait(true);
            if (commands == null)
            {
                return Resources.ErrorGettingGraphCommands;
            }

            try
            {
                var connection =
                    AzureConnection.Connect(
                        this.txtApplicationId.Text,
                        this.pbClientSecret.SecurePassword.ToSecureData(),
                        this.txtTenantDomain.Text,
                        commands);

                // A null connection maps to a generic error; otherwise the message from
                // ValidateConnectionAsync is returned as is.
                return connection == null ? Resources.AzureConnectionError : await connection.ValidateConnectionAsync().ConfigureAwait(true);
            }
            catch (AzureConnectionException exception)
            {
                Logging.WriteExceptionAndInnerExceptions(exception);
                return exception.Message;
            }
        }

        private void ToggleIntuneControls(bool visible)
        {
            this.lcTxtTenantDomain.SetVisibility(visible);
            this.lcTxtApplicationId.SetVisibility(visible);
            this.lcPbClientSecret.SetVisibility(visible);
            this.lcBtnTestConnection.SetVisibility(visible);
        }
    }
}
