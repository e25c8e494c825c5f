/*
 * Static helpers for the activation screens: they show prompts and error dialogs, open the proxy,
 * license-type and file dialogs, and style status labels, each modal to the given owner window.
 * EditProxySettingsAsync is the one path with shared state: it writes the proxy flag into the
 * caller's SettingsData, saves it through TrySaveSettingsAsync, and only after a successful save
 * (or when the flag is unchanged) stores credentials and reconfigures the proxy. The three Launch
 * methods return the closed form's ChangeLicenseMethod flag rather than its dialog result.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Forms;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using ConfigureProxy = SYVIRIO.Forms.ConfigureProxy;
using STMessage = SYVIRIO.Activation.Properties.Resources;
//// ReSharper disable LocalizableElement

namespace SYVIRIO.Activation
{
    /// <summary>
    /// Provides static logic that can be applied to the view.
    /// </summary>
    internal static partial class ActivationPresenter
    {
        /// <summary>
        /// True only when the question dialog returns Yes; any other button or closing the dialog
        /// counts as declining.
        /// </summary>
        internal static bool ContinueChangeActivationPrompt(IWin32Window owner)
        {
            return TaskDialog.ShowActionCancelQuestion(
                owner,
                string.Format(
                    CultureInfo.CurrentCulture,
                    STMessage.ChangeActivationTypeWarning_1,
                    Environment.NewLine),
                STMessage.ChangeActivationTypeTitle,
                TaskDialogButtons.Continue) == DialogResult.Yes;
        }

        internal static async Task<bool> EditProxySettingsAsync(
            IWin32Window owner,
            SettingsData settingsData,
            CancellationToken cancellationToken = default)
        {
            using (ConfigureProxy form = new ConfigureProxy(settingsData.UseProxy))
            {
                // Cancelling leaves settingsData, stored credentials and proxy configuration
                // untouched.
                if (DialogResult.OK != form.ShowDialog(owner))
                {
                    return false;
                }

                // Settings are written only when the flag actually changed, so editing credentials
                // alone causes no save.
                if (settingsData.UseProxy != form.UseProxy)
                {
                    settingsData.UseProxy = form.UseProxy;
                    // ConfigureAwait(true) resumes on the UI thread, which the error dialog and
                    // the later reads of the form need. On a failed save the new flag stays in
                    // settingsData, but credentials are not saved and the proxy is not
                    // reconfigured.
                    if (!await TrySaveSettingsAsync(owner, settingsData, cancellationToken).ConfigureAwait(true))
                    {
                        return false;
                    }
                }

                //// Explicit credential save regardless of settings.
                ProxyCredentialController.Save(form.Credential);
                // Reached both after a successful save and when the flag was unchanged, so true
                // means the proxy was reconfigured.
                ProxyConfiguration.Configure(settingsData);
                return true;
            }
        }

        internal static void ExportKeys(IWin32Window owner, STLicenseActivationGrid grid)
        {
            STGridView.ExportCsv(
                owner,
                grid.MainGridView,
                GridExportType.KeyInformation,
                STMessage.ExportKeyInformation);
        }

        internal static string GetHtmlFormattedActivationAssistanceString()
        {
            // The support URL appears twice, as href and as visible text: with message M and URL U
            // the result is "M <href=U>U</href><br>". Only the inner message uses the current
            // culture.
            return string.Format(CultureInfo.InvariantCulture,
                "{0} <href={1}>{1}</href><br>",
                string.Format(CultureInfo.CurrentCulture, STMessage.ActivationAssistance_1, Branded.ProductBrand),
                Branded.TechSupportUrl);
        }

        internal static void LaunchSupportUri(IWin32Window owner)
        {
            try
            {
                Process.Start(Branded.TechSupportUrl.ToString());
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // Only Win32Exception is caught, logged and reported; any other exception from
                // Process.Start propagates.
                e.WriteLog();
                TaskDialog.ShowOkError(owner, STMessage.ErrorCantOpenLink);
            }
        }

        internal static bool LaunchLeaForm(IWin32Window owner)
        {
            using (LeaActivationForm frm = new LeaActivationForm())
            {
                // The dialog result is ignored; the ChangeLicenseMethod flag is read before
                // disposal and returned, as in the two methods below.
                frm.ShowDialog(owner);
                return frm.ChangeLicenseMethod;
            }
        }

        internal static bool LaunchSTForm(IWin32Window owner)
        {
            using (STActivationForm frm = new STActivationForm())
            {
                frm.ShowDialog(owner);
                return frm.ChangeLicenseMethod;
            }
        }

        internal static bool LaunchTrialForm(IWin32Window owner)
        {
            using (STTrialForm frm = new STTrialForm())
            {
                frm.ShowDialog(owner);
                return frm.ChangeLicenseMethod;
            }
        }

        internal static string PromptUserForXmlFile(string initialFileName)
        {
            // An empty description with the *.xml pattern; the index 0 below selects this single
            // filter.
            var filter = FileDialogExtensions.GetFilterItem(string.Empty, "*.xml");
            var title = STMessage.OpenLicenseInfo;
            return FileDialogExtensions.OpenFile(
                true,
                filter,
                0,
                title,
                Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                initialFileName);
        }

        internal static void SetStatus(STLabel control, string text, DevExpress.Utils.Svg.SvgImage defaultImage, Operation operation)
        {
            // Null or empty text becomes a single space so the label is never set to empty; the
            // tooltip still gets the raw text.
            control.Text = string.IsNullOrEmpty(text) ? " " : text;
            control.ToolTip = text;

            // Only the default branch uses defaultImage; the three activation outcomes get error,
            // affirmation or warning styles.
            switch (operation)
            {
                case Operation.ActivateFailedKey:
                    control.ApplyErrorStyle();
                    break;
                case Operation.ActivateSuccess:
                    control.ApplyAffirmationStyle();
                    break;
                case Operation.ActivateDuplicateKey:
                    control.ApplyWarningStyle();
                    break;
                default:
                    control.ApplyDefaultStyle(defaultImage);
                    break;
            }

            // Applied after the style branch, so every operation ends with a 32x32 fully colorized
            // image and a font sized to match.
            control.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
            control.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            control.SetFontSizeToAlignWithImage32();
        }

        internal static void ShowDatabaseNotAvailableMessage(IWin32Window owner)
        {
            TaskDialog.ShowOkError(owner, STMessage.ActivationRequiresDatabase);
        }

        /// <summary>
        /// A recoverable failure to save is logged and reported, and gives false.
        /// </summary>
        private static async Task<bool> TrySaveSettingsAsync(IWin32Window owner, SettingsData settingsData, CancellationToken cancellationToken)
        {
            try
            {
                await settingsData.SaveAsync(cancellationToken).ConfigureAwait(true);
                return true;
            }
            catch (Exception ex) when (ex.IsRecoverable())
            {
                // Exceptions for which IsRecoverable is false are not caught and reach the caller.
                ex.WriteLog();
                ShowDatabaseNotAvailableMessage(owner);
                return false;
            }
        }
    }
}
