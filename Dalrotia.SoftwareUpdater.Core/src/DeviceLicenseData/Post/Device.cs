
/*
 * Device reference in the request; Data1 holds the device's id and type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Post
{
    public class Device
    {
        public Data1 data { get; set; }
    }

    public class Data1
    {
        public string id { get; set; }
        public string type { get; set; }
    }
}
