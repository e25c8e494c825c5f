namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// The kind of a catalog file, named by the catalog's type attribute; it decides how the file's version is read.
    /// </summary>
    public enum FileType
    {
        Unspecified,

        Unknown,

        Binary,

        CompressedXml,

        Dmg,

        SignedPackage,

        TarDeb,

        TarRpm,

        VendorPatch,

        VersionedContainer,

        WindowsInstaller,

        BinData,

        PatchBinary,
    }
}
