namespace MELRERO.Licensing.Lea
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LEAResponses =MILATEC.Client.Api.DataModels;
    using MELRERO.Core;

    /// <summary>
    ///   Represents a consumed licenses.
    /// </summary>
    /// <remarks>Instances of this type are immutable</remarks>
    public sealed partial class ConsumedLicense
        : IEquatable<ConsumedLicense>
    {
        /// <summary>
        ///   The expiration date (UTC) of the license.
        /// </summary>
        private readonly DateTime _expirationDate;

        /// <summary>
        ///   The name of the license.
        /// </summary>
        private readonly string _name;

        /// <summary>
        /// The <see cref="OrganizationCategory"/> that the license is for.
        /// </summary>
        private readonly OrganizationCategory _organizationCategory;
        
        /// <summary>
        /// The id of the organization the license is for.
        /// </summary>
        private readonly Int32 _organizationId;

        /// <summary>
        ///   The number of seats consumed.
        /// </summary>
        private readonly Int32 _seatCount;

        /// <summary>
        ///   The status indicating any problem the server had consuming the license.
        /// </summary>
        private readonly ServerLicenseStatus _statusFromServer;

        /// <summary>
        ///   Initializes a new instance of the <see cref="ConsumedLicense"/> class.
        /// </summary>
        /// <param name="name">
        ///   The name
        /// </param>
        /// <param name="seatCount">
        ///   The seat count.
        /// </param>
        /// <param name="expirationDate">
        ///   The expiration date.
        /// </param>
        /// <param name="statusFromServer">
        ///   The license status.
        /// </param>
        /// <param name="organizationId">
        /// The id of the organization the license is for.
        /// </param>
        /// <param name="organizationCategory">
        /// The <see cref="OrganizationCategory"/> that the license is for.
        /// </param>
        private ConsumedLicense(
            string name,
            Int32 seatCount,
            DateTime expirationDate,
            ServerLicenseStatus statusFromServer,
            Int32 organizationId,
            OrganizationCategory organizationCategory)
        {
            _statusFromServer = statusFromServer;
            _organizationId = organizationId;
            _name = name;
            _seatCount = seatCount;
            _expirationDate = expirationDate;
            _organizationCategory = organizationCategory;
        }

        /// <summary>
        ///   Gets the current date time of the license expiration (UTC).
        /// </summary>
        public DateTime ExpirationDate => _expirationDate;

        /// <summary>
        ///   Gets a value indicating whether this <see cref="ConsumedLicense"/> is expired.
        /// </summary>
        public Boolean IsExpired => DateTime.UtcNow > _expirationDate;

        /// <summary>
        ///   Gets the name of the license.
        /// </summary>
        public String Name => _name;

        /// <summary>
        /// Gets the <see cref="OrganizationCategory"/> that the license is for.
        /// </summary>
        public OrganizationCategory OrganizationCategory => _organizationCategory;

        /// <summary>
        /// Gets the id of the organization the license is for.
        /// </summary>
        public Int32 OrganizationId => _organizationId;

        /// <summary>
        ///   Gets the consumed seat count.
        /// </summary>
        public Int32 SeatCount => _seatCount;

        /// <summary>
        ///   Gets a value indicating whether the server encountered any problems consuming the license.
        /// </summary>
        public ServerLicenseStatus StatusFromServer => _statusFromServer;

        /// <summary>
        /// Combines the expiration date of the two consumed licenses.
        /// </summary>
        /// <param name="newStatus">
        ///   The new status.
        /// </param>
        /// <param name="license1">
        ///   The first license to combine.
        /// </param>
        /// <param name="license2">
        ///   The second license to combine.
        /// </param>
        /// <returns>
        ///   A new expiration date.
        /// </returns>
        private static DateTime CombineExpirationDates(
            ServerLicenseStatus newStatus,
            ConsumedLicense license1,
            ConsumedLicense license2)
        {
            // With equal statuses, the date rules match Entitlement: the later date, or the
            // unexpired license's date when exactly one has expired.
            if (license1.StatusFromServer == license2.StatusFromServer)
            {
                var license1Expired = license1.IsExpired;
                var license2Expired = license2.IsExpired;

                if (license1Expired == license2Expired)
                {
                    return license1.ExpirationDate > license2.ExpirationDate
                        ? license1.ExpirationDate
                        : license2.ExpirationDate;
                }
                else
                {
                    return license1Expired
                        ? license2.ExpirationDate
                        : license1.ExpirationDate;
                }
            }
            else
            {
                // With different statuses, the date follows the license whose status became the
                // combined one. Success plus InsufficientSeats gives Success, so the successful
                // license's date is kept. When the combined status is OtherError and license1 does
                // not have it, license2's date is used.
                return license1.StatusFromServer == newStatus
                    ? license1.ExpirationDate
                    : license2.ExpirationDate;
            }
        }

        /// <summary>
        ///   Combines the seat counts for the two licenses.
        /// </summary>
        /// <param name="license1">
        ///   The first license to combine.
        /// </param>
        /// <param name="license2">
        ///   The second license to combine.
        /// </param>
        /// <returns>
        ///   The consumed seat count.
        /// </returns>
        private static int CombineSeatCounts(ConsumedLicense license1, ConsumedLicense license2)
        {
            // Only licenses with status Success contribute seats. Any failed license counts as
            // zero.
            var license1Success = license1.StatusFromServer == ServerLicenseStatus.Success;
            var license2Success = license2.StatusFromServer == ServerLicenseStatus.Success;

            if (license1Success && license2Success)
            {
                var license1Expired = license1.IsExpired;
                var license2Expired = license2.IsExpired;

                if (license1Expired == license2Expired)
                {
                    // Both successful and in the same expiry state: for example, 2 seats plus 3
                    // seats gives 5.
                    return license1.SeatCount + license2.SeatCount;
                }
                else
                {
                    return license1Expired ? license2.SeatCount : license1.SeatCount;
                }
            }
            else
            {
                if (license1Success)
                {
                    return license1.SeatCount;
                }
                else if (license2Success)
                {
                    return license2.SeatCount;
                }
                else
                {
                    // Neither license succeeded, so no seats are held.
                    return 0;
                }
            }
        }

        /// <summary>
        ///   Combines the statuses of the two licenses.
        /// </summary>
        /// <param name="status1">
        ///   The first status to combine.
        /// </param>
        /// <param name="status2">
        ///   The second status to combine.
        /// </param>
        /// <returns>
        ///   A new license status.
        /// </returns>
        private static ServerLicenseStatus CombineStatuses(ServerLicenseStatus status1, ServerLicenseStatus status2)
        {
            // An identical status is kept. Any Success wins over a failure. Two different
            // failures, such as InsufficientSeats and OtherError, collapse to OtherError.
            if (status1 == status2)
            {
                return status2;
            }

            if (status2 == ServerLicenseStatus.Success || status1 == ServerLicenseStatus.Success)
            {
                return ServerLicenseStatus.Success;
            }

            return ServerLicenseStatus.OtherError;
        }

        /// <summary>
        /// Combines two license objects into one license object.
        /// </summary>
        /// <param name="newName">
        ///   The new name of the combined license.
        /// </param>
        /// <param name="license1">
        /// The first license to combine.
        /// </param>
        /// <param name="license2">
        /// The other license to combine.
        /// </param>
        /// <returns>
        /// A new <see cref="ConsumedLicense"/> instance that represents the combination of the two input licenses.
        /// </returns>
        public static ConsumedLicense Combine(string newName, ConsumedLicense license1, ConsumedLicense license2)
        {
            Argument.NotNullOrEmpty(newName, "newName");
            Argument.NotNull(license1, "license1");
            Argument.NotNull(license2, "license2");

            // The status must be computed first because the expiration date is chosen by comparing
            // each license's status against it.
            var statusCode = CombineStatuses(license1.StatusFromServer, license2.StatusFromServer);
            var seatCount = CombineSeatCounts(license1, license2);
            var expiration = CombineExpirationDates(statusCode, license1, license2);

            // Organization id and category are taken from license1 only; license2's values are
            // discarded.
            return new ConsumedLicense(
                newName,
                seatCount,
                expiration,
                statusCode,
                license1.OrganizationId,
                license1.OrganizationCategory);
        }

        /// <summary>
        ///   Creates an empty license.
        /// </summary>
        /// <param name="licenseName">
        ///   The name of the license.
        /// </param>
        /// <param name="status">
        ///   The license status.
        /// </param>
        /// <returns>
        ///   A new instance of the <see cref="ConsumedLicense"/> class.
        /// </returns>
        /// <remarks>
        ///   This method is intended only for LEA not ILS to use, because it doesn't provide a valid org id.
        /// </remarks>
        public static ConsumedLicense CreateEmpty(string licenseName, ServerLicenseStatus status)
        {
            // DateTime.MinValue makes IsExpired true at any time. With status Success this license
            // is therefore categorized as expired. The organization id is -1 and the seat count is
            // 0.
            return new ConsumedLicense(licenseName, 0, DateTime.MinValue, status, -1, OrganizationCategory.Unknown);
        }

        /// <summary>
        ///   Determines whether the specified <see cref="object"/>,
        ///   is equal to this instance.
        /// </summary>
        /// <param name="obj">
        ///   The <see cref="object"/> to compare with this instance.
        /// </param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to
        ///   this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The as-cast yields null for any other type, and Equals(ConsumedLicense) returns
            // false for null.
            return Equals(obj as ConsumedLicense);
        }

        /// <summary>
        ///   Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        ///   A hash code for this instance that is suitable for use in hashing
        ///   algorithms and data structures such as a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // The name is hashed case-insensitively to match the case-insensitive comparison in
            // Equals, so instances that are equal always get equal hashes.
            return _expirationDate.GetHashCode() 
                ^ StringComparer.OrdinalIgnoreCase.GetHashCode(_name) 
                ^ _organizationCategory.GetHashCode()
                ^ _organizationId.GetHashCode() 
                ^ _seatCount.GetHashCode() 
                ^ _statusFromServer.GetHashCode();
        }

        /// <summary>
        ///   Determines whether the specified <see cref="ConsumedLicense"/> is equal to this instance.
        /// </summary>
        /// <param name="other">
        ///   The <see cref="ConsumedLicense"/> to compare with this instance.
        /// </param>
        /// <returns>
        ///   True if the specified <see cref="ConsumedLicense"/> is equal to this instance; otherwise, false.
        /// </returns>
        public bool Equals(ConsumedLicense other)
        {
            // Null never equals an instance.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All six fields must match. Only the name comparison ignores case.
            return _expirationDate.Equals(other._expirationDate) 
                && String.Equals(_name, other._name, StringComparison.OrdinalIgnoreCase)
                && _organizationCategory == other._organizationCategory
                && _organizationId == other._organizationId 
                && _seatCount == other._seatCount
                && _statusFromServer == other._statusFromServer;
        }

        /// <summary>
        /// Creates a license for an entitlement that has insufficient number of seats available.
        /// </summary>
        /// <param name="name">
        ///   The name of the license.
        /// </param>
        /// <param name="expirationDate">
        ///   The expiration date of the entitlement.
        /// </param>
        /// <returns>
        ///   A new instance of the <see cref="ConsumedLicense"/> class.
        /// </returns>
        internal static ConsumedLicense CreateInsufficientSeats(string name, DateTime expirationDate)
        {
            // Like CreateEmpty, this has zero seats and an unknown organization, but it keeps the
            // entitlement's expiry. It is categorized as short of seats only while that date has
            // not passed.
            return new ConsumedLicense(
                name,
                0,
                expirationDate,
                ServerLicenseStatus.InsufficientSeats,
                -1,
                OrganizationCategory.Unknown);
        }

        /// <summary>
        /// Creates an array of <see cref="ConsumedLicense"/> instances from the provided collection of <see cref="LEAResponses.LicenseResponse"/> instances.
        /// </summary>
        /// <param name="licenses">
        ///   The collection of licenses to build <see cref="ConsumedLicense"/> instances from.
        /// </param>
        /// <param name="findEffectiveExpirationDate">
        /// Function that, given the date of a date and time, gives the date upon which to expire the license.
        /// </param>
        /// <returns>
        /// An array of <see cref="ConsumedLicense"/> instances.
        /// </returns>
        internal static IReadOnlyList<ConsumedLicense> CreateLicenses(
            IReadOnlyCollection<LEAResponses.LicenseResponse> licenses,
            Func<DateTime, DateTime> findEffectiveExpirationDate)
        {
            // An empty input returns the shared empty array instead of allocating a new one.
            // Otherwise each response maps to one license, in the same order.
            return licenses.Count !=  0
                ? licenses.Select(response => Create(response, findEffectiveExpirationDate)).ToArray()
                : Array.Empty<ConsumedLicense>();
        }
    }
}
