namespace MELRERO.Licensing.Lea
{
    using System;
    using LEAResponses = MILATEC.Client.Api.DataModels;
    using ILS.Common.DataModels;
    using MELRERO.Core;

    /// <summary>
    /// Creates a consumed license from a license service response.
    /// </summary>
    public sealed partial class ConsumedLicense
    {
        /// <summary>
        ///   Creates a consumed license from the license of a response; the response's status gives the
        ///   status from the server, so a license that failed verification is never a success.
        /// </summary>
        /// <param name="response">The response holding the license.</param>
        /// <param name="findEffectiveExpirationDate">
        /// Function that, given the end date of the license, gives the date upon which to expire the license.
        /// </param>
        internal static ConsumedLicense Create(
            LEAResponses.LicenseResponse response,
            Func<DateTime, DateTime> findEffectiveExpirationDate)
        {
            Argument.NotNull(response, nameof(response));
            Argument.NotNull(findEffectiveExpirationDate, nameof(findEffectiveExpirationDate));

            var license = response.License;

            return new ConsumedLicense(
                license.ProductName,
                license.Quantity,
                findEffectiveExpirationDate(license.EndDate.DateTime),
                ToServerLicenseStatus(response.StatusCode),
                license.OrganizationId,
                (OrganizationCategory)license.OrganizationCategory);
        }

        private static ServerLicenseStatus ToServerLicenseStatus(LEAStatusCode statusCode)
        {
            switch (statusCode)
            {
                case LEAStatusCode.OK:
                    return ServerLicenseStatus.Success;
                case LEAStatusCode.Unauthorized:
                    return ServerLicenseStatus.InvalidCredentials;
                case LEAStatusCode.ServiceUnavailable:
                    return ServerLicenseStatus.ServiceUnavailable;
                case LEAStatusCode.NotFound:
                    return ServerLicenseStatus.EntityNotFoundOnServer;
                default:
                    return ServerLicenseStatus.OtherError;
            }
        }
    }
}
