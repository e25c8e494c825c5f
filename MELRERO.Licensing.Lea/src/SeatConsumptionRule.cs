using System;
using System.Collections.Generic;
using System.Linq;
using MILATEC.Client.Api.DataModels;
using MELRERO.Core;

namespace MELRERO.Licensing.Lea
{
	/// <summary>
	/// A <see langword="class"/> identifying the rules by which user defined licenses to be consumed.
	/// </summary>
	public sealed class SeatConsumptionRule
	{
		readonly string _entitlementName;
		readonly int _seatsToConsume;

		/// <summary>
		/// A constant used to indicate all seats available should consumed. For instance, while consuming
		/// Small solver, if this value is used, all available Small solver seats will consumed.
		/// </summary>
		public const int ConsumeAllSeatCount = -1;

		/// <summary>
		/// Initializes a new instance of the <see cref="SeatConsumptionRule"/> class.
		/// </summary>
		/// <param name="entitlementName">The entitlement name.</param>
		/// <param name="seatsToConsume">The seats to consume.</param>
		/// <exception cref="ArgumentNullException"><paramref name="entitlementName"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException"><paramref name="entitlementName"/> is empty or contains whitespace characters.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="seatsToConsume"/> is a negative value (exclusive of <see cref="ConsumeAllSeatCount"/>).</exception>
		public SeatConsumptionRule(string entitlementName, int seatsToConsume)
		{
			Argument.NotNullOrEmpty(entitlementName, nameof(entitlementName));
			// -1 is the only negative value accepted. Zero is accepted here and skipped in
			// Resolve.
			if (seatsToConsume < 0 && seatsToConsume != ConsumeAllSeatCount)
			{
				throw new ArgumentOutOfRangeException(nameof(seatsToConsume));
			}

			_entitlementName = entitlementName;
			_seatsToConsume = seatsToConsume;
		}

		/// <summary>
		/// Gets the name of the entitlement.
		/// </summary>
		public string EntitlementName => _entitlementName;

		/// <summary>
		/// Gets the number of seats to consume.
		/// </summary>
		public int SeatsToConsume => _seatsToConsume;

		internal static (IReadOnlyList<LicenseRequest> LicenseRequests, IReadOnlyList<ConsumedLicense> ConsumedLicenses)
			Resolve(
				IReadOnlyCollection<SeatConsumptionRule> consumptionRules,
				IReadOnlyCollection<Entitlement> entitlements,
				IReadOnlyCollection<ConsumedLicense> previouslyConsumedLicenses)
		{
			var licenseRequests = new List<LicenseRequest>();
			var insufficientSeatLicenses = new List<ConsumedLicense>();
			foreach (var consumptionRule in consumptionRules)
			{
				if (consumptionRule.SeatsToConsume == 0)
				{
					Trace.Out().Information("Consuming no seats, skipping '{0}'", consumptionRule.EntitlementName);
					continue;
				}

				// Ordinal, case-sensitive prefix match: rule "A" matches both "A" and "AB".
				var matchingEntitlements = entitlements.Where(e => e.Name.StartsWith(consumptionRule.EntitlementName, StringComparison.Ordinal)).ToArray();
				if (matchingEntitlements.Length == 0)
				{
					Trace.Out().Information("No entitlement(s) found for '{0}'", consumptionRule.EntitlementName);
					continue;
				}

				// Expired entitlements still count toward the total.
				var totalSeatCount = matchingEntitlements.Select(e => e.TotalSeatCount).Sum();
				var validMatchingEntitlements = matchingEntitlements.Where(e => !e.IsExpired).ToArray();
				var actualSeatsToConsume = consumptionRule.SeatsToConsume;

				// ConsumeAllSeatCount (-1) never exceeds the total, so it never enters this
				// branch. When every match is expired, the original count is requested unchanged.
				if (consumptionRule.SeatsToConsume > totalSeatCount && validMatchingEntitlements.Length != 0)
				{
					// Choose a limitless number of seats instead of a finite number of seats; no previously consumed licenses
					// found (which represents the typical case).
					insufficientSeatLicenses.AddRange(validMatchingEntitlements.Select(e => ConsumedLicense.CreateInsufficientSeats(e.Name, e.ExpirationDate)));

					var previouslyOwnedLicenses = previouslyConsumedLicenses.Where(l => l.Name.StartsWith(consumptionRule.EntitlementName, StringComparison.Ordinal)).ToArray();
					// With no earlier licenses for this prefix, nothing is requested for the rule;
					// only the insufficient-seat entries are reported.
					if (previouslyOwnedLicenses.Length == 0)
					{
						continue;
					}

					// Choose a finite number of seats instead of a limitless number of seats; previously consumed licenses found.
					actualSeatsToConsume = previouslyOwnedLicenses.Select(l => l.SeatCount).Sum();
				}

				// Otherwise every match, expired or not, is requested with the same count, and
				// ConsumeAllSeatCount is sent as 0.
				if (matchingEntitlements.Length > 1 && actualSeatsToConsume != ConsumeAllSeatCount)
				{
					// When multiple entitlements are found and the user actually specified a seat count, we need to split the
					// seat count specified across the multiple entitlements equitably.

					licenseRequests.AddRange(CreateLicenseRequestsFromUserSpecifiedSimilarEntitlements(consumptionRule, matchingEntitlements));
				}
				else
				{
					// We have a finite number of entitlment(s) that have the same or different seat count OR user wants all seats (even if there are multiple entitlement(s)); apply the specified seat count to all entitlement(s).

					licenseRequests.AddRange(
						matchingEntitlements
							.Select(entitlement =>
							new LicenseRequest(
								entitlement.Name,
								entitlement.Version,
								actualSeatsToConsume == ConsumeAllSeatCount ? 0 : actualSeatsToConsume)));
				}
			}

			// The second element holds only the insufficient-seat entries, not any licenses that
			// were granted.
			return (licenseRequests, insufficientSeatLicenses);
		}

		/// <summary>
		/// Fills unexpired entitlements in list order. For example, 5 seats against available
		/// counts 3 and 4 yields requests of 3 and 2. If availability runs out first, the remainder
		/// is not requested.
		/// </summary>
		static IReadOnlyCollection<LicenseRequest> CreateLicenseRequestsFromUserSpecifiedSimilarEntitlements(
			SeatConsumptionRule consumptionRule,
			IReadOnlyList<Entitlement> matchingEntitlements)
		{
			var licenseRequests = new List<LicenseRequest>();

			// Calculate for seats not consumed for preceding matching entitlements. This is useful for single instance
			// consumption enabled entitlements. User defined consumption should not consume additional license but
			// rather split seat count across multiple licenses.
			var unusedSeatNew = consumptionRule.SeatsToConsume;

			foreach (var entitlement in matchingEntitlements)
			{
				if (entitlement.IsExpired)
				{
					continue;
				}

				// On an exact fit, this entitlement takes all the remaining seats and the loop
				// stops.
				if (unusedSeatNew <= entitlement.AvailableSeatCount)
				{
					// all remaining needed have been devided. The remaining seats (entitlement.AvailableSeatCount - unusedSeatNew) deliberately omitted
					licenseRequests.Add(new LicenseRequest(entitlement.Name, entitlement.Version, unusedSeatNew));
					break;
				}

				unusedSeatNew -= entitlement.AvailableSeatCount;
				licenseRequests.Add(new LicenseRequest(entitlement.Name, entitlement.Version, entitlement.AvailableSeatCount));
			}

			return licenseRequests;
		}
	}
}
