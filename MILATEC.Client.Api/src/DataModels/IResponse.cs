/*
 * Shared contract for API results: a status code plus an error message.
 */
using ILS.Common.DataModels;

namespace MILATEC.Client.Api.DataModels
{
    public interface IResponse
    {
        LEAStatusCode StatusCode { get; }
        string ErrorMessage { get; }
    }
}
