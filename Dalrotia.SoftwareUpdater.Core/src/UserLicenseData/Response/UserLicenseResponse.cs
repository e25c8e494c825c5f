/*
 * Data contracts for a user license response, mapping each property to its JSON key through
 * explicit DataMember names. UserLicenseResponse wraps one Data1 record and UserLicensesResponse
 * an array of them. Each record holds license attributes plus relationships to an activation code,
 * an app and a user, all three built on the shared id and type Data class.
 */
using System;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.UserLicenseData.Response
{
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
    public class ActivationCode
    {
        [DataMember(Name = "data")]
        public Data data { get; set; }
    }

    [DataContract]
    public class Relationships
    {
        /// <summary>
        /// The JSON key "activation-code" contains a hyphen, which a C# identifier cannot have, so
        /// the Name maps it onto activation_code.
        /// </summary>
        [DataMember(Name = "activation-code")]
        public ActivationCode activation_code { get; set; }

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
        /// Typed DateTime, unlike the string expiration_date in the other response models, so the
        /// serializer must parse the value into a date.
        /// </summary>
        [DataMember(Name = "expiration_date")]
        public DateTime expiration_date { get; set; }

        [DataMember(Name = "key")]
        public object key { get; set; }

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
    }

    [DataContract]
    public class Data1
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
    public class UserLicenseResponse
    {
        [DataMember(Name = "data")]
        public Data1 data { get; set; }
    }

    [DataContract]
    public class UserLicensesResponse
    {
        [DataMember(Name = "data")]
        public Data1[] data { get; set; }
    }
}
