/*
 * Holds the summarized license result that callers read and that is serialized through its data
 * contract. A new instance starts as Free, with no subscription and both dates at
 * DateTime.MinValue. Any parsed expiration date therefore compares as later, and only evidence of
 * a real license moves the instance away from the Free defaults.
 */
using System;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    [DataContract]
    public class SwuLicenseStatus : ICloneable
    {
        /// <summary>
        /// The applcationId argument becomes AppId. Everything else gets the Free defaults so that
        /// an unfilled status reads as Free.
        /// </summary>
        public SwuLicenseStatus(string applcationId)
        {
            AppId = applcationId;
            ExpirationDate = DateTime.MinValue;
            SubscriptionExpirationDate = DateTime.MinValue;
            LicenseType = LicenseTypes.Free;
            HasSubscription = false;
        }

        /// <summary>
        ///     Application ID
        /// </summary>
        [DataMember]
        public string AppId { get; set; }

        /// <summary>
        ///     Expiration date
        /// </summary>
        [DataMember]
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// End of the latest subscription, kept apart from ExpirationDate. It stays at MinValue
        /// when no subscription-backed license set it.
        /// </summary>
        [DataMember]
        public DateTime SubscriptionExpirationDate { get; set; }

        /// <summary>
        ///     License type
        /// </summary>
        [DataMember]
        public LicenseTypes LicenseType { get; set; }
        [DataMember]
        public bool HasSubscription { get; set; }

        /// <summary>
        ///     Deep copies object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return new SwuLicenseStatus(AppId) {ExpirationDate = ExpirationDate, LicenseType = LicenseType, HasSubscription = HasSubscription};
        }

        public override string ToString()
        {
            // Puts the type, flag and both dates on one line. The dates are formatted with the
            // current culture's default DateTime format.
            return $"LicenseType= {LicenseType}, ExpirationDate= {ExpirationDate}, HasSubscription = {HasSubscription}, SubscriptionExpirationDate= {SubscriptionExpirationDate}";
        }
    }
}
