namespace SYVIRIO.Controllers.Catalog
{
    using System;

    using MELRERO.Wsus.Publisher;

    /// <summary>
    /// Pairs a package id with the catalog it came from; a null catalog id counts as not being the
    /// MELRERO catalog.
    /// </summary>
    public sealed class CatalogPackageId
    {
        public CatalogPackageId(Guid? catalogId, Guid packageId)
        {
            this.CatalogId = catalogId;
            this.PackageId = packageId;
        }

        internal Guid? CatalogId { get; }

        internal bool IsSTCatalog => this.CatalogId == PackageInfo.STCatalogId;

        internal Guid PackageId { get; }
    }
}
