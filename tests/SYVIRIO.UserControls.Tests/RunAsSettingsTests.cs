/*
 * Checks that synchronous RunAsSettings.Initialize, given a stored credential and a
 * SchedulePicker, leaves SettingsChanged false and keeps the six-character password.
 */
using System.Text;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using Xunit;

namespace SYVIRIO.UserControls.Tests
{
    public class RunAsSettingsTests
    {
        [Fact]
        public void AStoredCredentialOfAnotherAccountIsShownUnchanged()
        {
            Ui.Run(() =>
            {
                using (var picker = new SchedulePicker())
                using (var settings = new RunAsSettings())
                {
                    var stored = new RunAsCredentials(new Credential(@"CORP\publisher", SecureData.FromByteArray(Encoding.Unicode.GetBytes("secret"))), false, null, false);
                    // Unlike the async form, nothing is pumped here: the asserts run as soon as
                    // Initialize returns.
                    settings.Initialize(stored, null, null, picker);
                    Assert.False(settings.SettingsChanged);
                    Assert.Equal(6, settings.RunAsCredentials().RunAsCredential.Password.Length);
                }
            });
        }
    }
}
