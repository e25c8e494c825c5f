/*
 * Id and type pair that License uses for its data.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseCreate.Post
{
    public class Data3
    {
        public string id { get; set; }
        public string type { get; set; }
    }

}
