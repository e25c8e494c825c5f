/*
 * Checks the one-time publish dialog for two scheduled items. The details label must total their
 * sizes. After the user ticks metadata-only and clicks OK, the dialog must return OK with the
 * logged-on user chosen and MetadataOnly set. Its schedule must have no interval and no start
 * time. The settings name an update server under tmp, whose folder is deleted afterwards.
 */
using System;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MELRERO.Core.Security;
using MELRERO.Engines.Catalog;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class OnetimePublishTests
    {
        [Fact]
        public void AMetadataOnlyPublishRunsNowOnTheUpdateServerOfTheSettings()
        {
            // A unique server name per run; its UNC folder is deleted at the end.
            var settings = new SettingsData { WsusServerName = @"tmp\wsus-publish-" + Guid.NewGuid().ToString("N"), WsusServerPort = 8530 };
            // The sizes 1536 and 512 bytes add up to 2048, which the label shows as 2 KB.
            ScheduledItem[] items =
            {
                new ScheduledItem(Guid.NewGuid(), "Viewer 2.1", "en", false, false, false, DownloadMethod.Automatic, new BytesToUnitSymbol(1536), Guid.Empty, settings),
                new ScheduledItem(Guid.NewGuid(), "Editor 9", "en", false, false, false, DownloadMethod.Automatic, new BytesToUnitSymbol(512), Guid.Empty, settings),
            };
            ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
            site.SetSiteAndServer("publish-" + Guid.NewGuid().ToString("N") + ".site.local");
            Ui.Run(() =>
            {
                StateEventAggregator.InitDefault();
                // The credentials that a publication scheduled for the logged-on user without a password leaves for the next one.
                var lastCredentials = new RunAsCredentials(new Credential(WindowsIdentity.GetCurrent().Name, new SecureString().ToSecureData()), false, null, false);
                using (var dialog = new OnetimePublish(settings, items, lastCredentials, null, MetadataOption.Either, 0, 0, () => { }, site, false))
                {
                    // Checked before the dialog is shown: the count and size come from the items
                    // passed to the constructor.
                    Assert.Equal("2 updates selected, 2 KB to download.", CveDialogTests.Find(dialog, "lblUpdateDetails").Text);
                    // The run-as settings are set up once the form is shown: the user's click comes when it is ready.
                    var ready = new Timer { Interval = 50 };
                    ready.Tick += (s, e) =>
                    {
                        // A tick that arrives before the form is idle returns and retries 50 ms
                        // later.
                        if (!dialog.WaitForInputIdle(0)) return;
                        ready.Stop();
                        ((CheckEdit)CveDialogTests.Find(dialog, "chkMetadataOnly")).Checked = true;
                        ((Button)CveDialogTests.Find(dialog, "btnOK")).PerformClick();
                    };
                    // The timer starts on Shown, so it never ticks before the form is on screen.
                    dialog.Shown += (s, e) => ready.Start();
                    Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                    ready.Dispose();
                    // Read after ShowDialog returns; the dialog is not yet disposed inside the
                    // using block.
                    Assert.True(((CheckEdit)CveDialogTests.Find(dialog, "rbLoggedOnUser")).Checked);
                    Assert.True(dialog.MetadataOnly);
                    Assert.Equal(IntervalType.None, dialog.Schedule.IntervalType);
                    Assert.Null(dialog.Schedule.StartBoundary);
                }
            });
            System.IO.Directory.Delete(@"\\" + settings.WsusServerName, true);
        }
    }
}
