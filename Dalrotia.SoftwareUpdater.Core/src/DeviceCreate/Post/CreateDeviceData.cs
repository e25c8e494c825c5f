
/*
 * Top-level create request body that wraps one device Data object.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Post
{
    public class CreateDeviceData
    {
        public Data data { get; set; }
    }
}
