using System;

namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// Provides data for the <see cref="MSTaskDialog.Tick"/> event.
    /// </summary>
    public sealed class TaskDialogTickEventArgs : EventArgs
    {
        private readonly int _ticks;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogTickEventArgs"/> class
        /// with the specified timer ticks.
        /// </summary>
        /// <param name="ticks">
        /// The time that passed since the task dialog timer was created.
        /// </param>
        public TaskDialogTickEventArgs(int ticks)
        {
            // Stored as given with no range check, so zero or a negative value reaches handlers
            // unchanged; the value is read-only afterwards.
            _ticks = ticks;
        }

        /// <summary>
        /// Gets the timer ticks (in milliseconds) that passed since the task dialog
        /// timer is created.
        /// </summary>
        public int Ticks
        {
            get
            {
                return _ticks;
            }
        }
    }
}
