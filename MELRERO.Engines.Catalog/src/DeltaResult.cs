namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// What the delta engine found for an update: an error, deltas to download, a full download, or nothing to do.
    /// </summary>
    public enum DeltaResult
    {
        Error,

        DeltaPresent,

        NoUpdateFromDelta,

        VersionUpToDate,
    }
}
