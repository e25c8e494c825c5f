using System.Linq;
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SYVIRIO.Controllers.ApplicationManagement.SCCM
{
    /// <summary>
    /// Reads and removes the applications (SMS_Application, by CI_ID) stored on the site.
    /// </summary>
    internal sealed class SccmApplicationAccessor
    {
        /// <summary>HRESULT WBEM_E_NOT_FOUND.</summary>
        private const uint WbemNotFound = 0x80041002;

        private readonly WqlConnectionManager _connection;

        internal SccmApplicationAccessor(WqlConnectionManager connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Removes the application from the site. An id that is not on the site raises
        /// WBEM_E_NOT_FOUND.
        /// </summary>
        internal void DeleteApplication(string sccmId)
        {
            var instance = Find(sccmId) ?? throw new SmsQueryException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.ApplicationNotFound + " ({0})", sccmId), WbemNotFound);
            instance.Delete();
        }

        /// <summary>
        /// The application of that id, or null when the site holds none.
        /// </summary>
        internal Application ExportApplication(string sccmId) => Find(sccmId)?["SDMPackage"].ObjectValue as Application;

        private IResultObject Find(string sccmId)
        {
            if (!int.TryParse(sccmId, out var id))
            {
                return null;
            }

            return _connection.QueryProcessor.ExecuteQuery($"select * from SMS_Application where CI_ID = {id}").FirstOrDefault();
        }
    }
}
