/*
 * Resolves the product license once and exposes its properties as static flags.
 * DeduceLicenseMethod picks the source: a license container file first, then stored LEA
 * credentials, otherwise none. InitializeLicenseAsync loads that source into a UniversalLicense,
 * which is held in _license. Every property reads through GetLicense, which blocks until that load
 * finishes. Refresh replaces _license, so the next read loads the license again. The expiration
 * flags compare against the current UTC time on every read.
 */
namespace SYVIRIO.Controllers.Licensing
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using ApplicationManagement;
    using MELRERO.Core;
    using MELRERO.Licensing.Client;
    using MELRERO.Licensing.Lea;
    using WinService.Common;

    public static class Licensing
    {
        public static string ActivationKey
        {
            // NoLicense is checked first because the key is read from Identifier, and NoLicense is
            // true exactly when Identifier is null.
            get { return NoLicense ? string.Empty : GetLicense().Identifier.Key; }
        }

        /// <summary>
        /// Returns -1 when the license is unregistered or expired; otherwise it returns the
        /// remaining days rounded up. For example, 1.2 days left gives 2 and 0.1 days gives 1.
        /// Because an expired license returns early, the computed branch never yields zero or less.
        /// </summary>
        public static int DaysToExpiration
        {
            get
            {
                if (IsUnlicensed)
                {
                    return -1;
                }

                var timeLeft = ExpirationDate - DateTime.UtcNow;
                return (int)Math.Ceiling(timeLeft.TotalDays);
            }
        }

        public static DateTime ExpirationDate
        {
            get
            {
                return GetLicense().LicenseExpiration;
            }
        }

        public static bool IsIavaEnabled
        {
            get { return !IsLicenseExpired && GetLicense().IsIavaEnabled; }
        }

        public static bool IsInternal
        {
            get { return GetLicense().IsInternal; }
        }

        public static bool IsLicensed
        {
            get { return !IsUnlicensed; }
        }

        public static bool IsLicenseExpired
        {
            get { return ExpirationDate < DateTime.UtcNow; }
        }

        public static bool IsOptionalCatalogsLicensed
        {
            get { return IsPartnerCatalogsEnabled || IsUserSuppliedCatalogsEnabled; }
        }

        public static bool IsPartnerCatalogsEnabled
        {
            get { return !IsLicenseExpired && GetLicense().IsPartnerCatalogsEnabled; }
        }

        public static bool IsPerpetual
        {
            // An expiration year beyond 9000 counts as perpetual.
            get { return ExpirationDate.Year > 9000; }
        }

        /// <summary>
        /// Only applies within 60 days of expiry, which includes the -1 returned for an unlicensed
        /// product. Within that window it is true unless the last warning fell on the same UTC
        /// calendar day. A last warning at 23:00 UTC yesterday with the time now at 01:00 UTC gives
        /// true.
        /// </summary>
        public static bool IsTimeForLicenseExpirationWarning
        {
            get
            {
                if (DaysToExpiration > 60)
                {
                    return false;
                }

                DateTime lastWarning = PropertiesController.LastLicenseExpirationWarning.ToUniversalTime();
                DateTime now = DateTime.UtcNow;
                return lastWarning.Year != now.Year || lastWarning.Month != now.Month || lastWarning.Day != now.Day;
            }
        }

        public static bool IsTrial
        {
            get { return GetLicense().IsTrial; }
        }

        public static bool IsTrialActive
        {
            get { return IsTrialLicense && !IsLicenseExpired; }
        }

        public static bool IsTrialExpired
        {
            get { return IsTrialLicense && IsLicenseExpired; }
        }

        /// <summary>
        /// Reads the same IsTrial flag as the IsTrial property.
        /// </summary>
        public static bool IsTrialLicense
        {
            get { return GetLicense().IsTrial; }
        }

        public static bool IsUnlicensed
        {
            // An expired license counts as unlicensed even when it is registered.
            get { return IsUnregistered || IsLicenseExpired; }
        }

        public static bool IsUnregistered
        {
            get { return GetLicense().IsUnregistered; }
        }

        public static bool IsUserSuppliedCatalogsEnabled
        {
            get { return !IsLicenseExpired && GetLicense().IsUserCatalogsEnabled; }
        }

        /// <summary>
        /// Set when the class initializes and again on every license load, so it reports the method
        /// used by the latest load.
        /// </summary>
        public static LicenseMethod LicenseMethod
        {
            get { return _licenseMethod; }
        }

        public static int MaxTrialProducts
        {
            get { return GetLicense().MaxTrialProducts; }
        }

        public static bool NoLicense
        {
            get { return GetLicense().Identifier == null; }
        }

        public static int OrganizationId
        {
            get { return GetLicense().OrganizationId; }
        }

        public static int SeatCount
        {
            get { return GetLicense().MaximumSeats; }
        }

        public static LicenseMethod DeduceLicenseMethod()
        {
            // Precedence: an existing license container file wins over stored LEA credentials, and
            // with neither the result is Unlicensed.
            if (File.Exists(PropertiesController.LicenseContainerPath))
            {
                return LicenseMethod.Calvavex;
            }

            if (_leaStorageStrategy.GetUsername() != null)
            {
                return LicenseMethod.Lea;
            }

            return LicenseMethod.Unlicensed;
        }

        public static byte[] GetLicenseThumbprint()
        {
            return GetLicense().Thumbprint;
        }

        /// <summary>
        /// Reads after this call go through InitializeLicenseAsync again. Separate property reads
        /// taken around a Refresh may therefore come from different licenses.
        /// </summary>
        public static void Refresh()
        {
            _license = new AsyncLazy<UniversalLicense>(
                () => InitializeLicenseAsync(CancellationToken.None));
        }

        private static UniversalLicense GetLicense()
        {
            // Result:  use Task<T>.Result to implicitly wrap any exceptions in an AggregateException.
            return _license.Value.Result;
        }

        private static async Task<CategorizedLicenseResults> InitializeLeaLicenseAsync(CancellationToken cancellationToken)
        {
            using (StorageOnlyLeaClient leaClient = SccmLeaClient.CreateStorageOnly())
            {
                return await leaClient.LoadLocalConsumedAsync(cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);
            }
        }

        /// <summary>
        /// The method is deduced again on each load so that LicenseMethod matches the license this
        /// call returns.
        /// </summary>
        private static async Task<UniversalLicense> InitializeLicenseAsync(CancellationToken cancellationToken)
        {
            SetLicenseMethod();

            switch (_licenseMethod)
            {
                case LicenseMethod.Calvavex:
                    // InitializeSTLicense gives null when the container is absent or fails to
                    // load, and the adapter receives that null.
                    return STLicenseAdapter.ToUniversalLicense(InitializeSTLicense());
                case LicenseMethod.Lea:
                    CategorizedLicenseResults categorized = await InitializeLeaLicenseAsync(cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
                    return LeaLicenseAdapter.ToUniversalLicense(_leaStorageStrategy, categorized.AllLicenses);
                default:
                    // With no license source, the load writes a log entry and returns a default
                    // UniversalLicense.
                    Logging.WriteLog(Controllers.Properties.Resources.ProductIsUnlicensed);
                    return new UniversalLicense();
            }
        }

        private static License InitializeSTLicense()
        {
            try
            {
                MELRERO.Licensing.Common.LicenseContainer licenseContainer = ActivationManager.LoadLicenseContainer();
                return licenseContainer == null ? null : License.Create(licenseContainer);
            }
            catch (MELRERO.Licensing.Common.LicensingException)
            {
                // A LicensingException is treated the same as a missing container.
                return null;
            }
        }

        private static void SetLicenseMethod()
        {
            _licenseMethod = DeduceLicenseMethod();
        }

        private static AsyncLazy<UniversalLicense> _license =
            new AsyncLazy<UniversalLicense>(() => InitializeLicenseAsync(CancellationToken.None));

        private static readonly LeaStorageStrategy _leaStorageStrategy = new LeaStorageStrategy();
        /// <summary>
        /// This field must stay below _leaStorageStrategy. Static field initializers run in textual
        /// order, and DeduceLicenseMethod reads _leaStorageStrategy, which would still be null if
        /// this line came first.
        /// </summary>
        private static LicenseMethod _licenseMethod = DeduceLicenseMethod();
    }
}
