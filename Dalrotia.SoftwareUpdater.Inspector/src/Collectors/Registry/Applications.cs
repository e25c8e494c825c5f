/*
 * Holds a user name and a list of product records, and can refill that list from the installed
 * programs reported by InstalledApplication. GetControlPanelApplications turns each reported entry
 * into a new Product, stores the result in RegistryKeyEntries and returns that same list. When
 * nothing is reported, it returns null and leaves the stored list unchanged.
 */
using System.Collections.Generic;
using System.Linq;

using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.Registry
{
    public class Applications
    {
        /// <summary>
        /// Starts with an empty user and an empty list, so RegistryKeyEntries is never null after
        /// this constructor.
        /// </summary>
        public Applications()
            : this(string.Empty, new HashSet<Product>())
        { }

        public Applications(string user, IEnumerable<Product> keys)
        {
            this.User = user;
            // ToList builds a new list, so later changes to it do not touch the caller's sequence;
            // a null keys argument throws here.
            this.RegistryKeyEntries = keys.ToList();
        }

        public string User { get; set; }

        public List<Product> RegistryKeyEntries { get; set; }

        public List<Product> GetControlPanelApplications()
        {
            var installedApplication = new InstalledApplication(string.Empty);
            var applications = installedApplication.GetInstalledPrograms(true);
            // An empty result falls through to return null instead of replacing the current
            // entries with an empty list.
            if (applications.Count != 0)
            {
                // Copies each field across, but both Version and LatestProductVersion take
                // DisplayVersion. ProgramName takes DisplayName, and ProductUninstallHive takes
                // UninstallHive. Assigning the property means any earlier list, including one
                // given to the constructor, is dropped.
                RegistryKeyEntries = applications.Select(entry => new Product
                {
                    DisplayName = entry.DisplayName,
                    DisplayVersion = entry.DisplayVersion,
                    LatestProductVersion = entry.DisplayVersion,
                    ProgramName = entry.DisplayName,
                    KeyPath = entry.KeyPath,
                    EInstallerType = entry.EInstallerType,
                    DefaultValue = entry.DefaultValue,
                    InstallLocation = entry.InstallLocation,
                    InstallPath = entry.InstallPath,
                    UninstallString = entry.UninstallString,
                    HasQuietUninstall = entry.HasQuietUninstall,
                    Publisher = entry.Publisher,
                    InstallDate = entry.InstallDate,
                    InstallSource = entry.InstallSource,
                    Language = entry.Language,
                    Version = entry.DisplayVersion,
                    VersionMajor = entry.VersionMajor,
                    VersionMinor = entry.VersionMinor,
                    VersionRevision = entry.VersionRevision,
                    VersionBuild = entry.VersionBuild,
                    SystemComponent = entry.SystemComponent,
                    WindowsInstaller = entry.WindowsInstaller,
                    ReleaseType = entry.ReleaseType,
                    ParentKeyName = entry.ParentKeyName,
                    ProductIcon = entry.ProductIcon,
                    ProductIconBinary = entry.ProductIconBinary,
                    ModifyPath = entry.ModifyPath,
                    ProductArchitecture = entry.ProductArchitecture,
                    ProductUninstallHive = entry.UninstallHive,
                    IsUpdate = entry.IsUpdate,
                    IsSupported = entry.IsSupported,
                    IsOutDated = entry.IsOutDated,
                    CanAutoUpdate = entry.CanAutoUpdate,
                    UserInstallation = entry.UserInstallation,
                    UserInstallationSids = entry.UserInstallationSids
                }).ToList();

                return RegistryKeyEntries;
            }
            // Callers must check for null, because no empty list is returned here.
            return null;
        }
    }
}
