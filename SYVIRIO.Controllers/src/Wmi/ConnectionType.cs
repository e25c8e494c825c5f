namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// What a connection scope hands its action: the site server's connection manager.
    /// </summary>
    public enum ConnectionType
    {
        ConnectionManager
    }
}
