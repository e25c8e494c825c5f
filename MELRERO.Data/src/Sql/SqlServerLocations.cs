using System;

namespace MELRERO.Data.Sql
{
	/// <summary>
	/// Specifies the SQL Server locations to be queried.
	/// </summary>
	[Flags]
	public enum SqlServerLocations
	{
		/// <summary>
		/// No servers should be queried.
		/// </summary>
		None = 0,

		/// <summary>
		/// Local servers should be queried.
		/// </summary>
		Local = 1,

		/// <summary>
		/// Remote servers should be queried.
		/// </summary>
		Remote = 2,

		/// <summary>
		/// Both local and remote servers should be queried.
		/// </summary>
		All = Local | Remote,
	}
}
