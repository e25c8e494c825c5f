using MELRERO.Core;
using System;
using System.Data;
using System.Data.SqlClient;

namespace MELRERO.Data.DbAccessLayer
{
	/// <summary>
	/// When derived in a derived class, performs SQL Server Create, Read, Update, and Delete (CRUD) operations typically managed in a Temp table.
	/// </summary>
	public abstract class TempPersistManagerBase : PersistManagerBase
	{
		private const string TableNamePlaceholder = "|TableName|";
		/// <summary>
		/// The closing bracket is escaped in ApplyTempTableName, so the name stays a single
		/// bracketed identifier in the Temp schema.
		/// </summary>
		private const string DropTempTableQuery = "DROP TABLE [Temp].[" + TableNamePlaceholder + "]";
		private const string TempTableExistsQuery = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE [TABLE_SCHEMA]='Temp' AND [TABLE_NAME] = @pTableName";

		private readonly string _tempTableName;

		/// <summary>
		/// Initializes a new instance of the <see cref="TempPersistManagerBase"/> class.
		/// </summary>
		/// <param name="connection">An instance of a <see cref="Connection"/> object.</param>
		/// <param name="tempTableName">Name of the temporary table.</param>
		protected TempPersistManagerBase(Connection connection, string tempTableName)
			: base(connection)
		{
			Argument.NotNullOrEmpty(tempTableName, "tempTableName");

			_tempTableName = tempTableName;
		}

		/// <summary>
		/// Creates the temporary table.
		/// </summary>
		public void CreateTempTable()
		{
			// canExecInTxn is false for both DDL calls, so the table's create and drop are kept
			// out of any ambient transaction.
			using (var command = DbCommandFactory.Create(ApplyTempTableName(GetCreateTableQuery())))
				ExecuteNonQuery(command, canExecInTxn: false);
		}

		/// <summary>
		/// Drops the temporary table.
		/// </summary>
		public void DropTempTable()
		{
			using (var command = DbCommandFactory.Create(ApplyTempTableName(DropTempTableQuery)))
				ExecuteNonQuery(command, canExecInTxn: false);
		}

		/// <summary>
		/// Returns <see langword="true"/> if the temp table exists; otherwise, <see langword="false"/>.
		/// </summary>
		/// <returns>
		///   <see langword="true"/> if the temp table exists; otherwise, <see langword="false"/>.
		/// </returns>
		public bool TempTableExists()
		{
			using (var command = DbCommandFactory.Create(TempTableExistsQuery))
			{
				// The name goes in as a parameter here rather than by text substitution. 128 is
				// the SQL Server limit for identifier length.
				command.Parameters.Add("@pTableName", SqlDbType.NVarChar, 128).Value = _tempTableName;

				// COUNT(*) comes back as an int, so the unboxing cast matches it.
				return (int)ExecuteScalar(command) > 0;
			}
		}

		/// <summary>
		/// Gets the create table query.
		/// </summary>
		/// <returns>The create table query.</returns>
		protected abstract string GetCreateTableQuery();

		/// <summary>
		/// Applies the temporary table name to the input SQL.
		/// </summary>
		/// <param name="inputSql">The input SQL.</param>
		/// <returns>The string with the table name replaced.</returns>
		/// <exception cref="ArgumentNullException">The input SQL was null.</exception>
		protected string ApplyTempTableName(string inputSql)
		{
			Argument.NotNull(inputSql, nameof(inputSql));

			// Doubling "]" keeps a name such as "a]b" inside the brackets as "a]]b", so it cannot
			// end the identifier early.
			return inputSql.Replace(TableNamePlaceholder, _tempTableName.Replace("]", "]]"));
		}
	}
}
