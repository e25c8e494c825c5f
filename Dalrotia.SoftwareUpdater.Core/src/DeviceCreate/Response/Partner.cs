/*
 * Partner link in the response, with Data1 holding an id and a type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Response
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
