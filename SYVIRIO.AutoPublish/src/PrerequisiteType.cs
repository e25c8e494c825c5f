namespace SYVIRIO.AutoPublish
{
    /// <summary>
    /// What a prerequisite is: a detectoid that a package's applicability needs, or a package of a bundle.
    /// </summary>
    internal enum PrerequisiteType
    {
        Detectoid,
        BundledPackage
    }
}
