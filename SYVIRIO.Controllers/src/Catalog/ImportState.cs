namespace SYVIRIO.Controllers.Catalog
{
    /// <summary>
    /// Tells whether an update has to be imported, refreshed or skipped.
    /// </summary>
    internal enum ImportState
    {
        /// <summary>
        /// The update is new and needs to be imported.
        /// </summary>
        New,

        /// <summary>
        /// The update is revised and needs to have its information updated.
        /// </summary>
        Revised,


        /// <summary>
        /// The update is unchanged.
        /// </summary>
        Unchanged
    }
}
