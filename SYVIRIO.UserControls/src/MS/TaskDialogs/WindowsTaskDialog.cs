// Stand-in for the operating system's task dialog, which the copied task-dialog code drives: the
// dialog library itself is outside code, so this shows a plain Windows Forms dialog instead.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYVIRIO.UserControls.MS.Common;

namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// A modal dialog with an icon, an instruction, a text, the added buttons and the standard
    /// buttons. Show returns when a button closes it or, if it is cancelable, when it is dismissed.
    /// </summary>
    public sealed class WindowsTaskDialog : IDisposable
    {
        /// <summary>
        /// Builds a fresh Windows Forms dialog from the properties each time Show runs, and reports
        /// which button closed it. Show resets the result, builds the form through BuildForm and
        /// shows it modally. The click handlers and the FormClosing handler write _result, which
        /// Show returns once the form is disposed. Close lets an added button end the dialog with
        /// CustomButtonClicked. _form is set only while Show runs, so at other times Close and
        /// Dispose touch no form.
        /// </summary>
        private Form _form;
        private TaskDialogResult _result;

        public IntPtr OwnerWindowHandle { get; set; }
        public bool DetailsExpanded { get; set; }
        public bool Cancelable { get; set; }
        public TaskDialogStandardIcon Icon { get; set; }
        public string Caption { get; set; }
        public string InstructionText { get; set; }
        public string Text { get; set; }
        public TaskDialogExpandedDetailsLocation ExpansionMode { get; set; }
        public TaskDialogStandardButtons StandardButtons { get; set; }
        public Collection<DialogControl> Controls { get; } = new Collection<DialogControl>();

        public TaskDialogResult Show()
        {
            // The reset lets FormClosing tell a close by a button, which has already set a result,
            // from a dismissal, where the result is still None.
            _result = TaskDialogResult.None;
            using (_form = BuildForm())
            {
                // A zero handle, or one that Control.FromHandle cannot match to a Windows Forms
                // control, gives a null owner, and the dialog is then shown without one.
                IWin32Window owner = OwnerWindowHandle == IntPtr.Zero ? null : Control.FromHandle(OwnerWindowHandle);
                _form.ShowDialog(owner);
            }
            _form = null;
            return _result;
        }

        /// <summary>Closes the dialog as closed by one of its own buttons.</summary>
        public void Close()
        {
            // The result is set before closing so that FormClosing finds it set and lets the form
            // close, even when the dialog is not cancelable.
            _result = TaskDialogResult.CustomButtonClicked;
            _form?.Close();
        }

        public void Dispose() => _form?.Dispose();

        private Form BuildForm()
        {
            // ControlBox follows Cancelable, so a dialog that cannot be cancelled has no close box
            // in its title bar.
            var form = new Form
            {
                Text = Caption ?? string.Empty,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ControlBox = Cancelable,
                Padding = new Padding(10),
            };
            var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
            // None and any value without a case here give no picture, but the texts still go in
            // column 1.
            Icon icon = Icon == TaskDialogStandardIcon.Error ? SystemIcons.Error
                : Icon == TaskDialogStandardIcon.Warning ? SystemIcons.Warning
                : Icon == TaskDialogStandardIcon.Information ? SystemIcons.Information
                : Icon == TaskDialogStandardIcon.Shield ? SystemIcons.Shield : null;
            if (icon != null)
            {
                layout.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Size = icon.Size }, 0, 0);
            }
            // Labels are capped at 400 pixels inside a 420-pixel panel, so long text wraps instead
            // of widening the auto-sized form.
            var texts = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, MaximumSize = new Size(420, 0) };
            if (!string.IsNullOrEmpty(InstructionText))
            {
                texts.Controls.Add(new Label { AutoSize = true, MaximumSize = new Size(400, 0), Text = InstructionText, Font = new Font(Control.DefaultFont, FontStyle.Bold) });
            }
            if (!string.IsNullOrEmpty(Text))
            {
                texts.Controls.Add(new Label { AutoSize = true, MaximumSize = new Size(400, 0), Text = Text });
            }
            layout.Controls.Add(texts, 1, 0);
            var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            layout.Controls.Add(buttons, 0, 1);
            layout.SetColumnSpan(buttons, 2);

            // With right-to-left flow the first button added sits furthest right, so Yes | No (6)
            // reads Yes, No from left to right.
            foreach (TaskDialogStandardButtons standard in new[] { TaskDialogStandardButtons.Close, TaskDialogStandardButtons.Cancel, TaskDialogStandardButtons.Retry, TaskDialogStandardButtons.No, TaskDialogStandardButtons.Yes, TaskDialogStandardButtons.Ok }
                .Where(b => (StandardButtons & b) != 0))
            {
                // Each flag's name matches a TaskDialogResult member, so Retry (16) parses to
                // TaskDialogResult.Retry.
                var result = (TaskDialogResult)Enum.Parse(typeof(TaskDialogResult), standard.ToString());
                var button = new Button { Text = standard == TaskDialogStandardButtons.Ok ? "OK" : standard.ToString(), AutoSize = true };
                button.Click += (s, e) =>
                {
                    _result = result;
                    form.Close();
                };
                buttons.Controls.Add(button);
                // Esc clicks the CancelButton, and its click handler sets the Cancel result.
                if (standard == TaskDialogStandardButtons.Cancel) form.CancelButton = button;
            }

            // Reversing the collection makes the added buttons appear in collection order, to the
            // left of the standard buttons.
            foreach (TaskDialogButtonBase control in Controls.OfType<TaskDialogButtonBase>().Reverse())
            {
                TaskDialogButtonBase dialogButton = control;
                var button = new Button { Text = control.ToString(), Name = control.Name, AutoSize = true };
                // The click goes only to the button's own OnClick; nothing here sets _result or
                // closes the form.
                button.Click += (s, e) => dialogButton.OnClick();
                buttons.Controls.Add(button);
                // If several buttons are Default, the first in the collection is set last and
                // becomes the AcceptButton.
                if (dialogButton.Default) form.AcceptButton = button;
            }

            form.Controls.Add(layout);
            form.FormClosing += (s, e) =>
            {
                // Only a button closes a dialog that cannot be cancelled.
                if (_result == TaskDialogResult.None)
                {
                    // Only a user dismissal, such as the close box or Alt+F4, is refused. Closes
                    // for other reasons, such as the application exiting, go through and count as
                    // Cancel.
                    e.Cancel = !Cancelable && e.CloseReason == CloseReason.UserClosing;
                    if (!e.Cancel) _result = TaskDialogResult.Cancel;
                }
            };
            return form;
        }
    }
}
