/*
 * Points the console at a site server and records its site code, read over a WQL connection opened
 * just for that read. The connection-manager overload takes the server name from the manager's
 * named values and hands it to the string overload.
 */
using MELRERO.Core;
using Microsoft.ConfigurationManagement.ManagementProvider;
using SYVIRIO.Controllers.StatusMessaging;
using SYVIRIO.Controllers.WQL;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// The console's target: the site server's name and the code of its site, read from the server's
    /// SMS_Identification.
    /// </summary>
    public sealed class SccmConnection : ISccmConnection
    {
        public string ServerName { get; private set; }

        public string SiteCode { get; private set; }

        public void SetSiteAndServer(ConnectionManagerBase connectionManager)
        {
            Argument.NotNull(connectionManager, nameof(connectionManager));

            SetSiteAndServer((string)connectionManager.NamedValueDictionary["ServerName"]);
        }

        public void SetSiteAndServer(string serverName)
        {
            using (WqlQuery wqlQuery = new WqlQuery(serverName))
            {
                SmsIdentification identification = SmsIdentification.Create(wqlQuery)
                    ?? throw new WqlQueryException(string.Format(Properties.Resources.FailedToReadSmsIdentification_1, serverName));
                // Both properties are set only after the identification is read, so a failed read
                // throws and leaves the previous target unchanged.
                ServerName = serverName;
                SiteCode = identification.SiteCode;
            }
        }
    }
}
