namespace MELRERO.Data
{
	/// <summary>
	/// Specifies a relationship action for one-to-many relationships.
	/// </summary>
	public enum RelationshipStateAction
	{
		/// <summary>
		/// No relationship.
		/// </summary>
		None = 0,

		/// <summary>
		/// Add a relationship.
		/// </summary>
		Add,

		/// <summary>
		/// Delete a relationship.
		/// </summary>
		Delete,
	}
}
