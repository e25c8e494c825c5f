using System;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;

namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// Factory class that creates a <see cref="SmartFiltersController"/>.
    /// </summary>
    public static class SmartFiltersControllerFactory
    {
        /// <summary>
        /// Creates a <see cref="SmartFiltersController"/> and calls LoadFiltersAsync().
        /// </summary>
        /// <param name="groupTypes">What type of <see cref="SmartFilterGroup"/> to find.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>ISmartFiltersController that was built from a SmartFiltersController, or null after a recoverable error.</returns>
        public static async Task<ISmartFiltersController> CreateSmartFiltersControllerAsync(GroupTypes groupTypes, CancellationToken cancellationToken)
        {
            try
            {
                var smartFiltersController = new SmartFiltersController(groupTypes);
                await smartFiltersController.LoadFiltersAsync(cancellationToken).ConfigureAwait(false);
                return smartFiltersController;
            }
            catch (Exception e)
            {
                // Recoverable errors are logged and yield null; all others are rethrown.
                Logging.WriteLog(e);
                // Returning null makes callers handle a missing controller; non-recoverable
                // exceptions still reach the caller after logging.
                if (e.IsRecoverable())
                {
                    return null;
                }

                throw;
            }
        }
    }
}
