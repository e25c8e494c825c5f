/*
 * Immutable base for API results: the status code and message are fixed at construction and
 * exposed read-only through IResponse.
 */
using ILS.Common.DataModels;

namespace MILATEC.Client.Api.DataModels
{
    public abstract class AbstractResponse : IResponse
    {
        private readonly LEAStatusCode _errorCode;
        private readonly string _errorMessage;

        public AbstractResponse(LEAStatusCode errorCode, string message)
        {
            _errorCode = errorCode;
            _errorMessage = message;
        }

        public LEAStatusCode StatusCode => _errorCode;

        public string ErrorMessage => _errorMessage;
    }
}
