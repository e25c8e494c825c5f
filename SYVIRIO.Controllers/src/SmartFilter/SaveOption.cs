namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// Specifies the action a user wants to take when a filter with a duplicate name is being saved.
    /// </summary>
    public enum SaveOption
    {
        None, Cancel, Save, Overwrite,

        // The names that 043's filter dialogs use: a new filter is saved as new, an overwrite or
        // rename replaces a filter; Incomplete is a save that stops because the rules are not filled in.
        Canceled = Cancel, SaveAsNew = Save, Replace = Overwrite, Incomplete
    };
}
