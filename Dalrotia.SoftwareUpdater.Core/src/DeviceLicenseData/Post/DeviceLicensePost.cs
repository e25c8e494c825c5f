
/*
 * Top-level request body wrapping one Data object.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Post
{
    public class DeviceLicensePost
    {
        public Data data { get; set; }
    }
}
