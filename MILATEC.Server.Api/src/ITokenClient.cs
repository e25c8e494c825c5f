/*
 * Exchanges a user and secret for a token string, asynchronously and cancellably.
 */
using System.Threading;
using System.Threading.Tasks;

namespace MILATEC.Server.Api
{
    public interface ITokenClient
    {
        Task<string> GetUserTokenAsync(string user, string secret, CancellationToken token);
    }
}
