// Stand-in for the management console's configuration-store connection: saves global settings as SMS_ConfigurationItem
// instances on the site (the in-memory site stand-in).
using System;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;

namespace Microsoft.ConfigurationManagement.AdminConsole.DesiredConfigurationManagement
{
    public sealed class ConsoleDcmConnection : IDcmStoreConnection
    {
        private readonly ConnectionManagerBase _connection;

        public ConsoleDcmConnection(ConnectionManagerBase connection, object owner)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        public void SaveGlobalSetting(string logicalName, string settingLogicalName, string displayName, string settingXml)
        {
            var instance = _connection.CreateInstance("SMS_ConfigurationItem");
            instance["CI_UniqueID"].StringValue = logicalName;
            instance["SettingLogicalName"].StringValue = settingLogicalName;
            instance["LocalizedDisplayName"].StringValue = displayName;
            instance["SDMPackageXML"].StringValue = settingXml;
            instance.Put();
        }
    }
}
