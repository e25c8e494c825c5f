namespace MELRERO.Licensing.Lea
{
    using System;
    using ILSResponses =MILATEC.Client.Api.DataModels;
    using MELRERO.Core;

    /// <summary>
    ///   Represents device-able entitlement record
    /// </summary>
    /// <remarks>Instances of this type are immutable</remarks>
    public sealed class Entitlement
    {
        /// <summary>
        ///   Sentinel value for expiration date when we have a perpetual entitlement.
        /// </summary>
        private static readonly DateTime PerpetualExpirationDateSentinel = DateTime.MaxValue;

        /// <summary>
        ///   The amount of seats we can still obtain for this entitlement.
        /// </summary>
        private readonly Int32 _availableSeatCount;

        /// <summary>
        ///   The amount of seats already consumed by us for this entitlement.
        /// </summary>
        private readonly Int32 _consumedSeatCount;

        /// <summary>
        ///   When the entitlement expires, if ever.
        /// </summary>
        private readonly DateTime _expirationDate;

        /// <summary>
        ///   Whether this entitlement is perpetual or not.
        /// </summary>
        private readonly Boolean _isPerpetual;

        /// <summary>
        ///   The name of this entitlement.
        /// </summary>
        private readonly string _name;

        /// <summary>
        ///   The version of product
        /// </summary>
        private readonly string _version;

        /// <summary>
        ///   Initializes a new instance of the <see cref="Entitlement"/> class.
        /// </summary>
        /// <param name="name">
        ///   The name.
        /// </param>
        /// <param name="version">
        ///   The product version.
        /// </param>
        /// <param name="availableSeatCount">
        ///   The available seat count.
        /// </param>
        /// <param name="consumedSeatCount">
        ///   The consumed seat count.
        /// </param>
        /// <param name="isPerpetual">
        ///   Whether the entitlement is perpetual.
        /// </param>
        /// <param name="expirationDate">
        ///   The date the entitlement is set to expire.
        /// </param>
        private Entitlement(
            string name,
            string version,
            Int32 availableSeatCount,
            Int32 consumedSeatCount,
            Boolean isPerpetual,
            DateTime expirationDate)
        {
            _availableSeatCount = availableSeatCount;
            _isPerpetual = isPerpetual;
            _name = name;
            _consumedSeatCount = consumedSeatCount;
            _expirationDate = expirationDate;
            _version = version;
        }

        /// <summary>
        ///   Gets the number of unconsumed seats.
        /// </summary>
        public Int32 AvailableSeatCount => _availableSeatCount;

        /// <summary>
        ///   Gets the number of consumed seats that are in use by us.
        /// </summary>
        public Int32 ConsumedSeatCount => _consumedSeatCount;

        /// <summary>
        ///   Gets the time at which the <see cref="Entitlement"/> expires.
        /// </summary>
        public DateTime ExpirationDate => _expirationDate;

        /// <summary>
        ///   Gets a value indicating whether this <see cref="Entitlement"/> is expired.
        /// </summary>
        public Boolean IsExpired => !_isPerpetual && DateTime.UtcNow > _expirationDate;

        /// <summary>
        ///   Gets a value indicating whether this <see cref="Entitlement"/> is perpetual.
        /// </summary>
        public Boolean IsPerpetual => _isPerpetual;

        /// <summary>
        ///   Gets the name of the <see cref="Entitlement"/>.
        /// </summary>
        public String Name => _name;

        /// <summary>
        ///   Gets the total number of seats we have or can obtain for this entitlement.
        /// </summary>
        public Int32 TotalSeatCount => _consumedSeatCount + _availableSeatCount;

        /// <summary>
        ///   Gets the version of product
        /// </summary>
        internal string Version => _version;

        /// <summary>
        /// Combines two entitlements into one entitlement record.
        /// </summary>
        /// <param name="newEntitlementName">
        ///   The new entitlement name.
        /// </param>
        /// <param name="entitlement1">
        ///   The first entitlement to combine.
        /// </param>
        /// <param name="entitlement2">
        ///   The second entitlement to combine.
        /// </param>
        /// <returns>
        ///   A new <see cref="Entitlement"/> instance that represents the combination of the two input entitlements.
        /// </returns>
        public static Entitlement Combine(
            string newEntitlementName,
            Entitlement entitlement1,
            Entitlement entitlement2)
        {
            Argument.NotNullOrEmpty(newEntitlementName, "newEntitlementName");
            Argument.NotNull(entitlement1, "entitlement1");
            Argument.NotNull(entitlement2, "entitlement2");

            // When only one input is expired, both the seats and the expiry come from the
            // unexpired one. Otherwise seats are summed and the later date is kept.
            var (availableSeatCount, consumedSeatCount) = CombineSeatCounts(entitlement1, entitlement2);
            var expirationDate = CombineExpirationDate(entitlement1, entitlement2);

            // Version comes from the first entitlement only. The result is perpetual if either
            // input is, and CombineExpirationDate then returns the perpetual sentinel.
            return new Entitlement(
                newEntitlementName,
                entitlement1.Version,
                availableSeatCount,
                consumedSeatCount,
                entitlement1.IsPerpetual || entitlement2.IsPerpetual,
                expirationDate);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Entitlement"/> class.
        /// </summary>
        /// <param name="name">
        ///   The name
        /// </param>
        /// <param name="version">
        ///   The version.
        /// </param>
        /// <param name="availableSeatCount">
        ///   The available seat count.
        /// </param>
        /// <param name="consumedSeatCount">
        ///   The consumed seat count.
        /// </param>
        /// <param name="isPerpetual">
        ///   Whether the entitlement is perpetual.
        /// </param>
        /// <param name="expirationDate">
        ///   The date the entitlement expires.
        /// </param>
        /// <returns>
        ///   A new instance of the <see cref="Entitlement"/> class.
        /// </returns>
        internal static Entitlement Create(
            string name,
            string version,
            Int32 availableSeatCount,
            Int32 consumedSeatCount,
            Boolean isPerpetual,
            DateTime expirationDate)
        {
            // Only this factory validates its arguments; Combine and the response-based Create
            // build instances without these checks.
            Argument.NotNullOrEmpty(name, nameof(name));
            Argument.NotNullOrEmpty(version, nameof(version));
            Argument.Nonnegative(availableSeatCount, nameof(availableSeatCount));
            Argument.Nonnegative(consumedSeatCount, nameof(consumedSeatCount));

            // Perpetual entitlements always store DateTime.MaxValue and ignore the passed date, so
            // ExpirationDate is the same for every perpetual entitlement.
            return new Entitlement(
                name,
                version,
                availableSeatCount,
                consumedSeatCount,
                isPerpetual,
                (isPerpetual) ? PerpetualExpirationDateSentinel : expirationDate);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Entitlement"/> class.
        /// </summary>
        /// <param name="entitlement">
        ///   The entitlement to create the instance from.
        /// </param>
        /// <param name="findEffectiveExpirationDate">
        /// Function that, given the date of a date and time, gives the date upon which to expire the license.
        /// </param>
        /// <returns>
        ///   A new instance of the <see cref="Entitlement"/> class.
        /// </returns>
        internal static Entitlement Create(
            ILSResponses.Entitlement entitlement,
            Func<DateTime, DateTime> findEffectiveExpirationDate)
        {
            // Values are taken from the service response as they are, with no range checks.
            // findEffectiveExpirationDate is called only for non-perpetual entitlements.
            return new Entitlement(
                entitlement.Product.Name,
                entitlement.Product.Version,
                entitlement.Quantity,
                entitlement.QuantityConsumed,
                entitlement.IsPerpetual,
                (entitlement.IsPerpetual)
                    ? PerpetualExpirationDateSentinel
                    : findEffectiveExpirationDate(entitlement.EndDate.DateTime));
        }

        /// <summary>
        /// Combines the expiration date of the entitlements.
        /// </summary>
        /// <param name="entitlement1">
        ///   The entitlement to combine.
        /// </param>
        /// <param name="entitlement2">
        ///   The other entitlement to combine.
        /// </param>
        /// <returns>
        ///   A new expiration date.
        /// </returns>
        private static DateTime CombineExpirationDate(Entitlement entitlement1, Entitlement entitlement2)
        {
            // Starting at the sentinel means that if either input is perpetual, the combined date
            // stays perpetual.
            var newExpirationDate = PerpetualExpirationDateSentinel;

            if (!(entitlement1.IsPerpetual || entitlement2.IsPerpetual))
            {
                // Both live or both expired: the later date wins. For example, dates of March 1
                // and June 1 give June 1.
                if (entitlement1.IsExpired == entitlement2.IsExpired)
                {
                    newExpirationDate = (entitlement1.ExpirationDate > entitlement2.ExpirationDate)
                        ? entitlement1.ExpirationDate
                        : entitlement2.ExpirationDate;
                }
                else
                {
                    // Only one is expired, so the unexpired input's date is used.
                    newExpirationDate = (entitlement1.IsExpired) ? entitlement2.ExpirationDate : entitlement1.ExpirationDate;
                }
            }

            return newExpirationDate;
        }

        /// <summary>
        ///   Combines the seat counts for two input entitlements.
        /// </summary>
        /// <param name="entitlement1">
        ///   The first entitlement to combine.
        /// </param>
        /// <param name="entitlement2">
        ///   The second entitlement to combine.
        /// </param>
        /// <returns>
        ///   A tuple containing the available and consumed seats.
        /// </returns>
        private static (int, int) CombineSeatCounts(Entitlement entitlement1, Entitlement entitlement2)
        {
            // IsExpired is read once per entitlement so that both checks below see the same answer
            // even if the clock passes an expiry date meanwhile.
            var entitlement1Expired = entitlement1.IsExpired;
            var entitlement2Expired = entitlement2.IsExpired;

            // Same state: seats add up. For example, 3 available and 2 consumed plus 5 available
            // and 1 consumed gives (8, 3). A perpetual entitlement never counts as expired.
            if (entitlement1Expired == entitlement2Expired)
            {
                return (entitlement1.AvailableSeatCount + entitlement2.AvailableSeatCount,
                    entitlement1.ConsumedSeatCount + entitlement2.ConsumedSeatCount);
            }
            else if (entitlement1Expired)
            {
                // Only entitlement1 is expired, so its seats are dropped entirely.
                return (entitlement2.AvailableSeatCount, entitlement2.ConsumedSeatCount);
            }

            return (entitlement1.AvailableSeatCount, entitlement1.ConsumedSeatCount);
        }
    }
}
