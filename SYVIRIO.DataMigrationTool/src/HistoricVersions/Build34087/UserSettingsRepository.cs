using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
    /// <summary>
    /// Loads this build's per-user settings XML file, named after the product folder plus ".config".
    /// </summary>
    public static class UserSettingsRepository
    {
        private static readonly string _userSettingsFile = Branded.ProductFolderName + ".config";

        /// <summary>
        /// The file of the current user.
        /// </summary>
        internal static string UserSettingsPath => GetFilePath(null);

        public static string GetFilePath(string onBehalfOfSid) => Path.Combine(MigrationUtilities.GetFolder(onBehalfOfSid), _userSettingsFile);

        /// <summary>
        /// A missing file yields default settings; a file that can't be read as settings is a
        /// <see cref="SettingsException"/>.
        /// </summary>
        internal static SettingsData Load(string settingsFilePath)
        {
            Argument.NotNullOrEmpty(settingsFilePath, nameof(settingsFilePath));

            if (!File.Exists(settingsFilePath))
            {
                return new SettingsData();
            }

            try
            {
                using (var stream = File.OpenRead(settingsFilePath))
                using (var reader = XmlReader.Create(stream, new XmlReaderSettings { XmlResolver = null }))
                {
                    return (SettingsData)new XmlSerializer(typeof(SettingsData)).Deserialize(reader);
                }
            }
            catch (Exception e) when (e is IOException || e is InvalidOperationException)
            {
                throw new SettingsException(e.Message, e);
            }
        }
    }
}
