/*
 * Status response with only a code and message, carrying no data.
 */
using ILS.Common.DataModels;

namespace MILATEC.Client.Api.DataModels
{
    public class ManualLicenseResponse : AbstractResponse
    {
        public ManualLicenseResponse(LEAStatusCode statusCode, string message) : base(statusCode, message)
        {
        }
    }
}
