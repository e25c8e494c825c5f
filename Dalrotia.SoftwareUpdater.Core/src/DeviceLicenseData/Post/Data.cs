
/*
 * Request data pairing a license reference with app and device relationships.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Post
{
    public class Data
    {
        public License license { get; set; }
        public Relationships relationships { get; set; }
    }
}
