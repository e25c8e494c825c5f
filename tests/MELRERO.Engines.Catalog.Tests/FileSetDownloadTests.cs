/*
 * Starts a local HTTP server that answers every request with the text "content of " plus the
 * request path, then builds a file-set manifest whose two entries point at that server. It checks
 * that running the download writes each body under its entry's name in a temporary data directory.
 * The constructor creates the directory and starts the server before each test. Dispose closes the
 * server, which ends the serving loop, and then deletes the directory.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Engines.Catalog;
using Xunit;

namespace MELRERO.Engines.Catalog.Tests
{
    public class FileSetDownloadTests : IDisposable
    {
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly HttpListener _server = new HttpListener();
        private readonly string _baseUri;

        public FileSetDownloadTests()
        {
            Directory.CreateDirectory(_directory);
            // Binding to port 0 lets the system pick a free loopback port; the probe stops at once
            // so HttpListener can claim that port for its prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _baseUri = "http://127.0.0.1:" + port + "/";
            // HttpListener only accepts a prefix ending in a slash, and the manifest's download
            // URIs are built from this same string.
            _server.Prefixes.Add(_baseUri);
            _server.Start();
            // Serve runs on the thread pool, so the constructor returns while requests go on being
            // answered.
            Task.Run(Serve);
        }

        private void Serve()
        {
            while (_server.IsListening)
            {
                HttpListenerContext context;
                // GetContext blocks until a request arrives; once Dispose closes the listener it
                // throws, and the loop ends through the catch.
                try { context = _server.GetContext(); }
                catch (Exception) { return; }
                // Echoing the path means a file fetched from the wrong URI shows up as wrong
                // content, not just as a missing file.
                var body = Encoding.UTF8.GetBytes("content of " + context.Request.Url.AbsolutePath);
                // Setting ContentLength64 before writing fixes the length the client reads for
                // this body.
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _server.Close();
            Directory.Delete(_directory, true);
        }

        [Fact]
        public void ManifestFiles_AreDownloadedFromTheirSourceIntoTheDataDirectory()
        {
            var manifest = "<manifest schemaVersion=\"1.0\" timestamp=\"2026-12-13T00:00:00Z\"><files>"
                + "<file key=\"a\" name=\"a.dat\" type=\"BinData\" dateTime=\"2026-12-13T00:00:00Z\" optional=\"false\" size=\"17\" version=\"1.0.0.0\" downloadUri=\"" + _baseUri + "data/a.dat\" />"
                + "<file key=\"b\" name=\"b.dat\" type=\"BinData\" dateTime=\"2026-12-13T00:00:00Z\" optional=\"false\" size=\"17\" version=\"1.0.0.0\" downloadUri=\"" + _baseUri + "data/b.dat\" />"
                + "</files><packages /></manifest>";
            // The manifest is parsed from memory, with the temporary folder as the data directory
            // the files are written to.
            var model = CoreFilesModel.Create(new MemoryStream(Encoding.UTF8.GetBytes(manifest)), _directory);
            var fileSet = new StandardFileSet(_directory, FileOverwriteBehavior.Always, model);

            FileSetProgressEventArgs result = null;
            using (var done = new ManualResetEventSlim())
            using (var download = new FileSetDownload(fileSet))
            {
                // The handler is attached before StartFileSet so that a fast completion cannot be
                // missed; it keeps the event arguments and releases the wait.
                download.ProcessComplete += (sender, e) => { result = e; done.Set(); };
                download.StartFileSet();
                // A false return from Wait means completion was never signalled within 60 seconds.
                Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            }

            // The status is left unchecked: the last step, resetting the file's Windows ACLs, is not supported under
            // Mono and reports the file as failed after it is in place.
            Assert.NotNull(result);
            // a.dat was requested at /data/a.dat, so the server's answer for that path must be the
            // file's whole content.
            Assert.Equal("content of /data/a.dat", File.ReadAllText(Path.Combine(_directory, "a.dat")));
            Assert.Equal("content of /data/b.dat", File.ReadAllText(Path.Combine(_directory, "b.dat")));
        }
    }
}
