namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// How a task dialog was closed.
    /// </summary>
    public enum TaskDialogResult
    {
        None,
        Ok,
        Yes,
        No,
        Cancel,
        Retry,
        Close,
        CustomButtonClicked,
    }
}
