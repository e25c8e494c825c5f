namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// Where a task dialog shows its expanded details.
    /// </summary>
    public enum TaskDialogExpandedDetailsLocation
    {
        Hide,
        ExpandContent,
        ExpandFooter,
    }
}
