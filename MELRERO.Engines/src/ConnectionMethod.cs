namespace MELRERO.Engines
{
    /// <summary>
    /// Defines the connection type of an endpoint.
    /// </summary>
    public enum ConnectionMethod
    {
        /// <summary>
        /// Indicates an unrecognized endpoint type.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Identifies connection by the IP address.  Examples: 192.168.12.12, 203.0.113.1
        /// </summary>
        IPAddress = 1,

        /// <summary>
        /// Identifies connection by Fully Qualified Domain Name (FQDN).  Examples: my.computer.example, myserver.server.example
        /// </summary>
        Fqdn = 2,
    }
}
