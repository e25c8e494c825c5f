/*
 * Handles the run-as setup request received by the hosted service: it checks that the target
 * account's product folder can be written and read, then stores or clears that account's proxy
 * credential. Each exit from Setup cancels SetupService's token, which ends the host's wait.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Text;
using MELRERO.Core;
using MELRERO.Core.Security;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Interfaces;

namespace SYVIRIO.AutoPublish
{
    internal sealed class RunAs : IRunAs
    {
        public int Setup(string runAsSid, RunAsSetupData setupData)
        {
            Argument.NotNull(setupData, nameof(setupData));
            Argument.NotNullOrEmpty(runAsSid, nameof(runAsSid));

            // The name is only logged. A SID that cannot be parsed or mapped to an account throws
            // here.
            string runAsName = new SecurityIdentifier(runAsSid).Translate(typeof(NTAccount)).Value;
            Logging.WriteLog(Properties.Resources.SettingUpOnBehalfOf_1, runAsName);

            if (!VerifyProfileFolderAccess(runAsSid))
            {
                Logging.WriteLog(Properties.Resources.ErrorVerifyingUserProfileFolder);
                // Cancelling on failure too stops the waiting host at once; the failure shows only
                // in the -1 return.
                SetupService.CancellationTokenSource.Cancel();
                return -1;
            }

            // A credential is saved only when both a user name and a non-empty password arrive;
            // otherwise the stored one is cleared.
            if (!string.IsNullOrEmpty(setupData.ProxyUserName) && setupData.ProxyPassword.Length > 0)
            {
                using (var zeroMemoryByteArray = new ZeroMemoryByteArray(setupData.ProxyPassword))
                {
                    var credential = new Credential(setupData.ProxyUserName, new SecureData(zeroMemoryByteArray));
                    ProxyCredentialController.SaveCredential(runAsSid, credential);
                }
            }
            else
            {
                ProxyCredentialController.ClearCredential(runAsSid);
            }

            Logging.WriteLog(Properties.Resources.SetupSucceeded);

            SetupService.CancellationTokenSource.Cancel();
            return 0;
        }

        private static bool VerifyProfileFolderAccess(string runAsSid)
        {
            string runAsProfilePath = AccountSetup.GetProfileFolder(runAsSid);
            if (string.IsNullOrEmpty(runAsProfilePath))
            {
                return false;
            }

            string productFolderPath = Path.Combine(runAsProfilePath, Branded.CompanyFolderName, Branded.ProductFolderName);
            // Writing a randomly named file, reading it back and comparing the text proves the
            // folder accepts both operations for this process.
            string testFilePath = Path.Combine(productFolderPath, Path.GetRandomFileName());
            try
            {
                File.WriteAllText(testFilePath, "testing", Encoding.Unicode);
                string testString = File.ReadAllText(testFilePath, Encoding.Unicode);
                if ("testing" != testString)
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                // Critical exceptions propagate; others, such as a missing folder or denied
                // access, are logged and reported as false.
                if (exception.IsCritical())
                {
                    throw;
                }

                Logging.WriteLog(Properties.Resources.FailedToReadWriteFolder_3, productFolderPath, exception.GetType().Name, exception.Message);
                return false;
            }
            finally
            {
                File.Delete(testFilePath);
            }

            return true;
        }
    }
}
