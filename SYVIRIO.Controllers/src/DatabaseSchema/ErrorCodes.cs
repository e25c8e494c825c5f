namespace SYVIRIO.Controllers.DatabaseSchema
{
    /// <summary>
    /// SQL Server error numbers that the data layer tells apart.
    /// </summary>
    public static class ErrorCodes
    {
        /// <summary>
        /// Invalid object name: the table does not exist.
        /// </summary>
        public const int InvalidObjectName = 208;
    }
}
