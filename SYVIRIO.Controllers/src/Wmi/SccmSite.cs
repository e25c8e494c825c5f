using Microsoft.ConfigurationManagement.ManagementProvider;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// The site server of a connection scope, and its connection manager for the length of the scope.
    /// </summary>
    public sealed class SccmSite
    {
        internal SccmSite(ISccmConnection server, ConnectionManagerBase connection)
        {
            Server = server;
            Connection = connection;
        }

        public ISccmConnection Server { get; }

        public ConnectionManagerBase Connection { get; }
    }
}
