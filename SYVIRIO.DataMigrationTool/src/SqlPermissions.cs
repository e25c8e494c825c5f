using System.Data.SqlClient;
using SYVIRIO.Controllers;
using SYVIRIO.DataMigrationTool.Properties;

namespace SYVIRIO.DataMigrationTool
{
    /// <summary>
    /// Gives a Windows account a login on the SQL Server and a user in the connection's database,
    /// each only where it has none yet.
    /// </summary>
    internal static class SqlPermissions
    {
        /// <summary>
        /// CREATE LOGIN and CREATE USER cannot take the name as a parameter, so the statement is
        /// built on the server with QUOTENAME, which brackets the name and doubles any ']' in it.
        /// </summary>
        private const string CreateLogin = "DECLARE @sql nvarchar(max) = N'CREATE LOGIN ' + QUOTENAME(@pName) + N' FROM WINDOWS'; EXEC (@sql);";
        /// <summary>
        /// The database user gets the same name as its login.
        /// </summary>
        private const string CreateUser = "DECLARE @sql nvarchar(max) = N'CREATE USER ' + QUOTENAME(@pName) + N' FOR LOGIN ' + QUOTENAME(@pName); EXEC (@sql);";
        /// <summary>
        /// Matches the exact name; with no row, ExecuteScalar returns null, which FindOrCreate
        /// takes as absent.
        /// </summary>
        private const string FindLogin = "SELECT [sid] FROM [sys].[server_principals] WHERE [name] = @pName";
        private const string FindUser = "SELECT [sid] FROM [sys].[database_principals] WHERE [name] = @pName";

        internal static SqlPrincipal CreateSqlLoginOnServerIfNotExists(SqlConnection connection, string accountName)
        {
            Logging.WriteLog(Resources.AddingAccountToTheServer_1, accountName);
            try
            {
                return new SqlPrincipal(FindOrCreate(connection, FindLogin, CreateLogin, accountName), accountName);
            }
            catch (SqlException)
            {
                Logging.WriteLog(Resources.ErrorAddingAccountToTheServer_1, accountName);
                throw;
            }
        }

        internal static SqlPrincipal CreateSqlLoginOnDatabaseIfNotExists(SqlConnection connection, string userName)
        {
            // The user is created in the connection's current database.
            Logging.WriteLog(Resources.AddingAccountToDatabase_2, userName, connection.Database);
            try
            {
                return new SqlPrincipal(FindOrCreate(connection, FindUser, CreateUser, userName), userName);
            }
            catch (SqlException)
            {
                Logging.WriteLog(Resources.ErrorAddingAccountToDatabase_2, userName, connection.Database);
                throw;
            }
        }

        /// <summary>
        /// The principal's SID, after creating the principal when the lookup finds none.
        /// </summary>
        private static byte[] FindOrCreate(SqlConnection connection, string find, string create, string name)
        {
            var sid = Run(connection, find, name, scalar: true);
            if (sid == null)
            {
                Run(connection, create, name, scalar: false);
                // Looked up again so the caller gets the SID the server assigned.
                sid = Run(connection, find, name, scalar: true);
            }

            return (byte[])sid;
        }

        private static object Run(SqlConnection connection, string sql, string name, bool scalar)
        {
            using (var cmd = new SqlCommand(sql, connection))
            {
                cmd.Parameters.AddWithValue("pName", name);
                // ExecuteNonQuery's row count is returned boxed but never used; only scalar
                // results are read.
                return scalar ? cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
            }
        }
    }
}
