/*
 * Status response holding a list of LicenseResponse items, so each entry keeps its own status and
 * message next to the overall one; the message constructor leaves the list null.
 */
using ILS.Common.DataModels;
using System.Collections.Generic;

namespace MILATEC.Client.Api.DataModels
{
    public class LicenseArrayResponse : AbstractResponse
    {
        private readonly List<LicenseResponse> _licenses;

        public LicenseArrayResponse(LEAStatusCode statusCode, List<LicenseResponse> licenses) : base(statusCode, "")
        {
            _licenses = licenses;
        }

        public LicenseArrayResponse(LEAStatusCode statusCode, string message) : base(statusCode, message)
        {
            _licenses = null;
        }

        public List<LicenseResponse> Licenses => _licenses;
    }
}
