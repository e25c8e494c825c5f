/*
 * License link in the response; Data4 holds the license's id and type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Response
{
    public class License
    {
        public Data4 data { get; set; }
    }

    public class Data4
    {
        public string id { get; set; }
        public string type { get; set; }
    }
}
