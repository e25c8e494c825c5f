/*
 * Plain id and type pair with no other fields.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseCreate.Post
{
    public class Data1
    {
        public string id { get; set; }
        public string type { get; set; }
    }

}
