using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core.Security;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Tests;
using SYVIRIO.UserControls;
using Xunit;

namespace SYVIRIO.ConfigurationChecker.Tests
{
    public sealed class CheckRunnerTests
    {
        [Fact]
        public void Checks_ProfileDirectoryNotWritable_FailAndStopTheRun()
        {
            // As the program's Main does: the aggregator on a foreground STA thread, the checks run on it.
            System.Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    Run();
                }
                catch (System.Exception ex)
                {
                    failure = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            Assert.Null(failure);
        }

        /// <summary>
        /// The program's start, as a new user on a new machine runs it (an empty home folder) for an account of this
        /// machine, whose password it reads, with the shared database made as the migration tool makes it and the
        /// user's settings stored there by the console: every check prints its result, to the last.
        /// </summary>
        [Fact]
        public async Task Start_WithAnAccount_RunsEveryCheckToTheEnd()
        {
            using var database = new TestDatabase();
            SettingsData settings = await SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None);
            settings.RunDisconnected = true;
            await SettingsDataFactory.SaveSettingsAsync(settings, new WqlConnectionManager(), "localhost", CancellationToken.None);
            string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string account = Environment.MachineName + "\\" + Environment.UserName;
            // The switches of the settings dialog's Verify page, the proxy password protected for this user. Mono reads the
            // command line as a POSIX shell does: the names with a backslash are quoted.
            string proxyPassword = Convert.ToBase64String(SecureData.FromByteArray(Encoding.Unicode.GetBytes("proxy secret")).ToProtectedByteArray());
            var start = new ProcessStartInfo("mono", $"\"{typeof(CheckData).Assembly.Location}\" -server 'tmp\\wsus-{Guid.NewGuid():N}' -port \"8530\" -account '{account}' -useProxy true -proxyUser \"proxy\" -proxyPwd \"{proxyPassword}\" -siteServer \"localhost\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["HOME"] = home;
            // The same user's keys (Mono keeps them in the configuration folder), which turn the proxy password back.
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The child has another home: it is given the folder where this process keeps the stand-in's databases.
            start.EnvironmentVariables["SQLSERVER_STANDIN_DATA"] = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_DATA") is string data && data.Length > 0
                ? data : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SqlServer.StandIn");
            using (var process = Process.Start(start))
            {
                process.StandardInput.WriteLine("secret");
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                Assert.True(process.ExitCode == 0, output);
                Assert.Contains($"Pass: Profile directory {home}/SYVIRIO/Publisher can be written, read and cleaned up", output);
                // No logon service here: the password is refused, by the password check and by the update server's.
                Assert.Contains("Fail: Password is correct The user name or password is incorrect.", output);
                Assert.Contains("Pass: Database can be accessed", output);
                Assert.Contains("Fail: User has the right to log on as a batch job", output);
                // The administrators are those whom Mono's WindowsPrincipal takes for them.
                bool administrator = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
                Assert.Contains((administrator ? "Pass" : "Fail") + ": User is a member of the Administrators group", output);
                Assert.Contains(": User is a member of the WSUS Administrators group", output);
                Assert.Contains(": User has the correct role and scope on the site server", output);
                Assert.Contains("Fail: Connect to the update server Invalid user name or password.", output);
                Assert.Contains(": Product licence", output);
                // The user's settings, read from the database, say that this console runs disconnected: no catalog download.
                Assert.DoesNotContain("catalog can be retrieved", output);
            }
            Directory.Delete(home, true);
        }

        [Fact]
        public void Start_WithoutTheServers_PrintsTheUsage()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The older positional form names no server switch.
                Assert.Equal(1, typeof(CheckData).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "localhost", "wsus", "-port", "8531" } }));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.StartsWith("SYVIRIO.ConfigurationChecker.exe -server updateServer -siteServer siteServer", output.ToString());
        }

        private static void Run()
        {
            StateEventAggregator.InitDefault();
            var data = new CheckData { ProfileDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), PortSelection = new PortChoice(8530, false) };
            var runner = new CheckRunner(data, new SccmConnection());
            var results = new List<ConfigurationCheckEventArgs>();
            runner.RaiseConfigurationCheck += (sender, e) => results.Add(e);

            runner.RunChecksAsync().GetAwaiter().GetResult();

            Assert.Equal(new[] { CheckStatus.Running, CheckStatus.Fail }, results.ConvertAll(e => e.Status).ToArray());
            Assert.Equal("Fail", results[1].StatusString);
            Assert.Equal("The test file could not be written.", results[1].Details);
            Assert.True(data.Canceled && data.CanceledDueToFailure);
        }
    }
}
