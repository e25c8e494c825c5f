namespace Dalrotia.SoftwareUpdater.Inspector
{
    /// <summary>
    /// The product collectors. Applications and Drivers name the collectors that the business layer asks for:
    /// applications come from the patch catalog's collector, drivers from the driver update collector.
    /// </summary>
    public enum EProductCollectorTypes
    {
        WebCollector,
        FileSystemCollector,
        RegistryCollector,
        DriversUpdateCollector,
        Applications = WebCollector,
        Drivers = DriversUpdateCollector
    }
}
