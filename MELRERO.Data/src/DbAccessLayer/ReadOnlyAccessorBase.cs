using System.Data.SqlClient;

namespace MELRERO.Data.DbAccessLayer
{
	/// <summary>
	/// Represents a base class for read-only, database entities.
	/// </summary>
	public abstract class ReadOnlyAccessorBase
	{
		/// <summary>
		/// When derived in a derived class, binds a reader to the properties of the derived class.
		/// </summary>
		/// <param name="reader">The reader for populating values from the database.</param>
		protected internal abstract void Bind(SqlDataReader reader);
	}
}
