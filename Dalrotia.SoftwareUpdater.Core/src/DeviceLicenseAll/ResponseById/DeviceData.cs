/*
 * By-id response wrapper whose data is still an array of Datum entries.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseAll.ResponseById
{
    public class DeviceData
    {
        public Datum[] data { get; set; }
    }
}
