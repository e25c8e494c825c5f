using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace MELRERO.Engines
{
    /// <summary>
    /// Represents a method which receives a resultant stream.
    /// </summary>
    public interface IResultSink
    {
        /// <summary>
        /// Accepts a stream resulting from execution of an asynchronous call.
        /// </summary>
        /// <param name="result">
        /// A <see cref="Stream"/> representing result of an operation.
        /// </param>
        /// <param name="cancellationToken">
        /// A <see cref="CancellationToken"/> that represents a cancellation request.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> object that represents an asynchronous operation.
        /// </returns>
        Task AddAsync(Stream result, CancellationToken cancellationToken);
    }
}
