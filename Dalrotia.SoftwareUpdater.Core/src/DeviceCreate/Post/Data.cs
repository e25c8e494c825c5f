
/*
 * Request data combining the device attributes, a partner relationship and a type string.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Post
{
    public class Data
    {
        public Attributes attributes { get; set; }
        public Relationships relationships { get; set; }
        public string type { get; set; }
    }
}
