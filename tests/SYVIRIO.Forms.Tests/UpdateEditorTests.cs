/*
 * Opens the update editor on a software distribution package built and saved here, changes its
 * title in txtTitle and presses Publish. It then checks that the XML in the data the editor hands
 * back carries the new title. The package XML is read from a file saved into a temporary folder.
 * That folder is also the editor data's folder and the downloader's folder, and it is deleted in
 * finally.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MELRERO.Wsus.Publisher;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class UpdateEditorTests
    {
        [Fact]
        public void TitleEditedInTheEditorIsInTheDataItHandsBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var sdp = new SoftwareDistributionPackage { Title = "Tool 1.0", VendorName = "Acme" };
            sdp.ProductNames.Add("Tool");
            sdp.InstallableItems.Add(new CommandLineItem
            {
                Arguments = "/quiet",
                OriginalSourceFile = new FileForInstallableItem { FileName = "setup.exe", Size = 5, OriginUri = new Uri("http://downloads.example/setup.exe") },
            });
            string file = Path.Combine(folder, "sdp.xml");
            sdp.Save(file);
            var data = new UpdateEditorData(sdp.PackageId, sdp.Title, "en", File.ReadAllText(file), null, folder,
                UpdateOrigin.CatalogUnpublished, OriginalState.Unedited, false);
            var publisher = new PackagePublisher("wsus1", 8530, false, new PackageDownloader(folder));
            try
            {
                Ui.Run(() =>
                {
                    StateEventAggregator.InitDefault();
                    using (var editor = new UpdateEditor2(data, publisher, new SettingsData { WsusServerName = "wsus1" }))
                    {
                        // Fires once: the first tick, three seconds after start, stops the timer,
                        // then edits the title and publishes while ShowDialog's loop is running.
                        var timer = new Timer { Interval = 3000 };
                        timer.Tick += (s, e) =>
                        {
                            timer.Stop();
                            CveDialogTests.Find(editor, "txtTitle").Text = "Tool 1.0 (quiet)";
                            ((Button)CveDialogTests.Find(editor, "btnPublish")).PerformClick();
                        };
                        timer.Start();
                        editor.ShowDialog();
                        // Read after ShowDialog returns, from the data the editor exposes as its
                        // result.
                        Assert.NotNull(editor.ModifiedData);
                        Assert.Contains("Tool 1.0 (quiet)", editor.ModifiedData.SdpXml);
                    }
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
