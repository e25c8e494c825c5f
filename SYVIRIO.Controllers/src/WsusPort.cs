namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Wsus port numbers.
    /// </summary>
    public static class WsusPort
    {
        /// <summary>
        /// The default server port
        /// </summary>
        public const int DefaultServer = 80;

        /// <summary>
        /// The default server SSL port
        /// </summary>
        public const int DefaultServerSsl = 443;

        /// <summary>
        /// The WSUS default HTTP port; SSL uses the next port up.
        /// </summary>
        public const int WsusServer = 8530;

        public const int WsusServerSsl = 8531;
    }
}
