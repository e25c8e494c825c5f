using System;
using System.IO;

using Dalrotia.SoftwareUpdater.ConfigurationManager.Serializer;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using ServiceStack.Text;

namespace Dalrotia.SoftwareUpdater.ConfigurationManager
{
    /// <summary>
    /// Reads and writes the settings file either at the path given to the constructor or to
    /// LoadConfiguration, or at the product's default location when no path was set.
    /// </summary>
    public class ConfigurationFileManager
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationFileManager"/> class.
        /// </summary>
        /// <param name="configurationFilePath">The configuration file path.</param>
        public ConfigurationFileManager(string configurationFilePath)
        {
            this.ConfigFilePath = configurationFilePath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationFileManager"/> class.
        /// </summary>
        public ConfigurationFileManager()
        {
            
        }

        #endregion Constructor

        #region Public Methods / Functions

        /// <summary>
        /// Gets or sets the configuration file path.
        /// </summary>
        /// <value>The configuration file path.</value>
        private string ConfigFilePath { get; set; }

        /// <summary>
        /// Saves the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void Save(JsonObject obj)
        {
            // A null path means the default location; an empty string is not treated as null and
            // goes on to FileStream.
            var configFilePath = ConfigFilePath ?? ProductInfo.FullSoftwareUpdaterConfigurationFilePath;

            // FileMode.Create truncates an existing file, so a failure during serialization can
            // leave it partly written. FileShare.None keeps other readers and writers out until
            // the stream is closed.
            using (var stream = new FileStream(configFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                JsonSerializer.SerializeToStream(obj, typeof(JsonObject), stream);
            }

            // Runs after the using block so the stream is closed before the timestamp is set.
            File.SetLastWriteTimeUtc(configFilePath, DateTime.UtcNow);
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <returns>JsonObject, or null if the configuration file does not exist.</returns>
        public JsonObject LoadConfiguration()
        {
            JsonObject jsonObj = null;
            var configFilePath = ConfigFilePath ?? ProductInfo.FullSoftwareUpdaterConfigurationFilePath;

            if (File.Exists(configFilePath))
            {
                // FileShare.None makes the open fail if another handle already has the file open,
                // including one held by Save.
                using (var stream = new FileStream(configFilePath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // The "as" cast yields null instead of throwing when the result is not a
                    // JsonObject, so callers get null both for a missing file and for such
                    // content.
                    jsonObj = JsonSerializer.DeserializeFromStream(typeof(JsonObject), stream) as JsonObject;
                }
            }

            return jsonObj;
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <param name="configFilePath">The configuration file path.</param>
        /// <returns>JsonObject.</returns>
        public JsonObject LoadConfiguration(string configFilePath)
        {
            // The path is kept, so later Save and LoadConfiguration calls without a path use it
            // rather than the default.
            this.ConfigFilePath = configFilePath;
            return LoadConfiguration();
        }

        #endregion Public Methods / Functions
    }
}
