namespace SYVIRIO.UserControls.Dialogs
{
    /// <summary>
    /// The icon a task dialog shows; TaskDialog maps each onto the dialog's standard icons.
    /// </summary>
    public enum TaskDialogIcon
    {
        None,
        Error,
        Warning,
        Exclamation,
        Information,
        Question,
        Shield,
        SecurityWarning,
    }
}
