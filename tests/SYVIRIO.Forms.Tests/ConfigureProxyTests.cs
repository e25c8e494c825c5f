/*
 * Opens the proxy dialog with proxy use on and a login handed in, presses OK once it is shown, and
 * checks that the result, UseProxy, the user name and the password come back unchanged; the
 * password is encoded as UTF-16 bytes and decoded the same way.
 */
using System;
using System.Text;
using System.Windows.Forms;
using MELRERO.Core.Security;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class ConfigureProxyTests
    {
        [Fact]
        public void ProxyLoginHandedInComesBackFromTheDialog()
        {
            Ui.Run(() =>
            {
                var login = new Credential(@"CORP\proxyuser", SecureData.FromByteArray(Encoding.Unicode.GetBytes("s3cret")));
                using (var dialog = new ConfigureProxy(true, login))
                {
                    // Queued so the click runs after the Shown handler returns.
                    dialog.Shown += (s, e) => dialog.BeginInvoke((Action)(() => ((Button)CveDialogTests.Find(dialog, "btnOk")).PerformClick()));
                    Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                    Assert.True(dialog.UseProxy);
                    Assert.Equal(@"CORP\proxyuser", dialog.Credential.UserName);
                    Assert.Equal("s3cret", Encoding.Unicode.GetString(dialog.Credential.Password.Unprotect().Value));
                }
            });
        }
    }
}
