using System;
using System.Globalization;
using System.Security;
using System.Security.Principal;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;

namespace SYVIRIO.ConfigurationChecker
{
    internal static class Program
    {
        /// <summary>
        /// SYVIRIO.ConfigurationChecker.exe siteServer updateServer [port] [ssl] [DOMAIN\user]: runs the checks for
        /// the current user (or the account given, whose password is read from the console) and prints each result;
        /// the exit code is 1 when a failure canceled the run.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine(@"SYVIRIO.ConfigurationChecker.exe siteServer updateServer [port] [ssl] [DOMAIN\user]");
                return 1;
            }
            // The checks report their failures to the telemetry through the aggregator, which is made on this STA thread.
            StateEventAggregator.InitDefault();
            var checkData = new CheckData
            {
                SiteServerName = args[0],
                WsusServerName = args[1],
                PortSelection = new PortChoice(args.Length > 2 ? int.Parse(args[2], CultureInfo.InvariantCulture) : 8530, args.Length > 3 && string.Equals(args[3], "ssl", StringComparison.OrdinalIgnoreCase)),
                UserAccount = args.Length > 4 ? args[4] : WindowsIdentity.GetCurrent().Name,
                UserPassword = args.Length > 4 ? ReadPassword(args[4]) : null,
                ProfileDirectory = PropertiesController.UserDataFolder
            };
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
