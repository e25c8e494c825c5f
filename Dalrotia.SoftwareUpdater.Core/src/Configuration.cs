namespace Dalrotia.SoftwareUpdater.Core
{
    /// <summary>
    ///     Names shared by the service and its clients
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        ///     The namespace of the service contracts
        /// </summary>
        public const string ServiceName = "http://Dalrotia.SoftwareUpdater";
    }
}
