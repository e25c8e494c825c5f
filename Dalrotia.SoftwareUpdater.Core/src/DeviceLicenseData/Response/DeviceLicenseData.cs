/*
 * Top-level response wrapper holding one license Data record.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Response
{
    public class DeviceLicenseData
    {
        public Data data { get; set; }
    }
}
