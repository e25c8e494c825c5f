namespace MELRERO.Licensing.Lea
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MELRERO.Core;

    /// <summary>
    /// Encapsulates the results of a consume licenses operation.
    /// </summary>
    public sealed class CategorizedLicenseResults
    {
        /// <summary>
        ///   All consumed licenses.
        /// </summary>
        private readonly List<ConsumedLicense> _allLicenses;

        /// <summary>
        ///   Consumed licenses that are expired.
        /// </summary>
        private readonly List<ConsumedLicense> _expiredLicenses = new List<ConsumedLicense>();

        /// <summary>
        ///   Consumed licenses that have insufficient seats.
        /// </summary>
        private readonly List<ConsumedLicense> _insufficientSeatsLicenses = new List<ConsumedLicense>();

        /// <summary>
        ///   All consumed licenses that are not <see cref="_successfulLicenses"/>, <see cref="_expiredLicenses"/>,
        ///   or <see cref="_insufficientSeatsLicenses"/>.
        /// </summary>
        private readonly List<ConsumedLicense> _otherErrorLicenses = new List<ConsumedLicense>();

        /// <summary>
        ///   Consumed licenses that do not have any errors and are not expired.
        /// </summary>
        private readonly List<ConsumedLicense> _successfulLicenses = new List<ConsumedLicense>();

        /// <summary>
        ///   Initializes a new instance of the <see cref="CategorizedLicenseResults"/> class.
        /// </summary>
        /// <param name="allLicenses">
        ///   The consumed licenses.
        /// </param>
        internal CategorizedLicenseResults(IReadOnlyList<ConsumedLicense> allLicenses)
        {
            // Copies the input so AllLicenses keeps the caller's order and does not change if the
            // passed list changes later.
            _allLicenses = allLicenses.ToList();

            // Each license goes into exactly one list. Status and expiry are tested together in
            // every branch, so the branches do not overlap.
            foreach (var license in allLicenses)
            {
                if (license.StatusFromServer == ServerLicenseStatus.Success && !license.IsExpired)
                {
                    _successfulLicenses.Add(license);
                }
                else if ((license.StatusFromServer == ServerLicenseStatus.Success ||
                          license.StatusFromServer == ServerLicenseStatus.InsufficientSeats) && license.IsExpired)
                {
                    // An expired license counts as expired even when the server reported
                    // InsufficientSeats, so it never also appears among the short-of-seats
                    // licenses.
                    _expiredLicenses.Add(license);
                }
                else if (license.StatusFromServer == ServerLicenseStatus.InsufficientSeats && !license.IsExpired)
                {
                    _insufficientSeatsLicenses.Add(license);
                }
                else if (license.StatusFromServer != ServerLicenseStatus.Success &&
                         license.StatusFromServer != ServerLicenseStatus.InsufficientSeats)
                {
                    // Any status other than Success or InsufficientSeats lands here whether or not
                    // the license has expired.
                    _otherErrorLicenses.Add(license);
                }
                else
                {
                    // The branches above cover every pairing of status and expiry for one reading
                    // of IsExpired. IsExpired reads the current time on each access, so a license
                    // can only get here if its expiry moment passes between the checks.
                    throw new ArgumentException(
                        $"License {license.Name} does not fall into any predefined categories.");
                }
            }
        }

        /// <summary>
        ///   Gets the licenses returned including any stored licenses, with the oldest first (server loads),
        ///   then most recent (local loads).
        /// </summary>
        public IReadOnlyList<ConsumedLicense> AllLicenses => _allLicenses;

        /// <summary>
        ///   The number of licenses indicating a problem.
        /// </summary>
        public Int32 BadLicensesCount =>
            _expiredLicenses.Count +
            _insufficientSeatsLicenses.Count +
            _otherErrorLicenses.Count;

        /// <summary>
        ///   Gets the consumed licenses that are expired.
        /// </summary>
        public IReadOnlyList<ConsumedLicense> ExpiredLicenses => _expiredLicenses;

        /// <summary>
        ///   Gets the consumed licenses that had insufficient seats.
        /// </summary>
        public IReadOnlyList<ConsumedLicense> InsufficientSeatsLicenses => _insufficientSeatsLicenses;

        /// <summary>
        ///   Gets the consumed licenses that encountered an error on the server other than
        ///   <see cref="ServerLicenseStatus.InsufficientSeats"/>.
        /// </summary>
        public IReadOnlyList<ConsumedLicense> OtherErrorLicenses => _otherErrorLicenses;

        /// <summary>
        ///   Gets the consumed licenses that had no errors and are not expired.
        /// </summary>
        public IReadOnlyList<ConsumedLicense> SuccessfulLicenses => _successfulLicenses;
    }
}
