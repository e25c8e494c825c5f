/*
 * Pairs an HTTP status, which stays OK unless set, with a Content string.
 */
using System.Net;

namespace MILATEC.Server.Api.DataModels
{
    public class LicenseKeyResponse
    {
        private HttpStatusCode _statusCode = HttpStatusCode.OK;

        public HttpStatusCode StatusCode
        {
            get { return _statusCode; }
            set { _statusCode = value; }
        }

        public string Content
        {
            get;
            set;
        }
    }
}
