/*
 * Top-level response wrapper holding a single device Data object.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Response
{
    public class DeviceData
    {
        public Data data { get; set; }
    }
}
