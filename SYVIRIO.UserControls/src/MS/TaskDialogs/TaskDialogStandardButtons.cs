using System;

namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// The common buttons a task dialog shows after its own buttons.
    /// </summary>
    [Flags]
    public enum TaskDialogStandardButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32,
    }
}
