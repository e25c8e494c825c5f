// Stand-in for the licence portal and the activation server, which can't be had here: a local HTTP
// listener that answers every request with one refusing status (401 Unauthorized or 503 Service
// Unavailable) and an empty body. It never gives a key or a licence.
//   mono RefusingLicenseServer.exe [401|503] [port]   (port 3896 is the portal's UseLocalUri address)
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace RefusingLicenseServer
{
    public sealed class RefusingServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly int _statusCode;

        public RefusingServer(int statusCode, int port = 0)
        {
            if (statusCode != 401 && statusCode != 503)
                throw new ArgumentOutOfRangeException(nameof(statusCode), "Only 401 or 503.");

            _statusCode = statusCode;
            Port = port != 0 ? port : FreePort();
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Prefixes.Add($"http://localhost:{Port}/");
            _listener.Start();
            Task.Run(ServeAsync);
        }

        public int Port { get; }

        public Uri Uri => new Uri($"http://localhost:{Port}");

        public int Requests { get; private set; }

        public static int Main(string[] args)
        {
            int status = args.Length > 0 ? int.Parse(args[0]) : 401;
            int port = args.Length > 1 ? int.Parse(args[1]) : 3896;
            using (var server = new RefusingServer(status, port))
            {
                Console.WriteLine($"Refusing every request with {status} on {server.Uri}; press Enter to stop.");
                Console.ReadLine();
            }
            return 0;
        }

        public void Dispose() => _listener.Close();

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }

                Requests++;
                context.Request.InputStream.CopyTo(System.IO.Stream.Null);
                context.Response.StatusCode = _statusCode;
                context.Response.Close();
            }
        }
    }
}
