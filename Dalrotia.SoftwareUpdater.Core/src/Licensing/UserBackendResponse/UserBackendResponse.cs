/*
 * Data-contract classes mirror the license list reply: each Datum carries attributes and
 * relationships to an app and a user. GetAllUserLicenses reduces that list to a dictionary of
 * LicenseBackendData keyed by entry id. An entry is kept only when its attributes type is
 * non-blank, its app id starts with one of four fixed prefixes, and its id is non-empty.
 */
using Dalrotia.SoftwareUpdater.Core.Licensing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Licensing.UserBackendResponse
{
    public class LicenseBackendResponse
    {
        public System.Collections.Generic.List<Datum> data { get; set; }

        /// <summary>
        /// Needs data to be non-null, and every entry to have non-null attributes, because both are
        /// dereferenced without checks. Example: entries with ids "7", "7" and "9", all of type
        /// "paid" with app id "swu-x", give two keys. "7" holds the first entry and "9" the third.
        /// The expiration DateTime is turned into an invariant-culture string, which the license
        /// code parses back with the invariant culture.
        /// </summary>
        public Dictionary<string, LicenseBackendData> GetAllUserLicenses()
        {
            // Dictionary with license information for each license
            // availble for the user
            var licenseInfoForUser = new Dictionary<string, LicenseBackendData>();

            // loop over all the available information
            foreach (var datumObj in data)
            {
                // object to store individual license information
                LicenseBackendData singleDatumObj = null;
                string id = null;

                // selecting only valid licenses
                if (!string.IsNullOrWhiteSpace(datumObj.attributes.type))
                {
                    // The null-conditional chain turns a missing relationships, app or data object
                    // into null, so such an entry is skipped instead of throwing.
                    var appid = datumObj.relationships?.app?.data?.id;
                    // StartsWith with a single string argument compares case-sensitively using the
                    // current culture, so an app id such as "SWU-x" is not kept.
                    if (!string.IsNullOrWhiteSpace(appid) && 
                        (appid.StartsWith("swu") || appid.StartsWith("swoe") || appid.StartsWith("aps") || appid.StartsWith("isec0")))
                    {
                        // enter new license information for the license type.
                        singleDatumObj = new LicenseBackendData
                        {
                            LicenseType = datumObj.attributes.type,
                            RuntimeUnit = datumObj.attributes.runtime_unit,
                            SubscriptionType = datumObj.attributes.subscription_type,
                            IsBetaOtc = datumObj.attributes.is_beta_otc,
                            Expired = datumObj.attributes.expired,
                            ExpirationDate = datumObj.attributes.expiration_date.ToString(CultureInfo.InvariantCulture),
                            DeviceLimit = datumObj.attributes.devices_limit,
                            Runtime = datumObj.attributes.runtime,
                            Subscription = datumObj.attributes.subscription,
                            AppId = appid
                        };
                    }
                }

                // new id for each license
                if (!string.IsNullOrEmpty(datumObj.id))
                {
                    // An entry with a null or empty id leaves id null, so it is dropped even when
                    // its license data was built.
                    id = datumObj.id;
                }

                // If object and Id are not null.
                // and update the complete dict with entries
                if (id != null && singleDatumObj != null && !licenseInfoForUser.ContainsKey(id))
                {
                    // The ContainsKey check keeps the first entry for a repeated id and ignores
                    // later ones.
                    licenseInfoForUser.Add(id, singleDatumObj);
                }
            }

            // Returns an empty dictionary, never null, when no entry qualifies.
            return licenseInfoForUser;
        }
    }

    [DataContract]
    public class Data
    {
        [DataMember(Name = "id")]
        public string id { get; set; }

        [DataMember(Name = "type")]
        public string type { get; set; }
    }

    [DataContract]
    public class App
    {
        [DataMember(Name = "data")]
        public Data data { get; set; }
    }

    [DataContract]
    public class User
    {
        [DataMember(Name = "data")]
        public Data data { get; set; }
    }

    [DataContract]
    public class Relationships
    {
        [DataMember(Name = "app")]
        public App app { get; set; }

        [DataMember(Name = "user")]
        public User user { get; set; }
    }

    [DataContract]
    public class Attributes
    {
        [DataMember(Name = "devices_limit")]
        public int devices_limit { get; set; }

        /// <summary>
        /// Typed as DateTime here. The serializer converts the JSON value into it before
        /// GetAllUserLicenses runs.
        /// </summary>
        [DataMember(Name = "expiration_date")]
        public DateTime expiration_date { get; set; }

        [DataMember(Name = "key")]
        public string key { get; set; }

        [DataMember(Name = "runtime")]
        public int runtime { get; set; }

        [DataMember(Name = "runtime_unit")]
        public string runtime_unit { get; set; }

        [DataMember(Name = "subscription")]
        public int subscription { get; set; }

        [DataMember(Name = "subscription_type")]
        public string subscription_type { get; set; }

        [DataMember(Name = "type")]
        public string type { get; set; }

        /// <summary>
        /// Licenses with this flag set still count as a subscription in the license code, but their
        /// date is not used to raise the expiration dates.
        /// </summary>
        [DataMember(Name = "expired")]
        public bool expired { get; set; }

        [DataMember(Name = "is_beta_otc")]
        public bool is_beta_otc { get; set; }

    }

    [DataContract]
    public class Datum
    {
        [DataMember(Name = "attributes")]
        public Attributes attributes { get; set; }

        [DataMember(Name = "id")]
        public string id { get; set; }

        [DataMember(Name = "relationships")]
        public Relationships relationships { get; set; }

        [DataMember(Name = "type")]
        public string type { get; set; }
    }

    [DataContract]
    public class UserLic
    {
        [DataMember(Name = "data")]
        public IList<Datum> data { get; set; }
    }
}
