// Stand-in for the management console's SmsCustomDialog (Microsoft.ConfigurationManagement.AdminConsole): the
// console's base for the dialogs that extensions open, here a plain Windows Forms dialog.
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;

namespace Microsoft.ConfigurationManagement.AdminConsole
{
    public class SmsCustomDialog : Form
    {
        public SmsCustomDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        private ConnectionManagerBase _connectionManager;

        /// <summary>
        /// The console's connection to the site server, handed in by the console that opens the dialog; a dialog that
        /// an extension opens itself has none (InvalidOperationException, which the settings dialog's look-up catches).
        /// </summary>
        public ConnectionManagerBase ConnectionManager
        {
            get => _connectionManager ?? throw new System.InvalidOperationException("The dialog was not opened by the console.");
            set => _connectionManager = value;
        }

        /// <summary>The window that the console shows the dialog in; here the dialog itself.</summary>
        public Form Form => this;

        /// <summary>Whether the user cancelled the dialog.</summary>
        public bool Canceled => DialogResult == DialogResult.Cancel;
    }
}
