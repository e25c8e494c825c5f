using System.Windows.Forms;
using MELRERO.Core.Security;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Asks for the password of a certificate file that the settings dialog imports.
    /// </summary>
    public sealed class PasswordDialog : Form
    {
        private readonly STPasswordBox _passwordBox;

        public PasswordDialog()
        {
            Text = Resources.ImportCertificateTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // The chained assignment sets all three to false.
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 96);

            var label = new Label { Text = Resources.Password, Location = new System.Drawing.Point(12, 15), AutoSize = true };
            _passwordBox = new STPasswordBox { Location = new System.Drawing.Point(100, 12), Width = 208 };
            // A button with a DialogResult closes the dialog with that result without a click
            // handler.
            var ok = new Button { Text = Resources.OK, DialogResult = DialogResult.OK, Location = new System.Drawing.Point(152, 60) };
            var cancel = new Button { Text = Resources.Cancel, DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(233, 60) };
            Controls.AddRange(new Control[] { label, _passwordBox, ok, cancel });
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The password as typed.</summary>
        public SecureData Password => _passwordBox.SecurePassword.ToSecureData();
    }
}
