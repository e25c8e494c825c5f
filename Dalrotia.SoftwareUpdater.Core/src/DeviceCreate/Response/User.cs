/*
 * User link in the response; Data2 carries the user's id and type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Response
{
    public class User
    {
        public Data2 data { get; set; }
    }

    public class Data2
    {
        public string id { get; set; }
        public string type { get; set; }
    }
}
