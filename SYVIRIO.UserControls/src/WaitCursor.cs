using System;
using System.Windows.Forms;

namespace SYVIRIO.UserControls
{
    /// <summary>
    /// Represents an object that temporarily changes the application cursor to the standard wait cursor while
    /// the operation executes.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Control _control;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitCursor"/> class.
        /// </summary>
        /// <param name="control">
        /// A <see cref="Control"/> class that provides a cursor to set the <see cref="Control.Cursor"/> property.
        /// </param>
        /// <summary>
        /// Shows the wait cursor for the whole application until disposed.
        /// </summary>
        public WaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public WaitCursor(Control control)
        {
            // Null is rejected here, so _control is always set after construction.
            _control = control ?? throw new ArgumentNullException(nameof(control));

            // Sets the control's own cursor rather than Cursor.Current, so only this control shows
            // the wait cursor.
            _control.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Changes the cursor back to the default cursor.
        /// </summary>
        public void Dispose()
        {
            // Resets to Cursors.Default rather than the cursor in use before, so an earlier custom
            // cursor is not restored; repeated calls set it again.
            if (null != _control)
                _control.Cursor = Cursors.Default;
            else
                Cursor.Current = Cursors.Default;
        }
    }
}
