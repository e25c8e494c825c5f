// Stand-in for SQL Server under EF6: the SQL text that reaches the server as text, parsed and run over the stored
// rows. That is the code's own SQL (the migration history and sys.tables queries, the DELETE batch) and the
// statements that the stand-in's migration SQL generator writes: SELECT (columns, WHERE ... LIKE, ORDER BY one
// column), INSERT ... VALUES, DELETE, CREATE/DROP TABLE, ALTER TABLE (ADD, ALTER COLUMN, DROP COLUMN, primary key
// constraints) and sp_rename of a table, in T-SQL's own form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer.StandIn
{
    internal sealed class SqlStatement
    {
        public bool Writes;
        public Func<Catalog, Result> Run;
    }

    internal static class SqlText
    {
        internal static Result Execute(IReadOnlyList<SqlStatement> statements, Catalog catalog)
        {
            Result last = new Result();
            int affected = -1;
            foreach (SqlStatement statement in statements)
            {
                Result result = statement.Run(catalog);
                if (result.RecordsAffected >= 0)
                    affected = Math.Max(affected, 0) + result.RecordsAffected;
                if (!statement.Writes)
                    last = result;
            }

            last.RecordsAffected = affected;
            return last;
        }

        internal static IReadOnlyList<SqlStatement> Parse(string text)
        {
            var parser = new Parser(Tokenize(text ?? string.Empty));
            var statements = new List<SqlStatement>();
            while (!parser.AtEnd)
            {
                if (!parser.Accept(";"))
                    statements.Add(parser.Statement());
            }

            return statements;
        }

        private enum Kind { Word, Name, Text, Number, Binary, Symbol }

        private struct Token
        {
            public Kind Kind;
            public string Value;
        }

        private static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '[' || c == '\'' || ((c == 'N' || c == 'n') && i + 1 < text.Length && text[i + 1] == '\''))
                {
                    if (c != '[' && c != '\'')
                        i++;
                    char close = text[i] == '[' ? ']' : '\'';
                    var value = new StringBuilder();
                    for (i++; ; i++)
                    {
                        if (i >= text.Length)
                            throw Errors.Sql(105, 15, "Unclosed quotation mark after the character string '{0}'.", value);
                        if (text[i] == close && (i + 1 >= text.Length || text[i + 1] != close))
                            break;
                        if (text[i] == close)
                            i++;
                        value.Append(text[i]);
                    }

                    i++;
                    tokens.Add(new Token { Kind = close == ']' ? Kind.Name : Kind.Text, Value = value.ToString() });
                }
                else if (c == '0' && i + 1 < text.Length && (text[i + 1] == 'x' || text[i + 1] == 'X'))
                {
                    int start = i += 2;
                    while (i < text.Length && Uri.IsHexDigit(text[i]))
                        i++;
                    tokens.Add(new Token { Kind = Kind.Binary, Value = text.Substring(start, i - start) });
                }
                else if (char.IsDigit(c))
                {
                    int start = i;
                    while (i < text.Length && char.IsDigit(text[i]))
                        i++;
                    tokens.Add(new Token { Kind = Kind.Number, Value = text.Substring(start, i - start) });
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '@' || text[i] == '#' || text[i] == '$'))
                        i++;
                    tokens.Add(new Token { Kind = Kind.Word, Value = text.Substring(start, i - start) });
                }
                else
                {
                    tokens.Add(new Token { Kind = Kind.Symbol, Value = c.ToString() });
                    i++;
                }
            }

            return tokens;
        }

        private sealed class Parser
        {
            private readonly List<Token> _tokens;
            private int _next;

            internal Parser(List<Token> tokens) => _tokens = tokens;

            internal bool AtEnd => _next >= _tokens.Count;

            private Token Peek => AtEnd ? new Token { Kind = Kind.Symbol, Value = string.Empty } : _tokens[_next];

            private bool IsWord(string word) => Peek.Kind == Kind.Word && string.Equals(Peek.Value, word, StringComparison.OrdinalIgnoreCase);

            internal bool Accept(string word)
            {
                if ((Peek.Kind == Kind.Word || Peek.Kind == Kind.Symbol) && string.Equals(Peek.Value, word, StringComparison.OrdinalIgnoreCase))
                {
                    _next++;
                    return true;
                }

                return false;
            }

            private void Expect(string word)
            {
                if (!Accept(word))
                    throw Errors.Syntax(AtEnd ? word : Peek.Value);
            }

            private string Identifier()
            {
                if (Peek.Kind != Kind.Name && Peek.Kind != Kind.Word)
                    throw Errors.Syntax(Peek.Value);
                return _tokens[_next++].Value;
            }

            /// <summary>A dotted name, such as [dbo].[Table] or [Extent1].[Column].</summary>
            private List<string> Name()
            {
                var parts = new List<string> { Identifier() };
                while (Accept("."))
                    parts.Add(Identifier());
                return parts;
            }

            private string TableName() => Catalog.Qualify(Name());

            private List<string> NameList()
            {
                Expect("(");
                var names = new List<string>();
                do
                {
                    names.Add(Identifier());
                }
                while (Accept(","));
                Expect(")");
                return names;
            }

            internal SqlStatement Statement()
            {
                // Only these statement forms run in this stub; UPDATE or any other opening word is
                // a syntax error, unlike SQL Server.
                if (Accept("SELECT")) return Select();
                if (Accept("INSERT")) return Insert();
                if (Accept("DELETE")) return Delete();
                if (Accept("CREATE")) return CreateTable();
                if (Accept("DROP"))
                {
                    Expect("TABLE");
                    string name = TableName();
                    return Change(catalog => catalog.Remove(name));
                }

                if (Accept("ALTER")) return AlterTable();
                if (Accept("EXEC") || Accept("EXECUTE")) return Rename();
                throw Errors.Syntax(Peek.Value);
            }

            private static SqlStatement Change(Action<Catalog> change) =>
                new SqlStatement { Writes = true, Run = catalog => { change(catalog); return new Result(); } };

            private SqlStatement Select()
            {
                var columns = new List<string>();
                do
                {
                    // Each selected item must be a column name; *, TOP, aliases and expressions
                    // give a syntax error here, unlike SQL Server.
                    columns.Add(Name().Last());
                }
                while (Accept(","));
                Expect("FROM");
                string table = TableName();
                // The only WHERE form here is one column LIKE a pattern; comparisons, AND and OR
                // fail as a syntax error, where SQL Server runs them.
                Func<Dictionary<string, object>, object> where = Accept("WHERE") ? Like() : null;
                string order = null;
                if (Accept("ORDER"))
                {
                    Expect("BY");
                    order = Name().Last();
                    // One ascending column only: DESC or a second column is left unparsed and
                    // fails as a statement, while SQL Server sorts by several columns either way.
                    Accept("ASC");
                }

                return new SqlStatement
                {
                    Run = catalog =>
                    {
                        Table source = Source(catalog, table);
                        IEnumerable<Dictionary<string, object>> rows = source.Rows.Select(source.ToRecord).Where(row => where == null || where(row) is true);
                        if (order != null)
                        {
                            source.IndexOf(order);
                            rows = rows.OrderBy(r => r[order], Comparer<object>.Create((a, b) => a == null ? (b == null ? 0 : -1) : b == null ? 1 : Values.Compare(a, b).Value));
                        }

                        List<Column> selected = columns.Select(source.Column).ToList();
                        return new Result
                        {
                            Names = selected.Select(c => c.Name).ToArray(),
                            Types = selected.Select(c => c.ClrType).ToArray(),
                            Rows = rows.Select(row => selected.Select(c => row[c.Name]).ToArray()).ToList(),
                        };
                    },
                };
            }

            /// <summary>A table, or the server's list of tables (sys.tables, by Name).</summary>
            private static Table Source(Catalog catalog, string name)
            {
                if (!string.Equals(name, "sys.tables", StringComparison.OrdinalIgnoreCase))
                    return catalog.Get(name);
                var tables = new Table { Name = name, Columns = { new Column { Name = "name", StoreType = "nvarchar(128)" } } };
                tables.Rows.AddRange(catalog.Tables.Select(t => new object[] { t.Name.Substring(t.Name.IndexOf('.') + 1) }));
                return tables;
            }

            private SqlStatement Insert()
            {
                Accept("INTO");
                string table = TableName();
                List<string> columns = NameList();
                Expect("VALUES");
                Expect("(");
                var values = new List<object>();
                do
                {
                    values.Add(Literal());
                }
                while (Accept(","));
                Expect(")");
                return new SqlStatement
                {
                    Writes = true,
                    Run = catalog =>
                    {
                        catalog.Get(table).Insert(columns.Zip(values, (column, value) => (column, value)).ToDictionary(pair => pair.column, pair => pair.value, StringComparer.OrdinalIgnoreCase));
                        return new Result { RecordsAffected = 1 };
                    },
                };
            }

            private SqlStatement Delete()
            {
                Accept("FROM");
                string table = TableName();
                return new SqlStatement
                {
                    Writes = true,
                    Run = catalog =>
                    {
                        Table target = catalog.Get(table);
                        int count = target.Rows.Count;
                        // No WHERE is parsed, so every row goes; a DELETE with WHERE fails at
                        // parsing in this stub, before any statement runs, while SQL Server
                        // deletes only matching rows.
                        target.Rows.Clear();
                        return new Result { RecordsAffected = count };
                    },
                };
            }

            private SqlStatement CreateTable()
            {
                Expect("TABLE");
                var table = new Table { Name = TableName() };
                Expect("(");
                do
                {
                    if (Accept("CONSTRAINT"))
                    {
                        Identifier();
                        table.Key = PrimaryKey();
                    }
                    else
                    {
                        table.Columns.Add(ColumnDefinition());
                    }
                }
                while (Accept(","));
                Expect(")");
                return Change(catalog => catalog.Add(new Table { Name = table.Name, Columns = table.Columns.ToList(), Key = table.Key.ToList() }));
            }

            private List<string> PrimaryKey()
            {
                Expect("PRIMARY");
                Expect("KEY");
                return NameList();
            }

            private Column ColumnDefinition()
            {
                var column = new Column { Name = Identifier(), StoreType = Identifier() };
                if (Accept("("))
                {
                    var size = new List<string>();
                    do
                    {
                        size.Add(_tokens[_next++].Value);
                    }
                    while (Accept(","));
                    Expect(")");
                    column.StoreType += "(" + string.Join(",", size) + ")";
                }

                while (true)
                {
                    if (Accept("NOT"))
                    {
                        Expect("NULL");
                        column.Nullable = false;
                    }
                    else if (Accept("NULL"))
                    {
                        column.Nullable = true;
                    }
                    else if (Accept("DEFAULT"))
                    {
                        column.Default = Literal();
                    }
                    else
                    {
                        return column;
                    }
                }
            }

            private SqlStatement AlterTable()
            {
                Expect("TABLE");
                string name = TableName();
                if (Accept("ADD"))
                {
                    if (Accept("CONSTRAINT"))
                    {
                        Identifier();
                        List<string> key = PrimaryKey();
                        // The key is replaced without checking the rows for duplicates or nulls,
                        // or for a key already present, as SQL Server would.
                        return Change(catalog => catalog.Get(name).Key = key);
                    }

                    Column column = ColumnDefinition();
                    return Change(catalog =>
                    {
                        Table table = catalog.Get(name);
                        if (table.Columns.Any(c => string.Equals(c.Name, column.Name, StringComparison.OrdinalIgnoreCase)))
                            throw Errors.Sql(2705, 16, "Column names in each table must be unique. Column name '{0}' in table '{1}' is specified more than once.", column.Name, name);
                        if (!column.Nullable && column.Default == null && table.Rows.Count > 0)
                            throw Errors.Sql(4901, 16, "ALTER TABLE only allows columns to be added that can contain nulls, or have a DEFAULT definition specified. Column '{0}' cannot be added to non-empty table '{1}'.", column.Name, name);
                        table.Columns.Add(new Column { Name = column.Name, StoreType = column.StoreType, Nullable = column.Nullable, Default = column.Default });
                        for (int i = 0; i < table.Rows.Count; i++)
                            table.Rows[i] = table.Rows[i].Concat(new[] { Values.Coerce(column.Default, column.ClrType) }).ToArray();
                    });
                }

                if (Accept("ALTER"))
                {
                    Expect("COLUMN");
                    Column column = ColumnDefinition();
                    return Change(catalog =>
                    {
                        Table table = catalog.Get(name);
                        int index = table.IndexOf(column.Name);
                        foreach (object[] row in table.Rows)
                        {
                            row[index] = Values.Coerce(row[index] == null ? null : Values.ToText(row[index]), column.ClrType);
                            if (row[index] == null && !column.Nullable)
                                throw Errors.Sql(515, 16, "Cannot insert the value NULL into column '{0}', table '{1}'; column does not allow nulls. UPDATE fails.", column.Name, name);
                        }

                        table.Columns[index] = new Column { Name = table.Columns[index].Name, StoreType = column.StoreType, Nullable = column.Nullable };
                    });
                }

                Expect("DROP");
                if (Accept("CONSTRAINT"))
                {
                    // The constraint's name is not checked; any name clears the key, while SQL
                    // Server fails on a name it doesn't know.
                    Identifier();
                    return Change(catalog => catalog.Get(name).Key = new List<string>());
                }

                Expect("COLUMN");
                string dropped = Identifier();
                return Change(catalog =>
                {
                    Table table = catalog.Get(name);
                    int index = table.IndexOf(dropped);
                    // Nothing checks the key here, while SQL Server refuses to drop a column that
                    // a constraint uses.
                    table.Columns.RemoveAt(index);
                    for (int i = 0; i < table.Rows.Count; i++)
                        table.Rows[i] = table.Rows[i].Where((value, at) => at != index).ToArray();
                });
            }

            /// <summary>EXECUTE sp_rename N'dbo.Table', N'NewName'.</summary>
            private SqlStatement Rename()
            {
                if (!string.Equals(Identifier(), "sp_rename", StringComparison.OrdinalIgnoreCase))
                    throw Errors.Syntax(_tokens[_next - 1].Value);
                var arguments = new List<string>();
                do
                {
                    if (Peek.Kind == Kind.Word && Peek.Value.StartsWith("@", StringComparison.Ordinal))
                    {
                        _next++;
                        Expect("=");
                    }

                    arguments.Add((string)Literal());
                }
                while (Accept(","));
                // The first argument is always taken as a table and any later one past the new
                // name is ignored, so this cannot rename a column as SQL Server's sp_rename can.
                List<string> parts = arguments[0].Split('.').Select(p => p.Trim('[', ']')).ToList();
                return Change(catalog =>
                {
                    string name = Catalog.Qualify(parts);
                    Table renamed = catalog.Get(name);
                    catalog.Remove(name);
                    renamed.Name = Catalog.Qualify(new[] { name.Split('.')[0], arguments[1] });
                    catalog.Add(renamed);
                });
            }

            /// <summary>A condition over a row: a column LIKE a pattern.</summary>
            private Func<Dictionary<string, object>, object> Like()
            {
                string column = Name().Last();
                object Value(Dictionary<string, object> row) => row.TryGetValue(column, out object value) ? value : throw Errors.InvalidColumn(column);
                Expect("LIKE");
                string pattern = (string)Literal();
                // Only % and _ are wildcards here; SQL Server's [ ] character sets are matched
                // literally.
                string regex = "^" + string.Concat(pattern.Select(c => c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()))) + "$";
                return row => Value(row) is object value ? Regex.IsMatch(Values.ToText(value).TrimEnd(' '), regex, RegexOptions.IgnoreCase | RegexOptions.Singleline) : (object)null;
            }

            /// <summary>A literal: N'text', 'text', a number, 0x bytes or NULL.</summary>
            private object Literal()
            {
                Token token = Peek;
                _next++;
                switch (token.Kind)
                {
                    case Kind.Text:
                        return token.Value;
                    case Kind.Binary:
                        return Enumerable.Range(0, token.Value.Length / 2).Select(i => Convert.ToByte(token.Value.Substring(i * 2, 2), 16)).ToArray();
                    case Kind.Number:
                        return long.Parse(token.Value, CultureInfo.InvariantCulture);
                    case Kind.Word when string.Equals(token.Value, "NULL", StringComparison.OrdinalIgnoreCase):
                        return null;
                    default:
                        throw Errors.Syntax(token.Value);
                }
            }
        }
    }
}
