/*
 * Exposes a server name and site code, with two SetSiteAndServer overloads: one takes a
 * ConnectionManagerBase, the other only a server name.
 */
using Microsoft.ConfigurationManagement.ManagementProvider;

namespace SYVIRIO.Controllers.Wmi
{
    public interface ISccmConnection
    {
        string ServerName { get; }
        string SiteCode { get; }
        void SetSiteAndServer(ConnectionManagerBase connectionManager);
        void SetSiteAndServer(string serverName);
    }
}
