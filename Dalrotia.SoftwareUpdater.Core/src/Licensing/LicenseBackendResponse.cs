/*
 * Models a license list response whose data entries point at device records in included, and maps
 * each device's hardware id to the license fields copied into a LicenseBackendData. The remaining
 * classes describe the included device records, their attributes and their relationships.
 */
using System.Collections.Generic;

namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    public class LicenseBackendResponse
    {
        public List<Datum> data { get; set; }

        public List<Included> included { get; set; }

        /// <summary>
        /// Keeps a license only when its type is non-blank and its device id matches an included
        /// record that has a hardware id; the first license per hardware id wins. E.g. licenses A
        /// and B both on device "7", with included record "7" carrying hardware id "HW", give
        /// {"HW": A}. A null data list, a missing relationships.device.data, or a null included
        /// list once a device id is present throws NullReferenceException.
        /// </summary>
        public Dictionary<string, LicenseBackendData> GetLicensesPerHardwareId()
        {
            var result = new Dictionary<string, LicenseBackendData>();

            foreach (var license in data)
            {
                LicenseBackendData licenseData = null;
                string hardwareId = null;

                if (!string.IsNullOrWhiteSpace(license.attributes.type))
                {
                    // HardwareId, IsBetaOtc, Expired and AppId are not filled here; the hardware
                    // id becomes the dictionary key instead.
                    licenseData = new LicenseBackendData();
                    licenseData.LicenseType = license.attributes.type;
                    licenseData.RuntimeUnit = license.attributes.runtime_unit;
                    licenseData.SubscriptionType = license.attributes.subscription_type;
                    licenseData.ExpirationDate = license.attributes.expiration_date;
                    licenseData.DeviceLimit = license.attributes.devices_limit;
                    licenseData.Runtime = license.attributes.runtime;
                    licenseData.Subscription = license.attributes.subscription;
                }

                if (!string.IsNullOrEmpty(license.relationships.device.data.id))
                {
                    // Every included record is scanned with no early exit, so if several match,
                    // the last matching one's hardware id is used.
                    foreach (var device in included)
                    {
                        if (!string.IsNullOrEmpty(device.id) && device.id == license.relationships.device.data.id &&
                            !string.IsNullOrEmpty(device.attributes.hardware_id))
                        {
                            hardwareId = device.attributes.hardware_id;
                        }
                    }
                }

                // The ContainsKey check keeps the first entry, so Dictionary.Add cannot throw on a
                // repeated hardware id.
                if (hardwareId != null && licenseData != null && !result.ContainsKey(hardwareId))
                {
                    result.Add(hardwareId, licenseData);
                }
            }

            return result;
        }
    }

    public class LicenseBackendData
    {
        public int DeviceLimit { get; set; }

        public string ExpirationDate { get; set; }

        public string HardwareId { get; set; }

        public string LicenseType { get; set; }

        public int Runtime { get; set; }

        public string RuntimeUnit { get; set; }

        public int Subscription { get; set; }

        public string SubscriptionType { get; set; }

        public bool IsBetaOtc { get; set; }

        public bool Expired { get; set; }

        public string AppId { get; set; }
    }

    public class Data
    {
        public string id { get; set; }

        public string type { get; set; }
    }

    public class Partner
    {
        public Data data { get; set; }
    }

    public class Data2
    {
        public string id { get; set; }

        public string type { get; set; }
    }

    public class User
    {
        public Data2 data { get; set; }
    }

    public class Relationships
    {
        public Partner partner { get; set; }

        public User user { get; set; }
    }

    public class Others
    {
        public string agver { get; set; }

        public string dlSource { get; set; }

        public bool hasEvalAVLicense { get; set; }

        public bool hasPaidAVLicense { get; set; }
    }

    /// <summary>
    /// Device attributes of an included record; GetLicensesPerHardwareId reads only hardware_id
    /// from them.
    /// </summary>
    public class Attributes
    {
        public object brand { get; set; }

        public string country { get; set; }

        public string date_added { get; set; }

        public object date_churned { get; set; }

        public string date_updated { get; set; }

        public string hardware_id { get; set; }

        public bool hidden { get; set; }

        public object model { get; set; }

        public string name { get; set; }

        public string os { get; set; }

        public Others others { get; set; }

        public string state { get; set; }

        public string type { get; set; }

        public int user_state { get; set; }
    }

    public class Included
    {
        public Attributes attributes { get; set; }

        public string id { get; set; }

        public Relationships relationships { get; set; }

        public string type { get; set; }
    }

    public class Data3
    {
        public string id { get; set; }

        public string type { get; set; }
    }

    public class Device
    {
        public Data3 data { get; set; }
    }

    public class Data4
    {
        public string id { get; set; }

        public string type { get; set; }
    }

    public class App
    {
        public Data4 data { get; set; }
    }

    public class Data5
    {
        public string id { get; set; }

        public string type { get; set; }
    }

    public class User2
    {
        public Data5 data { get; set; }
    }
}
