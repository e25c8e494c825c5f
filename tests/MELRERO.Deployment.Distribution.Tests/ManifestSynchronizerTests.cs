/*
 * Runs a local HttpListener that answers every request with the same unsigned manifest XML and
 * logs each requested path. ManifestSynchronizer is pointed at this server and at a temp folder.
 * One test reads the referenced manifest entry from a manifest file on disk, and expects the
 * instance method to throw for a synchronizer whose folder holds no downloaded cab. The other runs
 * a full sync and checks the requested path, the first and last progress reports, and that no
 * manifest.cab is left behind. Dispose closes the listener, which ends the Serve loop, and deletes
 * the folder.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Engines.Catalog;
using Xunit;

namespace MELRERO.Deployment.Distribution.Tests
{
    public class ManifestSynchronizerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, since xUnit creates a new instance for every
        /// test.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly HttpListener _server = new HttpListener();
        /// <summary>
        /// A concurrent queue, because Serve adds paths from a pool thread while the test reads
        /// them.
        /// </summary>
        private readonly ConcurrentQueue<string> _requests = new ConcurrentQueue<string>();
        private readonly string _baseUri;

        private const string Manifest = "<manifest schemaVersion=\"1.0\" timestamp=\"2026-12-13T00:00:00Z\"><files /><packages />"
            + "<referencedManifests><referencedManifest key=\"partner\" xmlName=\"partner.xml\" xmlSource=\"http://127.0.0.1/partner.xml\""
            + " cabName=\"partner.cab\" cabSource=\"http://127.0.0.1/partner.cab\" description=\"Partner\" /></referencedManifests></manifest>";

        public ManifestSynchronizerTests()
        {
            Directory.CreateDirectory(_directory);
            // Binding to port 0 lets the system pick a free port, and the probe is stopped so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _baseUri = "http://127.0.0.1:" + port + "/";
            _server.Prefixes.Add(_baseUri);
            _server.Start();
            Task.Run(Serve);
        }

        private void Serve()
        {
            // Close makes GetContext throw, and the catch returns, which ends this loop when the
            // listener is closed.
            while (_server.IsListening)
            {
                HttpListenerContext context;
                try { context = _server.GetContext(); }
                catch (Exception) { return; }
                // Only the path is recorded, and the body is the same for every path, so a request
                // for the cab also gets plain XML.
                _requests.Enqueue(context.Request.Url.AbsolutePath);
                var body = Encoding.UTF8.GetBytes(Manifest);
                // The length is set before the body is written, so the response is sent with a
                // fixed length.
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
        public void ReferencedManifestsAreReadFromTheManifestFile()
        {
            string path = Path.Combine(_directory, "manifest.xml");
            File.WriteAllText(path, Manifest);

            var referenced = Assert.Single(ManifestSynchronizer.GetReferencedManifests(path, _directory));
            Assert.Equal("partner", referenced.Key);
            Assert.Equal("partner.cab", referenced.CabName);
            Assert.Equal(new Uri("http://127.0.0.1/partner.xml"), referenced.XmlSource);
            // The folder holds only manifest.xml, and the instance method built for the cab URI
            // throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new ManifestSynchronizer(new Uri(_baseUri + "manifest.cab"), _directory).GetReferencedManifests());
        }

        /// <summary>
        /// The manifest is fetched from the server, and one that is not a signed package is refused: the run ends at the
        /// manifest stage with the failed status, and the file is not kept.
        /// </summary>
        [Fact]
        public void UnsignedManifestFromTheServerEndsTheRun()
        {
            var reports = new ConcurrentQueue<DownloadProgress>();
            using (var synchronizer = new ManifestSynchronizer(new Uri(_baseUri + "manifests/manifest.cab"), _directory))
            {
                Task run = synchronizer.SyncAllFilesWithManifestAsync(CancellationToken.None, new SynchronousProgress(reports.Enqueue));
                // The wait is bounded, so a run that hangs fails the test instead of blocking it.
                Assert.True(run.Wait(TimeSpan.FromSeconds(60)));
            }

            Assert.Contains("/manifests/manifest.cab", _requests);
            // The run reports its start first and its completion last, and the final status is
            // anything but Completed.
            Assert.Equal(DownloadProgressType.FsdProcessStart, reports.First().ProgressType);
            DownloadProgress last = reports.Last();
            Assert.Equal(DownloadProgressType.FsdProcessComplete, last.ProgressType);
            Assert.NotEqual(FileDownloadStatusType.Completed, last.Status);
            Assert.False(File.Exists(Path.Combine(_directory, "manifest.cab")));
        }

        /// <summary>
        /// Reports on the calling thread instead of posting the way Progress&lt;T&gt; does, so
        /// every report is queued by the time the run's task completes.
        /// </summary>
        private sealed class SynchronousProgress : IProgress<DownloadProgress>
        {
            private readonly Action<DownloadProgress> _report;

            public SynchronousProgress(Action<DownloadProgress> report) => _report = report;

            public void Report(DownloadProgress value) => _report(value);
        }
    }
}
