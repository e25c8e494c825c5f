/*
 * Relationships of a device fetched by id, to a partner and a user.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseAll.ResponseById
{
    public class Relationships
    {
        public Partner partner { get; set; }
        public User user { get; set; }
    }
}
