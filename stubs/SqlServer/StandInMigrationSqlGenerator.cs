// Stand-in for SQL Server under EF6: the migration SQL generator of the provider. It writes each migration
// operation as a T-SQL statement that the stand-in runs itself (SqlText): create, drop and rename table; add,
// alter and drop column; primary keys; the rows added to the migration history; and a migration's own SQL as it
// is written.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;

namespace SqlServer.StandIn
{
    public sealed class StandInMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            ProviderManifest = StandInProviderServices.Instance.GetProviderManifest(providerManifestToken);
            return migrationOperations.SelectMany(Statements).Select(sql => new MigrationStatement { Sql = sql + ";" }).ToList();
        }

        private IEnumerable<string> Statements(MigrationOperation operation)
        {
            switch (operation)
            {
                case CreateTableOperation create:
                {
                    IEnumerable<string> parts = create.Columns.Select(Column);
                    if (create.PrimaryKey != null)
                        parts = parts.Concat(new[] { "CONSTRAINT " + Quote(create.PrimaryKey.Name) + " PRIMARY KEY (" + Names(create.PrimaryKey.Columns) + ")" });
                    return new[] { "CREATE TABLE " + Table(create.Name) + " (" + string.Join(", ", parts) + ")" };
                }

                case DropTableOperation drop:
                    return new[] { "DROP TABLE " + Table(drop.Name) };
                case RenameTableOperation rename:
                    return new[] { "EXECUTE sp_rename @objname = " + Literal(rename.Name) + ", @newname = " + Literal(rename.NewName) + ", @objtype = N'OBJECT'" };
                case AddColumnOperation add:
                    return new[] { "ALTER TABLE " + Table(add.Table) + " ADD " + Column(add.Column, true) };
                case AlterColumnOperation alter:
                    // This writes one statement only; EF's SQL Server generator first drops any
                    // default constraint of the column, and it does the same before DROP COLUMN.
                    return new[] { "ALTER TABLE " + Table(alter.Table) + " ALTER COLUMN " + Column(alter.Column) };
                case DropColumnOperation drop:
                    return new[] { "ALTER TABLE " + Table(drop.Table) + " DROP COLUMN " + Quote(drop.Name) };
                case AddPrimaryKeyOperation add:
                    return new[] { "ALTER TABLE " + Table(add.Table) + " ADD CONSTRAINT " + Quote(add.Name) + " PRIMARY KEY (" + Names(add.Columns) + ")" };
                case DropPrimaryKeyOperation drop:
                    return new[] { "ALTER TABLE " + Table(drop.Table) + " DROP CONSTRAINT " + Quote(drop.Name) };
                case HistoryOperation history:
                    return history.CommandTrees.Select(History);
                case SqlOperation sql:
                    // The text goes out as one statement with SuppressTransaction left false. EF's
                    // SQL Server generator keeps the operation's SuppressTransaction and splits
                    // the text at GO lines.
                    return new[] { sql.Sql };
                default:
                    // Index, foreign key, move-table and other operations throw here, where EF's
                    // SqlServerMigrationSqlGenerator writes SQL for them.
                    throw new NotSupportedException("The SQL Server stand-in does not run the migration operation " + operation.GetType().Name + ".");
            }
        }

        /// <summary>A column as CREATE TABLE and ALTER TABLE write it, in the store type of SQL Server's manifest.</summary>
        private string Column(ColumnModel column) => Column(column, false);

        private string Column(ColumnModel column, bool adding)
        {
            TypeUsage storeType = ProviderManifest.GetStoreType(column.TypeUsage);
            string type = column.StoreType ?? storeType.EdmType.Name;
            if (storeType.Facets.TryGetValue("MaxLength", false, out Facet maxLength) && type.IndexOf("max", StringComparison.OrdinalIgnoreCase) < 0)
                type += "(" + (maxLength.IsUnbounded || maxLength.Value == null ? "max" : Convert.ToString(maxLength.Value, CultureInfo.InvariantCulture)) + ")";

            string sql = Quote(column.Name) + " " + type + (column.IsNullable == false ? " NOT NULL" : " NULL");
            object defaultValue = column.DefaultValue;
            if (defaultValue == null && adding && column.IsNullable == false)
                defaultValue = column.ClrDefaultValue;
            return defaultValue != null ? sql + " DEFAULT " + Literal(defaultValue) : sql;
        }

        /// <summary>A row that the migrator writes into the migration history (only migrating down removes one).</summary>
        private static string History(DbModificationCommandTree tree)
        {
            if (!(tree is DbInsertCommandTree insert))
                throw new NotSupportedException("The SQL Server stand-in does not write " + tree.GetType().Name + " into the history.");
            string table = Table(TreeEvaluator.TableName(((DbScanExpression)tree.Target.Expression).Target));
            List<DbSetClause> clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
            return "INSERT INTO " + table + " (" + string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))) + ") VALUES ("
                + string.Join(", ", clauses.Select(c => Literal(((DbConstantExpression)c.Value).Value))) + ")";
        }

        private static string Table(string name) => string.Join(".", name.Split('.').Select(Quote));

        private static string Quote(string name) => "[" + name.Replace("]", "]]") + "]";

        private static string Names(IEnumerable<string> names) => string.Join(", ", names.Select(Quote));

        private static string Literal(object value)
        {
            switch (value)
            {
                case null:
                    return "NULL";
                case string text:
                    return "N'" + text.Replace("'", "''") + "'";
                case byte[] bytes:
                    return "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
                case bool flag:
                    return flag ? "1" : "0";
                case DateTime _:
                case Guid _:
                    return "'" + Values.ToText(value) + "'";
                default:
                    return Values.ToText(value);
            }
        }
    }
}
