namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// Which file on disk a download replaces.
    /// </summary>
    public enum FileOverwriteBehavior
    {
        ExactVersion,

        PreserveNewerVersion,

        Always,
    }
}
