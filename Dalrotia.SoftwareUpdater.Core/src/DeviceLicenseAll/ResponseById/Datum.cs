/*
 * One device entry of the by-id response, with id, type, attributes and relationships.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseAll.ResponseById
{
    public class Datum
    {
        public Attributes attributes { get; set; }
        public string id { get; set; }
        public Relationships relationships { get; set; }
        public string type { get; set; }
    }
}
