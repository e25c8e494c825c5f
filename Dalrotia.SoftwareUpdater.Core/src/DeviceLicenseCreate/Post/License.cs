/*
 * Wrapper that references a license through a Data3 id and type pair.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseCreate.Post
{
    public class License
    {
        public Data3 data { get; set; }
    }

}
