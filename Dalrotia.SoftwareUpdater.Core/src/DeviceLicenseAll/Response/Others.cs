/*
 * Extra device details kept as three plain strings: agver, osver and rndsnr.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseAll.Response
{
    public class Others
    {
        public string agver { get; set; }
        public string osver { get; set; }
        public string rndsnr { get; set; }
    }
}
