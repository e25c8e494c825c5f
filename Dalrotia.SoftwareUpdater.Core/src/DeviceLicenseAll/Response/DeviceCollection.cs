/*
 * Top-level list response whose data array holds one Datum per device.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseAll.Response
{
    public class DeviceCollection
    {
        public Datum[] data { get; set; }
    }
}
