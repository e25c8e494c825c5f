namespace MELRERO.Licensing.Lea
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using MILATEC.Client.Api;
    using LEAResponses = MILATEC.Client.Api.DataModels;
    using MILATEC.Client.Api.DataModels;
    using MELRERO.Core;
    using static global::ILS.Common.DataModels.LEAStatusCode;
    using MELRERO.Core.Security;

    /// <summary>
    ///   Lightweight client for interacting with LEA.
    /// </summary>
    public sealed class LeaClient : StorageOnlyLeaClient
    {
        /// <summary>
        ///   The quantity value to ask ILS to consume all available seats for a given entitlement.
        /// </summary>
        internal const int ConsumeAllQuantity = 0;

        /// <summary>
        ///   List of user defined entitlement consumptions.
        /// </summary>
        private readonly IReadOnlyCollection<SeatConsumptionRule> _userDefinedEntitlementConsumptions;

        /// <summary>
        ///   Initializes a new instance of the <see cref="LeaClient"/> class.
        /// </summary>
        /// <param name="ilsUri">
        ///   The ILS uri.
        /// </param>
        /// <param name="userDefinedEntitlementConsumptions">
        /// List of user defined entitlement consumptions.
        /// </param>
        /// <param name="machineSignature">
        ///   The computer machine signature.
        /// </param>
        /// <param name="leaCredential">
        ///   The lea credential.
        /// </param>
        /// <param name="storageStrategyProxy">
        ///   The implementation of the storage strategy to read/write local license storage.
        /// </param>
        /// <param name="findEffectiveExpirationDate">
        /// Function that, given the date of a date and time, gives the date upon which to expire the license.
        /// </param>
        public LeaClient(
            Uri ilsUri,
            IReadOnlyCollection<SeatConsumptionRule> userDefinedEntitlementConsumptions,
            string machineSignature,
            Credential leaCredential,
            ILeaStorageStrategy storageStrategyProxy,
            Func<DateTime, DateTime> findEffectiveExpirationDate)
            : base(ilsUri, machineSignature, leaCredential, storageStrategyProxy, findEffectiveExpirationDate)
        {
            // The other arguments are handed to the base class; only the consumption rules are
            // checked here.
            Argument.NotNull(userDefinedEntitlementConsumptions, "userDefinedEntitlementConsumptions");

            _userDefinedEntitlementConsumptions = userDefinedEntitlementConsumptions;
        }

        /// <summary>
        /// Consumes the available seats of a given list of entitlements on a given machine signature.
        /// </summary>
        /// <param name="productGroup">
        ///   The product group.
        /// </param>
        /// <param name="productVersion">
        ///   The product version.
        /// </param>
        /// <param name="entitlements">
        ///   The entitlements.
        /// </param>
        /// <param name="reportConsumeLicenseState">
        ///   The report consume license state.
        /// </param>
        /// <param name="cancellationToken">
        ///   The cancellation token
        /// </param>
        /// <returns>
        ///   The <see cref="CategorizedLicenseResults"/>.
        /// </returns>
        public async Task<CategorizedLicenseResults> ConsumeLicensesAsync(
            string productGroup,
            string productVersion,
            IReadOnlyList<Entitlement> entitlements,
            IProgress<LicenseOperationStatus> reportConsumeLicenseState,
            CancellationToken cancellationToken)
        {
            Argument.NotNullOrEmpty(productGroup, nameof(productGroup));
            Argument.NotNullOrEmpty(productVersion, nameof(productVersion));
            // The entitlements may be empty but not null, because they are passed on to
            // SeatConsumptionRule.Resolve.
            Argument.NotNull(entitlements, nameof(entitlements));

            // Registration runs before anything else and throws LeaException on any status other
            // than OK, so no consumption is attempted for an unregistered machine.
            await RegisterAsync(cancellationToken)
                .ConfigureAwait(false);

            // This overload uses the caller's entitlements and does not fetch them from the
            // service.
            return await UpdateConsumptionAsync(
                entitlements,
                reportConsumeLicenseState,
                cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Consumes the available seats of the seat consumption rules determined by the LEA API for a given 
        /// product, product version, an machine signature.
        /// </summary>
        /// <param name="productGroup">
        /// The product code for the engine.
        /// </param>
        /// <param name="productVersion">
        /// The product version for the engine.
        /// </param>
        /// <param name="cancellationToken">
        ///   The cancellation token
        /// </param>
        /// <returns>
        /// The <see cref="CategorizedLicenseResults"/> instance.
        /// </returns>
        public Task<CategorizedLicenseResults> ConsumeLicensesAsync(string productGroup, string productVersion, CancellationToken cancellationToken)
        {
            // Null binds to the progress parameter. Every Report call uses ?. so a missing
            // reporter is allowed.
            return ConsumeLicensesAsync(productGroup, productVersion, null, cancellationToken);
        }

        /// <summary>
        /// Consumes the available seats of the seat consumption rules determined by the LEA API for a given 
        /// product, product version, an machine signature.
        /// </summary>
        /// <param name="productGroup">
        /// The product code for the engine.
        /// </param>
        /// <param name="productVersion">
        /// The product version for the engine.
        /// </param>
        /// <param name="reportOperationState">
        ///   The progress messages
        /// </param>
        /// <param name="cancellationToken">
        ///   The cancellation token
        /// </param>
        /// <returns>
        /// The <see cref="CategorizedLicenseResults"/> instance.
        /// </returns>
        public async Task<CategorizedLicenseResults> ConsumeLicensesAsync(string productGroup, string productVersion, IProgress<LicenseOperationStatus> reportOperationState, CancellationToken cancellationToken)
        {
            Argument.NotNullOrEmpty(productGroup, nameof(productGroup));
            Argument.NotNullOrEmpty(productVersion, nameof(productVersion));

            await RegisterAsync(cancellationToken)
                .ConfigureAwait(false);

            // Entitlements are fetched only after registration succeeds, and they are reported
            // through the same progress reporter as consumption.
            var entitlements = await GetEntitlementsModelByGroupAsync(productGroup, productVersion, reportOperationState, cancellationToken)
                .ConfigureAwait(false);

            return await UpdateConsumptionAsync(entitlements, reportOperationState, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the entitlement information from the server based on the given engine information.
        /// </summary>
        /// <param name="productGroup">
        /// The product group.
        /// </param>
        /// <param name="productVersion">
        /// The product version.
        /// </param>
        /// <param name="cancellationToken">
        ///   The cancellation token
        /// </param>
        /// <returns>
        /// The <see cref="IReadOnlyList{T}"/> of <see cref="Entitlement"/> instances.
        /// </returns>
        public Task<IReadOnlyList<Entitlement>> GetEntitlementInformationAsync(string productGroup, string productVersion, CancellationToken cancellationToken)
        {
            return GetEntitlementInformationAsync(productGroup, productVersion, null, cancellationToken);
        }

        /// <summary>
        /// Gets the entitlement information from the server based on the given engine information.
        /// </summary>
        /// <param name="productGroup">
        /// The product group.
        /// </param>
        /// <param name="productVersion">
        /// The product version.
        /// </param>
        /// <param name="reportGetEntitlementState">
        ///   The progress messages
        /// </param>
        /// <param name="cancellationToken">
        ///   The cancellation token
        /// </param>
        /// <returns>
        /// The <see cref="IReadOnlyList{T}"/> of <see cref="Entitlement"/> instances.
        /// </returns>
        public async Task<IReadOnlyList<Entitlement>> GetEntitlementInformationAsync(string productGroup, string productVersion, IProgress<LicenseOperationStatus> reportGetEntitlementState, CancellationToken cancellationToken)
        {
            Argument.NotNullOrEmpty(productGroup, nameof(productGroup));
            Argument.NotNullOrEmpty(productVersion, nameof(productVersion));

            await RegisterAsync(cancellationToken)
                .ConfigureAwait(false);

            return await GetEntitlementsModelByGroupAsync(productGroup, productVersion, reportGetEntitlementState, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the entitlement from the server.
        /// </summary>
        /// <param name="productGroup">
        ///   The product group.
        /// </param>
        /// <param name="productVersion">
        ///   The product version.
        /// </param>
        /// <param name="reportGetEntitlementState">
        ///   The report GetEntitlement state.
        /// </param>
        /// <param name="cancellationToken">
        ///   The cancellation token
        /// </param>
        /// <returns>
        ///   A task representing the request the entitlements from the server.
        /// </returns>
        private async Task<IReadOnlyList<Entitlement>> GetEntitlementsModelByGroupAsync(
            string productGroup,
            string productVersion,
            IProgress<LicenseOperationStatus> reportGetEntitlementState,
            CancellationToken cancellationToken)
        {
            // Start and end are reported around the service call only. If the call throws,
            // EntitlementEnded is not reported.
            reportGetEntitlementState?.Report(LicenseOperationStatus.EntitlementStarted);
            var entitlementArrayResponse = await ClientApi
                .GetEntitlementsByGroupAsync(productGroup, productVersion, cancellationToken)
                .ConfigureAwait(false);
            reportGetEntitlementState?.Report(LicenseOperationStatus.EntitlementEnded);

            // Only OK returns a value. Unauthorized maps to InvalidCredentials, ServiceUnavailable
            // keeps its name, and every other code becomes OtherError in the thrown LeaException.
            switch (entitlementArrayResponse.StatusCode)
            {
                case OK:
                    Trace.Out().Information(
                        "{0} entitlements returned from ILS.",
                        entitlementArrayResponse.Entitlements.Count);
                    return CreateEntitlements(entitlementArrayResponse.Entitlements);
                case Unauthorized:
                    Trace.Out().Error(
                        "LEA unable to get {0} {1} entitlements due to invalid credentials.",
                        productGroup,
                        productVersion);
                    throw new LeaException(ServerLicenseStatus.InvalidCredentials);
                case ServiceUnavailable:
                    Trace.Out().Error(
                        "LEA unable to get {0} {1} entitlements due to license service unavailable.",
                        productGroup,
                        productVersion);
                    throw new LeaException(ServerLicenseStatus.ServiceUnavailable);
                default:
                    Trace.Out().Error(
                        "LEA unable to get {0} {1} entitlements due to error {2}.",
                        productGroup,
                        productVersion,
                        entitlementArrayResponse.StatusCode);
                    throw new LeaException(ServerLicenseStatus.OtherError);
            }
        }

        /// <summary>
        /// Creates a device id record and stores it.
        /// </summary>
        /// <param name="cancellationToken">
        ///   The cancellation token
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task RegisterAsync(CancellationToken cancellationToken)
        {
            // Every public operation calls this first, so a machine is registered before each
            // entitlement or consumption request.
            var decentralizedResult = await ClientApi.RegisterAsync(cancellationToken).ConfigureAwait(false);

            // Uses the same status-to-exception mapping as the entitlement and consumption
            // requests.
            switch (decentralizedResult.StatusCode)
            {
                case OK:
                    Trace.Out().Information(
                        "LEA able to successfully register machine: {0}.",
                        decentralizedResult.Did);
                    break;
                case Unauthorized:
                    Trace.Out().Error("LEA unable to register machine due to invalid credentials.");
                    throw new LeaException(ServerLicenseStatus.InvalidCredentials);
                case ServiceUnavailable:
                    Trace.Out().Error("LEA unable to register machine due to license service unavailable.");
                    throw new LeaException(ServerLicenseStatus.ServiceUnavailable);
                default:
                    Trace.Out().Error(
                        "LEA unable to register machine due to unknown error {0}: {1}.",
                        decentralizedResult.StatusCode,
                        decentralizedResult.ErrorMessage);
                    throw new LeaException(ServerLicenseStatus.OtherError);
            }
        }

        /// <summary>
        /// Updates the consumption of the product feature users based on the input entitlements.
        /// </summary>
        /// <param name="entitlements">
        ///   The entitlements to update the consumption for.
        /// </param>
        /// <param name="reportConsumeLicenseState">
        ///   The license consumption status.
        /// </param>
        /// <param name="cancellationToken">
        ///   The cancellation token
        /// </param>
        /// <returns>
        ///   The <see cref="CategorizedLicenseResults"/>.
        /// </returns>
        private async Task<CategorizedLicenseResults> UpdateConsumptionAsync(
            IReadOnlyCollection<Entitlement> entitlements,
            IProgress<LicenseOperationStatus> reportConsumeLicenseState,
            CancellationToken cancellationToken)
        {
            // Stored licenses must be loaded before they are deleted so that Resolve can still
            // account for them. Swapping these two lines would pass Resolve an empty set.
            var storedProductLicenses = await LoadLocalConsumedAsync(cancellationToken).ConfigureAwait(false);
            // This happens before the request is sent, so if the request fails or throws, the
            // stored licenses are already gone.
            ClientApi.DeleteStoredLicenses();

            // Resolve yields both the requests to send and ready-made licenses for entitlements
            // that cannot cover their seats. The second set never reaches the service.
            var (licenseRequests, entitlementsWithInsufficientSeats) =
                SeatConsumptionRule.Resolve(_userDefinedEntitlementConsumptions, entitlements, storedProductLicenses.AllLicenses);

            // As with entitlements, ConsumptionEnded is not reported if the request throws.
            reportConsumeLicenseState?.Report(LicenseOperationStatus.ConsumptionStarted);
            var result = await ClientApi.GetLicensesAsync(licenseRequests, cancellationToken)
                .ConfigureAwait(false);
            reportConsumeLicenseState?.Report(LicenseOperationStatus.ConsumptionEnded);

            switch (result.StatusCode)
            {
                case OK:
                    Trace.Out().Information("{0} licenses returned from ILS.", result.Licenses.Count);
                    var allLicenses = await CreateLicensesWithRecoveryAsync(
                            result.Licenses,
                            entitlements,
                            cancellationToken)
                        .ConfigureAwait(false);

                    // Server-backed licenses come first and insufficient-seat licenses follow, and
                    // AllLicenses keeps this order.
                    return new CategorizedLicenseResults(
                        allLicenses
                            .Concat(entitlementsWithInsufficientSeats)
                            .ToArray());
                case Unauthorized:
                    Trace.Out().Error("LEA unable to consume licenses due to invalid credentials.");
                    throw new LeaException(ServerLicenseStatus.InvalidCredentials);
                case ServiceUnavailable:
                    Trace.Out().Error("LEA unable to consume licenses due to license service unavailable.");
                    throw new LeaException(ServerLicenseStatus.ServiceUnavailable);
                default:
                    Trace.Out().Error(
                        "LEA unable to consume licenses due to unknown error {0}: {1}.",
                        result.StatusCode,
                        result.ErrorMessage);
                    throw new LeaException(ServerLicenseStatus.OtherError);
            }
        }
    }
}
