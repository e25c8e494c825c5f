using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class CertificateWarningTests
    {
        [Fact]
        public async Task ASigningCertificateNearExpiryIsWarnedAboutUntilTheChosenDelay()
        {
            // The update server's signing certificate (Data/signing.cer) runs out in 2046; the warning starts long before.
            string server = @"tmp\wsus-cert-" + Guid.NewGuid().ToString("N");
            AdminProxy.GetUpdateServer(server, false, 8530).GetConfiguration()
                .SetSigningCertificate(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "signing.cer"), new SecureString());

            var settings = new SettingsData { WsusServerName = server, WsusServerPort = 8530, CertWarningDays = 36500, NextCertWarningDate = DateTime.UtcNow.AddDays(-1) };
            var checker = new CertificateChecker(new AppDataCertificateChecker());
            await checker.ConnectAndUpdateCertWarningDateAsync(settings, CancellationToken.None);
            Assert.True(checker.NeedsCertWarning);
            Assert.True(checker.DaysToExpire > 90);

            object[] delays = null;
            string text = null;
            Ui.Run(() =>
            {
                StateEventAggregator.InitDefault();
                using (var dialog = new CertificateWarning(settings, checker))
                {
                    dialog.Shown += (s, e) => dialog.BeginInvoke((Action)(() =>
                    {
                        delays = ((ComboBoxEdit)CveDialogTests.Find(dialog, "comboWarnAgain")).Properties.Items.Cast<object>().ToArray();
                        text = CveDialogTests.Find(dialog, "lblWsusExpiration").Text;
                        dialog.Close();
                    }));
                    dialog.ShowDialog();
                }
            });
            // The delays offered stop at 90 days.
            Assert.Equal(new object[] { 1, 5, 10, 20, 30, 40, 50, 60, 70, 80, 90 }, delays);
            Assert.Contains(checker.ExpirationDate.ToShortDateString(), text);

            // A delay of 10 days chosen in the dialog holds the warning back; once it has passed the warning comes again.
            settings.NextCertWarningDate = DateTime.UtcNow.AddDays(10);
            await checker.ConnectAndUpdateCertWarningDateAsync(settings, CancellationToken.None);
            Assert.False(checker.NeedsCertWarning);
            Directory.Delete(@"\\" + server, true);
        }
    }
}
