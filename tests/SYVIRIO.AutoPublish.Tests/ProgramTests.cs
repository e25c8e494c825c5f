/*
 * Runs the auto-publish program's entry point in this process and judges each run by its exit code
 * and by the text it appends to its log file. The tests that need stored settings or rows wrap
 * their runs in a TestDatabase.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Tests;
using Xunit;

namespace SYVIRIO.AutoPublish.Tests
{
    public class ProgramTests
    {
        private static readonly string LogFile = Path.Combine(PropertiesController.UserDataFolder, Branded.ProductFolderName + ".log");

        // Runs the program's start and answers its exit code and the lines it added to the log.
        private static (int, string) Start(params string[] args)
        {
            // The log's length before the run is the offset where this run's lines start. With no
            // log yet, the offset is 0 and everything is read.
            long length = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
            // The entry point gets the arguments as its single string array, and its return value
            // is the exit code.
            int exitCode = (int)Assembly.Load("SYVIRIO.AutoPublish").EntryPoint.Invoke(null, new object[] { args });
            using (var log = File.OpenRead(LogFile))
            using (var reader = new StreamReader(log))
            {
                log.Position = length;
                return (exitCode, reader.ReadToEnd());
            }
        }

        [Fact]
        public void BadArgumentsEndWithInvalidArgumentsAndTheirReasonInTheLog()
        {
            var (exitCode, log) = Start("-nosuchswitch");
            Assert.Equal((int)ReturnCode.InvalidArguments, exitCode);
            // The log shows the unknown switch upper-cased.
            Assert.Contains("Unrecognized argument: -NOSUCHSWITCH", log);

            // A usage conflict (-sync names no site server) logs the usage.
            (exitCode, log) = Start("-sync");
            Assert.Equal((int)ReturnCode.InvalidArguments, exitCode);
            Assert.Contains("Usage: SYVIRIO.AutoPublish.exe -sccmserver <server>", log);
        }

        [Fact]
        public void SyncReadsTheUpdateServerFromTheUsersSettingsAndSynchronizesTheSite()
        {
            // The site is its own update server (the site-server stand-in's software update point when none is set).
            string server = @"tmp\autopublish-" + Guid.NewGuid().ToString("N");
            using (new TestDatabase())
            {
                try
                {
                    // The settings as the console's settings dialog saves them, connected to the site.
                    var settings = SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None).Result;
                    (settings.WsusServerName, settings.WsusServerPort, settings.IsSecureConnection) = (server, 8531, true);
                    using (var connection = new WqlConnectionManager())
                    {
                        connection.Connect(server);
                        // Saved through a connection to the site, so the program started with the
                        // same site server reads these settings.
                        SettingsDataFactory.SaveSettingsAsync(settings, connection, server, CancellationToken.None).Wait();
                    }

                    var (exitCode, log) = Start("-sccmserver", server, "-sync");
                    Assert.Equal((int)ReturnCode.Success, exitCode);
                    Assert.Contains($"Connected to {server}:8531 (SSL)", log);
                    Assert.Contains("Synchronizing categories.", log);
                    Assert.DoesNotContain("Error starting synchronization", log);
                    // EndsWith checks that the return-code line is the last thing logged.
                    Assert.EndsWith("Return code 0: Success." + Environment.NewLine, log);
                }
                finally
                {
                    // Removes the folder the run left under this server name read as a UNC path.
                    Directory.Delete(@"\\" + server, true);
                }
            }
        }

        [Fact]
        public void StoringUpdateGroupRequestsRemovesThoseOlderThanSixtyDays()
        {
            using (var database = new TestDatabase())
            {
                using (var context = new SharedStorageContext(database.ConnectionString))
                {
                    foreach (int days in new[] { 61, 59 })
                    {
                        // Rows are named by their age in days and back-dated through
                        // LastModifiedAt. At 61 days a row falls past the sixty-day limit; at 59
                        // days it stays within it.
                        context.UpdateGroupStates.Add(new UpdateGroupStateAccessor(days.ToString(), 7, "<UpdateGroupState />") { LastModifiedAt = DateTime.UtcNow.AddDays(-days) });
                    }

                    context.SaveChanges();
                }

                var request = new UpdateGroupState(Guid.NewGuid(), "Group", 7, "Acme", "Tool", DateTime.UtcNow);
                // Storing a new request is what triggers the removal of the old row.
                UpdateGroupStates.AddAllAsync(new[] { request }).Wait();

                using (var context = new SharedStorageContext(database.ConnectionString))
                {
                    // The expected rows are '59' and the new request's UpdateId. Ordering by name
                    // length puts the two-character '59' before the 36-character GUID, and
                    // AsEnumerable makes that ordering run in memory.
                    Assert.Equal(new[] { "59", request.UpdateId.ToString() }, context.UpdateGroupStates.Select(row => row.InstanceName).AsEnumerable().OrderBy(name => name.Length));
                }
            }
        }
    }
}
