/*
 * Status response around one License; a third constructor keeps both a license and a message, so
 * one result can carry data and a note together.
 */
using ILS.Common.DataModels;

namespace MILATEC.Client.Api.DataModels
{
    public class LicenseResponse : AbstractResponse
    {
        private readonly License _license;

        public LicenseResponse(LEAStatusCode statusCode, License license) : base(statusCode, "")
        {
            _license = license;
        }

        public LicenseResponse(LEAStatusCode statusCode, string message) : base(statusCode, message)
        {
            _license = null;
        }

        public LicenseResponse(LEAStatusCode statusCode, License license, string message) : base(statusCode, message)
        {
            _license = license;
        }
        public License License => _license;
    }
}
