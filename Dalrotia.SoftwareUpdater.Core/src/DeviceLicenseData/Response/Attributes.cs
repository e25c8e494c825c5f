/*
 * License details returned for a device: device limit, expiration date as a string, key, runtime
 * and its unit, subscription values and type.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseData.Response
{
    public class Attributes
    {
        public int devices_limit { get; set; }
        public string expiration_date { get; set; }
        public string key { get; set; }
        public int runtime { get; set; }
        public string runtime_unit { get; set; }
        public int subscription { get; set; }
        public string subscription_type { get; set; }
        public string type { get; set; }
    }
}
