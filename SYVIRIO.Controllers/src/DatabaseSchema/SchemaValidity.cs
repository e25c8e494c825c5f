namespace SYVIRIO.Controllers.DatabaseSchema
{
    /// <summary>
    /// The validity of the database.
    /// </summary>
    public enum SchemaValidity
    {
        /// <summary>
        /// Result of comparing schema versions.
        /// </summary>
        UpToDate,
        ApplicationRequiresUpdate,
        DatabaseRequiresUpdate,
        NoDatabaseFound,
        Inconclusive,
    }
}
