/*
 * Publishes packages saved as XML to an update server obtained from AdminProxy, then reads back
 * updates, revisions, categories and published content. Each test gets its own temporary folder as
 * the working directory, which Dispose restores after deleting the server's share folder. The
 * Collection attribute keeps these tests from running in parallel with others in the same
 * collection. Save writes a package definition, and SourceFolder makes a fresh folder holding a
 * five-character setup.exe.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELRERO.Wsus.Publisher;
using Microsoft.UpdateServices.Administration;
using Microsoft.UpdateServices.Administration.Internal;
using Xunit;

namespace MELRERO.Wsus.Publisher.Tests
{
    /// <summary>
    /// Publishing to the stand-in update server. Its shares are written \\host\share as the publisher writes them,
    /// so they land in the working directory, which each test sets to a folder of its own.
    /// </summary>
    [Collection("WorkingDirectory")]
    public sealed class UpdatePublisherTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "wsus-publisher-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured at construction so that Dispose can put back the process-wide working
        /// directory.
        /// </summary>
        private readonly string _oldDirectory = Environment.CurrentDirectory;
        private readonly IUpdateServer _server;

        public UpdatePublisherTests()
        {
            Directory.CreateDirectory(_folder);
            Environment.CurrentDirectory = _folder;
            // This runs after the working directory is set, and the GUID in the name keeps each
            // test's server separate.
            _server = AdminProxy.GetUpdateServer(@"tmp\wsus-" + Guid.NewGuid().ToString("N"), false, 8530);
        }

        public void Dispose()
        {
            // The share is deleted before the working directory is restored, because the relative
            // share path resolves against it.
            Directory.Delete(@"\\" + _server.Name, true);
            Environment.CurrentDirectory = _oldDirectory;
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void PublishPackage_StoresTheUpdateWithItsContentAndCategories_AndReportsProgress()
        {
            var sdp = TestPackages.NewPackage();
            var events = new List<PublishingEventArgs>();
            // The publisher is disposed before the update is read back.
            using (var publisher = new UpdatePublisher(_server, Save(sdp)))
            {
                publisher.ProgressHandler += (sender, e) => events.Add(e);
                publisher.PublishPackage(SourceFolder(), null);
            }

            var update = new WsusUpdate(_server.GetUpdate(new UpdateRevisionId(sdp.PackageId)), false);
            Assert.Equal("Tool 1.0", update.Title);
            // A first publish gives revision 1.
            Assert.Equal(1, update.RevisionId.RevisionNumber);
            var downloader = new PackageDownloader(Path.Combine(_folder, "retrieved"));
            // Fetches the published setup.exe from the server share into the retrieved folder and
            // verifies it.
            Assert.True(downloader.RetrieveAndVerifyPublishedSource(sdp, update.Update, _server.Name));
            Assert.Equal("MZ...", File.ReadAllText(Path.Combine(downloader.DownloadPath(sdp), "setup.exe")));
            // There is one category for the vendor and one for the product, sorted by title.
            Assert.Equal(new[] { "Acme", "Tool" }, _server.GetUpdateCategories().Select(c => c.Title).OrderBy(t => t));
            Assert.Contains(events, e => e.ProgressStep == PublishingProcessProgressStep.PublishingFilesCopyProgressStep && e.ProgressInfo == "setup.exe");
            Assert.Equal(1, events.Last().CurrentProgress);
        }

        [Fact]
        public void VerifyAndPublishPackage_AgainGivesTheNextRevision()
        {
            var sdp = TestPackages.NewPackage();
            // With no installable items and typed as a detectoid, the package has no content to
            // copy.
            sdp.InstallableItems.Clear();
            sdp.PackageUpdateType = PackageUpdateType.Detectoid;
            var sdpFile = Save(sdp);
            // Each publish uses a new publisher on the same file, and the second publish raises
            // the revision from 1 to 2.
            for (var i = 0; i < 2; i++)
            {
                using (var publisher = new UpdatePublisher(_server, sdpFile))
                {
                    publisher.VerifyAndPublishPackage(false);
                }
            }

            Assert.Equal(2, _server.GetUpdate(new UpdateRevisionId(sdp.PackageId)).Id.RevisionNumber);
        }

        [Fact]
        public void VerifyAndPublishPackage_RefusesAPackageWhosePrerequisiteIsNotPublished()
        {
            var sdp = TestPackages.NewPackage();
            // A prerequisite group naming a random GUID refers to no update on the server.
            sdp.Prerequisites.Add(new PrerequisiteGroup(new[] { Guid.NewGuid() }));
            using (var publisher = new UpdatePublisher(_server, Save(sdp)))
            {
                Assert.Throws<WsusObjectNotFoundException>(() => publisher.PublishPackage(SourceFolder(), null));
            }

            // The failed publish leaves nothing stored under the package id.
            Assert.False(_server.IsPrerequisitePresent(sdp.PackageId));
        }

        [Fact]
        public void Cancel_DuringTheCopyStopsPublishing()
        {
            var sdp = TestPackages.NewPackage();
            using (var publisher = new UpdatePublisher(_server, Save(sdp)))
            {
                // Cancel is called from inside the progress handler on the first copy step.
                publisher.ProgressHandler += (sender, e) =>
                {
                    if (e.ProgressStep == PublishingProcessProgressStep.PublishingFilesCopyProgressStep)
                    {
                        publisher.Cancel();
                    }
                };
                var source = SourceFolder();
                // Adds a second file to copy beside setup.exe.
                File.WriteAllText(Path.Combine(source, "readme.txt"), "second file");
                Assert.Throws<PackagePublisherOperationCanceledException>(() => publisher.PublishPackage(source, null));
            }

            Assert.False(_server.IsPrerequisitePresent(sdp.PackageId));
        }


        [Fact]
        public void PackagePublisher_ResignsAndExpiresALocallyPublishedPackage()
        {
            var sdp = TestPackages.NewPackage();
            using (var publisher = new UpdatePublisher(_server, Save(sdp)))
            {
                publisher.PublishPackage(SourceFolder(), null);
            }
            // Connects by the server's name on port 8530, with a downloader rooted in the test
            // folder.
            var packagePublisher = new PackagePublisher(_server.Name, 8530, false, new PackageDownloader(_folder));
            // Connect must succeed before ProcessKnownUpdates, which fills KnownUpdates.
            Assert.True(packagePublisher.Connect() && packagePublisher.ProcessKnownUpdates());
            Assert.Contains(packagePublisher.KnownUpdates, update => update.Id.UpdateId == sdp.PackageId);

            // Resigning republishes the package, which moves the update to revision 2.
            Assert.Equal(PackageOperationStatus.Success, packagePublisher.ResignPackage(sdp.PackageId));
            Assert.Equal(2, packagePublisher.RefreshUpdate(sdp.PackageId).RevisionId.RevisionNumber);
            Assert.Equal(PackageOperationStatus.Successful, packagePublisher.ExpirePackage(new UpdateRevisionId(sdp.PackageId)));
            // A random GUID names no update, so expiring it reports NotFoundOnServer.
            Assert.Equal(PackageOperationStatus.NotFoundOnServer, packagePublisher.ExpirePackage(new UpdateRevisionId(Guid.NewGuid())));
        }

        /// <summary>
        /// Writes the definition as PackageId.xml in the test folder and returns the path for
        /// UpdatePublisher.
        /// </summary>
        private string Save(SoftwareDistributionPackage sdp)
        {
            var path = Path.Combine(_folder, sdp.PackageId + ".xml");
            sdp.Save(path);
            return path;
        }

        private string SourceFolder()
        {
            // A new GUID on each call keeps the source folders within one test apart.
            var source = Path.Combine(_folder, "source-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "setup.exe"), "MZ...");
            return source;
        }
    }
}
