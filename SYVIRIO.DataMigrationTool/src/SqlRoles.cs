/*
 * Grants a SQL account read and write access through fixed database roles. EnrollAccountAsync
 * leaves db_owner members alone. Otherwise it adds the account to db_datareader and db_datawriter,
 * each only when IsInRoleAsync shows it is not already a member. Membership is checked by SID,
 * while sp_addrolemember is called with the user name. The connection must be open, because each
 * command runs on it directly.
 */
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;

namespace SYVIRIO.DataMigrationTool
{
    internal static class SqlRoles
    {
        public static class WellKnownRoles
        {
            public const string DataReader = "db_datareader";
            public const string DataWriter = "db_datawriter";
            public const string DbOwner = "db_owner";
        }

        public static async Task EnrollAccountAsync(SqlConnection connection, SqlPrincipal account, CancellationToken cancellationToken)
        {
            Argument.NotNull(connection, nameof(connection));
            Argument.NotNull(account, nameof(account));

            var sqlSid = account.SqlSid;
            // db_owner already has full access, so no other role is added.
            var isInDbOwnerRole = await IsInRoleAsync(connection, sqlSid, WellKnownRoles.DbOwner, cancellationToken).ConfigureAwait(false);
            if (isInDbOwnerRole)
            {
                return;
            }

            // One command is reused for both grants. Only the rolename value changes between them.
            using (var cmd = new SqlCommand("sp_addrolemember", connection))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("membername", account.UserName);
                cmd.Parameters.AddWithValue("rolename", WellKnownRoles.DataReader);

                var isInDataReaderRole = await IsInRoleAsync(connection, sqlSid, WellKnownRoles.DataReader, cancellationToken).ConfigureAwait(false);
                if (!isInDataReaderRole)
                {
                    await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                }

                var isInDataWriterRole = await IsInRoleAsync(connection, sqlSid, WellKnownRoles.DataWriter, cancellationToken).ConfigureAwait(false);
                if (!isInDataWriterRole)
                {
                    // Parameters[1] is rolename because it was added second.
                    cmd.Parameters[1].Value = WellKnownRoles.DataWriter;
                    await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Finds a row linking the principal with this SID to the named role through
        /// sys.database_role_members. The batch selects 1 or 0, which comes back as a boxed int.
        /// </summary>
        private static async Task<bool> IsInRoleAsync(SqlConnection connection, byte[] sid, string role, CancellationToken cancellationToken)
        {
            using (var cmd = new SqlCommand(@"IF EXISTS(
SELECT users.* 
FROM 
    [sys].[database_principals] AS users 
INNER JOIN     [sys].[database_role_members] AS membership ON 
        users.[principal_id] = membership.[member_principal_id] 
INNER JOIN     [sys].[database_principals] AS roles ON 
        membership.[role_principal_id] = roles.[principal_id] 
WHERE 
    roles.[name] = @pRole AND     users.[sid] = @pSid )
SELECT 1
ELSE
SELECT 0
", connection))
            {
                cmd.Parameters.AddWithValue("pSid", sid);
                cmd.Parameters.AddWithValue("pRole", role);

                return (int)await cmd.ExecuteScalarAsync(cancellationToken).ConfigureAwait(false) == 1;
            }
        }
    }
}
