namespace SYVIRIO.UserControls.Dialogs
{
    /// <summary>
    /// Identifies the button a task dialog was closed with. OK is the same button as Ok.
    /// </summary>
    public enum ButtonId
    {
        Ok,
        OK = Ok,
        Cancel,
        Close,
        Continue,
        ContinueEditing,
        ContinueWithoutSaving,
        ContinueWorking,
        Copy,
        Delete,
        Exit,
        Install,
        No,
        Overwrite,
        Rename,
        Retry,
        Save,
        Update,
        Yes,
        Confirm,
        Discard,
        FixLater,
        FixNow,
        Publish,
    }
}
