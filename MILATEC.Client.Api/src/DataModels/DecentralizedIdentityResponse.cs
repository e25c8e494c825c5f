/*
 * Wraps a DecentralizedIdentity in a status response; the identity constructor passes an empty
 * message, and the message constructor leaves Did null.
 */
using ILS.Common.DataModels;

namespace MILATEC.Client.Api.DataModels
{
    public class DecentralizedIdentityResponse : AbstractResponse
    {
        private readonly DecentralizedIdentity _did;

        public DecentralizedIdentityResponse(LEAStatusCode statusCode, DecentralizedIdentity did) : base(statusCode, "")
        {
            _did = did;
        }

        public DecentralizedIdentityResponse(LEAStatusCode statusCode, string message) : base(statusCode, message)
        {
            _did = null;
        }

        public DecentralizedIdentity Did => _did;
    }
}
