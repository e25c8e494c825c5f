/*
 * Discovers SQL Server instance names and the databases inside one instance. EnumerateSqlServers
 * merges up to three sources: the network browse of SqlDataSourceEnumerator, an ODBC
 * SQLBrowseConnect call against the SQL Server driver, and the installed-instance list in the
 * local machine registry. Results are deduplicated without regard to case. Local instances are
 * named relative to LocalServer. EnumerateDatabasesAsync opens a connection and reads the database
 * names through the generated persist manager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.Sql;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using MELRERO.Core;
using MELRERO.Data.DbAccessLayer;
using MELRERO.Data.Properties;
using MELRERO.Data.Win32;

namespace MELRERO.Data.Sql
{
    /// <summary>
    /// Provides a set of discovery services for identify Microsoft SQL Server instances
    /// within the current network and Microsoft SQL Server databases within each instance.
    /// </summary>
    public static class SqlServerEnumerator
    {
        /// <summary>
        /// Registry value under LocalInstancesRegistryKey that holds a string array of installed
        /// instance names.
        /// </summary>
        private const string InstalledInstancesValueName = "InstalledInstances";
        private const string LocalInstancesRegistryKey = @"SOFTWARE\Microsoft\Microsoft SQL Server";
        
        /// <summary>
        /// Specifies the local server when used as the data source within a connection string.
        /// </summary>
        public const string LocalServer = "(local)";

        /// <summary>
        /// Enumerates all Microsoft SQL Server databases present in the instance specified by the connection string.
        /// </summary>
        /// <param name="connectionString">The connection string for the instance of Microsoft SQL Server.</param>
        /// <returns>
        /// An enumerable collection of all database names within the specified instance of SQL Server. 
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <para>Value cannot be null.</para> <para>Parameter name: connectionString</para>
        /// </exception>
        public static async Task<IReadOnlyList<string>> EnumerateDatabasesAsync(string connectionString, CancellationToken cancellationToken)
        {
            Argument.NotNull(connectionString, nameof(connectionString));

            using (var connection = new Connection(connectionString))
            {
                // The connection must be open before the persist manager runs its query.
                await connection.OpenAsync(cancellationToken).ConfigureAwait(false);
                var databasesQuery = new DatabasePersistManager(connection);
                var databases = await databasesQuery.SelectAllAsync(cancellationToken).ConfigureAwait(false);

                // Names arrive in ascending order from the query and are copied into an array
                // before the connection is disposed.
                return databases.Select(dbName => dbName.Name).ToArray();
            }
        }

        /// <summary>
        /// Enumerates Microsoft SQL Server instances available on the network or current machine which were 
        /// configured for use at install-time.
        /// </summary>
        /// <param name="sqlServerLocations">The locations to restrict enumeration of SQL Server instances to.</param>
        /// <returns>
        /// A collection of the names of all available Microsoft SQL Server instances.
        /// </returns>
        /// <exception cref="T:System.InvalidOperationException">
        /// The current user does not have the appropriate permissions to access the registry key.
        /// </exception>
        /// <exception cref="T:System.SecurityException">
        /// The current user does not have the appropriate permissions to access the registry key.
        /// </exception>
        public static IReadOnlyList<string> EnumerateSqlServers(SqlServerLocations sqlServerLocations)
        {
            // None is treated as All, so passing no flags searches both the remote and the local
            // sources.
            var instances = (sqlServerLocations == SqlServerLocations.None) ? SqlServerLocations.All : sqlServerLocations;

            // Case-insensitive, so a server reported by two sources in different casing appears
            // once; the returned list is not sorted.
            var servers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Remote covers both the network browse and the ODBC browse.
            if ((instances & SqlServerLocations.Remote) == SqlServerLocations.Remote)
            {
                servers.UnionWith(GetRemoteSqlEnumeratorResults());
                servers.UnionWith(GetSqlServersOdbc());
            }

            if ((instances & SqlServerLocations.Local) == SqlServerLocations.Local)
            {
                servers.UnionWith(GetLocalSqlInstances());
            }

            return servers.ToList();
        }

        private static HashSet<string> GetLocalSqlInstances()
        {
            HashSet<string> values = new HashSet<string>();
            // The view follows the operating system rather than the process, so a 32-bit process
            // on a 64-bit system still reads the 64-bit registry.
            var registryViewType =
                (Environment.Is64BitOperatingSystem)
                    ? RegistryView.Registry64
                    : RegistryView.Registry32;

            using (var registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryViewType))
            using (var instancesRegistryKey = registryKey.OpenSubKey(LocalInstancesRegistryKey))
            {
                // A missing key, or a value that is not a string array, yields no instances
                // instead of an exception.
                var instancesData = instancesRegistryKey?.GetValue(InstalledInstancesValueName) as string[] ?? Array.Empty<string>();
                foreach (var instance in instancesData)
                {
                    if (String.IsNullOrEmpty(instance))
                    {
                        continue;
                    }

                    // The default instance name maps to the bare LocalServer; any other name, for
                    // example SQLEXPRESS, becomes "(local)\SQLEXPRESS".
                    if (instance.Equals("MSSQLSERVER", StringComparison.OrdinalIgnoreCase))
                    {
                        values.Add(LocalServer);
                    }
                    else
                    {
                        string fullServerInstanceName = String.Format(CultureInfo.InvariantCulture,
                            "{0}\\{1}", LocalServer, instance);
                        values.Add(fullServerInstanceName);
                    }
                }
            }

            return values;
        }

        private static List<string> GetRemoteSqlEnumeratorResults()
        {
            // The empty filter keeps every row, and the sort string orders rows by server name,
            // then by instance name.
            DataRow[] rows = SqlDataSourceEnumerator.Instance.GetDataSources()
                .Select(String.Empty, "ServerName, InstanceName ASC");

            var servers = new List<string>(rows.Length);
            foreach (DataRow row in rows)
            {
                string name;

                // For example, ServerName DB1 with InstanceName SQLEXPRESS gives "DB1\SQLEXPRESS";
                // an empty or DBNull instance, whose ToString() is empty, gives just "DB1".
                if (!string.IsNullOrEmpty(row["InstanceName"].ToString()) &&
                    !string.IsNullOrEmpty(row["ServerName"].ToString()))
                {
                    name = string.Format(CultureInfo.InvariantCulture,
                        "{0}\\{1}", row["ServerName"], row["InstanceName"]);
                }
                else
                {
                    name = row["ServerName"].ToString();
                }

                servers.Add(name);
            }

            return servers;
        }

        private static string[] GetSqlServersOdbc()
        {
            // The request names only the driver, so the reply lists the attributes still needed,
            // including the candidate servers that ParseOdbcSqlServers extracts.
            const string inputConnectionString = "DRIVER=SQL SERVER";

            SafeSqlHandle henv = null;
            SafeSqlHandle hdbc = null;
            try
            {
                short retVal;
                // preHenv is an empty handle passed as the parent for the environment allocation
                // and disposed right after.
                using (var preHenv = new SafeSqlHandle())
                {
                    retVal = NativeMethods.SQLAllocHandle(NativeMethods.SQL_HANDLE_ENV, preHenv, out henv);
                }

                // Each failure before browsing returns an empty array, so the other sources still
                // contribute.
                if (retVal != NativeMethods.SQL_SUCCESS && retVal != NativeMethods.SQL_SUCCESS_WITH_INFO)
                {
                    return Array.Empty<string>();
                }

                // Set after allocation so that ReleaseHandle frees it as an environment handle.
                henv._handleType = NativeMethods.SQL_HANDLE_ENV;

                // ODBC requires the version attribute on an environment before connection handles
                // are allocated from it.
                retVal = NativeMethods.SQLSetEnvAttr(henv, NativeMethods.SQL_ATTR_ODBC_VERSION, (IntPtr)NativeMethods.SQL_OV_ODBC3, 0);
                if (retVal != NativeMethods.SQL_SUCCESS && retVal != NativeMethods.SQL_SUCCESS_WITH_INFO)
                {
                    return Array.Empty<string>();
                }

                retVal = NativeMethods.SQLAllocHandle(NativeMethods.SQL_HANDLE_DBC, henv, out hdbc);
                if (retVal != NativeMethods.SQL_SUCCESS && retVal != NativeMethods.SQL_SUCCESS_WITH_INFO)
                {
                    return Array.Empty<string>();
                }

                hdbc._handleType = NativeMethods.SQL_HANDLE_DBC;

                short inputConnectionStringLength = (short)inputConnectionString.Length;
                short outputConnectionStringLength = 1024;
                char[] outputConnectionString = new char[outputConnectionStringLength];
                short actualConnectionStringLength = 0;
                // Up to 16 attempts, growing the buffer whenever the reply did not fit. For
                // example, a 1024-char buffer with a reported length of 1500 and SQL_NEED_DATA
                // gives a new 1501-char buffer and another call.
                for (int i = 0; i < 16; i++)
                {
                    retVal = NativeMethods.SQLBrowseConnect(
                        hdbc, inputConnectionString, inputConnectionStringLength, outputConnectionString,
                        outputConnectionStringLength, out actualConnectionStringLength);
                    // SQL_NEED_DATA is the normal outcome of a browse that still has attributes to
                    // supply, so it is accepted here alongside success.
                    if (retVal != NativeMethods.SQL_SUCCESS && retVal != NativeMethods.SQL_SUCCESS_WITH_INFO && retVal != NativeMethods.SQL_NEED_DATA)
                    {
                        Trace.Out().Error("SQLBrowseConnect failed with error code 0x{0:x}.", retVal);
                        return Array.Empty<string>();
                    }

                    // Stops once the call has finished or the whole reply fits in the buffer.
                    if (retVal != NativeMethods.SQL_NEED_DATA || actualConnectionStringLength < outputConnectionStringLength)
                    {
                        break;
                    }

                    outputConnectionStringLength = (short)(actualConnectionStringLength + 1);
                    outputConnectionString = new char[outputConnectionStringLength];
                }

                // Ends the browse session on the connection handle before the handles are freed.
                NativeMethods.SQLDisconnect(hdbc);
                return ParseOdbcSqlServers(new string(outputConnectionString, 0, actualConnectionStringLength));
            }
            finally
            {
                // The connection handle is freed before the environment it was allocated from.
                hdbc?.Dispose();
                henv?.Dispose();
            }
        }

        private static string[] ParseOdbcSqlServers(string connectionString)
        {
            // The browse reply uses connection-string syntax, so the builder splits it into
            // key/value pairs.
            OdbcConnectionStringBuilder seachBuilder = new OdbcConnectionStringBuilder(connectionString);

            const string encodedServerKey = "server:server";
            if (!seachBuilder.ContainsKey(encodedServerKey))
            {
                return Array.Empty<string>();
            }

            // Braces are stripped and the value is split on commas, with empty pieces dropped; for
            // example "{A,B\X}" gives "A" and "B\X".
            return seachBuilder[encodedServerKey].ToString().
                Replace("{", String.Empty).Replace("}", string.Empty).Split(new[] { ',' },
                StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
