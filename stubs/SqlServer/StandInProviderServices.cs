// Stand-in for SQL Server under EF6: the provider services that the programs' app.config registers for the
// invariant name System.Data.SqlClient (entityFramework/providers). They hand EF, for that name, the stand-in's
// connection factory (Mono's DbProviderFactories keeps its built-in SqlClient entry whatever a config file says)
// and the stand-in's migration SQL generator. The store types come from EF's own SQL Server provider manifest, so
// the model stays as the migrations write it; commands run EF's trees over the stored rows; create, exists and
// delete of a database make, test and remove its file.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.Migrations.Sql;
using System.Data.Entity.SqlServer;
using System.IO;

namespace SqlServer.StandIn
{
    public sealed class StandInProviderServices : DbProviderServices
    {
        public const string InvariantName = "System.Data.SqlClient";

        /// <summary>The SQL Server version whose types the model uses (the token that the migrations' models hold).</summary>
        private const string ManifestToken = "2008";

        private StandInProviderServices()
        {
            AddDependencyResolver(new SingletonDependencyResolver<Func<MigrationSqlGenerator>>(() => new StandInMigrationSqlGenerator(), InvariantName));
            AddDependencyResolver(new SingletonDependencyResolver<DbProviderFactory>(StandInFactory.Instance, InvariantName));
            AddDependencyResolver(new SingletonDependencyResolver<IProviderInvariantName>(new ProviderInvariantName(), key => key is StandInFactory));
        }

        private sealed class ProviderInvariantName : IProviderInvariantName
        {
            public string Name => InvariantName;
        }

        public static StandInProviderServices Instance { get; } = new StandInProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection) => ManifestToken;

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => SqlProviderServices.Instance.GetProviderManifest(manifestToken);

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree) =>
            CreateCommandDefinition(new StandInCommand(commandTree));

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) =>
            File.Exists(((StandInConnection)connection).FilePath);

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var standIn = (StandInConnection)connection;
            if (File.Exists(standIn.FilePath))
                throw Errors.Sql(1801, 16, "Database '{0}' already exists. Choose a different database name.", standIn.Database);
            DatabaseFile.Create(standIn.FilePath);
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) =>
            File.Delete(((StandInConnection)connection).FilePath);
    }
}
