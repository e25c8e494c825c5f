/*
 * Id and type pair that App uses for its data.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseCreate.Post
{
    public class Data2
    {
        public string id { get; set; }
        public string type { get; set; }
    }

}
