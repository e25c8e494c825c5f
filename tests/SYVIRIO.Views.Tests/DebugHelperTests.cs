/*
 * Publishes a generated package to an update server got from AdminProxy, gathers its debug data
 * with DebugHelper, and checks the written details and package files. Each test instance makes its
 * own temp folder and makes it the current directory; Dispose restores the old directory and
 * deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELRERO.Wsus.Publisher;
using MELRERO.Wsus.Publisher.Tests;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.Controllers;
using Xunit;

namespace SYVIRIO.Views.Tests
{
    /// <summary>
    /// Debug data gathered for an update published to the update-server stand-in, whose shares land in the working
    /// directory (a folder of the test's own).
    /// </summary>
    public sealed class DebugHelperTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "views-debug-" + Guid.NewGuid().ToString("N"));
        private readonly string _oldDirectory = Environment.CurrentDirectory;

        public DebugHelperTests()
        {
            Directory.CreateDirectory(_folder);
            // This change is process-wide; relative paths, such as the server name below, resolve
            // against it.
            Environment.CurrentDirectory = _folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldDirectory;
            // The old directory is restored first, because Windows won't delete a folder that is
            // the current directory.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void GatheringAPublishedUpdatesDataWritesItsDetailsAndItsSdp()
        {
            IUpdateServer server = AdminProxy.GetUpdateServer(@"tmp\wsus-" + Guid.NewGuid().ToString("N"), false, 8530);
            SoftwareDistributionPackage sdp = TestPackages.NewPackage();
            // A unique title, so the gathered folder that is later found by title prefix is
            // unambiguous.
            sdp.Title = "Tool " + Guid.NewGuid().ToString("N");
            string sdpFile = Path.Combine(_folder, "sdp.xml");
            sdp.Save(sdpFile);
            string source = Directory.CreateDirectory(Path.Combine(_folder, "source")).FullName;
            // Any file will do; it only keeps the source folder from being empty.
            File.WriteAllText(Path.Combine(source, "setup.exe"), "MZ...");
            using (var publisher = new UpdatePublisher(server, sdpFile))
            {
                publisher.PublishPackage(source, null);
            }

            // The published update is looked up by the package's id.
            var update = new WsusUpdate(server.GetUpdate(new UpdateRevisionId(sdp.PackageId)), false);
            var progress = new List<string>();
            DebugHelper.GatherPublishedData(update, new[] { new DetailsItem("Vendor", "Acme") }, progress.Add, server.Name);

            // Single fails if no folder, or more than one, starts with the title followed by a
            // space.
            string gathered = Directory.GetDirectories(PropertiesController.DebugFilesFolder, sdp.Title + " *").Single();
            try
            {
                Assert.StartsWith("Done. ", progress.Last());
                // The expected lines are the title, then the name padded to 28 columns and the
                // value: "Vendor" plus 22 spaces, then "Acme".
                Assert.Equal(new[] { sdp.Title, "Vendor".PadRight(28) + "Acme" }, File.ReadAllLines(Path.Combine(gathered, "Details.txt")));
                Assert.Contains(sdp.Title, File.ReadAllText(Path.Combine(gathered, "published_sdp.xml")));
            }
            finally
            {
                Directory.Delete(gathered, true);
                // The server's share folder is removed through the server name written as a UNC
                // path.
                Directory.Delete(@"\\" + server.Name, true);
            }
        }
    }
}
