
/*
 * App reference in a device-license request; Data2 holds the app's id and type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Post
{
    public class App
    {
        public Data2 data { get; set; }
    }

    public class Data2
    {
        public string id { get; set; }
        public string type { get; set; }
    }
}
