/*
 * Keeps the shared database's SQL Server connection string in a SqlConnectionStringBuilder, read
 * from and written to a mapped configuration file under the application data path as one named
 * connection string entry. Load reads the file, SetConnectionStringSettings replaces the value in
 * memory only, and nothing reaches disk until CommitConnectionStringSettings runs.
 */
using System.Configuration;
using System.Data.SqlClient;
using System.IO;

namespace SYVIRIO.Controllers.DatabaseSchema
{
    /// <summary>
    /// The connection string of the shared database, kept in a configuration file in the
    /// product's common application data folder.
    /// </summary>
    public sealed class DatabaseConnectionSettings
    {
        private const string ConnectionStringName = "SharedStorageContext";
        private const string FileName = "DatabaseConnection.config";
        /// <summary>
        /// Starts empty, so ConnectionString, DatabaseName and ServerInstance give empty strings
        /// until Load or SetConnectionStringSettings runs.
        /// </summary>
        private SqlConnectionStringBuilder _builder = new SqlConnectionStringBuilder();

        public string FilePath => Path.Combine(PropertiesController.ApplicationDataPath, FileName);

        public string ConnectionString => _builder.ConnectionString;

        public string DatabaseName => _builder.InitialCatalog;

        public string ServerInstance => _builder.DataSource;

        /// <summary>
        /// True while no connection string has been saved.
        /// </summary>
        public bool IsNewInstall { get; private set; } = true;

        public void Load()
        {
            // With no file, no configuration is opened and settings stays null, so a missing file,
            // a missing entry and an empty entry all count as a new install.
            ConnectionStringSettings settings = File.Exists(FilePath) ? OpenConfiguration().ConnectionStrings.ConnectionStrings[ConnectionStringName] : null;
            IsNewInstall = string.IsNullOrEmpty(settings?.ConnectionString);
            // Replaces the whole builder, so anything set before Load is dropped.
            _builder = new SqlConnectionStringBuilder(settings?.ConnectionString ?? string.Empty);
        }

        public void SetConnectionStringSettings(SqlConnectionStringBuilder connectionStringBuilder)
        {
            // Rebuilt from the string, so later changes to the caller's builder do not reach this
            // one; IsNewInstall is left as it is.
            _builder = new SqlConnectionStringBuilder(connectionStringBuilder.ConnectionString);
        }

        /// <summary>
        /// Saves the connection string that was set into the configuration file.
        /// </summary>
        public void CommitConnectionStringSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // A new file gets a bare configuration root that the configuration system can open and
            // add the section to.
            if (!File.Exists(FilePath))
                File.WriteAllText(FilePath, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration />\n");
            Configuration configuration = OpenConfiguration();
            // Removing before adding leaves one entry under this name, replacing any earlier one.
            configuration.ConnectionStrings.ConnectionStrings.Remove(ConnectionStringName);
            configuration.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings(ConnectionStringName, ConnectionString, "System.Data.SqlClient"));
            configuration.Save(ConfigurationSaveMode.Modified);
            IsNewInstall = false;
        }

        private Configuration OpenConfiguration() =>
            ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = FilePath }, ConfigurationUserLevel.None);
    }
}
