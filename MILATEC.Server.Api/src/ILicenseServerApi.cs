/*
 * Declares the asynchronous operations of a license server client: choosing a URI, initializing,
 * authenticating, registering, and the entitlement, license and machine requests. Every method
 * from RegisterAsync to DeactivateMachineAsync takes a UserDto and a CancellationToken and returns
 * a RestContainer. AuthenticateAsync instead returns an AuthenticationResponse. Implementations
 * must also be disposable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ILS.Common.DataModels;
using ILS.Common.DataModels.Rest;
using MILATEC.Server.Api.DataModels;

namespace MILATEC.Server.Api
{
    public interface ILicenseServerApi : IDisposable
    {
        /// <summary>
        /// These two URI selectors are the only synchronous members, and neither returns a value.
        /// </summary>
        void UseLocalUri();

        void UseCustomUri(Uri uri);

        /// <summary>
        /// Takes only a cancellation token, with no user or request data.
        /// </summary>
        Task InitializeAsync(CancellationToken token);

        Task<AuthenticationResponse> AuthenticateAsync(UserDto user, CancellationToken token);

        Task<RestContainer> RegisterAsync(UserDto user, ClientRegistrationDto reg, CancellationToken token);

        Task<RestContainer> GetEntitlementByProductAsync(UserDto user, string productName, string productVersion, CancellationToken token);

        Task<RestContainer> GetEntitlementsByGroupAsync(UserDto user, LicenseRequestDto licenseRequest, CancellationToken token);

        Task<RestContainer> GetLicenseAsync(UserDto user, LicenseRequestDto licenseRequest, CancellationToken token);

        /// <summary>
        /// Takes a list of requests, where GetLicenseAsync takes a single request.
        /// </summary>
        Task<RestContainer> GetLicensesAsync(UserDto user, List<LicenseRequestDto> licenseRequests, CancellationToken token);

        Task<RestContainer> GetLicensesByGroupAsync(UserDto user, LicenseRequestDto licenseRequest, CancellationToken token);

        Task<RestContainer> GetLicensesConsumedAsync(UserDto user, string machineId, CancellationToken token);

        Task<RestContainer> UpdateLicenseUsageAsync(UserDto user, LicenseRequestDto licenseRequest, CancellationToken token);

        Task<RestContainer> UpdateMachineIdAsync(UserDto user, MachineIdentityChangeDto changeReq, CancellationToken token);

        /// <summary>
        /// Takes the same MachineIdentityChangeDto input as UpdateMachineIdAsync.
        /// </summary>
        Task<RestContainer> ResignLicensesAsync(UserDto user, MachineIdentityChangeDto changeReq, CancellationToken token);

        Task<RestContainer> DeactivateMachineAsync(UserDto user, string machineId, CancellationToken token);
    }
}
