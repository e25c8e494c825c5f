/*
 * Each test instance publishes one package to a freshly named update server and records that
 * server on a freshly named site, so tests share no server, site or folder. The tests open
 * CategoriesDialog on the Ui helper's thread, find its controls by name, change a check box and
 * click a button. They pump messages until the async work shows, then check the outcome through
 * SccmCommands or the automation tool's log. Dispose deletes the update server's folder and the
 * package folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MELRERO.Wsus.Publisher;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Categories.Tests
{
    /// <summary>
    /// A package of vendor Acme, product Tool, published to the update-server stand-in; the site-server stand-in names
    /// that server as its software update point.
    /// </summary>
    public sealed class CategoriesDialogTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "categories-" + Guid.NewGuid().ToString("N"));
        private readonly string _wsusName = @"tmp\wsus-" + Guid.NewGuid().ToString("N");
        private readonly string _siteName = "categories-" + Guid.NewGuid().ToString("N") + ".site.local";
        private readonly Guid _updateId;

        public CategoriesDialogTests()
        {
            Directory.CreateDirectory(_folder);
            // Vendor Acme and product Tool become the category nodes the tests expect in the
            // trees.
            var sdp = new SoftwareDistributionPackage { Title = "Tool 1.0", VendorName = "Acme" };
            sdp.ProductNames.Add("Tool");
            sdp.InstallableItems.Add(new CommandLineItem
            {
                OriginalSourceFile = new FileForInstallableItem { FileName = "setup.exe", Size = 5, OriginUri = new Uri("http://downloads.example/setup.exe") }
            });
            sdp.Save(Path.Combine(_folder, "tool.xml"));
            // The file the item names, whose five bytes 'MZ...' match the declared Size of 5.
            File.WriteAllText(Path.Combine(_folder, "setup.exe"), "MZ...");
            // Connects to the update server over a secure connection on port 8531 and publishes
            // the package saved above from the folder.
            using (var publisher = new UpdatePublisher(AdminProxy.GetUpdateServer(_wsusName, true, 8531), Path.Combine(_folder, "tool.xml")))
            {
                publisher.PublishPackage(_folder, null);
            }

            _updateId = sdp.PackageId;
            using (var query = new WqlQuery(_siteName))
            {
                // An SMS_SCI_Component for SMS_WSUS_CONFIGURATION_MANAGER with DefaultWSUS set to
                // the update server and DefaultUseParentWSUS set to 0 names that server as the
                // site's own. Put saves it.
                var component = query.Connection.CreateInstance("SMS_SCI_Component");
                component["ComponentName"].StringValue = "SMS_WSUS_CONFIGURATION_MANAGER";
                component.EmbeddedProperties["DefaultWSUS"] = query.Connection.CreateEmbeddedObjectInstance("SMS_EmbeddedProperty");
                component.EmbeddedProperties["DefaultWSUS"]["Value1"].StringValue = _wsusName;
                component.EmbeddedProperties["DefaultUseParentWSUS"] = query.Connection.CreateEmbeddedObjectInstance("SMS_EmbeddedProperty");
                component.EmbeddedProperties["DefaultUseParentWSUS"]["Value"].ObjectValue = 0u;
                component.Put();
            }
        }

        public void Dispose()
        {
            Directory.Delete(@"\\" + _wsusName, true);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ACheckedProductIsSubscribedAndItsUpdatesReachTheSite()
        {
            using (var commands = new SccmCommands(_siteName))
            {
                commands.SynchronizeNow(false);
            }
            // The console is connected to the site's update server when it opens the dialog.
            Assert.NotNull(new WsusConnectionFactory().ConnectAsync(WsusServer.FindWsusServer(_siteName)).Result);

            Ui.Run(() =>
            {
                using (var connection = new WqlConnectionManager())
                using (var dialog = new CategoriesDialog { ConnectionManager = connection })
                {
                    connection.Connect(_siteName);
                    dialog.Show();
                    var tree = (TreeView)dialog.Controls.Find("syncTree", true)[0];
                    var start = dialog.Controls.Find("btnStartSync", true)[0];
                    // The tree fills asynchronously, so messages are pumped until it loads,
                    // failing after 60 seconds.
                    Pump(() => tree.Nodes.Count > 0);
                    // Single requires exactly one vendor under the first root, and that vendor
                    // starts unchecked.
                    var acme = tree.Nodes[0].Nodes.Cast<TreeNode>().Single();
                    Assert.Equal(("Acme", false), (acme.Text, acme.Checked));
                    Assert.Equal("Tool", acme.Nodes.Cast<TreeNode>().Single().Text);

                    acme.Nodes[0].Checked = true;
                    // Registered before Apply, whose confirmation would otherwise block
                    // PerformClick until answered.
                    Ui.ClickInNextDialog("Yes");
                    ((Button)dialog.Controls.Find("btnApplyChanges", true)[0]).PerformClick();
                    // The sync it starts has brought the update to the site, and has ended (Start is enabled again). Its
                    // status line is not waited for: under Mono its reports sometimes come after the dialog stops listening.
                    Pump(() =>
                    {
                        // A fresh SccmCommands is used for each poll, and the poll waits until the
                        // update's revision number at the site is 1.
                        using (var commands = new SccmCommands(_siteName))
                            return start.Enabled && commands.FindSmsRevisionNumber(_updateId) == 1u;
                    });

                    Assert.True(tree.Nodes[0].Nodes[0].Nodes[0].Checked);
                }
            });

            using (var commands = new SccmCommands(_siteName))
            {
                Assert.True(commands.FindCategorySubscriptions().Single(category => category.Name == "Tool").IsSubscribed);
                Assert.Equal(1u, commands.FindSmsRevisionNumber(_updateId));
            }
        }

        [Fact]
        public void DeletingAProductStartsTheAutomationToolWithItsCategory()
        {
            using (var commands = new SccmCommands(_siteName))
            {
                commands.SynchronizeNow(false);
            }
            Assert.NotNull(new WsusConnectionFactory().ConnectAsync(WsusServer.FindWsusServer(_siteName)).Result);
            string logFile = Path.Combine(PropertiesController.UserDataFolder, "Publisher.log");
            // The log offset before the run, so only the automation tool's new lines are searched.
            // It is 0 when the log does not exist yet.
            long logLength = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;

            Ui.Run(() =>
            {
                using (var connection = new WqlConnectionManager())
                using (var dialog = new CategoriesDialog { ConnectionManager = connection })
                {
                    connection.Connect(_siteName);
                    dialog.Show();
                    var tree = (TreeView)dialog.Controls.Find("deleteTree", true)[0];
                    Pump(() => tree.Nodes.Count > 0);
                    var tool = tree.Nodes[0].Nodes[0].Nodes[0];
                    Assert.Equal(("Tool", false), (tool.Text, tool.Checked));

                    tool.Checked = true;
                    ((TabControl)dialog.Controls.Find("tabControl1", true)[0]).SelectedIndex = 1;
                    // Two dialogs are answered in turn: a Yes confirmation, then an OK message.
                    Ui.ClickInNextDialog("Yes");
                    Ui.ClickInNextDialog("OK");
                    ((Button)dialog.Controls.Find("btnDeleteCategories", true)[0]).PerformClick();
                }
            });

            // The tool (036, beside the console's assemblies) logs the list file it was started with, upper-cased as it
            // keeps its arguments.
            string logged = null;
            // The assignment inside the condition keeps the captured path. An empty group, meaning
            // no match yet, keeps the pump going.
            Pump(() => (logged = Regex.Match(Log(logFile, logLength), "Category list file: (.+)").Groups[1].Value.Trim()) != string.Empty);
            // Single requires exactly one file in the temp folder to match the logged path.
            string listFile = Directory.GetFiles(Path.GetTempPath()).Single(file => string.Equals(file, logged, StringComparison.OrdinalIgnoreCase));
            using (var commands = new SccmCommands(_siteName))
            {
                // The list file's whole content is the Tool category's unique id.
                Assert.Equal(commands.FindCategorySubscriptions().Single(category => category.Name == "Tool").CategoryInstanceUniqueId, File.ReadAllText(listFile));
            }
        }

        /// <summary>
        /// Reads a log from an offset with FileShare.ReadWrite, so the file can be read while the
        /// tool still writes it. OpenOrCreate yields an empty read when the log is missing.
        /// Math.Min keeps an offset past the end in range: start 500 on a 200-byte file reads from
        /// 200 and returns nothing.
        /// </summary>
        private static string Log(string logFile, long start)
        {
            using (var log = new FileStream(logFile, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(log))
            {
                log.Position = Math.Min(start, log.Length);
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Pumps messages every 50 ms until done returns true. After 60 seconds the Assert fails
        /// the test with 'timed out'.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            var deadline = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }
    }
}
