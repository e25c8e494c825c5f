/*
 * Carries requests for other hosts to a pipe server on the local machine. Connect opens the pipe
 * within two seconds and wraps it in a line reader and writer. Send writes one request line and
 * blocks for one reply line, holding a lock so that lines pair up. Any failure closes the pipe,
 * which the broker then sees as Disconnected.
 */
using System;
using System.IO;
using System.IO.Pipes;
using ServiceStack.Text;

namespace Dalrotia.Acp.Endpoints.NamedPipe
{
    /// <summary>
    /// Joins the broker to another process's broker (the launcher) over a named pipe. Each request is written as
    /// one JSON line; the reply line gives the response. When the pipe can't be opened the adapter is Disconnected.
    /// </summary>
    public class NamedPipeAdapter : INamedPipeAdapter
    {
        /// <summary>
        /// How long Connect waits for the server end; if it is not there in time, Connect throws
        /// and the adapter ends up Disconnected.
        /// </summary>
        private const int ConnectTimeoutMs = 2000;
        private NamedPipeClientStream pipe;
        private StreamReader reader;
        private StreamWriter writer;

        public NamedPipeConnectionState ConnectionState { get; private set; } = NamedPipeConnectionState.Disconnected;

        public string RemoteHost { get; private set; }

        public void Connect(string remoteHost, string pipeName)
        {
            RemoteHost = remoteHost;
            ConnectionState = NamedPipeConnectionState.Connecting;
            try
            {
                // "." means the local machine.
                pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
                pipe.Connect(ConnectTimeoutMs);
                reader = new StreamReader(pipe);
                // AutoFlush sends each line at once; without it the request would stay in the
                // buffer and ReadLine would wait for a reply that never comes.
                writer = new StreamWriter(pipe) { AutoFlush = true };
                ConnectionState = NamedPipeConnectionState.Connected;
            }
            catch (Exception)
            {
                // Disposes the half-opened pipe and sets the state to Disconnected.
                Close();
            }
        }

        internal void Send(Request request)
        {
            // One request and reply at a time, so concurrent senders cannot read each other's
            // replies.
            lock (this)
            {
                try
                {
                    // Only method, host, path and body are sent; the response handler stays in
                    // this process.
                    writer.WriteLine(JsonSerializer.SerializeToString(new { request.Method, request.Location.Host, request.Location.Path, request.Body }));
                    var reply = JsonObject.Parse(reader.ReadLine());
                    // The reply's "status" is parsed as an integer, for example "200" gives 200,
                    // and "body" goes on as the body.
                    request.Respond(int.Parse(reply["status"]), reply["body"]);
                }
                catch (Exception e)
                {
                    // Closing first means later requests get 503 from the broker instead of
                    // writing to a broken pipe.
                    Close();
                    request.Respond(503, e.Message);
                }
            }
        }

        public void Close()
        {
            pipe?.Dispose();
            pipe = null;
            ConnectionState = NamedPipeConnectionState.Disconnected;
        }
    }
}
