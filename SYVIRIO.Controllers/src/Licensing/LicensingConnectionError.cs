namespace SYVIRIO.Controllers.Licensing
{
    /// <summary>
    /// Error that occurred when attempting to connect to the licensing server.
    /// </summary>
    public enum LicensingConnectionError
    {
        /// <summary>
        /// None means the connection succeeded.
        /// </summary>
        None,
        Unknown,
        ConnectionTimeout,
        UnauthorizedAccess,

        /// <summary>
        /// The server answered with nothing that could be used.
        /// </summary>
        ResponseError,
        UnknownError = Unknown
    }
}
