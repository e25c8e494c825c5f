/*
 * Serves HTTP on a free loopback port for tests. Every request under Url gets the same UTF-8 body,
 * and its query string followed by its request body is appended to Requests. A background loop
 * takes one request at a time until Dispose closes the listener.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ST.Core.Tests
{
    /// <summary>
    /// A server on this machine that answers every request with one body and keeps what it was asked.
    /// </summary>
    internal sealed class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly List<string> Requests = new List<string>();
        public string Url { get; }

        public LocalServer(string body)
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            // Port 0 lets the system pick a free port, and the probe is stopped so HttpListener
            // can take that port.
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            Url = "http://localhost:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // The catch ends the loop when the wait fails, as it does once Dispose has
                    // closed the listener.
                    try { context = await listener.GetContextAsync(); } catch { return; }
                    using (var reader = new System.IO.StreamReader(context.Request.InputStream))
                        lock (Requests) Requests.Add(context.Request.Url.Query + reader.ReadToEnd());
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
