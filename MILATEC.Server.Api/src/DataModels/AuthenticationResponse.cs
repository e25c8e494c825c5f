/*
 * Holds the outcome of an authentication call: an HTTP status code plus free-form Id and Text
 * strings that callers fill in after construction.
 */
using System.Net;

namespace MILATEC.Server.Api.DataModels
{
    public class AuthenticationResponse
    {
        /// <summary>
        /// Starts as OK, so the parameterless constructor reports success until StatusCode is set.
        /// </summary>
        private HttpStatusCode _statusCode = HttpStatusCode.OK;

        public AuthenticationResponse()
        { }
        
        public AuthenticationResponse(HttpStatusCode statusCode)
        {
            _statusCode = statusCode;
        }

        public HttpStatusCode StatusCode
        {
            get { return _statusCode; }
            set { _statusCode = value; }
        }

        public string Id
        {
            get;
            set;
        }

        public string Text
        {
            get;
            set;
        }
    }
}
