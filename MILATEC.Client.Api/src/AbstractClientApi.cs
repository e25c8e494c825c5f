namespace MILATEC.Client.Api
{
    using MILATEC.Client.Api.DataModels;
    using MILATEC.Client.Api.Mappers;
    using MILATEC.Client.Api.NodeLock;
    using MILATEC.Client.Api.Properties;
    using AutoMapper;
    using ILS.Common;
    using ILS.Common.Configuration;
    using ILS.Common.Logging;
    using ILS.Common.Security;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using CommonModels = global::ILS.Common.DataModels;

    /// <summary>
    /// Defines a base Client API. Any implementation of the Client API
    /// MUST inherit from this class.
    /// </summary>
    public abstract class AbstractClientApi : ILEAClientApi, IDisposable
    {
        #region Private Members

        /// <summary>
        /// The identity file name
        /// </summary>
        private const string IdentityFileName = "did.json";

        /// <summary>
        /// The tag that identifies the identity file among the stored files
        /// </summary>
        private const string IdentityFileTag = "did";

        /// <summary>
        /// The license file name format
        /// </summary>
        private const string LicensingFileName = "{0}-{1}-license.json";

        /// <summary>
        /// The search pattern for stored files
        /// </summary>
        private const string LicenseFileNameSearchPattern = "*.json";

        /// <summary>
        /// The tag for the stored credentials
        /// </summary>
        private const string CredentialsTag = "https://licensing-portal.example";

        /// <summary>
        /// The logging
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The file
        /// </summary>
        private readonly IStorageStrategy _file;

        /// <summary>
        /// The machine identity
        /// </summary>
        private readonly IMachineIdentity _machineIdentity;

        /// <summary>
        /// The secure credentials
        /// </summary>
        private readonly ISecureCredentials _credentials;

        /// <summary>
        /// The license verification
        /// </summary>
        private readonly IVerification _licenseVerification;

        #endregion

        #region Private Semaphore

        /// <summary>
        /// The semaphore
        /// </summary>
        private static readonly Semaphore Semaphore = new Semaphore(1, 1);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractClientApi"/> class.
        /// </summary>
        /// <param name="logger">The logging.</param>
        /// <param name="file">The file.</param>
        /// <param name="machineIdentity">The machine identity.</param>
        /// <param name="credentials">The credentials.</param>
        /// <param name="verification">The license verification.</param>
        protected AbstractClientApi(ILogger logger, IStorageStrategy file, IMachineIdentity machineIdentity, ISecureCredentials credentials, IVerification verification)
        {
            _logger = logger;
            _file = file;
            _machineIdentity = machineIdentity;
            _credentials = credentials;
            _licenseVerification = verification;

            // AutoMapper's static Mapper is global to the process and may be initialized only
            // once, so it is reset first. Each new instance therefore replaces the configuration
            // for every other instance as well.
            Mapper.Reset();
            Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<DecentralizedIdentity, ILS.Common.DataModels.DecentralizedIdentifierDto>();
                cfg.CreateMap<License, ILS.Common.DataModels.LicenseDto>();
                cfg.CreateMap<User, ILS.Common.DataModels.UserDto>();
                cfg.CreateMap<Entitlement, ILS.Common.DataModels.ProductEntitlementDataDto>();
                cfg.CreateMap<Product, ILS.Common.DataModels.ProductDto>();
                cfg.CreateMap<string, DateTimeOffset>().ConvertUsing<StringToDateTimeOffsetConverter>();
                cfg.CreateMap<DateTimeOffset, string>().ConvertUsing<DateTimeOffsetToStringConverter>();
                cfg.CreateMap<int, OrganizationCategory>().ConvertUsing<OrganizationCategoryConverter>();
            });
        }

        #endregion

        #region SDK

        /// <summary>
        /// Uses the local service uri.
        /// </summary>
        public abstract void UseLocalUri();

        /// <summary>
        /// Uses a custom service uri.
        /// </summary>
        /// <param name="uri">The uri.</param>
        public abstract void UseCustomUri(Uri uri);

        /// <summary>
        /// Performs a Register call and get back the Decentralized Identity
        /// </summary>
        /// <returns></returns>
        public abstract Task<DecentralizedIdentityResponse> RegisterAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Gets the entitlements by group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="version">The version.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public abstract Task<EntitlementArrayResponse> GetEntitlementsByGroupAsync(string group, string version, CancellationToken cancellationToken);

        #endregion

        #region Licensing

        /// <summary>
        /// The host name
        /// </summary>
        public string GetHostName => _machineIdentity.MachineName;

        /// <summary>
        /// Gets the licenses by group.
        /// The group and version must exist in the memory cache or the local configuration file.
        /// </summary>
        /// <param name="group">The group in the configuration file.</param>
        /// <param name="version">The version of the group.</param>
        /// <param name="quantity">The optional quantity (number of licenses) to retrieve.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public abstract Task<LicenseArrayResponse> GetLicensesByGroupAsync(string group, string version, long quantity, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the licenses consumed.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        public abstract Task<LicenseArrayResponse> GetLicensesConsumedAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Gets the license.
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        /// <param name="productVersion">The product version.</param>
        /// <param name="quantity">The optional quantity (number of licenses) to retrieve.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public abstract Task<LicenseResponse> GetLicenseAsync(string productName, string productVersion, long quantity, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the licenses given product names and versions.
        /// </summary>
        /// <param name="requests">List of requested product names and versions with optional quantity.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public abstract Task<LicenseArrayResponse> GetLicensesAsync(IReadOnlyCollection<LicenseRequest> requests, CancellationToken cancellationToken);

        /// <summary>
        /// Updates the license usage.
        /// </summary>
        /// <param name="existingLicense">The existing license.</param>
        /// <param name="newQuantity">The new quantity.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public abstract Task<LicenseResponse> UpdateLicenseUsageAsync(License existingLicense, int newQuantity, CancellationToken cancellationToken);

        /// <summary>
        /// Resets the machine identity.
        /// </summary>
        /// <param name="newMachineId">The new machine id.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public abstract Task<DecentralizedIdentityResponse> ResetMachineIdentityAsync(string newMachineId, CancellationToken cancellationToken);

        /// <summary>
        /// Deactivates the machine.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        public abstract Task<bool> DeactivateMachineAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Manually license the machine.
        /// </summary>
        /// <param name="licenseKey">The license key.</param>
        /// <param name="password">The optional password.</param>
        public abstract Task<ManualLicenseResponse> ManuallyLicenseMachineAsync(SecureString password, string licenseKey, CancellationToken cancellationToken);

        /// <summary>
        /// Resolves the entitlements and licenses.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="version">The version.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public abstract Task<LicenseArrayResponse> ResolveEntitlementsAndLicensesAsync(string group, string version, CancellationToken cancellationToken);

        #endregion

        #region Identity

        /// <summary>
        /// Gets the raw machine identity.
        /// </summary>
        public string RawMachineIdentity => _machineIdentity.MachineIdRaw;

        /// <summary>
        /// Gets the machine identity.
        /// </summary>
        public string MachineIdentity => _machineIdentity.MachineId;

        /// <summary>
        /// Gets the stored decentralized identity asynchronously.
        /// </summary>
        /// <returns></returns>
        public async Task<DecentralizedIdentityResponse> GetStoredDecentralizedIdentityAsync(CancellationToken cancellationToken)
        {
            var did = await GetIdentifierInternalAsync(cancellationToken).ConfigureAwait(false);
            if (did != null)
            {
                return new DecentralizedIdentityResponse(CommonModels.LEAStatusCode.Ok, did);
            }

            return new DecentralizedIdentityResponse(CommonModels.LEAStatusCode.DidNotFoundInLocalStorage, Resources.DidNotFindInLocalStorage);
        }

        /// <summary>
        /// Determines whether the machine identity differs from the one in the did.
        /// </summary>
        /// <param name="did">The did.</param>
        public bool HasMachineIdentityChanged(DecentralizedIdentity did)
        {
            LEAClientUtility.CheckForNull(did, nameof(did) + Resources.ParameterIsRequired);
            var changed = false;
            // Ordinal, exact comparison: any difference at all counts as a change.
            // IsMachineIdentityCloseEnough is the tolerant check.
            if (!_machineIdentity.MachineId.Equals(did.MachineId, StringComparison.Ordinal))
            {
                _logger.Warn("DID machine id has changed, expected {0} but was {1}", did.MachineId, _machineIdentity.MachineId);
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Determines whether the machine identity is close enough to the one in the did.
        /// </summary>
        /// <param name="did">The did.</param>
        public bool IsMachineIdentityCloseEnough(DecentralizedIdentity did)
        {
            LEAClientUtility.CheckForNull(did, nameof(did) + Resources.ParameterIsRequired);
            // The tolerance rule belongs to the machine identity implementation. This method only
            // logs a mismatch and returns the result.
            var closeEnough = _machineIdentity.MachineIdCloseEnough(did.MachineId);
            if (!closeEnough) _logger.Warn("DID machine id has changed and is not close enough, expected {0} but was {1}", did.MachineId, _machineIdentity.MachineId);
            return closeEnough;
        }

        #endregion

        #region Local storage

        /// <summary>
        /// Gets the stored decentralized identity internal asynchronous.
        /// </summary>
        protected async Task<DecentralizedIdentity> GetIdentifierInternalAsync(CancellationToken cancellationToken)
        {
            DecentralizedIdentity did = null;
            // WaitOne with no timeout blocks the calling thread until the lock is free and then
            // always returns true, so this branch is always taken. The finally block must release
            // on every path or all later storage calls block.
            if (Semaphore.WaitOne())
            {
                try
                {
                    var json = await _file.ReadAllAsync(IdentityFileName, cancellationToken).ConfigureAwait(false);
                    // A null read means the identity file is absent, and the method then returns
                    // null instead of throwing.
                    if (json != null)
                    {
                        did = JsonConvert.DeserializeObject<DecentralizedIdentity>(Encoding.UTF8.GetString(json));

                        // The certificate is stored apart from the identity JSON and is attached
                        // here as PEM. When no certificate is stored, Certificate is left null.
                        using (var cert = _file.ReadCertificate())
                        {
                            did.Certificate = cert == null ? null : X509.ToPem(cert);
                        }

                        _logger.Info("Got the DID from storage for machine id : {0}", did.MachineId);
                    }
                    else
                    {
                        _logger.Debug("DID not found in storage.");
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to get the stored DID : {0}", e.Message));
                    throw;
                }
                finally
                {
                    Semaphore.Release();
                }
            }

            return did;
        }

        /// <summary>
        /// Saves the identifier asynchronous.
        /// </summary>
        /// <param name="did">The did.</param>
        protected async Task SaveIdentifierAsync(DecentralizedIdentity did, CancellationToken cancellationToken)
        {
            LEAClientUtility.CheckForNull(did, nameof(did) + Resources.ParameterIsRequired);
            if (Semaphore.WaitOne())
            {
                try
                {
                    // A machine-id mismatch is only logged. Nothing is written and no exception is
                    // thrown, so the caller cannot tell this case from a successful save.
                    if (!_machineIdentity.VerifyMachineId(did.MachineId))
                    {
                        _logger.Error("The machine id does not match the system, did: {0}, system: {1}", did.MachineId, _machineIdentity.MachineId);
                    }
                    else
                    {
                        _logger.Info("Saving did : {0} to storage.", did.MachineId);
                        // The old identity file is deleted before the new one is written, so the
                        // stored identity is always the latest one saved.
                        _file.Delete(IdentityFileName);
                        await _file.WriteAllAsync(IdentityFileName, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(did)), cancellationToken).ConfigureAwait(false);
                        // When the identity has no certificate, null is passed to SaveCertificate.
                        // A using block accepts a null resource and simply skips disposal.
                        using (var cert = did.Certificate == null ? null : X509.FromCertificate(did.Certificate))
                        {
                            _file.SaveCertificate(cert);
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to save the did : {0}", e.Message));
                    throw;
                }
                finally
                {
                    Semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Saves the license asynchronous.
        /// </summary>
        /// <param name="license">The license.</param>
        public async Task SaveLicenseAsync(License license, CancellationToken cancellationToken)
        {
            LEAClientUtility.CheckForNull(license, nameof(license) + Resources.ParameterIsRequired);
            if (Semaphore.WaitOne())
            {
                try
                {
                    // One file per product name and version, for example "Viewer" and "2.1" give
                    // "Viewer-2.1-license.json". Saving the same pair again replaces the earlier
                    // file.
                    var fileName = string.Format(CultureInfo.InvariantCulture, LicensingFileName, license.ProductName, license.ProductVersion);
                    _logger.Info("Saving license : {0} {1} to storage.", license.ProductName, license.ProductId);
                    _file.Delete(fileName);
                    // The mapped DTO is what gets stored, and it is the same shape that
                    // GetStoredLicensesAsync and ValidateAndCreateLicenseResponse deserialize.
                    var dto = Mapper.Map<ILS.Common.DataModels.LicenseDto>(license);
                    await _file.WriteAllAsync(fileName, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dto)), cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to save licenses : {0}", e.Message));
                    throw;
                }
                finally
                {
                    Semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Gets the secure credentials asynchronous.
        /// </summary>
        public async Task<User> GetSecureCredentialsAsync(CancellationToken cancellationToken)
        {
            User user = null;
            if (Semaphore.WaitOne())
            {
                try
                {
                    // Every instance reads and writes the same fixed tag, so there is one stored
                    // credential entry shared by all of them.
                    user = await _credentials.ReadAsync(CredentialsTag, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to get stored credentials : {0}", e.Message));
                    throw;
                }
                finally
                {
                    Semaphore.Release();
                }
            }

            return user;
        }

        /// <summary>
        /// Sets the secure credentials asynchronous.
        /// </summary>
        /// <param name="user">The secure credentials.</param>
        public async Task SetSecureCredentialsAsync(User user, CancellationToken cancellationToken)
        {
            if (Semaphore.WaitOne())
            {
                try
                {
                    // User is passed through unchecked. What a null user does depends on the
                    // credential store.
                    await _credentials.WriteAsync(CredentialsTag, user, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to store credentials : {0}", e.Message));
                    throw;
                }
                finally
                {
                    Semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Verifies the license.
        /// </summary>
        /// <param name="license">The license.</param>
        public async Task<int> VerifyLicenseAsync(License license, CancellationToken cancellationToken)
        {
            LEAClientUtility.CheckForNull(license, nameof(license) + Resources.ParameterIsRequired);

            // The machine check comes first, so a license for another machine is rejected without
            // reading the stored identity.
            if (!_machineIdentity.VerifyMachineId(license.MachineId))
            {
                _logger.Error("Invalid license for this machine {0} {1}", license.ProductName, license.ProductVersion);
                return ILS.Common.Security.LicenseVerificationResult.InvalidMachineID;
            }

            // This is null when no identity is stored, and null is passed on to Verify unchanged.
            var did = await GetIdentifierInternalAsync(cancellationToken).ConfigureAwait(false);

            return _licenseVerification.Verify(license, did);
        }

        /// <summary>
        /// Gets the stored licenses asynchronously.
        /// </summary>
        /// <returns></returns>
        public async Task<LicenseArrayResponse> GetStoredLicensesAsync(CancellationToken cancellationToken)
        {
            List<LicenseResponse> licenses = new List<LicenseResponse>();
            var licenseDtos = new List<ILS.Common.DataModels.LicenseDto>();

            if (Semaphore.WaitOne())
            {
                try
                {
                    var fileIds = _file.FindIds(LicenseFileNameSearchPattern);
                    foreach (var fileId in fileIds)
                    {
                        // Files are told apart only by their id: any id containing the identity
                        // tag is skipped, which keeps the identity file out of the license list.
                        // Every other *.json file is read as a license.
                        if (!fileId.Contains(IdentityFileTag))
                        {
                            var json = await _file.ReadAllAsync(fileId, cancellationToken).ConfigureAwait(false);
                            if (json != null)
                            {
                                var license = JsonConvert.DeserializeObject<ILS.Common.DataModels.LicenseDto>(Encoding.UTF8.GetString(json));
                                licenseDtos.Add(license);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to get stored licenses : {0}", e.Message));
                    throw;
                }
                finally
                {
                    Semaphore.Release();
                }
            }

            // Verification happens after the semaphore is released because VerifyLicenseAsync
            // calls GetIdentifierInternalAsync, which waits on the same non-reentrant semaphore.
            // Doing this inside the locked block would deadlock.
            foreach (var licenseDto in licenseDtos)
            {
                // Licenses bound to another machine are left out of the result entirely instead of
                // being reported as invalid. Licenses for this machine that fail verification are
                // still returned, carrying their failure status.
                if (_machineIdentity.VerifyMachineId(licenseDto.MachineId))
                {
                    var license = Mapper.Map<License>(licenseDto);
                    var valid = await VerifyLicenseAsync(license, cancellationToken).ConfigureAwait(false);
                    if (valid == ILS.Common.Security.LicenseVerificationResult.Success) _logger.Info(string.Format(CultureInfo.InvariantCulture, "Found license for this machine {0} {1}", license.ProductName, license.ProductVersion));
                    licenses.Add(CreateLicenseResponse(license, valid));
                }
            }

            // An empty result, from no files or from no file for this machine, gives NoContent and
            // not an empty Ok list.
            if (licenses.Count == 0)
            {
                _logger.Warn("No licenses found for this machine");
                return new LicenseArrayResponse(CommonModels.LEAStatusCode.NoContent, Resources.NoLicensesFoundForThisMachine);
            }

            return new LicenseArrayResponse(CommonModels.LEAStatusCode.Ok, licenses);
        }

        /// <summary>
        /// Deletes the stored licenses.
        /// </summary>
        public void DeleteStoredLicenses()
        {
            if (Semaphore.WaitOne())
            {
                try
                {
                    var fileIds = _file.FindIds(LicenseFileNameSearchPattern);
                    foreach (var fileId in fileIds)
                    {
                        if (!fileId.Contains(IdentityFileTag))
                        {
                            _file.Delete(fileId);
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to delete stored licenses : {0}", e.Message));
                    throw;
                }
                finally
                {
                    Semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Recovers the stored licenses asynchronously.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        public async Task<LicenseArrayResponse> RecoverStoredLicensesAsync(CancellationToken cancellationToken)
        {
            if (Semaphore.WaitOne())
            {
                try
                {
                    var fileIds = _file.FindIds(LicenseFileNameSearchPattern);
                    foreach (var fileId in fileIds)
                    {
                        if (!fileId.Contains(IdentityFileTag))
                        {
                            // Recovery runs file by file. An exception on one file stops the loop,
                            // so later files are left unrecovered and the exception propagates.
                            await _file.RecoverAsync(fileId, cancellationToken).ConfigureAwait(false);
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to recover stored licenses : {0}", e.Message));
                    throw;
                }
                finally
                {
                    Semaphore.Release();
                }
            }

            // Runs only after the semaphore has been released, because GetStoredLicensesAsync
            // takes the same semaphore and a Semaphore is not reentrant, so calling it inside the
            // try block would wait forever.
            return await GetStoredLicensesAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes the stored license.
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        /// <param name="productVersion">The product version.</param>
        public void DeleteStoredLicense(string productName, string productVersion)
        {
            if (Semaphore.WaitOne())
            {
                try
                {
                    var fileName = string.Format(CultureInfo.InvariantCulture, LicensingFileName, productName, productVersion);
                    _file.Delete(fileName);
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to delete stored licenses : {0}", e.Message));
                    throw;
                }
                finally
                {
                    Semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Recovers the stored license asynchronously.
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        /// <param name="productVersion">The product version.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public async Task<LicenseResponse> RecoverStoredLicenseAsync(string productName, string productVersion, CancellationToken cancellationToken)
        {
            // Starts empty so that ValidateAndCreateLicenseResponse reports NotFound unless
            // recovery returns content.
            var json = Array.Empty<byte>();
            if (Semaphore.WaitOne())
            {
                try
                {
                    var fileId = string.Format(CultureInfo.InvariantCulture, LicensingFileName, productName, productVersion);
                    json = await _file.RecoverAsync(fileId, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to delete stored licenses : {0}", e.Message));
                    throw;
                }
                finally
                {
                    Semaphore.Release();
                }
            }

            // Validation is outside the locked block for the same reason: it reaches
            // GetIdentifierInternalAsync, which takes the semaphore again.
            return await ValidateAndCreateLicenseResponse(json, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Validates and creates license response object
        /// </summary>
        /// <param name="json">The license.</param>
        /// <returns>LicenseResponse.</returns>
        private async Task<LicenseResponse> ValidateAndCreateLicenseResponse(byte[] json, CancellationToken cancellationToken)
        {
            // Null and zero-length content are treated the same way and give NotFound without
            // attempting to deserialize.
            if (json == null || json.Length == 0)
            {
                return new LicenseResponse(CommonModels.LEAStatusCode.NotFound, Resources.LicenseNotFound);
            }

            var jsonLicenseDto = JsonConvert.DeserializeObject<ILS.Common.DataModels.LicenseDto>(Encoding.UTF8.GetString(json));
            var license = Mapper.Map<License>(jsonLicenseDto);

            var valid = await VerifyLicenseAsync(license, cancellationToken).ConfigureAwait(false);
            if (valid == ILS.Common.Security.LicenseVerificationResult.Success) _logger.Info(string.Format(CultureInfo.InvariantCulture, "Found license for this machine {0} {1}", license.ProductName, license.ProductVersion));
            return CreateLicenseResponse(license, valid);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Parses the status.
        /// </summary>
        /// <param name="code">The code.</param>
        protected static CommonModels.LEAStatusCode ParseStatus(int code)
        {
            // Plain cast with no range check: an integer outside the enum passes through as an
            // undefined LEAStatusCode value.
            return (CommonModels.LEAStatusCode)code;
        }

        /// <summary>
        /// Creates the license response.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <param name="verificationCode">The verification code.</param>
        protected static LicenseResponse CreateLicenseResponse(License license, int verificationCode)
        {
            // Only Success, ExpirationExceeded and InvalidMachineID have their own status. Every
            // other verification code is reported as a bad signature.
            if (verificationCode == ILS.Common.Security.LicenseVerificationResult.Success) return new LicenseResponse(CommonModels.LEAStatusCode.Ok, license);
            else if (verificationCode == ILS.Common.Security.LicenseVerificationResult.ExpirationExceeded) return new LicenseResponse(CommonModels.LEAStatusCode.LicenseExpirationExceeded, license, Resources.LicenseVerificationFailedEndDateExceeded);
            else if (verificationCode == ILS.Common.Security.LicenseVerificationResult.InvalidMachineID) return new LicenseResponse(CommonModels.LEAStatusCode.LicenseVerificationFailedBadDid, license, Resources.LicenseVerificationFailedBadOrMissingDID);
            else return new LicenseResponse(CommonModels.LEAStatusCode.LicenseVerificationFailedBadSignature, license, Resources.LicenseVerificationFailedBadSignature);
        }

        /// <summary>
        /// Checks the decentralized identity asynchronous.
        /// </summary>
        protected async Task<DecentralizedIdentity> CheckDecentralizedIdentityAsync(CancellationToken cancellationToken)
        {
            var didResponse = await RegisterAsync(cancellationToken).ConfigureAwait(false);
            // Any status other than Ok is treated as a failure to obtain an identity and thrown,
            // whatever the server code was.
            if (didResponse.StatusCode != CommonModels.LEAStatusCode.Ok)
            {
                throw new InvalidOperationException(Resources.DIDIsRequired);
            }

            // An Ok response without an identity is rejected as well, so callers never receive
            // null from this method.
            LEAClientUtility.CheckForNull(didResponse.Did, Resources.DidMustNotBeNull);
            return didResponse.Did;
        }

        /// <summary>
        /// Write the machine identity information to file
        /// </summary>
        /// <param name="jsonFileName">File name to write the machine identity to</param>
        public void WriteMachineIdentityToFile(string jsonFileName)
        {
            // This writes straight to the file system at the given path. It goes around the
            // storage strategy and the semaphore, and the raw id is inserted into the JSON as is.
            var output = string.Format(CultureInfo.InvariantCulture, @"{{ ""RawMachineId"":""{0}"" }}", RawMachineIdentity);
            if (System.IO.File.Exists(jsonFileName))
            {
                System.IO.File.Delete(jsonFileName);
            }

            System.IO.File.WriteAllText(jsonFileName, output);
        }

        #endregion

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            // Finalization is suppressed because there is no finalizer work left once Dispose has
            // run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release managed resources as well as unmanaged ones.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the managed path does any work. There is no finalizer, so the false branch
            // never resets anything.
            if (disposing)
            {
                ComponentRegistration.Reset();
            }
        }

        #endregion
    }
}
