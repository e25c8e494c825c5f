/*
 * Reads and writes a User under a string target key, asynchronously with cancellation.
 */
using MILATEC.Client.Api.DataModels;
using System.Threading;
using System.Threading.Tasks;

namespace MILATEC.Client.Api
{
    public interface ISecureCredentials
    {
        Task WriteAsync(string target, User user, CancellationToken cancellationToken);
        Task<User> ReadAsync(string target, CancellationToken cancellationToken);
    }
}
