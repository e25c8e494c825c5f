/*
 * Runs the downloader against an HTTP server that the test class starts on loopback itself. The
 * constructor makes a temp folder, takes a free port, starts the listener and leaves Serve running
 * in the background. Serve answers /setup.exe with a small fixed body and every other path with
 * 404. WriteUpdateList writes a serialized download list whose entries point at that server and
 * carry the body's size and SHA-1 digest, so only an entry addressed to setup.exe can download and
 * verify. Dispose closes the listener, which ends Serve, then deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using MELRERO.Wsus.Publisher;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.FileDownloader;
using Xunit;

namespace SYVIRIO.FileDownloader.Tests
{
    public sealed class DownloaderTests : IDisposable
    {
        /// <summary>
        /// The body served for /setup.exe; every list entry carries its length and SHA-1 digest.
        /// </summary>
        private static readonly byte[] Setup = Encoding.ASCII.GetBytes("MZ setup");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _prefix;

        public DownloaderTests()
        {
            Directory.CreateDirectory(_folder);
            // Port 0 lets the OS pick a free port, which is read from the bound endpoint; the
            // socket is then stopped so HttpListener can bind the same port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            _prefix = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/";
            socket.Stop();
            _listener.Prefixes.Add(_prefix);
            _listener.Start();
            // Not awaited: Serve loops in the background until the listener stops.
            Task.Run(Serve);
        }

        public void Dispose()
        {
            // Closing the listener makes the pending GetContextAsync throw, which Serve catches so
            // that it returns.
            _listener.Close();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task Updates_ListFromFile_DownloadsAndVerifiesEachSourceAndPrintsEachFailuresReason()
        {
            // The server serves setup.exe and answers missing.exe with 404, giving one success and
            // one failure with a reason.
            string list = WriteUpdateList("setup.exe", "missing.exe");
            string output = Path.Combine(_folder, "out");
            var messages = new List<string>();
            var downloader = new Downloader(DownloadType.VendorUpdates, list, output);
            downloader.ProgressReporter += (sender, e) => messages.Add(e.Message);

            await downloader.StartDownload();

            // The failed download's reason is printed after its title, before the count.
            Assert.Contains("404", messages[messages.Count - 2]);
            Assert.Equal("Successfully downloaded 1 of 2 updates.", messages[messages.Count - 1]);
            // Searched in all subfolders, so the test holds wherever below out the downloader
            // places the file.
            Assert.Single(Directory.GetFiles(output, "setup.exe", SearchOption.AllDirectories));
        }

        [Fact]
        public async Task Manifest_ARelativeAddressIsReportedInsteadOfEndingTheRun()
        {
            // A relative address, for which new Uri throws UriFormatException.
            const string address = "catalog/manifest.cab";
            var messages = new List<string>();
            var downloader = new Downloader(DownloadType.ManifestFiles, address, Path.Combine(_folder, "out"));
            downloader.ProgressReporter += (sender, e) => messages.Add(e.Message);

            await downloader.StartDownload();

            // The last progress message must equal that exception's message, so the failure is
            // reported through ProgressReporter and StartDownload completes without throwing.
            Assert.Equal(Assert.Throws<UriFormatException>(() => new Uri(address)).Message, messages[messages.Count - 1]);
        }

        private string WriteUpdateList(params string[] fileNames)
        {
            var collection = new DownloadCollection();
            foreach (string fileName in fileNames)
            {
                var sdp = new SoftwareDistributionPackage { Title = fileName, VendorName = "Acme" };
                // Every entry names its file setup.exe, but the origin URI uses the title, so the
                // second entry points at a path the server answers with 404.
                var file = new FileForInstallableItem { FileName = "setup.exe", Size = Setup.Length, OriginUri = new Uri(_prefix + fileName) };
                using (var sha1 = SHA1.Create())
                {
                    // Base64 of the SHA-1 hash of the served body, the digest a download must
                    // match.
                    file.Digest = Convert.ToBase64String(sha1.ComputeHash(Setup));
                }
                sdp.InstallableItems.Add(new CommandLineItem { OriginalSourceFile = file });
                var item = new DownloadItem(new PackageInfo(sdp) { CatalogId = Guid.NewGuid() }, "Queued");
                item.SetFileDetails(file);
                collection.Add(item);
            }
            string path = Path.Combine(_folder, "updates.xml");
            using (var stream = File.Create(path))
            {
                // The list is stored as an XmlSerializer document of DownloadCollection; its path
                // is what the VendorUpdates downloader is given.
                new XmlSerializer(typeof(DownloadCollection)).Serialize(stream, collection);
            }
            return path;
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
                {
                    return;
                }
                if (context.Request.Url.AbsolutePath == "/setup.exe")
                {
                    context.Response.ContentLength64 = Setup.Length;
                    context.Response.OutputStream.Write(Setup, 0, Setup.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                // Closing the response sends it; a 404 goes out with no body.
                context.Response.Close();
            }
        }
    }
}
