/*
 * Partner link of a listed device; Data holds its id and type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseAll.Response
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
