/*
 * Response relationships linking the device to a partner and to a user.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Response
{
    public class Relationships
    {
        public Partner partner { get; set; }
        public User user { get; set; }
    }
}
