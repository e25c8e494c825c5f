namespace SYVIRIO.Controllers.Catalog
{
    /// <summary>
    /// Status of catalog.
    /// </summary>
    public enum CatalogStatus
    {
        /// <summary>
        /// Unknown is the default value.
        /// </summary>
        Unknown,
        NotImported,
        UpdateAvailable,
        UpToDate,
        Importing,
        Updating,
        Imported,
        Automatic
    }
}
