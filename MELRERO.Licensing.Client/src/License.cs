using System;
using System.Collections.Generic;
using System.Linq;
using MELRERO.Core;
using MELRERO.Licensing.Client.Properties;
using MELRERO.Licensing.Common;

namespace MELRERO.Licensing.Client
{
    /// <summary>
    /// License validation and test utilities.
    /// </summary>
    public sealed class License
    {
        /// <summary>
        /// Null for the empty license returned when no capabilities, signature or key are supplied.
        /// </summary>
        private readonly ActivationKey _activationKey;
        /// <summary>
        /// Keyed by capability id; ToDictionary throws if the decoded data repeats an id.
        /// </summary>
        private readonly Dictionary<int, LicenseCapability> _capabilitiesById;

        private License(ActivationKey activationKey, Dictionary<int, LicenseCapability> capabilitiesById)
        {
            _activationKey = activationKey;
            _capabilitiesById = capabilitiesById;
        }

        /// <summary>
        /// Gets an activation key applied to the license.
        /// </summary>
        /// <value>
        /// Value of <see cref="ActivationKey" /> or <b>null</b> when this license doesn't contain activation key.
        /// </value>
        public ActivationKey ActivationKey => _activationKey;

        /// <summary>
        /// Creates license container from <see cref="LicenseContainer" />.
        /// </summary>
        /// <param name="container">An instance of encoded <see cref="License" />.</param>
        /// <returns>An instance of <see cref="License" />.</returns>
        public static License Create(LicenseContainer container)
        {
            Argument.NotNull(container, "container");
            return Create(container.License.GetCapabilities(), container.License.GetSignature(), container.License.ActivationKey);
        }

        /// <summary>
        /// Creates license container from the given set of parameters.
        /// </summary>
        /// <param name="rawCapabilities">The raw representation of license capablities.</param>
        /// <param name="signature">The signate of license capabilities.</param>
        /// <param name="activationKey">The activation key associated to this license.</param>
        /// <returns>An instance of <see cref="License" />.</returns>
        public static License Create(byte[] rawCapabilities, byte[] signature, ActivationKey activationKey)
        {
            // All three inputs absent means "no license", giving an empty license rather than an
            // error.
            if ((rawCapabilities == null || rawCapabilities.Length == 0)
                && (signature == null || signature.Length == 0)
                && activationKey == null)
            {
                return new License(null, new Dictionary<int, LicenseCapability>());
            }

            // A key is required once any capability or signature data is present.
            if (activationKey == null)
            {
                throw new LicensingException(ErrorNumber.Capabilities_Generation_Failed, Resources.ActivationKeyNotPresent);
            }

            if (rawCapabilities == null || rawCapabilities.Length == 0
                || signature == null || signature.Length == 0)
            {
                throw new LicensingException(ErrorNumber.Capabilities_Generation_Failed, Resources.CapabilitiesAndSignatureNotPresent);
            }

            // Capabilities are decoded only after the signature check passes, so unverified bytes
            // are never parsed.
            bool isLicenseValid = Validate(rawCapabilities, signature, activationKey.Key);
            if (!isLicenseValid)
            {
                throw new LicensingException(ErrorNumber.Capabilities_Generation_Failed, Resources.LicenseValidationFailed);
            }

            var capabilitiesById = LicenseCapability.Deserialize(rawCapabilities).ToDictionary(capability => capability.Id);
            return new License(activationKey, capabilitiesById);
        }

        /// <summary>
        /// Finds the capability with the specified identifier.
        /// </summary>
        /// <param name="id">The capability identifier.</param>
        /// <returns>Instance of the <see cref="LicenseCapability" /> or <b>null</b> when specified capability is not present.</returns>
        public LicenseCapability? FindCapability(int id)
        {
            LicenseCapability capability;
            return _capabilitiesById.TryGetValue(id, out capability) ? capability : default(LicenseCapability?);
        }

        /// <summary>
        /// Validates the specified license (capabilities and activation key).
        /// </summary>
        /// <param name="licenseData">The license data.</param>
        /// <param name="validationKey">The validation key.</param>
        /// <param name="activationKey">The activation key.</param>
        /// <returns>
        /// <c>true</c> if license is valid; otherwise - <c>false</c>.
        /// </returns>
        public static bool Validate(byte[] licenseData, byte[] validationKey, string activationKey)
        {
            // Null arrays are passed with a length of 0 instead of throwing, leaving the rejection
            // to the native check.
            uint result = NativeMethods.STLicenseValidateLicense(licenseData, (UIntPtr)(licenseData == null ? 0 : licenseData.Length), validationKey, (UIntPtr)(validationKey == null ? 0 : validationKey.Length), activationKey);
            return result == NativeMethods.ERROR_SUCCESS;
        }
    }
}
