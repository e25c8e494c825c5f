using System;

namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// Single bits combine into the All and composite masks; test with HasFlag or a bitwise AND.
    /// </summary>
    [Flags]
    public enum GroupTypes
    {
        None = 0,
        Package = (1 << 0),
        WsusPublication = (1 << 1),
        PackageComposite = (1 << 2),
        WsusComposite = (1 << 3),

        /// <summary>
        /// The composite of published updates, as the deployment views name it.
        /// </summary>
        DeploymentComposite = WsusComposite,

        /// <summary>
        /// The names that the catalog view (View) and the published updates' view (Wsus) use.
        /// </summary>
        ViewFilter = Package,
        ViewComposite = PackageComposite,
        WsusFilter = WsusPublication,

        /// <summary>
        /// Equals 5: Package (1) plus PackageComposite (4).
        /// </summary>
        AllPackage = Package | PackageComposite,

        AllWsus = WsusPublication | WsusComposite,

        AllComposite = PackageComposite | WsusComposite,

        /// <summary>
        /// Equals 15, every defined bit; a new group type must also be added here.
        /// </summary>
        All = Package | WsusPublication | PackageComposite | WsusComposite,

        // The names that the later builds give these kinds (041 converts the old filters to them).
        Installer = Package,
        Software = WsusPublication,
        WsusSubscription = WsusPublication,
        InstallerComposite = PackageComposite,
        SatelliteComposite = WsusComposite,
        InstallerBase = AllPackage,
        SoftwareBase = AllWsus,
        Composite = AllComposite,
        Multiple = AllComposite
    }
}
