/*
 * Hands out one shared collector per collector type, creating it on first request and returning
 * the same object on every later call. Each type has its own lock object and cached field, so
 * creating one collector never waits on another type's lock.
 */
using Dalrotia.SoftwareUpdater.ConfigurationManager;
using Dalrotia.SoftwareUpdater.Inspector.Collectors.FileSystem;
using Dalrotia.SoftwareUpdater.Inspector.Collectors.Registry;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Inspector.Collectors.Drivers;
using Dalrotia.SoftwareUpdater.Inspector.Collectors.Patcher;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors
{
    /// <summary>
    /// Returns a product's collector instance
    /// </summary>
    public static class ProductCollectorFactory
    {
        /// <summary>
        /// One lock per cached field: a single shared lock would also serialize the first creation
        /// of unrelated collectors.
        /// </summary>
        private static readonly object lockRap = new object();
        private static readonly object lockSap = new object();
        private static readonly object lockWap = new object();
        private static readonly object lockDup = new object();

        /// <summary>
        /// The cached instances live as long as the process. The file-system and registry
        /// collectors keep the configuration passed on the first call for their type, and
        /// configurations passed later are ignored.
        /// </summary>
        private static RegistryApplicationCollector rap;
        private static FileSystemApplicationCollector sap;
        private static PatcherApplicationCollector wap;
        private static DriverUpdateCollector dup;
        
        /// <summary>
        /// Returns the instance of the product collector
        /// </summary>
        /// <param name="configuration">Current configuration</param>
        /// <param name="collectors">Collector type to return</param>
        /// <returns>Wanted product collector</returns>
        public static ProductCollector GetCollector(ExeConfiguration configuration,
            EProductCollectorTypes collectors)
        {
            switch (collectors)
            {
                case EProductCollectorTypes.WebCollector:
                    lock (lockWap)
                    {
                        // The null check sits inside the lock, so two threads asking at the same
                        // moment still end up with a single instance.
                        if (wap == null)
                            wap = new PatcherApplicationCollector();

                        return wap;
                    }
                case EProductCollectorTypes.FileSystemCollector:
                    lock (lockSap)
                    {
                        if (sap == null)
                            sap = new FileSystemApplicationCollector(configuration);

                        return sap;
                    }

                case EProductCollectorTypes.RegistryCollector:
                    lock (lockRap)
                    {
                        if (rap == null)
                            rap = new RegistryApplicationCollector(configuration);

                        return rap;
                    }

                case EProductCollectorTypes.DriversUpdateCollector:
                    lock (lockDup)
                    {
                        if (dup == null)
                            dup = new DriverUpdateCollector();

                        return dup;
                    }
            }

            // A type not handled by the switch returns null rather than throwing.
            return null;
        }
    }
}
