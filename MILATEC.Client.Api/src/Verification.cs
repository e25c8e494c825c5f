namespace MILATEC.Client.Api
{
    using AutoMapper;
    using ILS.Common.DataModels;
    using ILS.Common.Security;
    using MILATEC.Client.Api.DataModels;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Defines the <see cref="Verification" />.
    /// </summary>
    public class Verification
        : IVerification
    {
        /// <summary>
        /// The Verify.
        /// </summary>
        /// <param name="license">The license<see cref="License"/>.</param>
        /// <param name="did">The did<see cref="DecentralizedIdentity"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int Verify(License license, DecentralizedIdentity did)
        {
            // Both arguments are checked before the certificate is touched, so a missing DID fails
            // here with a named parameter.
            LEAClientUtility.CheckForNull(license, nameof(license) + Properties.Resources.ParameterIsRequired);
            LEAClientUtility.CheckForNull(did, nameof(did) + Properties.Resources.ParameterIsRequired);
            var publicKey = X509.FromCertificate(did.Certificate);
            // The license is mapped to its DTO form before checking. The integer result goes back
            // to the caller unchanged.
            var result = LicenseVerification.Verify(Mapper.Map<LicenseDto>(license), publicKey);
            return result;
        }
    }
}
