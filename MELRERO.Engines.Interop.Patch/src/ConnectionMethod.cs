namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Controls the manner in which the target of a scan is contacted.
    /// </summary>
    public enum ConnectionMethod
    {
        /// <summary>
        /// The legacy connection method. This is the default.
        /// </summary>
        Legacy,

        /// <summary>
        /// The ip address of the target system will be used to establish network connectivity to that system.
        /// </summary>
        IPAddress,

        /// <summary>
        /// The fully-qualified domain name of the target system will be used to establish network connectivity
        /// to that system.
        /// </summary>
        Fqdn
    }
}
