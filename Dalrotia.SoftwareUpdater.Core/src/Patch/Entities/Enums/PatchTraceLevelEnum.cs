namespace Dalrotia.SoftwareUpdater.Patch.Entities.Enums
{
    /// <summary>Trace level handed to the patch engines as an int; all bits set traces everything
    /// (SourceLevels.All for the managed engines).</summary>
    public enum PatchTraceLevelEnum
    {
        enumAll = -1,
        All = enumAll
    }
}
