namespace SYVIRIO.Controllers.DatabaseSchema
{
    public static class DatabaseConnectionSettingsFactory
    {
        /// <summary>
        /// The connection settings as saved in the configuration file.
        /// </summary>
        public static DatabaseConnectionSettings CreateFromConfigFile()
        {
            var settings = new DatabaseConnectionSettings();
            settings.Load();
            return settings;
        }
    }
}
