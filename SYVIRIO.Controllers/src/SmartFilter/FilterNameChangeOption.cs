namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// ChangedCaseOnly lets a rename that only changes letter case be handled apart from a real
    /// rename.
    /// </summary>
    public enum FilterNameChangeOption
    {
        NoChange, SignificantNameChange, ChangedCaseOnly,

        // The names that 043's filter dialogs use: a new name may overwrite another filter; a
        // change of case alone is a pure rename, with no copy offered.
        EditorOverwritesFilter = SignificantNameChange, Rename = ChangedCaseOnly
    };

    /// <summary>
    /// A filter name is looked up together with its usage, so the same name can exist once for each
    /// usage.
    /// </summary>
    public enum FilterUsage { Catalog, Published, Reports, Both, Publication = Published };
}
