/*
 * Partner link of a device fetched by id; Data holds its id and type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseAll.ResponseById
{
    public class Partner
    {
        public Data data { get; set; }
    }

    public class Data
    {
        public string id { get; set; }
        public string type { get; set; }
    }
}
