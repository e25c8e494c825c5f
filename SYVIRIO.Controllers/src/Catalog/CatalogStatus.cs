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
        Automatic,

        // The names that 043's catalogs page uses.
        ImportInProgress = Importing,
        UpdateInProgress = Updating,
        UpdateCatalogExists = Automatic
    }
}
