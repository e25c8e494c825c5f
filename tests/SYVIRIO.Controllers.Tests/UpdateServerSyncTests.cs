/*
 * Each test gets a package published by the constructor to an update server reached by a unique
 * name, and a site whose WSUS component names that server as its default and not a parent. One
 * test subscribes to the package's product and synchronizes the site until the update reaches it.
 * Another re-signs, expires and deletes the published update, and the last revises the package
 * through automation before the category cleaner deletes it with its company. xUnit builds a new
 * instance for each test, so each has its own package, folder and site, and Dispose removes both
 * folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MELRERO.Wsus.Publisher;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    /// <summary>
    /// A package of vendor Acme, product Tool, published to the update-server stand-in; the site-server stand-in names
    /// that server as its software update point and synchronizes from it.
    /// </summary>
    public sealed class UpdateServerSyncTests : IDisposable
    {
        /// <summary>
        /// The local working folder holds the package XML and its setup file, and the publisher
        /// tests also use it as the data files location.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "wsus-sync-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A unique name per instance; Dispose deletes the folder reached by putting two
        /// backslashes before it.
        /// </summary>
        private readonly string _wsusName = @"tmp\wsus-" + Guid.NewGuid().ToString("N");
        private readonly ISccmConnection _site;
        private readonly Guid _updateId;

        public UpdateServerSyncTests()
        {
            Directory.CreateDirectory(_folder);
            // The package's vendor and product become the two categories the server is later
            // expected to list.
            var sdp = new SoftwareDistributionPackage { Title = "Tool 1.0", VendorName = "Acme" };
            sdp.ProductNames.Add("Tool");
            sdp.InstallableItems.Add(new CommandLineItem
            {
                OriginalSourceFile = new FileForInstallableItem { FileName = "setup.exe", Size = 5, OriginUri = new Uri("http://downloads.example/setup.exe") }
            });
            // The XML and the file it names share this folder, which PublishPackage takes as its
            // source; the text "MZ..." is five bytes, matching Size = 5.
            sdp.Save(Path.Combine(_folder, "tool.xml"));
            File.WriteAllText(Path.Combine(_folder, "setup.exe"), "MZ...");
            // The server is requested with SSL on port 8531, the port the later tests connect
            // with.
            using (var publisher = new UpdatePublisher(AdminProxy.GetUpdateServer(_wsusName, true, 8531), Path.Combine(_folder, "tool.xml")))
            {
                publisher.PublishPackage(_folder, null);
            }

            // PackageId is read after publishing, and the tests find the update by this id.
            _updateId = sdp.PackageId;
            _site = new SccmConnectionFactory().GetSccmConnection();
            _site.SetSiteAndServer("sync-" + Guid.NewGuid().ToString("N") + ".site.local");
            using (var query = new WqlQuery(_site.ServerName))
            {
                var component = query.Connection.CreateInstance("SMS_SCI_Component");
                component["ComponentName"].StringValue = "SMS_WSUS_CONFIGURATION_MANAGER";
                component.EmbeddedProperties["DefaultWSUS"] = query.Connection.CreateEmbeddedObjectInstance("SMS_EmbeddedProperty");
                component.EmbeddedProperties["DefaultWSUS"]["Value1"].StringValue = _wsusName;
                component.EmbeddedProperties["DefaultUseParentWSUS"] = query.Connection.CreateEmbeddedObjectInstance("SMS_EmbeddedProperty");
                // DefaultUseParentWSUS set to 0 goes with DefaultWSUS naming the server; the test
                // then expects FindWsusServer to return this server with SSL.
                component.EmbeddedProperties["DefaultUseParentWSUS"]["Value"].ObjectValue = 0u;
                component.Put();
            }
        }

        public void Dispose()
        {
            // The update server's content is removed through a UNC path built from the unique
            // name, then the local folder.
            Directory.Delete(@"\\" + _wsusName, true);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task SubscribedProductsUpdatesReachTheSite()
        {
            var wsusServer = WsusServer.FindWsusServer(_site.ServerName);
            Assert.Equal((_wsusName, true), (wsusServer.ServerName, wsusServer.UseSsl));
            var wsus = await new WsusConnectionFactory().ConnectAsync(wsusServer);
            // Names are sorted before the comparison, so the order in which the server lists them
            // does not matter.
            Assert.Equal(new[] { "Acme", "Tool" }, wsus.CreateAccessor().ExistingCategories().Select(category => category.Name).OrderBy(name => name));

            var settings = new SettingsData("tester") { WsusServerName = _wsusName, WsusServerPort = wsusServer.Port, IsSecureConnection = true };
            var progress = new Messages();
            using (var commands = new SccmCommandsFactory().CreateSccmCommands(_site))
            {
                // The first synchronization returns 0 and brings the product into the site's
                // subscriptions unsubscribed, while the update's revision there is still 0.
                Assert.Equal(0, commands.SynchronizeNow(false));
                var tool = commands.FindCategorySubscriptions().Single(category => category.Name == "Tool");
                Assert.Equal(("Acme", false), (tool.Company, tool.IsSubscribed));
                Assert.Equal(0u, commands.FindSmsRevisionNumber(_updateId));

                // The subscription is sent to the site before the server's category
                // synchronization and the site synchronization, which
                // MonitorSynchronizationStatusAsync follows through the progress list.
                tool.IsSubscribed = true;
                commands.SetSubscription(new[] { tool });
                Assert.Equal(Wsus.SyncStatus.SyncStarted, await wsus.CreateSynchronizer().SynchronizeCategoriesOnlyAsync());
                Assert.True(await commands.StartSynchronizationAsync(settings, false, progress));
                await commands.MonitorSynchronizationStatusAsync(wsus, settings, progress);

                // The last message carries status 1001; by then the update has revision 1 on the
                // site, and both synchronization times are the same moment within the last minute.
                Assert.Equal(1001, progress.Last().StatusCode);
                Assert.True(commands.FindCategorySubscriptions().Single(category => category.Name == "Tool").IsSubscribed);
                Assert.Equal(1u, commands.FindSmsRevisionNumber(_updateId));
                var (lastSync, lastSuccess) = commands.LastSynchronizationTimes(_site.SiteCode, _wsusName);
                Assert.True(lastSync > DateTime.Now.AddMinutes(-1) && lastSuccess == lastSync);
            }
        }

        [Fact]
        public async Task PublishedUpdatesAreResignedExpiredAndDeleted()
        {
            // The data files location is set to the package folder before the publisher is
            // created.
            PropertiesController.DataFilesLocation = _folder;
            var settings = new SettingsData("tester") { WsusServerName = _wsusName, WsusServerPort = 8531, IsSecureConnection = true };
            var publisher = await Wsus.WsusManager.MakePublisherAndConnectAsync(settings);
            var published = Wsus.WsusManager.GetPublished(publisher);
            Assert.Equal(_updateId, published.Single().UniqueId);

            // As the re-signing job does: the package folder is checked first (it holds the cabinet), then re-signed.
            Wsus.WsusManager.CheckAndRecoverPackageFolder(published[0], _wsusName);
            // The recovered folder must contain the package file before ResignPackage runs.
            Assert.True(File.Exists(published[0].PackageFilePath));
            Assert.Equal(PackageOperationStatus.Success, publisher.ResignPackage(_updateId));

            // ExpireUpdates returns how many it expired: 1 for the refreshed update here, and 0
            // for the stale list once the update is deleted.
            Assert.Equal(1, Wsus.WsusManager.ExpireUpdates(new[] { publisher.RefreshUpdate(_updateId) }, publisher));
            Assert.Equal(PublicationState.Expired, publisher.RefreshUpdate(_updateId).Update.PublicationState);

            var wsus = await new WsusConnectionFactory().ConnectAsync(new WsusServer(_wsusName, 8531, true));
            // DeleteUpdateById returns true only when the update was there, so the second call
            // returns false.
            Assert.True(wsus.CreateAccessor().DeleteUpdateById(_updateId));
            Assert.False(wsus.CreateAccessor().DeleteUpdateById(_updateId));
            Assert.Equal(0, Wsus.WsusManager.ExpireUpdates(published, publisher));
        }

        [Fact]
        public async Task AutomationRevisesThePackageThenDeletesItWithItsUnusedCompany()
        {
            PropertiesController.DataFilesLocation = _folder;
            var settings = new SettingsData("tester") { WsusServerName = _wsusName, WsusServerPort = 8531, IsSecureConnection = true };
            var publisher = await Wsus.WsusManager.MakePublisherAndConnectAsync(settings);
            // The package info carries only the id and the published XML; processing it with the
            // Revise action leaves it in WSUS at revision 2.
            var packageInfo = new PackageInfo { PackageId = _updateId, XmlFragment = File.ReadAllText(Path.Combine(_folder, "tool.xml")) };
            await new UpdatePackageProcessor(publisher, "Catalog.xml", "Deployment").ProcessPackageAsync(packageInfo, new STContentDerivedAction(RequiredAction.Revise));
            Assert.Equal((true, 2), (packageInfo.IsInWsus, packageInfo.PublishedRevision));

            var wsus = await new WsusConnectionFactory().ConnectAsync(new WsusServer(_wsusName, 8531, true));
            // The cleaner is disposed before the categories are checked; with a single company no
            // deduplication is needed, and deleting the published updates with true also leaves no
            // categories.
            using (var cleaner = new Categories.CategoryCleaner(settings, wsus, _site))
            {
                Assert.False(cleaner.IsCompanyDeduplicationRequired());
                Assert.True(await cleaner.DeleteUpdatesAsync(Wsus.WsusManager.GetPublished(publisher), true));
            }
            Assert.Empty(wsus.CreateAccessor().ExistingCategories());
        }

        /// <summary>
        /// Keeps every progress report in arrival order so the test can read the last status.
        /// </summary>
        private sealed class Messages : List<CodedMessage>, IProgress<CodedMessage>
        {
            public void Report(CodedMessage value) => Add(value);
        }
    }
}
