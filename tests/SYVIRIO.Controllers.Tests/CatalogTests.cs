/*
 * Runs a catalog download and import end to end against a local HTTP server that serves one
 * in-memory cab at a single path and answers 404 everywhere else.
 * PropertiesController.DataFilesLocation points at a fresh temporary folder for the run. The
 * finally block restores it and deletes the folder. Three outcomes are checked in order: a catalog
 * whose file is missing fails to download, the served cab is refused while its signature is
 * checked, and the same catalog imports once that check is waived.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Settings;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    public class CatalogTests
    {
        [Fact]
        public async Task CatalogIsDownloadedCheckedAndImported()
        {
            // The GUID in the name gives each run its own folder, which also receives the tool.sdp
            // file that CatalogCab writes.
            var dataFiles = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "catalog-" + Guid.NewGuid().ToString("N"))).FullName;
            // DataFilesLocation is static state shared by the whole process, so the previous value
            // is kept and put back in finally.
            var previous = PropertiesController.DataFilesLocation;
            PropertiesController.DataFilesLocation = dataFiles;
            var port = FreePort();
            using (var server = new HttpListener())
            {
                server.Prefixes.Add($"http://127.0.0.1:{port}/");
                server.Start();
                var cab = CatalogCab(dataFiles);
                var serving = Task.Run(async () =>
                {
                    // The loop serves until finally calls Stop; the task is never awaited, so
                    // however its pending wait ends after Stop does not reach the test.
                    while (server.IsListening)
                    {
                        var context = await server.GetContextAsync();
                        if (context.Request.Url.AbsolutePath != "/feeds/acme.cab")
                        {
                            context.Response.StatusCode = 404;
                        }
                        else
                        {
                            // Setting ContentLength64 before writing sends the body with a fixed
                            // length rather than chunked.
                            context.Response.ContentLength64 = cab.Length;
                            await context.Response.OutputStream.WriteAsync(cab, 0, cab.Length);
                        }

                        context.Response.Close();
                    }
                });
                try
                {
                    // LastKnownUpdate records the size of the served cab, and LastImported starts
                    // empty; after the successful import the test expects its Count to read 1.
                    var catalog = new UpdatesCatalog
                    {
                        Id = Guid.NewGuid(),
                        Name = "Acme",
                        Active = true,
                        CatalogType = CatalogType.Standard,
                        OriginUri = new Uri($"http://127.0.0.1:{port}/feeds/acme.cab"),
                        LastKnownUpdate = new CatalogFileInfo(DateTime.UtcNow, "digest", cab.Length),
                        LastImported = new CatalogFileInfo(),
                    };
                    var settings = new SettingsData();
                    // Its path is not the one the server serves, so every request for it gets a
                    // 404.
                    var moved = new UpdatesCatalog { Id = Guid.NewGuid(), Name = "Moved", CatalogType = CatalogType.Standard, OriginUri = new Uri($"http://127.0.0.1:{port}/feeds/moved.cab"), LastKnownUpdate = new CatalogFileInfo(), LastImported = new CatalogFileInfo() };

                    // A catalog that is not found is reported as not downloaded, after one retry.
                    Assert.Equal(DownloadAndImportStatus.DownloadFailed,
                        await UpdatesCatalogDownloader.DownloadAndImportOrUpdateAsync(moved, false, true, false, settings, null, CancellationToken.None));

                    // The cab carries no signature that can be verified here, so it is imported only
                    // once the signature check is waived.
                    Assert.Equal(DownloadAndImportStatus.SignatureVerificationFailed,
                        await UpdatesCatalogDownloader.DownloadAndImportOrUpdateAsync(catalog, false, false, false, settings, null, CancellationToken.None));
                    // Only the third argument differs between the refused call and the next one,
                    // and the refused attempt must leave the catalog not imported.
                    Assert.False(catalog.IsImported);
                    Assert.Equal(DownloadAndImportStatus.Success,
                        await UpdatesCatalogDownloader.DownloadAndImportOrUpdateAsync(catalog, false, true, false, settings, null, CancellationToken.None));

                    // After the waived check the catalog reports imported, one import recorded and
                    // an up-to-date status.
                    Assert.True(catalog.IsImported);
                    Assert.Equal(1, catalog.LastImported.Count);
                    Assert.Equal(CatalogStatus.UpToDate, catalog.Status);
                }
                finally
                {
                    server.Stop();
                    PropertiesController.DataFilesLocation = previous;
                    Directory.Delete(dataFiles, true);
                }
            }
        }

        /// <summary>
        /// Returns a port the system has just handed out on the loopback address, released again
        /// for the HttpListener to bind.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>A catalog of one package, in a cab (a zip, which the 7z stand-in opens too) named as the catalog.</summary>
        private static byte[] CatalogCab(string folder)
        {
            // The package is written with its own Save and read back as XML, so the catalog
            // carries its element exactly as the library writes it, under a
            // SystemsManagementCatalog root.
            var sdp = new SoftwareDistributionPackage { PackageId = Guid.NewGuid(), Title = "Tool 1.0", VendorName = "Acme" };
            sdp.ProductNames.Add("Tool");
            sdp.InstallableItems.Add(new CommandLineItem
            {
                Arguments = "/quiet",
                OriginalSourceFile = new FileForInstallableItem { FileName = "setup.exe", Size = 5, OriginUri = new Uri("http://127.0.0.1:9/setup.exe") },
            });
            var sdpFile = Path.Combine(folder, "tool.sdp");
            sdp.Save(sdpFile);
            var catalog = new XElement("SystemsManagementCatalog", XDocument.Load(sdpFile).Root);
            using (var buffer = new MemoryStream())
            {
                // leaveOpen true keeps the MemoryStream usable after the archive is disposed, and
                // disposing the archive writes the zip's closing records, so ToArray must run
                // after the inner using ends.
                using (var archive = new ZipArchive(buffer, ZipArchiveMode.Create, true))
                using (var writer = new StreamWriter(archive.CreateEntry("acme.xml").Open()))
                {
                    writer.Write(catalog.ToString());
                }

                return buffer.ToArray();
            }
        }
    }
}
