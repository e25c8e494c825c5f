namespace MELRERO.Licensing.Lea
{
	/// <summary>
	/// Describes the status of the licensing operation.
	/// </summary>
	public enum LicenseOperationStatus
	{
		/// <summary>
		/// License was consumed at application start.
		/// </summary>
		ConsumptionStarted,

		/// <summary>
		/// License end.
		/// </summary>
		ConsumptionEnded,

		/// <summary>
		/// This status will be sent when program wants to check thread-level entitlement.
		/// </summary>
		EntitlementStarted,

		/// <summary>
		/// This status will be sent when program finished checking thread-level entitlement.
		/// </summary>
		EntitlementEnded,
	}
}
