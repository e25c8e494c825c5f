using System.ComponentModel;

namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// Provides data for the <see cref="MSTaskDialog.Closing"/> event.
    /// </summary>
    public sealed class TaskDialogClosingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Both fields keep their defaults (null and the enum's zero value) until the raiser or a
        /// handler sets them; nothing here validates them.
        /// </summary>
        private string _customButton;
        private TaskDialogResult _taskDialogResult;

        /// <summary>
        /// Gets or sets the text that represents a custom button in the task dialog.
        /// </summary>
        public string CustomButton
        {
            get => _customButton;
            set => _customButton = value;
        }

        /// <summary>
        /// Gets or sets a predefined system button that closes the task dialog.
        /// </summary>
        public TaskDialogResult TaskDialogResult
        {
            get => _taskDialogResult;
            set => _taskDialogResult = value;
        }
    }
}
