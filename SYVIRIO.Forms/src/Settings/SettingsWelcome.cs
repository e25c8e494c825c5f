using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using SYVIRIO.Controllers;
using DevExpress.XtraEditors;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.STControls;
using SYVIRIO.Branding;

namespace SYVIRIO.Forms.Settings
{
    /// <summary>
    /// A SettingsWelcome page that provides the user a high-level overview of all setup steps to be performed at installation time.
    /// </summary>
    public sealed partial class SettingsWelcome : SettingsPageBase
    {
        /// <summary>
        /// Initialize with default settings.
        /// </summary>
        public SettingsWelcome()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set resources for strings and images.
        /// </summary>
        protected override void SetResources()
        {
            // Each resource string takes the branded product name as its single placeholder. A
            // template without {0} shows as written; an extra placeholder throws FormatException.
            lblWelcomeToProduct.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.WelcomeToProduct_1, Branded.FullProductDisplayName);
            lblManageThirdPartyUpdates.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ManageThirdPartyUpdates_1, Branded.FullProductDisplayName);
            lblStepThroughWizard.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.StepThroughWizard_1, Branded.FullProductDisplayName);
        }

       private void LnkMoreInformationUrlOpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            try
            {
                // Process.Start with a URL opens it through the shell's default browser. A
                // Win32Exception is thrown when no handler is registered or the launch fails.
                Process.Start(@"http://msdn.microsoft.com/en-us/library/bb902470(v=vs.85).aspx");
            }
            catch (Win32Exception ex)
            {
                // Only the message is logged and the user sees nothing, so a failed link never
                // interrupts the wizard.
                Logging.WriteLog(ex.Message);
            }
        }        
    }
}
