using Microsoft.SqlServer.Server;
using MELRERO.Core;
using System.Collections;
using System.Collections.Generic;

namespace MELRERO.Data.DbAccessLayer
{
	/// <summary>
	/// Represents a memory resident, read-only collection of <see cref="SqlDataRecord"/> objects.
	/// </summary>
	public abstract class SqlDataRecordCollection : IReadOnlyCollection<SqlDataRecord>
	{
		private readonly SqlDataRecord[] _items;

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlDataRecordCollection"/> class.
		/// </summary>
		/// <param name="items">The items that the list should contain.</param>
		protected SqlDataRecordCollection(SqlDataRecord[] items)
		{
			Argument.NotNull(items, "items");

			// The array is kept as given, not copied, so the caller must not change it afterwards
			// if the collection is to stay read-only in practice.
			_items = items;
		}

		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		public int Count
		{
			get { return _items.Length; }
		}

		/// <summary>
		/// Gets the enumerator for producing the collection of items.
		/// </summary>
		/// <returns>An enumerable collection.</returns>
		public IEnumerator<SqlDataRecord> GetEnumerator()
		{
			// Yielding item by item keeps the array itself from being handed out, so callers
			// cannot cast the enumerator back to the array and write to it.
			foreach (var item in _items)
			{
				yield return item;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
