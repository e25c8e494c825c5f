
/*
 * Partner reference for the create request; Data1 holds only an id and a type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Post
{
    public class Partner
    {
        public Data1 data { get; set; }
    }

    public class Data1
    {
        public string id { get; set; }
        public string type { get; set; }
    }
}
