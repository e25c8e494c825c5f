/*
 * Client side of a license service: each operation reads the stored user credentials, builds a
 * request DTO stamped with this machine's id, sends it through the injected ILicenseServerApi and
 * turns the returned container into a typed response. The container's `type` string is compared
 * with the full name of an expected DTO type to pick the success branch or the RestError branch.
 * Licenses that come back are mapped with AutoMapper's static Mapper, checked with
 * VerifyLicenseAsync, written to local storage with SaveLicenseAsync and wrapped with
 * CreateLicenseResponse. When the container is null or of an unexpected type, the method returns a
 * default UnprocessableEntity response. Exceptions are logged and rethrown. Every license and
 * entitlement call except ResignLicensesAsync runs CheckDecentralizedIdentityAsync before
 * contacting the server.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using ILS.Common.DataModels;
using ILS.Common.Logging;
using MILATEC.Client.Api.DataModels;
using MILATEC.Client.Api.Properties;
using MILATEC.Server.Api;
using ILS.Common.Security;
using MILATEC.Client.Api.NodeLock;
using Newtonsoft.Json;
using RestContainer = ILS.Common.DataModels.Rest.RestContainer;
using DecentralizedIdentity = MILATEC.Client.Api.DataModels.DecentralizedIdentity;
using License = MILATEC.Client.Api.DataModels.License;

namespace MILATEC.Client.Api
{
    /// <summary>
    /// Provides APIs to access the license enablement services.
    /// </summary>
    public class LEAClientApi : AbstractClientApi
    {
        /// <summary>
        /// Base addresses for the license server environments. Inside this class the server is
        /// chosen only through _serverApi. The test address is a plain-HTTP localhost endpoint.
        /// </summary>
        public const string BASE_URI_DEV1 = "https://portaldev1.quamenia.com/Api";
        public const string BASE_URI_DEV2 = "https://portaldev2.quamenia.com/Api";
        public const string BASE_URI_DEV3 = "https://portaldev3.quamenia.com/Api";
        public const string BASE_URI_QA = "https://portalqa.quamenia.com/Api";
        public const string BASE_URI_ENG = "https://portaleng.quamenia.com/Api";
        public const string BASE_URI_PROD = "https://portal.quamenia.com/Api";
        public const string BASE_URI_TEST = "http://localhost:3896";

        #region member data
        
        /// <summary>
        /// License Server API
        /// </summary>
        private readonly ILicenseServerApi _serverApi;
        /// <summary>
        /// The constructor gives these same instances to the base class and also keeps them here,
        /// so this class can log, list and delete stored files, and read machine ids directly.
        /// </summary>
        private readonly ILogger _logger;
        private readonly IStorageStrategy _file;
        
        /// <summary>
        /// Supplies the MachineId placed in every request DTO, the raw id quoted in
        /// manual-licensing errors, and the check that a stored identity still belongs to this
        /// machine.
        /// </summary>
        private readonly IMachineIdentity _machineIdentity;
        /// <summary>
        /// Used only by ManuallyLicenseMachineAsync. There it checks a license against an identity
        /// read from the key, not against one fetched from the server. The online paths verify
        /// through VerifyLicenseAsync instead.
        /// </summary>
        private readonly IVerification _licenseVerification;
        
        #endregion
     


        #region c-tors
        /// <summary>
        /// Creates a ClientApi instance primarily for testing.
        /// </summary>
        /// <param name="serverApi"></param>
        /// <param name="file"></param>
        /// <param name="machineIdentity"></param>
        /// <param name="logger"></param>
        /// <param name="credentials"></param>
        /// <param name="verification"></param>
        public LEAClientApi(ILicenseServerApi serverApi, 
            IStorageStrategy file,
            IMachineIdentity machineIdentity,
            ILogger logger,
            ISecureCredentials credentials,
            IVerification verification)
            :base(logger, file, machineIdentity, credentials, verification)
        {
            // References are stored as given. No null checks are made here, so a missing
            // dependency shows up only when the first call uses it.
            _serverApi = serverApi;
            _logger = logger;
            _machineIdentity = machineIdentity;
            _file = file;
            _licenseVerification = verification;
        }

        #endregion

        #region AbstractClientApi Methods


        /// <summary>
        /// Sets the Logical Enablement License Server URI to the production server.
        /// </summary>
        public override void UseLocalUri()
        {
            // Only delegates; the server API object keeps the selected address for every later
            // request made by this instance.
            _serverApi.UseLocalUri();
        }

        /// <summary>
        /// Sets the Logical Enablement License Server URI to a custom uri, for testing.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public override void UseCustomUri(Uri uri)
        {
            // The message is the parameter name followed by the shared "is required" resource
            // text, so it reads as "uri…".
            LEAClientUtility.CheckForNull(uri, nameof(uri) + Resources.ParameterIsRequired);

            _serverApi.UseCustomUri(uri);
        }

        /// <summary>
        /// Returns the Decentralized ID of this machine.  If one does not exist this method will generate one and
        /// register it with the Logical Enablement License Server.  If successful it returns the resulting DID otherwise 
        /// an error response is returned.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="MissingFieldException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task<DecentralizedIdentityResponse> RegisterAsync(CancellationToken cancellationToken)
        {
            // Fallback result, returned unchanged when the server gives no container, or when the
            // container type matches neither expected type.
            var didResponse = new DecentralizedIdentityResponse(LEAStatusCode.UnprocessableEntity, Resources.UnexpectedResponseFromILS);
            try
            {
                //credentials required
                using (var user = await GetSecureCredentialsAsync(cancellationToken).ConfigureAwait(false))
                {
                    // The credentials are disposed when the using block ends, so the password copy
                    // made by CreateUserDto must be used inside this block.
                    LEAClientUtility.CheckForNull(user, Resources.UserCredentialsNotFound);

                    // If a stored identity exists and its machine id still verifies for this
                    // machine, it is returned as OK without any server call. When nothing is
                    // stored, null is passed to VerifyMachineId.
                    var did = await GetIdentifierInternalAsync(cancellationToken).ConfigureAwait(false);
                    if (_machineIdentity.VerifyMachineId(did?.MachineId))
                        return new DecentralizedIdentityResponse(LEAStatusCode.OK, did);

                    //register with license server

                    _logger.Debug("Registering device...");
                    // Registration sends the current machine id and host name. The server answers
                    // with the identity (machine id, certificate, uid) that is then stored
                    // locally.
                    var reg = new ClientRegistrationDto
                    {
                        MachineId = _machineIdentity.MachineId,
                        HostName = _machineIdentity.MachineName,
                    };
                    var container = await _serverApi.RegisterAsync(CreateUserDto(user), reg, cancellationToken)
                            .ConfigureAwait(false);
                    if (container == null)
                        return didResponse;

                    // Type.ToString yields the type's full name, so this matches only when the
                    // server labels the container with exactly that name. A DID container with no
                    // detailed payload falls through to the fallback result.
                    if (container.type == typeof(DecentralizedIdentifierDto).ToString())
                    {
                        var dto = ((ILS.Common.DataModels.Rest.DidContainer)container).resources?.detailed;
                        if (dto != null)
                        {

                            did = new DecentralizedIdentity
                            {
                                MachineId = dto.MachineId,
                                Certificate = dto.Certificate,
                                Uid = dto.Uid
                            };
                            // The identity is saved before returning, so later calls that look up
                            // the stored identity find this registration.
                            await SaveIdentifierAsync(did, cancellationToken).ConfigureAwait(false);

                            // The server's numeric status is converted through ParseStatus rather
                            // than being forced to OK.
                            return new DecentralizedIdentityResponse(ParseStatus(container.statusCode), did);
                            
                        }
                    }
                    else if (container.type == typeof(ILS.Common.DataModels.Rest.RestError).ToString())
                    {
                        // The developer message can be null when the error payload is missing. The
                        // response then carries the parsed status with a null message.
                        var message = ((ILS.Common.DataModels.Rest.ErrorContainer)container).resources?.detailed
                            ?.developerMessage;
                        didResponse = new DecentralizedIdentityResponse(ParseStatus(container.statusCode), message);
                        _logger.Error("Registration Error {0} : {1}", container.statusCode, message);
                    }

                }
            }
            catch (Exception e)
            {
                // Only the message is logged. The bare throw keeps the original stack trace for
                // the caller.
                _logger.Error("DID Exception : {0}", e.Message);
                throw;
            }
            return didResponse;
        }

        /// <summary>
        /// Builds the wire-format user. The SecureString password becomes a plain string, and the
        /// organization id is formatted with the invariant culture so the text does not change with
        /// the machine's locale.
        /// </summary>
        private static UserDto CreateUserDto(User user)
        {
            return new UserDto
            {
                UserName = user.UserName,
                Password = user.Password.ConvertToUnsecureString(),
                Role = user.Role,
                OrganizationId = user.OrganizationId.ToString(CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        ///  Returns the list of entitlements (not licensed modules) for the given product.
        /// </summary>
        /// <param name="group">e.g. IT, SecureUnified</param>
        /// <param name="version">e.g. 2018, 1.0</param>
        /// <returns></returns>
        public override async Task<EntitlementArrayResponse> GetEntitlementsByGroupAsync(string group, string version, CancellationToken cancellationToken)
        {
            // Returned when no container arrives, when the entitlement payload is missing, or when
            // the type is unrecognized.
            var entResponse = new EntitlementArrayResponse(LEAStatusCode.UnprocessableEntity, Resources.UnexpectedResponseFromILS);
            try
            {
                using (var user = await GetSecureCredentialsAsync(cancellationToken).ConfigureAwait(false))
                {
                    LEAClientUtility.CheckForNull(user, Resources.UserMustNotBeNull);

                    // The machine identity is checked before any entitlement request is sent.
                    await CheckDecentralizedIdentityAsync(cancellationToken).ConfigureAwait(false);

                    var entitlements = new List<Entitlement>();
                    var requestDto = new LicenseRequestDto
                    {
                        ProductGroup = @group,
                        ProductVersion = version,
                        MachineId = _machineIdentity.MachineId
                    };
                    var container = await _serverApi
                            .GetEntitlementsByGroupAsync(CreateUserDto(user), requestDto, cancellationToken)
                            .ConfigureAwait(false);
                    if (container == null)
                        return entResponse;

                    // Success is recognized by the response DTO's full type name. The `as` cast
                    // gives null rather than throwing if the object is a different container
                    // class.
                    if (container.type == typeof(ProductEntitlementResponseDto).ToString())
                    {
                        var entitlementContainer =
                            container as ILS.Common.DataModels.Rest.EntitlementContainer;
                        var dtos = entitlementContainer?.resources?.detailed;
                        if (dtos == null)
                            return entResponse;

                        // An empty entitlement set is still a success: the parsed server status
                        // comes back with an empty list.
                        if (dtos.Count == 0)
                            return new EntitlementArrayResponse(ParseStatus(container.statusCode), entitlements);

                        //convert dtos elements to entitlements
                        foreach (var dto in dtos.Entities)
                        {
                            // The entitlement and its product are mapped separately. The mapped
                            // Product is then assigned over whatever the entitlement mapping set,
                            // so each entry's Product always comes from dto.Object.Product.
                            var entitlement = Mapper.Map<Entitlement>(dto.Object);
                            var p = Mapper.Map<Product>(dto.Object.Product);
                            entitlement.Product = p;
                            entitlements.Add(entitlement);
                        }

                        return new EntitlementArrayResponse(ParseStatus(container.statusCode), entitlements);
                    }
                    else if (container.type == typeof(ILS.Common.DataModels.Rest.RestError).ToString())
                    {
                        var message =
                            ((ILS.Common.DataModels.Rest.ErrorContainer)container).resources?.detailed
                                ?.developerMessage;
                        _logger.Error("Entitlements Error {0} : {1}", container.statusCode, message);
                        entResponse = new EntitlementArrayResponse(ParseStatus(container.statusCode), message);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("Entitlements Exception : {0}", e.Message);
                throw;
            }
            return entResponse;
        }
        
        /// <summary>
        /// A single product license.
        /// </summary>
        /// <param name="productName"></param>
        /// <param name="productVersion"></param>
        /// <param name="quantity">The requested quantity.  If blank or zero the default is 1.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task<LicenseResponse> GetLicenseAsync(string productName, string productVersion, long quantity, CancellationToken cancellationToken)
        {
            // Fallback result for a null or unrecognized container.
            var licResponse = new LicenseResponse(LEAStatusCode.UnprocessableEntity, Resources.UnexpectedResponseFromILS);
            try
            {
                // Validation runs inside the try, so an empty product name or version is logged by
                // the catch below before it propagates.
                LEAClientUtility.CheckForNullOrEmpty(productName, Resources.ProductNameMustNotBeNullOrEmpty);
                LEAClientUtility.CheckForNullOrEmpty(productVersion, Resources.ProductVersionMustNotBeNullOrEmpty);

                using (var user = await GetSecureCredentialsAsync(cancellationToken).ConfigureAwait(false))
                {
                    LEAClientUtility.CheckForNull(user, Resources.UserMustNotBeNull);

                    await CheckDecentralizedIdentityAsync(cancellationToken).ConfigureAwait(false);

                    var licenseRequest = new LicenseRequestDto
                    {
                        ProductName = productName,
                        ProductVersion = productVersion,
                        MachineId = _machineIdentity.MachineId,
                        Quantity = quantity
                    };

                    // The quantity is forwarded unchanged. No default is substituted here when it
                    // is zero.
                    var container = await _serverApi.GetLicenseAsync(CreateUserDto(user), licenseRequest, cancellationToken)
                            .ConfigureAwait(false);
                    if (container == null)
                        return licResponse;

                    // Logs the container type, which decides the branch taken below.
                    _logger.Info("Server returned a container of type {0}", container.type);
                    if (container.type == typeof(LicenseDto).ToString())
                    {
                        // Maps the single license payload to the client model before verifying it.
                        var dto = ((ILS.Common.DataModels.Rest.LicenseContainer)container).resources?.detailed;
                        var license = Mapper.Map<License>(dto);
                        // The license is saved even when verification fails. The verification
                        // result is carried only in the response built by CreateLicenseResponse.
                        var valid = await VerifyLicenseAsync(license, cancellationToken).ConfigureAwait(false);
                        await SaveLicenseAsync(license, cancellationToken).ConfigureAwait(false);

                        return CreateLicenseResponse(license, valid);
                    }
                    else if (container.type == typeof(ILS.Common.DataModels.Rest.RestError).ToString())
                    {
                        var message =
                            ((ILS.Common.DataModels.Rest.ErrorContainer)container).resources?.detailed
                                ?.developerMessage;
                        _logger.Error("License Error {0} : {1}", container.statusCode, message);
                        licResponse = new LicenseResponse(ParseStatus(container.statusCode), message);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("License Exception : {0}", e);
                throw;
            }
            return licResponse;
        }


        /// <summary>
        /// Returns multiple product licenses
        /// </summary>
        /// <param name="requests"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task<LicenseArrayResponse> GetLicensesAsync(IReadOnlyCollection<LicenseRequest> requests, CancellationToken cancellationToken)
        {
            // This check sits outside the try, so a null collection throws without being logged.
            LEAClientUtility.CheckForNull(requests, nameof(requests) + Resources.ParameterIsRequired);

            var licenseResponse = new LicenseArrayResponse(LEAStatusCode.UnprocessableEntity, Resources.UnexpectedResponseFromILS);
            try
            {
                LEAClientUtility.CheckForNull(requests, Resources.LicenseRequestsMustNotBeNullOrEmpty);

                using (var user = await GetSecureCredentialsAsync(cancellationToken).ConfigureAwait(false))
                {
                    LEAClientUtility.CheckForNull(user, Resources.UserMustNotBeNull);

                    await CheckDecentralizedIdentityAsync(cancellationToken).ConfigureAwait(false);

                    var licenses = new List<LicenseResponse>();

                    // One DTO is built per caller request, each stamped with this machine's id. A
                    // ProductName, ProductVersion and Quantity triple is copied as given.
                    var requestDtos = requests.Select(request =>
                            new LicenseRequestDto
                            {
                                MachineId = _machineIdentity.MachineId,
                                ProductName = request.ProductName,
                                ProductVersion = request.ProductVersion,
                                Quantity = request.Quantity
                            }).ToList();

                    // With an empty request collection, OK and an empty list are returned without
                    // a server call. This happens after credentials and the identity check have
                    // already run.
                    if (requestDtos.Count <= 0)
                        return new LicenseArrayResponse(LEAStatusCode.OK, licenses);

                    var container = await _serverApi.GetLicensesAsync(CreateUserDto(user), requestDtos, cancellationToken)
                            .ConfigureAwait(false);
                    if (container == null)
                        return licenseResponse;

                    // Any container type other than RestError is treated as a per-element result
                    // array. A non-matching container class gives null through `as`, which returns
                    // the parsed status with an empty list.
                    if (container.type != typeof(ILS.Common.DataModels.Rest.RestError).ToString())
                    {
                        var licenseContainer = container as ILS.Common.DataModels.Rest.LicenseElementArrayContainer;
                        var elementDtos = licenseContainer?.resources?.detailed;
                        if (elementDtos == null)
                            return new LicenseArrayResponse(ParseStatus(container.statusCode), licenses);

                        foreach (var elementDto in elementDtos)
                        {
                            // Each element has its own status. Only elements whose status equals
                            // OK are verified before being saved and added.
                            if (elementDto.StatusCode == (int)LEAStatusCode.OK)
                            {
                                var license = Mapper.Map<License>(elementDto.Response);
                                var valid = await VerifyLicenseAsync(license, cancellationToken).ConfigureAwait(false);
                                await SaveLicenseAsync(license, cancellationToken).ConfigureAwait(false);

                                licenses.Add(CreateLicenseResponse(license, valid));
                            }

                            else
                            {
                                // A failed element still yields a License. It is mapped from the
                                // response when present; otherwise it is rebuilt from the echoed
                                // request, with the long quantity cast to int. It is saved, then
                                // reported with the element's parsed status and an empty message.
                                License badLicense;
                                if (elementDto.Response != null)
                                {
                                    badLicense = Mapper.Map<License>(elementDto.Response);
                                }
                                else
                                    badLicense = new License
                                    {
                                        ProductName = elementDto.Request.ProductName,
                                        ProductVersion = elementDto.Request.ProductVersion,
                                        Quantity = (int)elementDto.Request.Quantity,
                                    };
                                await SaveLicenseAsync(badLicense, cancellationToken).ConfigureAwait(false);
                                var errorResponse = new LicenseResponse(ParseStatus(elementDto.StatusCode), badLicense,
                                    "");
                                licenses.Add(errorResponse);

                            }
                        }
                        // The array response carries the overall container status. Individual
                        // failures are visible only in each LicenseResponse.
                        return new LicenseArrayResponse(ParseStatus(container.statusCode), licenses);
                    }

                    // Only a RestError container reaches this point. The direct cast would throw
                    // if the object were not an ErrorContainer.
                    var message =
                        ((ILS.Common.DataModels.Rest.ErrorContainer)container).resources?.detailed
                            ?.developerMessage;
                    _logger.Error("License Error {0} : {1}", container.statusCode, message);
                    return new LicenseArrayResponse(ParseStatus(container.statusCode), message);
                }
            }
            catch (Exception e)
            {
                _logger.Error("License Exception : {0}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Checks the usage of an existing license with a new quantity.  If this quantity
        /// is greater that the original license a modified version of the license is retuned
        /// otherwise an error is returned.
        /// </summary>
        /// <param name="existingLicense">The existing license.</param>
        /// <param name="newQuantity">The new quantity.</param>
        /// <returns></returns>
        public override async Task<LicenseResponse> UpdateLicenseUsageAsync(License existingLicense, int newQuantity, CancellationToken cancellationToken)
        {
            // Checked before the try, so a null license throws without being logged.
            LEAClientUtility.CheckForNull(existingLicense, nameof(existingLicense) + Resources.ParameterIsRequired);

            var licResponse = new LicenseResponse(LEAStatusCode.UnprocessableEntity, Resources.UnexpectedResponseFromILS);
            try
            {
                LEAClientUtility.CheckForNull(existingLicense, Resources.ExistingLicenseMustNotBeNull);

                using (var user = await GetSecureCredentialsAsync(cancellationToken).ConfigureAwait(false))
                {
                    LEAClientUtility.CheckForNull(user, Resources.UserMustNotBeNull);

                    await CheckDecentralizedIdentityAsync(cancellationToken).ConfigureAwait(false);


                    // The product id is cast to int for the DTO. Name, version and this machine's
                    // id identify the license; newQuantity is the usage being requested.
                    var licenseRequest = new LicenseRequestDto
                    {
                        ProductId = (int)existingLicense.ProductId,
                        ProductName = existingLicense.ProductName,
                        ProductVersion = existingLicense.ProductVersion,
                        MachineId = _machineIdentity.MachineId,
                        Quantity = newQuantity
                    };


                    var container = await _serverApi.UpdateLicenseUsageAsync(CreateUserDto(user), licenseRequest, cancellationToken)
                            .ConfigureAwait(false);
                    if (container == null)
                        return licResponse;

                    if (container.type == typeof(LicenseDto).ToString())
                    {
                        var dto = ((ILS.Common.DataModels.Rest.LicenseContainer)container).resources?.detailed;
                        var license = Mapper.Map<License>(dto);
                        var valid = await VerifyLicenseAsync(license, cancellationToken).ConfigureAwait(false);
                        await SaveLicenseAsync(license, cancellationToken).ConfigureAwait(false);

                        // On success the server's updated license replaces the existing one: it is
                        // verified, saved and returned.
                        return CreateLicenseResponse(license, valid);
                    }
                    else if (container.type == typeof(ILS.Common.DataModels.Rest.RestError).ToString())
                    {
                        var message =
                            ((ILS.Common.DataModels.Rest.ErrorContainer)container).resources?.detailed
                                ?.developerMessage;
                        _logger.Error("License Error {0} : {1}", container.statusCode, message);
                        // On a server error the response keeps the caller's existing license, so
                        // the caller still holds the previous, unchanged license alongside the
                        // error message.
                        licResponse = new LicenseResponse(ParseStatus(container.statusCode), existingLicense, message);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("License Exception : {0}", e.Message);
                throw;
            }
            return licResponse;
        }


        /// <summary>
        /// Returns a product license by its product group e.g. ITSM, VULNERABILITY...
        /// </summary>
        /// <param name="group">e.g. IT</param>
        /// <param name="version">e.g. 2018, 1.0</param>
        /// <param name="quantity">The requested quantity.</param>
        public override async Task<LicenseArrayResponse> GetLicensesByGroupAsync(string group, string version, long quantity, CancellationToken cancellationToken)
        {
            // Fallback result for a null or unrecognized container.
            var licResponse = new LicenseArrayResponse(LEAStatusCode.UnprocessableEntity, Resources.UnexpectedResponseFromILS);
            try
            {
                LEAClientUtility.CheckForNullOrEmpty(@group, Resources.ProductGroupMustNotBeNullOrEmpty);
                LEAClientUtility.CheckForNullOrEmpty(version, Resources.ProductVersionMustNotBeNullOrEmpty);

                using (var user = await GetSecureCredentialsAsync(cancellationToken).ConfigureAwait(false))
                {
                    LEAClientUtility.CheckForNull(user, Resources.UserMustNotBeNull);

                    await CheckDecentralizedIdentityAsync(cancellationToken).ConfigureAwait(false);

                    var licenses = new List<LicenseResponse>();

                    // The request names a product group and version, not a single product, so the
                    // server can return several licenses.
                    var request = new LicenseRequestDto
                    {
                        ProductGroup = group,
                        ProductVersion = version,
                        MachineId = _machineIdentity.MachineId
                    };
                    var container = await _serverApi.GetLicensesByGroupAsync(CreateUserDto(user), request, cancellationToken)
                            .ConfigureAwait(false);
                    if (container == null)
                        return licResponse;

                    // Success is matched against the full name of the generic list type. The
                    // container must be labeled with exactly that string.
                    if (container.type == typeof(List<LicenseDto>).ToString())
                    {
                        var licenseContainer = container as ILS.Common.DataModels.Rest.LicenseArrayContainer;
                        var dtos = licenseContainer?.resources?.detailed;
                        if (dtos == null)
                            return new LicenseArrayResponse(ParseStatus(container.statusCode), licenses);

                        //convert dtos to licenses
                        var license = dtos.Select(Mapper.Map<License>);
                        foreach (var l in license)
                        {
                            var valid = await VerifyLicenseAsync(l, cancellationToken).ConfigureAwait(false);
                            await SaveLicenseAsync(l, cancellationToken).ConfigureAwait(false);
                            licenses.Add(CreateLicenseResponse(l, valid));
                            
                        }
                        return new LicenseArrayResponse(ParseStatus(container.statusCode), licenses);
                    }
                    else if (container.type == typeof(ILS.Common.DataModels.Rest.RestError).ToString())
                    {
                        var message =
                            ((ILS.Common.DataModels.Rest.ErrorContainer)container).resources?.detailed
                                ?.developerMessage;
                        _logger.Error("License Error {0} : {1}", container.statusCode, message);
                        licResponse = new LicenseArrayResponse(ParseStatus(container.statusCode), message);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("License Exception : {0}", e.Message);
                throw;
            }
            return licResponse;
        }

        /// <summary>
        /// Returns the set of all licenses currently consumed by this machine.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="MissingFieldException"></exception>
        public override async Task<LicenseArrayResponse> GetLicensesConsumedAsync(CancellationToken cancellationToken)
        {
            // Fallback result for a null or unrecognized container.
            var licResponse = new LicenseArrayResponse(LEAStatusCode.UnprocessableEntity, Resources.UnexpectedResponseFromILS);
            try
            {
                using (var user = await GetSecureCredentialsAsync(cancellationToken).ConfigureAwait(false))
                {
                    LEAClientUtility.CheckForNull(user, Resources.UserMustNotBeNull);

                    await CheckDecentralizedIdentityAsync(cancellationToken).ConfigureAwait(false);

                    var licenses = new List<LicenseResponse>();


                    // Only this machine's id is sent, and the server returns the licenses bound to
                    // it.
                    var container = await _serverApi.GetLicensesConsumedAsync(CreateUserDto(user), _machineIdentity.MachineId, cancellationToken)
                            .ConfigureAwait(false);
                    if (container == null)
                        return licResponse;

                    if (container.type == typeof(List<LicenseDto>).ToString())
                    {
                        var licenseContainer = container as ILS.Common.DataModels.Rest.LicenseArrayContainer;
                        var dtos = licenseContainer?.resources?.detailed;
                        // A missing payload is not an error here: the parsed status is returned
                        // with an empty list.
                        if (dtos != null)
                        {

                            var license = dtos.Select(Mapper.Map<License>);
                            foreach (var l in license)
                            {
                                // Each consumed license is verified and re-saved locally,
                                // refreshing the stored copies from the server's view.
                                var valid = await VerifyLicenseAsync(l, cancellationToken).ConfigureAwait(false);
                                await SaveLicenseAsync(l, cancellationToken).ConfigureAwait(false);
                                licenses.Add(CreateLicenseResponse(l, valid));
                            }
                        }
                        return new LicenseArrayResponse(ParseStatus(container.statusCode), licenses);
                    }
                    else if (container.type == typeof(ILS.Common.DataModels.Rest.RestError).ToString())
                    {
                        var message =
                            ((ILS.Common.DataModels.Rest.ErrorContainer)container).resources?.detailed
                                ?.developerMessage;
                        _logger.Error("License Error {0} : {1}", container.statusCode, message);
                        licResponse = new LicenseArrayResponse(ParseStatus(container.statusCode), message);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("License Exception : {0}", e.Message);
                throw;
            }
            return licResponse;
        }

        /// <summary> 
        /// Resets the DID on this machine.  This requires rekeying the DID as well as all of the licenses.
        /// There is no ability to reset an indifidual license.
        /// </summary>
        /// <returns></returns>

        public override async Task<DecentralizedIdentityResponse> ResetMachineIdentityAsync(string newMachineId, CancellationToken cancellationToken)
        {
            // Fallback result for a null or unrecognized container.
            var result = new DecentralizedIdentityResponse(LEAStatusCode.UnprocessableEntity, Resources.UnexpectedResponseFromILS);
            try
            {
                LEAClientUtility.CheckForNullOrEmpty(newMachineId, Resources.TheNewMachineIdMustNotBeNullOrEmpty);

                using (var user = await GetSecureCredentialsAsync(cancellationToken).ConfigureAwait(false))
                {
                    LEAClientUtility.CheckForNull(user, Resources.UserMustNotBeNull);

                    // The old machine id comes from the stored identity. Any status other than OK
                    // raises MissingFieldException, which the catch logs and rethrows.
                    var currentDid = await GetStoredDecentralizedIdentityAsync(cancellationToken).ConfigureAwait(false);
                    if (currentDid?.StatusCode != LEAStatusCode.OK)
                    {
                        //no machine id to reset
                        throw new MissingFieldException(Resources.CantResetTheMachineIdentity);
                    }

                    // The change request pairs the caller's new id with the id currently stored.
                    var request = new MachineIdentityChangeDto
                    {
                        NewMachineId = newMachineId,
                        OldMachineId = currentDid.Did.MachineId,
                    };

                    var container = await _serverApi.UpdateMachineIdAsync(CreateUserDto(user), request, cancellationToken).ConfigureAwait(false);
                    if (container == null)
                        return result;

                    if (container.type == typeof(DecentralizedIdentifierDto).ToString())
                    {
                        var dto = ((ILS.Common.DataModels.Rest.DidContainer)container).resources?.detailed;
                        if (dto != null)
                        {
                            var mi = new DecentralizedIdentity
                            {
                                MachineId = dto.MachineId,
                                Certificate = dto.Certificate,
                                Uid = dto.Uid,
                            };
                            // The new identity is saved first, then the licenses are re-signed for
                            // it. The re-sign result is not inspected, so the returned status
                            // reflects only the identity update.
                            await SaveIdentifierAsync(mi, cancellationToken).ConfigureAwait(false);
                            await ResignLicensesAsync(user, request, cancellationToken).ConfigureAwait(false);

                            return new DecentralizedIdentityResponse(ParseStatus(container.statusCode), mi);
                            
                        }
                    }
                    else if (container.type == typeof(ILS.Common.DataModels.Rest.RestError).ToString())
                    {
                        var message =
                            ((ILS.Common.DataModels.Rest.ErrorContainer)container).resources?.detailed
                                ?.developerMessage;
                        _logger.Error("Reset Machine Identity Error {0} : {1}", container.statusCode, message);
                        result = new DecentralizedIdentityResponse(ParseStatus(container.statusCode), message);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("Reset Machine Identity Error, Exception : {0}", e.Message);
                throw;
            }
            return result;
        }


        /// <summary> 
        /// Deactivates this machine on the ILS.
        /// </summary>
        /// <returns></returns>

        public override async Task<bool> DeactivateMachineAsync(CancellationToken cancellationToken)
        {
            // Returns true only when the server accepts the deactivation and the local files have
            // been removed.
            try
            {
                using (var user = await GetSecureCredentialsAsync(cancellationToken).ConfigureAwait(false))
                {
                    LEAClientUtility.CheckForNull(user, Resources.UserMustNotBeNull);

                    await CheckDecentralizedIdentityAsync(cancellationToken).ConfigureAwait(false);

                    var container = await _serverApi.DeactivateMachineAsync(CreateUserDto(user), _machineIdentity.MachineId, cancellationToken).ConfigureAwait(false);
                        // A null container and an error container both yield false, and no local
                        // files are deleted.
                        if (container == null || container is ILS.Common.DataModels.Rest.ErrorContainer)
                    {
                        var message = (container as ILS.Common.DataModels.Rest.ErrorContainer)?.resources?.detailed?.developerMessage;
                        _logger.Error("Reset Machine Identity Error {0} : {1}", container?.statusCode, message);
                        return false;
                    }

                    // Every stored .json id whose name does not contain "did" is deleted. Stored
                    // licenses are removed, while ids containing "did" are kept.
                    var files = _file.FindIds($"*.json");
                    foreach (var id in files)
                    {
                        if (!id.Contains("did"))
                            _file.Delete(id);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("Deactivate Machine Error, Exception : {0}", e.Message);
                throw;
            }
            return true;
        }

        /// <summary>
        /// Public but not an override. ResetMachineIdentityAsync calls it after saving the new
        /// identity. It performs no identity check of its own.
        /// </summary>
        public async Task<LicenseArrayResponse> ResignLicensesAsync(User user,
            MachineIdentityChangeDto request, CancellationToken cancellationToken)
        {
            LEAClientUtility.CheckForNull(user, nameof(user) + Resources.ParameterIsRequired);

            var licResponse = new LicenseArrayResponse(LEAStatusCode.UnprocessableEntity, Resources.UnexpectedResponseFromILS);
            try
            {
                var container = await _serverApi.ResignLicensesAsync(CreateUserDto(user), request, cancellationToken).ConfigureAwait(false);
                if (container == null)
                    return licResponse;

                if (container.type == typeof(List<LicenseDto>).ToString())
                {
                    var licenses = new List<LicenseResponse>();
                    var licensesDto = ((ILS.Common.DataModels.Rest.LicenseArrayContainer)container).resources?.detailed;
                    // A missing payload gives OK with an empty list.
                    if (licensesDto == null)
                        return new LicenseArrayResponse(LEAStatusCode.OK, licenses);

                    // Mapping is lazy, so each license is mapped, verified and saved in turn.
                    var lics = licensesDto.Select(Mapper.Map<License>);
                    foreach (var license in lics)
                    {
                        var valid = await VerifyLicenseAsync(license, cancellationToken).ConfigureAwait(false);
                        await SaveLicenseAsync(license, cancellationToken).ConfigureAwait(false);

                        licenses.Add(CreateLicenseResponse(license, valid));
                    }

                    // The success status is always OK here, not the container's parsed status.
                    return new LicenseArrayResponse(LEAStatusCode.OK, licenses);
                }
                else if (container.type == typeof(ILS.Common.DataModels.Rest.RestError).ToString())
                {
                    var message =
                        ((ILS.Common.DataModels.Rest.ErrorContainer)container).resources?.detailed
                            ?.developerMessage;
                    _logger.Error("License Error {0} : {1}", container.statusCode, message);
                    // Only the RestError branch uses the server's status; an unrecognized type
                    // keeps the fallback result.
                    licResponse = new LicenseArrayResponse(ParseStatus(container.statusCode), message);
                }
            }
            catch (Exception e)
            {
                _logger.Error("License Exception : {0}", e.Message);
                throw;
            }
            return licResponse;
        }

        /// <summary>
        /// Manually creates the machine identity and saves it locally.  This binds
        /// this machine to a specific ID.
        /// </summary>
        /// <param name="licenseKey">The string containing the DID.</param>
        /// <param name="password"></param>
        /// <returns></returns>
        public override async Task<ManualLicenseResponse> ManuallyLicenseMachineAsync(SecureString password, string licenseKey, CancellationToken cancellationToken)
        {
            // Works offline: the key is AES-decrypted with the password into a JSON array. Element
            // 0 is the identity and element 1 is the license. Each element is re-serialized and
            // deserialized to turn the untyped object into its DTO. An array with fewer than two
            // elements throws, and the catch logs and rethrows.
            try
            {
                var json = Crypto.DecryptStringAES(licenseKey, password);
                var list = JsonConvert.DeserializeObject<List<object>>(json);
                var manualDidDto = JsonConvert.DeserializeObject<DecentralizedIdentifierDto>(JsonConvert.SerializeObject(list[0]));
                var manualLicenseDto = JsonConvert.DeserializeObject<LicenseDto>(JsonConvert.SerializeObject(list[1]));

                // An empty product name rejects the key before anything is stored.
                if (string.IsNullOrEmpty(manualLicenseDto.ProductName))
                {
                    var msg = string.Format(CultureInfo.InvariantCulture, "Bad license");
                    return new ManualLicenseResponse(LEAStatusCode.InvalidLicense, msg);
                }
                if (string.IsNullOrEmpty(manualDidDto.MachineId))
                {
                    // The error message quotes this machine's raw id, so the user can see which id
                    // the key should have carried.
                    var msg = string.Format(CultureInfo.InvariantCulture, "Bad machine id : {0}, should be {1}", manualDidDto.MachineId, _machineIdentity.MachineIdRaw);
                    return new ManualLicenseResponse(LEAStatusCode.InvalidMachineIdentity, msg);
                }

                var did = Mapper.Map<DecentralizedIdentity>(manualDidDto);
                var license = Mapper.Map<License>(manualLicenseDto);

                // The verifier returns 0 on success. Any other value is treated as a failure code
                // and quoted in the message below.
                var valid = _licenseVerification.Verify(license, did);
                if (valid == 0)
                {
                    // Stores credentials built from the supplied password under a fixed user name.
                    // The User is disposed as soon as they are saved.
                    using (var user = new User
                    {
                        UserName = "Quamenia",
                        Password = password,
                    })
                    {
                        await SetSecureCredentialsAsync(user, cancellationToken).ConfigureAwait(false);
                    }
                    // The identity and license are saved only after verification succeeds. A
                    // rejected key leaves local storage untouched.
                    await SaveIdentifierAsync(did, cancellationToken).ConfigureAwait(false);
                    await SaveLicenseAsync(license, cancellationToken).ConfigureAwait(false);
                    return new ManualLicenseResponse(LEAStatusCode.OK, "");
                }
                else
                {
                    var msg = string.Format(CultureInfo.InvariantCulture, "Bad license, error code : {0}", valid);
                    return new ManualLicenseResponse(LEAStatusCode.LicenseVerificationFailed, msg);
                }
            }
            catch (Exception e)
            {
                _logger.Error("Unable to decode license key : {0}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Syncs entitlements with licenses. Entitlements are fetched for the group and version. A
        /// stored license is reused when it matches one of them; otherwise a new license is
        /// requested per entitlement. Each request runs the full GetLicenseAsync path.
        /// </summary>
        public override async Task<LicenseArrayResponse> ResolveEntitlementsAndLicensesAsync(string group, string version, CancellationToken cancellationToken)
        {

            var licensesResponse = new List<LicenseResponse>();

            var entitlementArrayResponse
                = await GetEntitlementsByGroupAsync(group, version, cancellationToken).ConfigureAwait(false);
            if (entitlementArrayResponse.StatusCode == LEAStatusCode.OK)
            {

                // Stored licenses are read once and searched for each entitlement by product id.
                var licenseArrayResponse = await GetStoredLicensesAsync(cancellationToken).ConfigureAwait(false);

                foreach (var entitlement in entitlementArrayResponse.Entitlements)
                {
                    var storedLicenseResponse =
                        licenseArrayResponse.Licenses.Find(x => x.License.ProductId == entitlement.Product.Id);
                    // Reuse needs a stored OK license whose end date and quantity match the
                    // entitlement. DateTimeOffset.Compare compares instants, so the same moment in
                    // two offsets counts as equal. With quantities 5 and 5 the license is reused;
                    // with 5 and 3 a new one is requested.
                    if (storedLicenseResponse != null && storedLicenseResponse.StatusCode == LEAStatusCode.OK)
                    {
                        //check its not expired
                        if (DateTimeOffset.Compare(entitlement.EndDate,
                                storedLicenseResponse.License.EndDate) == 0 &&
                            entitlement.Quantity == storedLicenseResponse.License.Quantity)
                        {
                            //use existing
                            licensesResponse.Add(new LicenseResponse(LEAStatusCode.OK, storedLicenseResponse.License));
                            continue;
                        }
                    }

                    //no license so request a new one
                    var licenseResponse =
                        await GetLicenseAsync(entitlement.Product.Name, entitlement.Product.Version, 0, cancellationToken).ConfigureAwait(false);
                    licensesResponse.Add(licenseResponse);
                    
                }

                // The overall status is OK even when some per-entitlement license requests failed.
                return new LicenseArrayResponse(LEAStatusCode.OK, licensesResponse);
                
            }

            // A failed entitlement lookup passes its status through with an empty list.
            return new LicenseArrayResponse(entitlementArrayResponse.StatusCode, licensesResponse);
        }

        #endregion

    }
}
