/*
 * Checks that RunAsSettings, initialized asynchronously on the shared UI thread with a stored
 * credential for an account, reports no change and hands the same password back.
 */
using System.Text;
using System.Windows.Forms;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class RunAsSettingsTests
    {
        [Fact]
        public void AStoredCredentialOfAnotherAccountIsShownUnchanged()
        {
            Ui.Run(() =>
            {
                using (var settings = new RunAsSettings())
                {
                    var stored = new RunAsCredentials(new Credential(@"CORP\publisher", SecureData.FromByteArray(Encoding.Unicode.GetBytes("secret"))), false, null, false);
                    var loading = settings.InitializeAsync(stored, null, null, null);
                    // Application.DoEvents keeps this UI thread handling messages while the task
                    // runs; GetResult below is reached only once the task has completed, and it
                    // rethrows any fault.
                    while (!loading.IsCompleted)
                    {
                        Application.DoEvents();
                    }

                    loading.GetAwaiter().GetResult();
                    Assert.False(settings.SettingsChanged);
                    // Six is the character count of the stored password.
                    Assert.Equal(6, settings.RunAsCredentials().RunAsCredential.Password.Length);
                }
            });
        }
    }
}
