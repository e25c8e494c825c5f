using System.Windows.Forms;
using MELRERO.Core;
using SYVIRIO.Controllers.AutoUpdate;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Shows an upgrade notification: its caption and message, and, where the notification may be hidden, a box to
    /// stop showing it.
    /// </summary>
    internal sealed class UpgradeNotification : STForm
    {
        private readonly CheckBox _chkHide = new CheckBox { Text = "Do not show this notification again", Dock = DockStyle.Bottom };

        public UpgradeNotification(Notification notification)
        {
            Argument.NotNull(notification, nameof(notification));

            Text = notification.Caption;
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            _chkHide.Visible = notification.CanHide;
            Controls.AddRange(new Control[] { new Label { Text = notification.Message, Dock = DockStyle.Fill }, _chkHide, btnOk });
            AcceptButton = btnOk;
        }

        public bool IsHideNotificationChecked => _chkHide.Checked;
    }
}
