using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Dalrotia.SoftwareUpdater.Core.Guards;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Extensions;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.ConfigurationManager;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.Core.Utils;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.FileSystem
{
    /// <summary>
    /// Collects applications installed in directories C:/Program Files and C:/Program Files (x86)
    /// </summary>
    public sealed class FileSystemApplicationCollector : ProductCollector
    {
        private readonly ExeConfiguration configuration;
        /// <summary>
        /// Fixed paths on drive C; Program Files on another drive is not searched.
        /// </summary>
        private readonly string[] rootFolders = { @"C:\Program Files", @"C:\Program Files (x86)" };

        public FileSystemApplicationCollector(ExeConfiguration configuration)
        {
            this.configuration = configuration;
        }

        /// <summary>
        /// Products is null until Scan runs, so reading these lists before a scan throws.
        /// </summary>
        internal List<Product> InstalledApplications 
            => Products.Where(p => p.Group.HasFlag(ProductsGroup.Installed)).ToList();

        internal List<Product> ManagedProducts 
            => Products.Where(p => p.Group.HasFlag(ProductsGroup.Managed)).ToList();

        internal List<Product> UnsupportedProducts 
            => Products.Where(p => p.Group.HasFlag(ProductsGroup.Unsupported)).ToList();

        /// <summary>
        /// Returns list of installed applications
        /// </summary>
        /// <param name="appTypes">Type of application required</param>
        /// <returns>List of installed application</returns>
        public override IList<Product> Get(EApplicationTypes appTypes)
        {
            // Each use of InstalledApplications builds a new filtered list; an empty result
            // returns null instead of an empty list.
            if (InstalledApplications == null || InstalledApplications.Count == 0)
            {
                return null;
            }

            switch (appTypes)
            {
                case EApplicationTypes.Installed:
                    return InstalledApplications;
            }

            return null;
        }

        /// <summary>
        /// Not used. Data isn't persisted here. Proposal for cache if needed.
        /// </summary>
        /// <returns></returns>
        public override bool Load()
        {
            return false;
        }

        /// <summary>
        /// Not used. Data isn't persisted here. Proposal for cache if needed.
        /// </summary>
        public override void SaveData()
        {
            
        }

        /// <summary>
        /// Scans the system for executables installations and sets the products list that needs
        /// to be managed, the installed ones or the unsupported ones.
        /// </summary>
        /// <param name="licStatus"></param>
        public override void Scan(SwuLicenseStatus licStatus)
        {
            // With no configuration the scan exits early and Products keeps its previous value.
            if (configuration == null)
                return;

            // A new list per scan drops the results of the previous scan.
            Products = new List<Product>();

            //1. collect executables from local folders
            CollectApplicationsFileSystem();

            //2. scan the list of native executables for products that can be managed
            FilterSupportedSoftware();

            //3. filter out products that have the capacity to be updated but are programmatically unsupported 
            // we don't have (intentionally because of the limited resources) a comprehensive list
            // with supported/unsupported software so that we can update them
            FilterUnsuportedSoftware();
        }

        /// <summary>
        /// Collects applications launchers from standard locations
        /// </summary>
        private void CollectApplicationsFileSystem()
        {
            foreach (var folder in rootFolders)
            {
                FindFile.AllFilesIn(folder, args => SearcherOnFileFound(this, args));
            }
        }

        /// <summary>
        /// Scans the list of native executables for products that can be managed
        /// </summary>
        private void FilterSupportedSoftware()
        {
            
        }

        /// <summary>
        /// Filters out products that have the capacity to be updated but are programmatically unsupported 
        /// </summary>
        private void FilterUnsuportedSoftware()
        {
            
        }

        /// <summary>
        /// On finding the executable creates a new product that doesn't have all the necessary 
        /// information to be updated
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="fileFoundEventArgs">Arguments object</param>
        private void SearcherOnFileFound(object sender, FindFile.FileFoundEventArgs fileFoundEventArgs)
        {
            // Only paths ending with ".exe" pass.
            if (!fileFoundEventArgs.FullPath.EndsWith(".exe", StringComparison.Ordinal))
            {
                return;
            }

            FileVersionInfo fileInfo = null;
            var filePath = fileFoundEventArgs.FullPath;
            try
            {
                // Only SecurityException is caught; other failures from reading version info
                // propagate out of the scan.
                fileInfo = FileVersionInfo.GetVersionInfo(filePath);
            }
            catch (System.Security.SecurityException)
            {
                /* ignored */
            }

            // If version info could not be read, this guard stops processing the file.
            Ensure.That(() => fileInfo).IsNotNull();

            var product = new Product(fileFoundEventArgs.Name)
            {
                DisplayName = fileInfo?.ProductName,
                DisplayVersion = fileInfo?.ProductVersion,
                DisplayIcon = filePath
            };

            // Duplicate detection depends on how Product defines equality.
            if (!Products.Contains(product))
            {
                // Only newly added products get the Installed flag, which is what
                // InstalledApplications filters on.
                product.Group |= ProductsGroup.Installed;
                Products.Add(product);
            }
        }
    }
}
