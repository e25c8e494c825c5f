namespace SYVIRIO.Controllers
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Runs an operation again while it reports no success.
    /// </summary>
    public static class Retry
    {
        /// <summary>
        /// Runs the operation up to the given number of times, until it returns true; an exception
        /// is not handled here and ends the attempts.
        /// </summary>
        public static async Task<bool> NoErrorHandlingReturnsSuccessAsync(Func<Task<bool>> operation, int attempts)
        {
            for (var attempt = 0; attempt < attempts; attempt++)
            {
                if (await operation().ConfigureAwait(false))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
