namespace MELRERO.Licensing.Lea
{
	/// <summary>
	/// Represents the category of organization of a user.
	/// </summary>
	public enum OrganizationCategory
	{
		/// <summary>
		/// The organization is unknown, or not applicable.
		/// </summary>
		Unknown,

		/// <summary>
		/// The organization is a customer.
		/// </summary>
		Customer,

		/// <summary>
		/// The organization is internal.
		/// </summary>
		Internal,

		/// <summary>
		/// The organization is a partner.
		/// </summary>
		Partner,
	}
}
