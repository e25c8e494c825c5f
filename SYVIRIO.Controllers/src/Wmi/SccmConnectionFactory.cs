using System;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// Creates the console's connection, once per factory; its target is set with SetSiteAndServer, and the scopes the
    /// factory runs use that target.
    /// </summary>
    public sealed class SccmConnectionFactory : ISccmConnectionFactory
    {
        private readonly Lazy<ISccmConnection> _connection = new Lazy<ISccmConnection>(() => new SccmConnection());

        public ISccmConnection GetSccmConnection()
        {
            return _connection.Value;
        }

        public Task<ISccmConnection> GetSccmConnectionAsync()
        {
            return Task.Run(() => GetSccmConnection());
        }
    }
}
