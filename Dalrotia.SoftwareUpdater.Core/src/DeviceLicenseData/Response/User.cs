/*
 * User link in the response; its id is a long, not a string.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Response
{
    public class User
    {
        public Data3 data { get; set; }
    }

    public class Data3
    {
        public long id { get; set; }
        public string type { get; set; }
    }
}
