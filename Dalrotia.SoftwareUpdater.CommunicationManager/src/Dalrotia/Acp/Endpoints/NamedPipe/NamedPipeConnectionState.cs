/*
 * Connection phases of a pipe adapter; the broker only sends while Connected.
 */
namespace Dalrotia.Acp.Endpoints.NamedPipe
{
    public enum NamedPipeConnectionState
    {
        Disconnected,
        Connecting,
        Connected
    }
}
