// Stand-in for SQL Server under EF6: a command, its parameters and the reader of its result. A command holds
// either an EF command tree (the queries and changes that EF makes) or SQL text (what the code and the stand-in's
// migration statements send), and runs it over the stored rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Linq;

namespace SqlServer.StandIn
{
    /// <summary>The rows a command gives back, with their column names and types, and the count of rows it changed.</summary>
    internal sealed class Result
    {
        public string[] Names = new string[0];
        public Type[] Types = new Type[0];
        public List<object[]> Rows = new List<object[]>();
        public int RecordsAffected = -1;
    }

    public sealed class StandInCommand : DbCommand, ICloneable
    {
        private readonly StandInParameterCollection _parameters = new StandInParameterCollection();

        public StandInCommand()
        {
        }

        internal StandInCommand(DbCommandTree tree)
        {
            Tree = tree;
            CommandText = tree.GetType().Name;
            foreach (KeyValuePair<string, System.Data.Entity.Core.Metadata.Edm.TypeUsage> parameter in tree.Parameters)
                _parameters.Add(new StandInParameter { ParameterName = parameter.Key });
        }

        internal DbCommandTree Tree { get; private set; }

        public override string CommandText { get; set; }

        /// <summary>
        /// The timeout is stored but never applied in this stub, while SqlCommand stops a command
        /// that runs past it.
        /// </summary>
        public override int CommandTimeout { get; set; } = 30;

        public override CommandType CommandType { get; set; } = CommandType.Text;

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection { get; set; }

        protected override DbParameterCollection DbParameterCollection => _parameters;

        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter() => new StandInParameter();

        public override int ExecuteNonQuery() => Execute().RecordsAffected;

        public override object ExecuteScalar()
        {
            Result result = Execute();
            return result.Rows.Count > 0 && result.Names.Length > 0 ? result.Rows[0][0] ?? DBNull.Value : null;
        }

        /// <summary>
        /// The behavior is ignored here, so CloseConnection and SingleRow have no effect, unlike
        /// SqlCommand.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => new StandInDataReader(Execute());

        public object Clone()
        {
            var clone = new StandInCommand { Tree = Tree, CommandText = CommandText, CommandTimeout = CommandTimeout, CommandType = CommandType, Connection = Connection, Transaction = Transaction };
            foreach (StandInParameter parameter in _parameters)
                clone._parameters.Add(new StandInParameter { ParameterName = parameter.ParameterName, Value = parameter.Value, DbType = parameter.DbType, Direction = parameter.Direction, Size = parameter.Size });
            return clone;
        }

        private Result Execute()
        {
            var connection = (StandInConnection)Connection ?? throw new InvalidOperationException("ExecuteReader: Connection property has not been initialized.");

            // The parameters' values as they are now: a transaction runs its writes again at commit.
            var values = _parameters.Cast<DbParameter>().ToDictionary(p => p.ParameterName.TrimStart('@'), p => p.Value is DBNull ? null : p.Value, StringComparer.OrdinalIgnoreCase);
            object Parameter(string name) => values.TryGetValue(name.TrimStart('@'), out object value) ? value : throw Errors.Sql(137, 15, "Must declare the scalar variable \"@{0}\".", name.TrimStart('@'));

            if (Tree != null)
                return connection.Run(catalog => new TreeEvaluator(catalog, Parameter).Execute(Tree), !(Tree is DbQueryCommandTree));
            // CommandType is not read, so a stored procedure name is parsed as SQL text, while
            // SqlCommand would call the procedure.
            IReadOnlyList<SqlStatement> statements = SqlText.Parse(CommandText);
            return connection.Run(catalog => SqlText.Execute(statements, catalog), statements.Any(s => s.Writes));
        }
    }

    public sealed class StandInParameter : DbParameter
    {
        public override DbType DbType { get; set; } = DbType.String;

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; } = string.Empty;

        public override int Size { get; set; }

        public override string SourceColumn { get; set; } = string.Empty;

        public override bool SourceColumnNullMapping { get; set; }

        public override object Value { get; set; }

        public override void ResetDbType() => DbType = DbType.String;
    }

    public sealed class StandInParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> _items = new List<DbParameter>();

        public override int Count => _items.Count;

        public override object SyncRoot => _items;

        public override int Add(object value)
        {
            _items.Add((DbParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
                Add(value);
        }

        public override void Clear() => _items.Clear();

        public override bool Contains(object value) => _items.Contains((DbParameter)value);

        public override bool Contains(string value) => IndexOf(value) >= 0;

        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);

        public override IEnumerator GetEnumerator() => _items.GetEnumerator();

        public override int IndexOf(object value) => _items.IndexOf((DbParameter)value);

        public override int IndexOf(string parameterName) =>
            _items.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), parameterName.TrimStart('@'), StringComparison.OrdinalIgnoreCase));

        public override void Insert(int index, object value) => _items.Insert(index, (DbParameter)value);

        public override void Remove(object value) => _items.Remove((DbParameter)value);

        public override void RemoveAt(int index) => _items.RemoveAt(index);

        public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOf(parameterName));

        protected override DbParameter GetParameter(int index) => _items[index];

        protected override DbParameter GetParameter(string parameterName) =>
            IndexOf(parameterName) is int index && index >= 0 ? _items[index] : throw new IndexOutOfRangeException(parameterName);

        protected override void SetParameter(int index, DbParameter value) => _items[index] = value;

        protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOf(parameterName)] = value;
    }

    public sealed class StandInDataReader : DbDataReader
    {
        private readonly Result _result;
        private int _row = -1;
        private bool _closed;

        internal StandInDataReader(Result result) => _result = result;

        private object[] Current => _row >= 0 && _row < _result.Rows.Count ? _result.Rows[_row] : throw new InvalidOperationException("Invalid attempt to read when no data is present.");

        public override object this[int ordinal] => GetValue(ordinal);

        public override object this[string name] => GetValue(GetOrdinal(name));

        public override int Depth => 0;

        public override int FieldCount => _result.Names.Length;

        public override bool HasRows => _result.Rows.Count > 0;

        public override bool IsClosed => _closed;

        public override int RecordsAffected => _result.RecordsAffected;

        public override bool Read() => ++_row < _result.Rows.Count;

        /// <summary>
        /// One result set only: SqlText.Execute keeps the last reading statement's rows, so a batch
        /// of several SELECTs returns just the last, where SqlDataReader steps through each.
        /// </summary>
        public override bool NextResult()
        {
            _row = _result.Rows.Count;
            return false;
        }

        public override void Close() => _closed = true;

        public override string GetName(int ordinal) => _result.Names[ordinal];

        public override int GetOrdinal(string name) =>
            Array.FindIndex(_result.Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) is int index && index >= 0 ? index : throw new IndexOutOfRangeException(name);

        public override Type GetFieldType(int ordinal) => _result.Types[ordinal];

        /// <summary>
        /// This gives the CLR type name, such as Int32, where SqlDataReader gives the server's type
        /// name, such as int.
        /// </summary>
        public override string GetDataTypeName(int ordinal) => GetFieldType(ordinal).Name;

        public override object GetValue(int ordinal) => Current[ordinal] ?? DBNull.Value;

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override bool IsDBNull(int ordinal) => Current[ordinal] == null;

        private T Get<T>(int ordinal) => Current[ordinal] is object value ? (T)Values.Coerce(value, typeof(T)) : throw new InvalidCastException("Data is Null. This method or property cannot be called on Null values.");

        public override bool GetBoolean(int ordinal) => Get<bool>(ordinal);

        public override byte GetByte(int ordinal) => Get<byte>(ordinal);

        /// <summary>
        /// This returns the first character, while SqlDataReader.GetChar throws
        /// NotSupportedException.
        /// </summary>
        public override char GetChar(int ordinal) => Get<string>(ordinal)[0];

        public override DateTime GetDateTime(int ordinal) => Get<DateTime>(ordinal);

        public override decimal GetDecimal(int ordinal) => Get<decimal>(ordinal);

        public override double GetDouble(int ordinal) => Get<double>(ordinal);

        public override float GetFloat(int ordinal) => Get<float>(ordinal);

        public override Guid GetGuid(int ordinal) => Get<Guid>(ordinal);

        public override short GetInt16(int ordinal) => Get<short>(ordinal);

        public override int GetInt32(int ordinal) => Get<int>(ordinal);

        public override long GetInt64(int ordinal) => Get<long>(ordinal);

        public override string GetString(int ordinal) => Get<string>(ordinal);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) =>
            Copy(Get<byte[]>(ordinal), dataOffset, buffer, bufferOffset, length);

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) =>
            Copy(Get<string>(ordinal).ToCharArray(), dataOffset, buffer, bufferOffset, length);

        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        private static long Copy<T>(T[] data, long dataOffset, T[] buffer, int bufferOffset, int length)
        {
            if (buffer == null)
                return data.Length;
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }
    }
}
