/*
 * Gives a test update server a signing certificate and stores settings with a very large warning
 * window and a next-warning date already past, then checks that the checker asks for a warning. It
 * opens the warning dialog on a UI thread, where a timer reads the offered delays and the expiry
 * label, chooses 10 days and presses OK. The stored settings are read back to check the new
 * next-warning date, and a second check must not warn. At the end the test removes the directory
 * at the UNC form of the server name.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using DevExpress.XtraEditors;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Tests;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class CertificateWarningTests
    {
        [Fact]
        public async Task ASigningCertificateNearExpiryIsWarnedAboutUntilTheDelayChosenAndSavedWithOk()
        {
            // The update server's signing certificate (Data/signing.cer) runs out in 2046; the warning starts long before.
            string server = @"tmp\wsus-cert-" + Guid.NewGuid().ToString("N");
            // An empty SecureString is given as the certificate password.
            AdminProxy.GetUpdateServer(server, false, 8530).GetConfiguration()
                .SetSigningCertificate(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "signing.cer"), new SecureString());

            using (new TestDatabase())
            {
                // A window of 36500 days is far beyond the more than 90 days to expiry asserted
                // below, and the next-warning date is one day back; under these settings
                // NeedsCertWarning must be true.
                var settings = new SettingsData { WsusServerName = server, WsusServerPort = 8530, CertWarningDays = 36500, NextCertWarningDate = DateTime.UtcNow.AddDays(-1) };
                await settings.SaveAsync(CancellationToken.None);
                var checker = new CertificateChecker(new AppDataCertificateChecker());
                await checker.ConnectAndUpdateCertWarningDateAsync(settings, CancellationToken.None);
                Assert.True(checker.NeedsCertWarning);
                // More than 90 days, the largest delay offered.
                Assert.True(checker.DaysToExpire > 90);

                object[] delays = null;
                string text = null;
                DateTime pressed = DateTime.UtcNow;
                Ui.Run(() =>
                {
                    StateEventAggregator.InitDefault();
                    // Counts only the ticks after the delay was chosen while the dialog stays
                    // open; at 200 ms each, 150 ticks make 30 seconds.
                    int ticks = 0;
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form is CertificateWarning && form.Visible);
                        // delays is null only until the first pass, so the choice and OK happen
                        // once.
                        if (dialog != null && delays == null)
                        {
                            // A delay of 10 days chosen, then OK, as a user does.
                            var combo = (ComboBoxEdit)CveDialogTests.Find(dialog, "comboWarnAgain");
                            delays = combo.Properties.Items.Cast<object>().ToArray();
                            text = CveDialogTests.Find(dialog, "lblWsusExpiration").Text;
                            combo.SelectedItem = 10;
                            // Taken just before OK, as the lower bound for the stored date.
                            pressed = DateTime.UtcNow;
                            ((Button)CveDialogTests.Find(dialog, "btOk")).PerformClick();
                        }
                        else if (dialog != null && ++ticks > 150)
                        {
                            // Not closed after 30 seconds: the save did not end.
                            dialog.Close();
                        }
                    };
                    timer.Start();
                    DialogPresenter.ShowCertificateWarning(settings, checker);
                    timer.Dispose();
                });
                // The delays offered stop at 90 days.
                Assert.Equal(new object[] { 1, 5, 10, 20, 30, 40, 50, 60, 70, 80, 90 }, delays);
                // The label must show the expiry date in the current culture's short date format.
                Assert.Contains(checker.ExpirationDate.ToShortDateString(), text);

                // The next warning date read back from the settings is 10 days after OK: the warning is held back till then.
                SettingsData stored = await SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None);
                // For example, if OK is pressed at 12:00, the stored date must fall between 11:59
                // ten days later and now plus 10 days; the minute of slack allows for clock steps.
                Assert.InRange(stored.NextCertWarningDate, pressed.AddDays(10).AddMinutes(-1), DateTime.UtcNow.AddDays(10));
                await checker.ConnectAndUpdateCertWarningDateAsync(stored, CancellationToken.None);
                // The stored date lies 10 days ahead, so no warning is due now.
                Assert.False(checker.NeedsCertWarning);
            }
            // The server name begins with tmp\, so prefixing \\ gives the UNC path of the server's
            // directory.
            Directory.Delete(@"\\" + server, true);
        }
    }
}
