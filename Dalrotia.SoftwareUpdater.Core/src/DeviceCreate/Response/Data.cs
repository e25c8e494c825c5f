/*
 * A returned device with its id, attributes, relationships and type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Response
{
    public class Data
    {
        public Attributes attributes { get; set; }
        public string id { get; set; }
        public Relationships relationships { get; set; }
        public string type { get; set; }
    }
}
