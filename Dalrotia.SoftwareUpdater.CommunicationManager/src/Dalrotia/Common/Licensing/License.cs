/*
 * Holds one product's licence as the broker hands it out; the data member names fix the JSON keys,
 * and the expiration text is turned into a UTC time on request.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Dalrotia.Common.Licensing.ResourceTypes;

namespace Dalrotia.Common.Licensing
{
    /// <summary>A licence of one product as the launcher's broker hands it out.</summary>
    [DataContract(Name = "license")]
    public class License
    {
        [DataMember(Name = "type")] public LicenseType Type { get; set; }
        [DataMember(Name = "expiration_date")] public string ExpirationDate { get; set; }
        [DataMember(Name = "subscription")] public int Subscription { get; set; }

        public DateTime GetExpirationDateAsUtc()
        {
            // Parsing is culture-invariant: a text without a zone counts as UTC, and one with an
            // offset is converted to UTC; null or unparsable text throws.
            return DateTime.Parse(ExpirationDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }
    }
}
