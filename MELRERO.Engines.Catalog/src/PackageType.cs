namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// The archive format of a catalog package, named by the package's type attribute.
    /// </summary>
    public enum PackageType
    {
        Cab,
    }
}
