using System.Collections.Generic;
using System.Threading.Tasks;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Wsus
{
    /// <summary>
    /// The static category forms that the older categories dialog (037) calls, on the update server of the current
    /// connection, or else of the user's settings.
    /// </summary>
    public static partial class WsusManager
    {
        /// <summary>
        /// Adds the update server's new categories to the list and flags those it no longer has as deleted.
        /// </summary>
        public static void AdjustForNewAndDeletedCategories(IList<Category> categories)
        {
            var connection = Task.Run(CurrentConnectionAsync).GetAwaiter().GetResult()
                ?? throw new ConnectionException(Resources.CouldNotConnectToWsus);
            WsusSynchronizer.AdjustForNewAndDeletedCategories(categories, connection.CreateAccessor().ExistingCategories());
        }

        /// <summary>  Synchronize the categories only.</summary>
        public static async Task<SyncStatus> SynchronizeCategoriesOnlyAsync()
        {
            var connection = await CurrentConnectionAsync().ConfigureAwait(false);
            return connection == null
                ? SyncStatus.CannotConnect
                : await connection.CreateSynchronizer().SynchronizeCategoriesOnlyAsync().ConfigureAwait(false);
        }

        /// <summary>  Stop the synchronization in progress (blocking until it is stopped). </summary>
        public static async Task StopSynchronization()
        {
            var connection = await CurrentConnectionAsync().ConfigureAwait(false);
            if (connection != null)
            {
                await connection.CreateSynchronizer().StopSynchronizationAsync().ConfigureAwait(false);
            }
        }

        private static async Task<IWsusConnection> CurrentConnectionAsync() =>
            WsusConnectionFactory.CurrentConnection ?? await new WsusConnectionFactory().LoadSettingsAndConnectAsync().ConfigureAwait(false);
    }
}
