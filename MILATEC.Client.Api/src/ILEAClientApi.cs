/*
 * Client contract for licensing against a service: choose the service URI, store credentials,
 * register the machine to get a decentralized identity, then request, store, recover, verify and
 * release licenses. Most calls are asynchronous, take a cancellation token and return
 * status-bearing responses; the delete methods, URI selection and identity checks are synchronous.
 * The interface is disposable, so whoever creates the client owns its lifetime.
 */
using MILATEC.Client.Api.DataModels;
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace MILATEC.Client.Api
{
    public interface ILEAClientApi : IDisposable
    {
        /// <summary>
        /// Endpoint selection: one method takes no argument, the other takes a caller-supplied URI.
        /// </summary>
        void UseLocalUri();
        void UseCustomUri(Uri uri);

        /// <summary>
        /// Credentials travel as a User, which is IDisposable and holds its password as a
        /// SecureString.
        /// </summary>
        Task<User> GetSecureCredentialsAsync(CancellationToken cancellationToken);
        Task SetSecureCredentialsAsync(User user, CancellationToken cancellationToken);

        Task<DecentralizedIdentityResponse> RegisterAsync(CancellationToken cancellationToken);
        Task<DecentralizedIdentityResponse> GetStoredDecentralizedIdentityAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Group queries take a group and version; GetLicensesByGroupAsync also takes a quantity as
        /// long, whereas LicenseRequest holds quantity as int.
        /// </summary>
        Task<LicenseArrayResponse> ResolveEntitlementsAndLicensesAsync(string group, string version, CancellationToken cancellationToken);
        Task<EntitlementArrayResponse> GetEntitlementsByGroupAsync(string group, string version, CancellationToken cancellationToken);
        Task<LicenseArrayResponse> GetLicensesByGroupAsync(string group, string version, long quantity, CancellationToken cancellationToken);
        Task<LicenseArrayResponse> GetLicensesConsumedAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Stored-license methods come in pairs: deletes are synchronous and return nothing, while
        /// recovers return license data asynchronously.
        /// </summary>
        Task<LicenseArrayResponse> GetStoredLicensesAsync(CancellationToken cancellationToken);
        void DeleteStoredLicenses();
        Task<LicenseArrayResponse> RecoverStoredLicensesAsync(CancellationToken cancellationToken);
        void DeleteStoredLicense(string productName, string productVersion);
        Task<LicenseResponse> RecoverStoredLicenseAsync(string productName, string productVersion, CancellationToken cancellationToken);
        Task<LicenseResponse> GetLicenseAsync(string productName, string productVersion, long quantity, CancellationToken cancellationToken);
        Task<LicenseArrayResponse> GetLicensesAsync(IReadOnlyCollection<LicenseRequest> requests, CancellationToken cancellationToken);
        Task<LicenseResponse> UpdateLicenseUsageAsync(License existingLicense, int newQuantity, CancellationToken cancellationToken);
        /// <summary>
        /// Returns a bare int rather than a status response, the same result type as
        /// IVerification.Verify.
        /// </summary>
        Task<int> VerifyLicenseAsync(License license, CancellationToken cancellationToken);
        Task SaveLicenseAsync(License license, CancellationToken cancellationToken);

        Task<DecentralizedIdentityResponse> ResetMachineIdentityAsync(string newMachineId, CancellationToken cancellationToken);
        Task<bool> DeactivateMachineAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Both checks take a DecentralizedIdentity, such as the Did carried by a
        /// DecentralizedIdentityResponse.
        /// </summary>
        bool HasMachineIdentityChanged(DecentralizedIdentity did);
        bool IsMachineIdentityCloseEnough(DecentralizedIdentity did);
        Task<ManualLicenseResponse> ManuallyLicenseMachineAsync(SecureString password, string licenseKey, CancellationToken cancellationToken);
        void WriteMachineIdentityToFile(string jsonFileName);

        /// <summary>
        /// Two machine identity strings, one labelled raw.
        /// </summary>
        string RawMachineIdentity { get; }
        string MachineIdentity { get; }
    }
}
