
/*
 * Request relationships naming the app and the device.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Post
{
    public class Relationships
    {
        public App app { get; set; }
        public Device device { get; set; }
    }
}
