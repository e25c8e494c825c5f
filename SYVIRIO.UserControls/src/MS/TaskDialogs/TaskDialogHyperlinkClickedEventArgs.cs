using System;

namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// Provides data for the <see cref="TaskDialog.DialogHyperlinkClicked"/> event.
    /// </summary>
    public sealed class TaskDialogHyperlinkClickedEventArgs : EventArgs
    {
        private readonly string _linkText;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogHyperlinkClickedEventArgs"/> class
        /// with the specified link text.
        /// </summary>
        /// <param name="linkText">A link that has been clicked in the task dialog.</param>
        public TaskDialogHyperlinkClickedEventArgs(string linkText)
        {
            // Stored unchanged and never modified afterwards; null is not rejected, so handlers
            // should allow for a null LinkText.
            _linkText = linkText;
        }

        /// <summary>
        /// Gets the link that has been clicked in the task dialog.
        /// </summary>
        public string LinkText
        {
            get
            {
                return _linkText;
            }
        }
    }
}
