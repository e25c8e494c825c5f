
/*
 * Request relationships block, which links the device only to a partner.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Post
{
    public class Relationships
    {
        public Partner partner { get; set; }
    }
}
