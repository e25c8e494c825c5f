/*
 * Response relationships tying the license record to an app, a device, a license and a user.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Response
{
    public class Relationships
    {
        public App app { get; set; }
        public Device device { get; set; }
        public License license { get; set; }
        public User user { get; set; }
    }
}
