namespace SYVIRIO.Controllers.Catalog
{
    /// <summary>
    /// The values are explicit and must not be renumbered.
    /// </summary>
    public enum CatalogType
    {
        Unknown = 0,
        Calvavex = 1,
        Standard = 2,
        User = 3,
        CustomPackageData = 4
    }
}
