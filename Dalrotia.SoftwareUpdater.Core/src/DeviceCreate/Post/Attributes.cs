
/*
 * Device descriptors for a create request: brand, country, hardware id, model, name, OS and type
 * as plain strings.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Post
{
    public class Attributes
    {
        public string brand { get; set; }
        public string country { get; set; }
        public string hardware_id { get; set; }
        public string model { get; set; }
        public string name { get; set; }
        public string os { get; set; }
        public string type { get; set; }
    }
}
