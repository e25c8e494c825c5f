using System.Threading.Tasks;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// Creates the console's connection; its target is set with SetSiteAndServer.
    /// </summary>
    public sealed class SccmConnectionFactory : ISccmConnectionFactory
    {
        public ISccmConnection GetSccmConnection()
        {
            return new SccmConnection();
        }

        public Task<ISccmConnection> GetSccmConnectionAsync()
        {
            return Task.Run(() => GetSccmConnection());
        }
    }
}
