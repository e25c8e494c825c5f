/*
 * Device link in the response; its id is an int here, not a string.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Response
{
    public class Device
    {
        public Data1 data { get; set; }
    }

    public class Data1
    {
        public int id { get; set; }
        public string type { get; set; }
    }
}
