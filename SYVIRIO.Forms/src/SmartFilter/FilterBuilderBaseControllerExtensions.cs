using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.SmartFilter;

namespace SYVIRIO.Forms.SmartFilter
{
    /// <summary>
    /// How the filter dialogs run a filter builder's work against the database: a failure that the
    /// database raises is offered again through <see cref="DbRetryWithPrompt"/>, over the owner.
    /// </summary>
    internal static class FilterBuilderBaseControllerExtensions
    {
        /// <returns><c>true</c> when the work is done, <c>false</c> when it failed and the user gave up.</returns>
        internal static async Task<bool> SaveFilterInteractionAsync(this FilterBuilderBaseController controller, IWin32Window owner, Func<Task> work, CancellationToken cancellationToken)
        {
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                await work().ConfigureAwait(true);
                return true;
            }
            catch (Exception ex) when (ex is DatabaseFrameworkException || ex is DataException)
            {
                Logging.WriteExceptionAndInnerExceptions(ex);
            }
            catch (OperationCanceledException)
            {
                return false;
            }

            return await DbRetryWithPrompt.ShowDialogAsync(owner, work, DataAccessType.Save, DatabaseTable.SmartFilters).ConfigureAwait(true);
        }
    }
}
