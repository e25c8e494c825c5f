using System;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Migrations;

namespace SYVIRIO.Tests
{
    /// <summary>
    /// A shared settings database on the SQL Server stand-in, made as 041's migration makes a new one (the migrations,
    /// then the tables' versions), with the programs' connection file pointing at it. Dispose deletes the database and
    /// puts the connection file back as it was.
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        private readonly DatabaseConnectionSettings _settings = DatabaseConnectionSettingsFactory.CreateFromConfigFile();
        private readonly string _backup;

        public TestDatabase()
        {
            _backup = File.Exists(_settings.FilePath) ? File.ReadAllText(_settings.FilePath) : null;
            ConnectionString = new SqlConnectionStringBuilder { DataSource = "localhost", InitialCatalog = "Shared" + Guid.NewGuid().ToString("N"), IntegratedSecurity = true }.ConnectionString;
            _settings.SetConnectionStringSettings(new SqlConnectionStringBuilder(ConnectionString));
            _settings.CommitConnectionStringSettings();
            new DbMigrator(new SharedStorageDbConfiguration()).Update();
            using (var context = new SharedStorageContext(ConnectionString))
            {
                context.Versions.AddRange(TableVersions.Versions.Select(version => new VersionAccessor(version.Key, version.Value)));
                context.SaveChanges();
            }
        }

        public string ConnectionString { get; }

        public void Dispose()
        {
            if (Database.Exists(ConnectionString))
                Database.Delete(ConnectionString);
            if (_backup == null)
                File.Delete(_settings.FilePath);
            else
                File.WriteAllText(_settings.FilePath, _backup);
        }
    }
}
