
/*
 * License reference in the request; Data3 holds the license's id and type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Post
{
    public class License
    {
        public Data3 data { get; set; }
    }

    public class Data3
    {
        public string id { get; set; }
        public string type { get; set; }
    }
}
