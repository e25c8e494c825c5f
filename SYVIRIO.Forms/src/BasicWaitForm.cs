using System.Drawing;
using System.Windows.Forms;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// A small window that tells the user to wait while a dialog works, shown over its owner until
    /// <see cref="CloseForm"/>. One at a time.
    /// </summary>
    public static class BasicWaitForm
    {
        private static Form _form;

        public static void ShowForm(IWin32Window owner, string caption, string description)
        {
            CloseForm();

            _form = new Form
            {
                Text = caption,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
                ControlBox = false,
                ShowInTaskbar = false,
                ClientSize = new Size(320, 60)
            };
            _form.Controls.Add(new Label { Text = description, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            _form.Show(owner);
            _form.Refresh();
        }

        public static void CloseForm()
        {
            _form?.Close();
            _form?.Dispose();
            _form = null;
        }
    }
}
