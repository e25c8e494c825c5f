/*
 * A connection to another process's broker that can be opened and closed and reports its state.
 */
namespace Dalrotia.Acp.Endpoints.NamedPipe
{
    public interface INamedPipeAdapter
    {
        NamedPipeConnectionState ConnectionState { get; }

        void Connect(string remoteHost, string pipeName);

        void Close();
    }
}
