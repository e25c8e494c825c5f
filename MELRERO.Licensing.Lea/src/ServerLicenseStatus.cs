namespace MELRERO.Licensing.Lea
{
	/// <summary>
	/// Describes the server license status.
	/// </summary>
	public enum ServerLicenseStatus
	{
		/// <summary>
		/// An unknown server license status.
		/// </summary>
		Unknown = -1,

		/// <summary>
		/// Everything was successful.
		/// </summary>
		Success,

		/// <summary>
		/// The user name and/or password combination specified were incorrect.
		/// </summary>
		InvalidCredentials,

		/// <summary>
		/// Machine registration failed.
		/// </summary>
		UnableToRegisterMachine,

		/// <summary>
		/// License consumption failed.
		/// </summary>
		UnableToConsumeLicenses,

		/// <summary>
		/// There are an insufficient number of seats.
		/// </summary>
		InsufficientSeats,

		/// <summary>
		/// The specified license does not exist.
		/// </summary>
		NonexistentLicense,

		/// <summary>
		/// License entitlement consumption failed because the base sku is missing.
		/// </summary>
		MissingBaseSku,

		/// <summary>
		/// The server is currently unavailable (HTTP 503).
		/// </summary>
		ServiceUnavailable,

		/// <summary>
		/// License entitlement consumption failed because entity does not exist on the server.
		/// </summary>
		EntityNotFoundOnServer,

		/// <summary>
		/// An unknown server communication error has occurred.
		/// </summary>
		OtherError,

		/// <summary>
		/// No licence of the product was found.
		/// </summary>
		NoLicense,

		/// <summary>
		/// The request to the server was not valid.
		/// </summary>
		InvalidRequest,

		/// <summary>
		/// The rules for consuming the licence were not valid.
		/// </summary>
		InvalidConsumptionRules,

		/// <summary>
		/// A negative number of seats was asked for or given.
		/// </summary>
		NegativeSeats,

		/// <summary>
		/// The console's name for <see cref="Success"/>: the licence is valid.
		/// </summary>
		Valid = Success,

		/// <summary>
		/// The activation tool's name for <see cref="InvalidCredentials"/>.
		/// </summary>
		InvalidLogin = InvalidCredentials,

		/// <summary>
		/// The activation tool's name for <see cref="ServiceUnavailable"/>.
		/// </summary>
		ServerUnavailable = ServiceUnavailable
	}
}
