/*
 * A listed device's relationships to a partner and to a user.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseAll.Response
{
    public class Relationships
    {
        public Partner partner { get; set; }
        public User user { get; set; }
    }
}
