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
        CustomPackageData = 4,

        // The names that 043's catalogs page uses: the product's own catalog, a user's catalog and its custom data.
        Microsoft = Calvavex,
        UserSuppliedCustom = User,
        UserSuppliedCustomData = CustomPackageData
    }
}
