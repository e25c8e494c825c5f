namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// Creates <see cref="SccmCommands"/> bound to a connection.
    /// </summary>
    public sealed class SccmCommandsFactory : ISccmCommandsFactory
    {
        public ISccmCommands CreateSccmCommands(ISccmConnection sccmConnection) => new SccmCommands(sccmConnection);
    }
}
