using System;
using System.Globalization;
using System.Xml;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using MELRERO.Core.Xml;

namespace SYVIRIO.Controllers.ApplicationManagement.SCCM
{
    /// <summary>
    /// Creates on the site the global settings (registry values and keys, folders, files) that an
    /// application's requirement rules refer to.
    /// </summary>
    internal static class DcmStoreConnectionExtensions
    {
        internal static (string settingFile, string settingId) CreateGlobalRegistrySetting(this IDcmStoreConnection connection, XmlReader reader, string displayName) =>
            connection.CreateGlobalSetting(reader, displayName, "RegistryDiscoverySource", "RegSetting");

        internal static (string settingFile, string settingId) CreateGlobalRegistryKey(this IDcmStoreConnection connection, XmlReader reader, string displayName) =>
            connection.CreateGlobalSetting(reader, displayName, "RegistryKey", "RegistryKey");

        internal static (string settingFile, string settingId) CreateGlobalFolderSetting(this IDcmStoreConnection connection, XmlReader reader, string displayName) =>
            connection.CreateGlobalSetting(reader, displayName, "Folder", "Folder");

        internal static (string settingFile, string settingId) CreateGlobalFileSetting(this IDcmStoreConnection connection, XmlReader reader, string displayName) =>
            connection.CreateGlobalSetting(reader, displayName, "File", "File");

        /// <summary>
        /// Reads the setting's definition (the element of its kind that follows the display name)
        /// and saves it as a new global setting: returns its configuration item's logical name and
        /// the setting's own.
        /// </summary>
        private static (string settingFile, string settingId) CreateGlobalSetting(this IDcmStoreConnection connection, XmlReader reader, string displayName, string elementName, string prefix)
        {
            if (!reader.IsOnElement(elementName) && !reader.ReadToFollowing(elementName))
            {
                throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
            }

            var id = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
            var settingFile = "GLOBAL_" + prefix + "_" + id;
            var settingId = prefix + "_" + id;
            connection.SaveGlobalSetting(settingFile, settingId, displayName, reader.ReadOuterXml());
            return (settingFile, settingId);
        }
    }
}
