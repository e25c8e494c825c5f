using System;
using System.CodeDom.Compiler;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Data.DbAccessLayer;

namespace MELRERO.Data.Sql
{
    [GeneratedCode(@"DbalGenerator", "2.19.34467.0")]
    internal sealed class DatabasePersistManager : PersistManagerBase
    {
        private const string SelectAllQuery = "SELECT [name] FROM [master].[dbo].[sysdatabases] ORDER BY [name] ASC";

        internal DatabasePersistManager(Connection connection)
            : base(connection)
        {
        }

        internal async Task<System.Collections.Generic.IList<DatabaseAccessor>> SelectAllAsync(
            CancellationToken cancellationToken)
        {
            using (SqlCommand cmd = CreateSelectAllCommand())
            {
                return await PopulateListAsync<DatabaseAccessor>(cmd, cancellationToken).ConfigureAwait(false);
            }
        }

        private static SqlCommand CreateSelectAllCommand()
        {
            SqlCommand command = null;
            try
            {
                command = DbCommandFactory.Create(SelectAllQuery);
                command.CommandType = System.Data.CommandType.Text;
                return command;
            }
            catch (Exception)
            {
                if (command != null)
                {
                    command.Dispose();
                }
                throw;
            }
        }
    }
}
