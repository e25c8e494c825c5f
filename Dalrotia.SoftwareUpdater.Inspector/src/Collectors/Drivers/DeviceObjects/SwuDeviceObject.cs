namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.Drivers.DeviceObjects
{
    /// <summary>
    /// An installed device with a signed driver, as the driver scan lists it.
    /// </summary>
    public class SwuDeviceObject
    {
        public string DeviceName { get; set; }
        public string DeviceVersion { get; set; }
        public string DeviceIconLarge { get; set; }
        public string HardwareId { get; set; }
        public string DeviceClassGuid { get; set; }
        public string DeviceClass { get; set; }
    }
}
