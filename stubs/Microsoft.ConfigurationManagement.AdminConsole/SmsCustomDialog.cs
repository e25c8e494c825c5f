// Stand-in for the management console's SmsCustomDialog (Microsoft.ConfigurationManagement.AdminConsole): the
// console's base for the dialogs that extensions open, here a plain Windows Forms dialog.
using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.AdminConsole
{
    public class SmsCustomDialog : Form
    {
        public SmsCustomDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }
    }
}
