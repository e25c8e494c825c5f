namespace SYVIRIO.Controllers
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;

    using Branding;

    /// <summary>
    ///     Static class for describing the product.
    /// </summary>
    public static class PluginInfo
    {
        /// <summary>
        /// The installer lookup runs once, on first access to any of these properties, and its
        /// result is cached for the lifetime of the process.
        /// </summary>
        private static readonly Lazy<MsiProductInfo> _productVersion = new Lazy<MsiProductInfo>(FindProductInfo);

        /// <summary>
        ///     Gets the location of the current version's installation directory.
        /// </summary>
        public static string ProductLocation => _productVersion.Value.InstallLocation;

        /// <summary>
        ///     Gets the name of the current version in the format "software name - version number".
        ///     Example:  PUG Plug-in for SCCM 3.5.0
        /// </summary>
        public static string ProductName => _productVersion.Value.Name;

        /// <summary>
        ///     Gets the current version number.
        ///     Example:  3.5.0.988
        /// </summary>
        public static Version ProductVersion => _productVersion.Value.Version;

        /// <summary>
        ///     Gets PUG installation information about the current product version.
        ///     Checks the installer database and returns the found information; missing version, name or
        ///     location values are filled in from the assembly.
        /// </summary>
        /// <returns>An MsiProductInfo instance filled with the found information.</returns>
        private static MsiProductInfo FindProductInfo()
        {
            // If the product is not registered with the installer, an empty info is used and every
            // field is filled from the assembly.
            if (!MsiProduct.TryGetProductInfo(Branded.ProductUpgradeCode, out MsiProductInfo info))
            {
                info = new MsiProductInfo();
            }

            // We need to check FileVersionInfo (from AssemblyInfo) only once
            FileVersionInfo fileVersionInfo = null;
            // The fallback version is built from all four file-version parts, e.g. 3.5.0.988.
            if (info.Version == null)
            {
                fileVersionInfo = FileVersionInfo.GetVersionInfo(typeof(Branded).Assembly.Location);
                info.Version = new Version(fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart,
                    fileVersionInfo.FileBuildPart, fileVersionInfo.FilePrivatePart);
            }

            // ReSharper disable PossibleNullReferenceException
            if (string.IsNullOrEmpty(info.Name))
            {
                // The version-info read is reused when the version fallback has already loaded it.
                fileVersionInfo = fileVersionInfo ??
                                  FileVersionInfo.GetVersionInfo(typeof(Branded).Assembly.Location);
                info.Name = fileVersionInfo.ProductName;
            }

            // ReSharper restore PossibleNullReferenceException
            if (string.IsNullOrEmpty(info.InstallLocation))
            {
                // A missing install location falls back to the folder of the running assembly.
                info.InstallLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

            return info;
        }
    }
}
