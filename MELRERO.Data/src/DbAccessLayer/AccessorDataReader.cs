/*
 * Wraps one enumerator over the accessors: each Read advances it, and every field getter forwards
 * to the accessor it currently points at. Dispose, and Close through it, dispose the enumerator
 * and set it to null. After that IsClosed is true, and Read or any field access throws
 * ObjectDisposedException. The reader offers a single result set and no schema table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MELRERO.Core;

namespace MELRERO.Data.DbAccessLayer
{
	/// <summary>
	/// Exposes a sequence of accessors as a forward-only <see cref="IDataReader"/>, one row per accessor.
	/// </summary>
	/// <typeparam name="TAccessor">The type of the accessor, which provides the values of its row.</typeparam>
	public sealed class AccessorDataReader<TAccessor> : IDataReader where TAccessor : ReadOnlyAccessorBase, IDataRecord
	{
		/// <summary>
		/// Null means closed; every member that touches the rows checks it through Current or Read.
		/// </summary>
		private IEnumerator<TAccessor> _enumerator;

		/// <summary>
		/// Initializes a new instance of the <see cref="AccessorDataReader{TAccessor}"/> class.
		/// </summary>
		/// <param name="entities">The accessors to read.</param>
		public AccessorDataReader(IEnumerable<TAccessor> entities)
		{
			Argument.NotNull(entities, "entities");
			// The enumerator is taken once here, so the reader walks the sequence a single time
			// and cannot be restarted.
			_enumerator = entities.GetEnumerator();
		}

		/// <summary>
		/// The TAccessor constraint ensures that each element is an IDataRecord, so no cast can
		/// fail.
		/// </summary>
		private IDataRecord Current
		{
			get
			{
				if (_enumerator == null)
				{
					throw new ObjectDisposedException(GetType().Name);
				}
				return _enumerator.Current;
			}
		}

		public int Depth { get { return 0; } }

		public bool IsClosed { get { return _enumerator == null; } }

		/// <summary>
		/// -1 is the IDataReader value for a read that changed no rows.
		/// </summary>
		public int RecordsAffected { get { return -1; } }

		public int FieldCount { get { return Current.FieldCount; } }

		public object this[int i] { get { return Current[i]; } }

		public object this[string name] { get { return Current[name]; } }

		public bool Read()
		{
			if (_enumerator == null)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
			// With two accessors, Read returns true, true, then false; fields read before the
			// first Read depend on the enumerator's Current.
			return _enumerator.MoveNext();
		}

		public bool NextResult()
		{
			return false;
		}

		public DataTable GetSchemaTable()
		{
			throw new NotSupportedException();
		}

		public void Close()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (_enumerator != null)
			{
				// Setting the field to null makes a second Dispose or Close do nothing.
				_enumerator.Dispose();
				_enumerator = null;
			}
		}

		public string GetName(int i) { return Current.GetName(i); }
		public string GetDataTypeName(int i) { return Current.GetDataTypeName(i); }
		public Type GetFieldType(int i) { return Current.GetFieldType(i); }
		public object GetValue(int i) { return Current.GetValue(i); }
		public int GetValues(object[] values) { return Current.GetValues(values); }
		public int GetOrdinal(string name) { return Current.GetOrdinal(name); }
		public bool GetBoolean(int i) { return Current.GetBoolean(i); }
		public byte GetByte(int i) { return Current.GetByte(i); }
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return Current.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
		public char GetChar(int i) { return Current.GetChar(i); }
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return Current.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
		public Guid GetGuid(int i) { return Current.GetGuid(i); }
		public short GetInt16(int i) { return Current.GetInt16(i); }
		public int GetInt32(int i) { return Current.GetInt32(i); }
		public long GetInt64(int i) { return Current.GetInt64(i); }
		public float GetFloat(int i) { return Current.GetFloat(i); }
		public double GetDouble(int i) { return Current.GetDouble(i); }
		public string GetString(int i) { return Current.GetString(i); }
		public decimal GetDecimal(int i) { return Current.GetDecimal(i); }
		public DateTime GetDateTime(int i) { return Current.GetDateTime(i); }
		public IDataReader GetData(int i) { return Current.GetData(i); }
		public bool IsDBNull(int i) { return Current.IsDBNull(i); }
	}
}
