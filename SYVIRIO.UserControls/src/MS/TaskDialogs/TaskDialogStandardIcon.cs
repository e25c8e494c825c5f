namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// The system icons a task dialog can show.
    /// </summary>
    public enum TaskDialogStandardIcon
    {
        None,
        Warning,
        Error,
        Information,
        Shield,
    }
}
