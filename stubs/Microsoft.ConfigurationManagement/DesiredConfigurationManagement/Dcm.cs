// Stand-in for the site server SDK's configuration store (Microsoft.ConfigurationManagement.DesiredConfigurationManagement):
// the connection through which global settings (configuration items) are saved on the site, the registry hives that
// settings name, and the error of the object model.
using System;

namespace Microsoft.ConfigurationManagement.DesiredConfigurationManagement
{
    public interface IDcmStoreConnection
    {
        /// <summary>Saves a global setting on the site: the configuration item's and the setting's logical names, its
        /// display name and the XML that defines it.</summary>
        void SaveGlobalSetting(string logicalName, string settingLogicalName, string displayName, string settingXml);
    }

    public enum RegistryRootKey
    {
        ClassesRoot,
        CurrentUser,
        LocalMachine,
        Users,
        CurrentConfig,
    }

    public class DCMObjectModelException : Exception
    {
        public DCMObjectModelException(string message) : base(message)
        {
        }

        public DCMObjectModelException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
