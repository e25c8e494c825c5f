using System;
using System.Globalization;
using System.Security;
using System.Security.Principal;
using MELRERO.Core.Cli;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;

namespace SYVIRIO.ConfigurationChecker
{
    internal static class Program
    {
        private const string Usage = @"SYVIRIO.ConfigurationChecker.exe -server updateServer -siteServer siteServer [-port port] [-account DOMAIN\user] [-useProxy true|false] [-proxyUser user] [-proxyPwd protectedPassword]";

        /// <summary>
        /// Started with the switches of the settings dialog's Verify page (see <see cref="Usage"/>; the proxy password is
        /// the Base64 of SecureData.ToProtectedByteArray): runs the checks for the current user (or the account given,
        /// whose password is read from the console) and prints each result; the exit code is 1 when a failure canceled the
        /// run. The update server uses SSL on its SSL ports (443, 8531).
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            var checkData = new CheckData { ProfileDirectory = PropertiesController.UserDataFolder };
            string account = null;
            int port = WsusPort.WsusServer;
            bool useProxy = false;
            string proxyUser = null;
            SecureData proxyPassword = null;
            var parser = new ArgumentParser(new[]
            {
                new Argument("server", (string value) => { checkData.WsusServerName = value; return null; }),
                new Argument("port", (string value) => { port = int.Parse(value, CultureInfo.InvariantCulture); return null; }),
                new Argument("account", (string value) => { account = value; return null; }),
                new Argument("useProxy", (string value) => { useProxy = bool.Parse(value); return null; }),
                new Argument("proxyUser", (string value) => { proxyUser = value; return null; }),
                new Argument("proxyPwd", (string value) => { proxyPassword = SecureData.FromProtectedByteArray(Convert.FromBase64String(value)); return null; }),
                new Argument("siteServer", (string value) => { checkData.SiteServerName = value; return null; }),
            }, args, 0);
            if (parser.ArgumentErrorsFound || string.IsNullOrEmpty(checkData.WsusServerName) || string.IsNullOrEmpty(checkData.SiteServerName))
            {
                Console.Write(parser.ArgumentMessages);
                Console.WriteLine(Usage);
                return 1;
            }
            checkData.UserAccount = account ?? WindowsIdentity.GetCurrent().Name;
            checkData.UserPassword = account != null ? ReadPassword(account) : null;
            checkData.PortSelection = new PortChoice(port, port == WsusPort.DefaultServerSsl || port == WsusPort.WsusServerSsl);
            // Without a proxy, no proxy account (CheckData.ProxyAccount).
            checkData.ProxyAccount = useProxy ? proxyUser : null;
            checkData.ProxyPassword = useProxy ? proxyPassword : null;
            // The checks report their failures to the telemetry through the aggregator, which is made on this STA thread.
            StateEventAggregator.InitDefault();
            var sccmConnection = new SccmConnection();
            var runner = new CheckRunner(checkData, sccmConnection);
            runner.RaiseConfigurationCheck += (sender, e) =>
            {
                if (e.Status != CheckStatus.Running)
                {
                    Console.WriteLine("{0}: {1} {2}", e.StatusString, e.Description, e.Details);
                }
            };
            try
            {
                sccmConnection.SetSiteAndServer(checkData.SiteServerName);
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                Console.WriteLine(ex.Message);
            }
            runner.RunChecksAsync().GetAwaiter().GetResult();
            return checkData.CanceledDueToFailure ? 1 : 0;
        }

        /// <summary>
        /// Typed without echo; from redirected input, one line.
        /// </summary>
        private static SecureData ReadPassword(string account)
        {
            Console.Write("Password for {0}: ", account);
            using (var password = new SecureString())
            {
                if (Console.IsInputRedirected)
                {
                    foreach (char c in Console.ReadLine() ?? string.Empty)
                    {
                        password.AppendChar(c);
                    }
                }
                else
                {
                    for (ConsoleKeyInfo key = Console.ReadKey(true); key.Key != ConsoleKey.Enter; key = Console.ReadKey(true))
                    {
                        if (key.Key != ConsoleKey.Backspace)
                        {
                            password.AppendChar(key.KeyChar);
                        }
                        else if (password.Length > 0)
                        {
                            password.RemoveAt(password.Length - 1);
                        }
                    }
                }
                Console.WriteLine();
                return password.ToSecureData();
            }
        }
    }
}
