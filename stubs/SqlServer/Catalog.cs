// Stand-in for SQL Server under EF6: one database's tables (columns, primary key, rows) as they are held in its
// data file, an XML file written and read whole, with the server's checks on a new row (NOT NULL, primary key).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace SqlServer.StandIn
{
    internal sealed class Column
    {
        public string Name;
        public string StoreType;
        public bool Nullable = true;
        public object Default;

        public Type ClrType => Values.ClrTypeOf(StoreType);
    }

    internal sealed class Table
    {
        public string Name;
        public List<Column> Columns = new List<Column>();
        public List<string> Key = new List<string>();
        public List<object[]> Rows = new List<object[]>();

        public int IndexOf(string column)
        {
            // Column names match ignoring case under every collation. SQL Server does this only
            // under a case-insensitive collation such as its default one; under a case-sensitive
            // collation it would report an unknown column instead.
            int index = Columns.FindIndex(c => string.Equals(c.Name, column, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                throw Errors.InvalidColumn(column);
            return index;
        }

        public Column Column(string name) => Columns[IndexOf(name)];

        /// <summary>A row as the queries see it: its values by column name.</summary>
        public Dictionary<string, object> ToRecord(object[] row)
        {
            var record = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < Columns.Count; i++)
                record[Columns[i].Name] = row[i];
            return record;
        }

        /// <summary>Adds a row given by column name; columns left out take their default.</summary>
        public void Insert(IDictionary<string, object> values)
        {
            var row = new object[Columns.Count];
            for (int i = 0; i < Columns.Count; i++)
                row[i] = Values.Coerce(Columns[i].Default, Columns[i].ClrType);

            foreach (KeyValuePair<string, object> value in values)
                row[IndexOf(value.Key)] = Values.Coerce(value.Value, Column(value.Key).ClrType);
            for (int i = 0; i < Columns.Count; i++)
            {
                if (row[i] == null && !Columns[i].Nullable)
                    throw Errors.Sql(515, 16, "Cannot insert the value NULL into column '{0}', table '{1}'; column does not allow nulls. INSERT fails.", Columns[i].Name, Name);
            }

            // Only NOT NULL and the primary key are enforced here. Unlike SQL Server, no foreign
            // key, unique index or CHECK constraint is checked. Insert also assigns no identity
            // value, so a column left out of values keeps its default.
            int[] key = Key.Select(IndexOf).ToArray();
            if (key.Length > 0 && Rows.Any(other => key.All(k => Values.Same(other[k], row[k]))))
                throw Errors.Sql(2627, 14, "Violation of PRIMARY KEY constraint 'PK_{0}'. Cannot insert duplicate key in object '{0}'. The duplicate key value is ({1}).",
                    Name, string.Join(", ", key.Select(k => row[k])));
            Rows.Add(row);
        }
    }

    internal sealed class Catalog
    {
        /// <summary>
        /// Table names match ignoring case, as under SQL Server's default case-insensitive
        /// collation, even where a case-sensitive collation would keep two names that differ only
        /// in case apart.
        /// </summary>
        private readonly Dictionary<string, Table> _tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);

        public IEnumerable<Table> Tables => _tables.Values;

        /// <summary>A table name as schema.table, the schema dbo where none is given.</summary>
        public static string Qualify(IReadOnlyList<string> parts) =>
            parts.Count == 1 ? "dbo." + parts[0] : parts[parts.Count - 2] + "." + parts[parts.Count - 1];

        public Table Find(string name) => _tables.TryGetValue(name, out Table table) ? table : null;

        public Table Get(string name) => Find(name) ?? throw Errors.InvalidObject(name);

        public void Add(Table table)
        {
            if (Find(table.Name) != null)
                throw Errors.Sql(2714, 16, "There is already an object named '{0}' in the database.", table.Name);
            _tables[table.Name] = table;
        }

        public void Remove(string name)
        {
            Get(name);
            _tables.Remove(name);
        }

        public static Catalog Read(Stream stream)
        {
            var catalog = new Catalog();
            if (stream.Length == 0)
                return catalog;
            XDocument document = XDocument.Load(stream, LoadOptions.PreserveWhitespace);
            foreach (XElement element in document.Root.Elements("table"))
            {
                var table = new Table { Name = (string)element.Attribute("name") };
                table.Key = ((string)element.Attribute("key") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (XElement column in element.Elements("column"))
                {
                    table.Columns.Add(new Column
                    {
                        Name = (string)column.Attribute("name"),
                        StoreType = (string)column.Attribute("type"),
                        Nullable = (bool)column.Attribute("nullable"),
                        Default = (string)column.Attribute("default"),
                    });
                }

                foreach (XElement row in element.Elements("row"))
                {
                    table.Rows.Add(row.Elements("v").Select((value, i) =>
                        value.Attribute("null") != null ? null : Values.FromText(value.Value, table.Columns[i].ClrType)).ToArray());
                }

                catalog._tables[table.Name] = table;
            }

            return catalog;
        }

        public void Write(Stream stream)
        {
            var root = new XElement("database");
            foreach (Table table in _tables.Values)
            {
                var element = new XElement("table", new XAttribute("name", table.Name), new XAttribute("key", string.Join(",", table.Key)));
                foreach (Column column in table.Columns)
                {
                    element.Add(new XElement("column", new XAttribute("name", column.Name), new XAttribute("type", column.StoreType),
                        new XAttribute("nullable", column.Nullable),
                        column.Default != null ? new XAttribute("default", Values.ToText(column.Default)) : null));
                }

                foreach (object[] row in table.Rows)
                    element.Add(new XElement("row", row.Select(value => value == null ? new XElement("v", new XAttribute("null", true)) : new XElement("v", Values.ToText(value)))));
                root.Add(element);
            }

            stream.SetLength(0);
            var settings = new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize, Encoding = new UTF8Encoding(false) };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
                root.Save(writer);
        }
    }
}
