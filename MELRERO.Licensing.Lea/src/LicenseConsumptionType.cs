namespace MELRERO.Licensing.Lea
{
	/// <summary>
	/// Describes the method by which a license should be or is currently consumed.
	/// </summary>
	public enum LicenseConsumptionType
	{
		/// <summary>
		/// No consumed type.
		/// </summary>
		Uninitiated,

		/// <summary>
		/// Consume all available seats of the specified license.
		/// </summary>
		All,

		/// <summary>
		/// Consume a specific number of licenses of the specified license.
		/// </summary>
		UserDefined,

		/// <summary>
		/// The consumed type is not known.
		/// </summary>
		Unknown,

		/// <summary>
		/// Consume without restriction.
		/// </summary>
		Unrestricted,

		/// <summary>
		/// The activation tool's name for <see cref="UserDefined"/>.
		/// </summary>
		Defined = UserDefined,

		/// <summary>
		/// The activation tool's name for consuming all seats: <see cref="Unrestricted"/>.
		/// </summary>
		AllLicenses = Unrestricted
	}
}
