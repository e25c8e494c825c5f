/*
 * Resolves a user name to a SID and checks that the account's profile is listed in the registry.
 * When a proxy is used, it encrypts the proxy password for this machine. It then sends the SID and
 * setup data to the run-as service over a named-pipe WCF channel. An unknown account, a missing
 * profile, an unreachable service and other communication errors each map to their own
 * SetupRunAsResult, which ResultMessage turns into display text. BuildOnBehalfOfArgument makes the
 * -onbehalfof switch with the current user's SID.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using Microsoft.Win32;
using MELRERO.Core.Security;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Interfaces;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Prepares another account to run the product's scheduled tasks: the run-as service of this
    /// machine sets up the account's profile and proxy credentials.
    /// </summary>
    public static class AccountSetup
    {
        /// <summary>
        /// The trailing backslash lets the SID be appended directly to form the account's subkey.
        /// </summary>
        private const string ProfileListKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\";

        /// <summary>
        /// The task argument that runs the automation tool for the current user.
        /// </summary>
        public static string BuildOnBehalfOfArgument()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                // The leading space lets the switch be appended to other arguments; a missing user
                // SID gives empty quotes.
                return string.Format(CultureInfo.InvariantCulture, " -onbehalfof \"{0}\"", identity.User?.Value);
            }
        }

        /// <summary>
        /// The profile folder of the account with the given security identifier; null when the
        /// account has no profile on this machine.
        /// </summary>
        public static string GetProfileFolder(string sid)
        {
            // A SID without a subkey gives a null key and so a null result, as does a value that
            // is not a string.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ProfileListKey + sid))
            {
                return key?.GetValue("ProfileImagePath") as string;
            }
        }

        public static string ResultMessage(SetupRunAsResult result)
        {
            switch (result)
            {
                case SetupRunAsResult.Success:
                    return Resources.RunAsSetupSucceeded;
                case SetupRunAsResult.AccountNotFound:
                    return Resources.RunAsAccountNotFound;
                case SetupRunAsResult.SchedulingFailure:
                    return Resources.RunAsSchedulingFailure;
                case SetupRunAsResult.ServiceJobNotRunning:
                    return Resources.RunAsServiceNotRunning;
                case SetupRunAsResult.AccountHasNoUserProfile:
                    return Resources.RunAsAccountHasNoUserProfile;
                default:
                    // Every other result, including Error, gets the general failure text.
                    return Resources.RunAsSetupFailed;
            }
        }

        /// <summary>
        /// Asks the run-as service to set up the run-as account; the proxy password is handed on
        /// encrypted for this machine.
        /// </summary>
        public static SetupRunAsResult SetupRunAsAccount(RunAsCredentials runAsCredentials)
        {
            string runAsSid;
            try
            {
                // Only IdentityNotMappedException becomes AccountNotFound; other exceptions from
                // Translate propagate.
                runAsSid = new NTAccount(runAsCredentials.RunAsCredential.UserName).Translate(typeof(SecurityIdentifier)).Value;
            }
            catch (IdentityNotMappedException)
            {
                return SetupRunAsResult.AccountNotFound;
            }

            if (string.IsNullOrEmpty(GetProfileFolder(runAsSid)))
                return SetupRunAsResult.AccountHasNoUserProfile;

            var setupData = new RunAsSetupData();
            // With UseRunAsForProxy the run-as credential also serves as the proxy credential;
            // without UseProxy the proxy fields are never set.
            Credential proxyCredential = runAsCredentials.UseRunAsForProxy ? runAsCredentials.RunAsCredential : runAsCredentials.RunAsProxyCredential;
            if (runAsCredentials.UseProxy && proxyCredential != null)
            {
                setupData.ProxyUserName = proxyCredential.UserName;
                setupData.ProxyPassword = Protect(proxyCredential);
            }

            var factory = new ChannelFactory<IRunAs>(new NetNamedPipeBinding(), new EndpointAddress(RunAsSetupData.ServiceAddress));
            try
            {
                SetupRunAsResult result = (SetupRunAsResult)factory.CreateChannel().Setup(runAsSid, setupData);
                factory.Close();
                return result;
            }
            catch (EndpointNotFoundException exception)
            {
                // EndpointNotFoundException derives from CommunicationException, so it must be
                // caught first to be reported as the service not running.
                Logging.WriteLog(exception.Message);
                // Abort rather than Close, since Close on a faulted factory can itself throw.
                factory.Abort();
                return SetupRunAsResult.ServiceJobNotRunning;
            }
            catch (CommunicationException exception)
            {
                Logging.WriteLog(exception.Message);
                factory.Abort();
                return SetupRunAsResult.Error;
            }
        }

        private static byte[] Protect(Credential credential)
        {
            using (SecureString password = credential.Password.FromSecureData())
            {
                IntPtr bstr = Marshal.SecureStringToBSTR(password);
                try
                {
                    // LocalMachine scope lets any account on this machine decrypt the bytes,
                    // including the service acting for another account; the plain text is encoded
                    // as UTF-16.
                    return ProtectedData.Protect(Encoding.Unicode.GetBytes(Marshal.PtrToStringBSTR(bstr)), null, DataProtectionScope.LocalMachine);
                }
                finally
                {
                    // The unmanaged copy of the password is zeroed before it is freed.
                    Marshal.ZeroFreeBSTR(bstr);
                }
            }
        }
    }
}
