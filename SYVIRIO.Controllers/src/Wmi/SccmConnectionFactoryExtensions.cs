using System;
using System.Threading.Tasks;
using MELRERO.Core;

namespace SYVIRIO.Controllers.Wmi
{
    public static class SccmConnectionFactoryExtensions
    {
        /// <summary>
        /// Runs an action with a connection to the factory's site server, closed when the action ends.
        /// </summary>
        public static async Task ExecuteScopedAsync(this ISccmConnectionFactory connectionFactory, Func<SccmSite, Task> action, ConnectionType connectionType)
        {
            Argument.NotNull(connectionFactory, nameof(connectionFactory));
            Argument.NotNull(action, nameof(action));

            var server = await connectionFactory.GetSccmConnectionAsync().ConfigureAwait(false);
            using (var query = new WqlQuery(server.ServerName))
            {
                await action(new SccmSite(server, query.Connection)).ConfigureAwait(false);
            }
        }
    }
}
